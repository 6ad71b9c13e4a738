// Stand-in for the CAD system (not the real SDK): the dynamic sketch control of Cad.CyGUI.Sketches (draws the 2D polygons given to it).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo2D;

namespace Cad.CyGUI.Sketches
{
    // Maps world coordinates into the control: margins OffsetX / OffsetY in pixels, Scale pixels per world unit.
    public partial class SketchTransformation
    {
        public double OffsetX { get; set; } = 8;

        public double OffsetY { get; set; } = 8;

        public double Scale { get; set; } = 1;

        public PointF ToPixel(Vector2 point, int controlHeight)
        {
            return new PointF((float)(OffsetX + point.x * Scale), (float)(controlHeight - OffsetY - point.y * Scale));
        }

        public Vector2 ToWorld(int x, int y, int controlHeight)
        {
            return new Vector2((x - OffsetX) / Scale, (controlHeight - OffsetY - y) / Scale);
        }
    }

    public partial class Sketch
    {
        public SketchTransformation Transformation { get; } = new SketchTransformation();
    }

    public partial class SketchPrimitive
    {
        public LineProperties LineProps { get; set; } = new LineProperties(1, Color.Black);

        public HatchFillProperties Filling { get; set; } = new HatchFillProperties(FillStyle.NoFill, Color.White);

        public virtual bool Contains(Vector2 point)
        {
            return false;
        }

        public virtual void Draw(Graphics graphics, SketchTransformation transformation, int controlHeight)
        {
        }
    }

    public partial class SketchPolygon : SketchPrimitive
    {
        public SketchPolygon(SketchDynamic sketch, Poly2 polygon)
        {
            Sketch = sketch;
            Polygon = polygon;
        }

        public SketchDynamic Sketch { get; }

        public Poly2 Polygon { get; set; }

        public double ImageRotation { get; set; }

        public double ImageOffsetX { get; set; }

        public double ImageOffsetY { get; set; }

        public bool ImageTiled { get; set; }

        public override bool Contains(Vector2 point)
        {
            List<Vector2> points = Polygon?.Points;
            if (points == null || points.Count < 3)
            {
                return false;
            }

            bool inside = false;
            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                if ((points[i].y > point.y) != (points[j].y > point.y)
                    && point.x < (points[j].x - points[i].x) * (point.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        public override void Draw(Graphics graphics, SketchTransformation transformation, int controlHeight)
        {
            if (Polygon == null || Polygon.Points.Count < 2)
            {
                return;
            }

            PointF[] pixels = Polygon.Points.Select(p => transformation.ToPixel(p, controlHeight)).ToArray();
            if (pixels.Length > 2)
            {
                Brush brush = Filling?.CreateBrush();
                if (brush != null)
                {
                    var textureBrush = brush as TextureBrush;
                    if (textureBrush != null)
                    {
                        textureBrush.TranslateTransform((float)ImageOffsetX, (float)ImageOffsetY);
                        textureBrush.RotateTransform((float)(ImageRotation * 180 / System.Math.PI));
                        if (!ImageTiled)
                        {
                            textureBrush.WrapMode = WrapMode.Clamp;
                        }
                    }

                    using (brush)
                    {
                        graphics.FillPolygon(brush, pixels);
                    }
                }
            }

            LineProperties line = LineProps ?? new LineProperties(1, Color.Black);
            using (var pen = new Pen(line.LineColor, (float)System.Math.Max(1.0, line.Width)))
            {
                if (pixels.Length > 2)
                {
                    graphics.DrawPolygon(pen, pixels);
                }
                else
                {
                    graphics.DrawLines(pen, pixels);
                }
            }
        }
    }

    public partial class SketchItem
    {
        public SketchItem(SketchPrimitive element)
        {
            Element = element;
        }

        public SketchPrimitive Element { get; }
    }

    // Draws its primitives, scaled so that WorldWidth x WorldHeight fills the control.
    public partial class SketchDynamic : UserControl
    {
        private double worldWidth = 1;
        private double worldHeight = 1;

        public SketchDynamic()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public List<SketchItem> ItemList { get; } = new List<SketchItem>();

        public Sketch BaseSketch { get; } = new Sketch();

        public double WorldWidth
        {
            get { return worldWidth; }
            set
            {
                worldWidth = value;
                UpdateScale();
                Invalidate();
            }
        }

        public double WorldHeight
        {
            get { return worldHeight; }
            set
            {
                worldHeight = value;
                UpdateScale();
                Invalidate();
            }
        }

        public int DecimalPlaces { get; set; }

        public Size VirtualSize { get; set; }

        public void AddPrimitive(SketchPrimitive primitive)
        {
            ItemList.Add(new SketchItem(primitive));
            Invalidate();
        }

        public List<SketchPrimitive> GetPrimitives()
        {
            return ItemList.Select(item => item.Element).ToList();
        }

        // The topmost primitive under the pixel position, or null.
        public SketchPrimitive FindSketchItem(int x, int y)
        {
            UpdateScale();
            Vector2 point = BaseSketch.Transformation.ToWorld(x, y, ClientSize.Height);
            for (int i = ItemList.Count - 1; i >= 0; i--)
            {
                if (ItemList[i].Element != null && ItemList[i].Element.Contains(point))
                {
                    return ItemList[i].Element;
                }
            }

            return null;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScale();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            UpdateScale();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (SketchItem item in ItemList)
            {
                item.Element?.Draw(e.Graphics, BaseSketch.Transformation, ClientSize.Height);
            }
        }

        private void UpdateScale()
        {
            SketchTransformation transformation = BaseSketch.Transformation;
            double width = System.Math.Max(1, ClientSize.Width - 2 * transformation.OffsetX);
            double height = System.Math.Max(1, ClientSize.Height - 2 * transformation.OffsetY);
            double scaleX = worldWidth > 0 ? width / worldWidth : 1;
            double scaleY = worldHeight > 0 ? height / worldHeight : 1;
            transformation.Scale = System.Math.Max(1e-9, System.Math.Min(scaleX, scaleY));
        }
    }
}
