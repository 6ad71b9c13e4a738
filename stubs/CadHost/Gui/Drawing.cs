// Stand-in for the CAD system (not the real SDK): drawing data of Cad.CyGUI.Drawing (line and fill properties, text data) and their preview controls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyUtil.Configuration;

namespace Cad.CyGUI.Drawing
{
    public enum FillStyle
    {
        Undefined,
        NoFill,
        Empty = NoFill,
        Solid,
        Texture,
        DiagCross
    }

    [Serializable]
    public partial class LineProperties : ICloneable
    {
        private double width;
        private Color lineColor = Color.Black;

        public LineProperties()
        {
        }

        public LineProperties(double width, Color lineColor)
        {
            this.width = width;
            this.lineColor = lineColor;
        }

        public LineProperties(LineProperties source)
        {
            source?.CopyValuesTo(this);
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        public void CopyValuesTo(LineProperties destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }

            destination.width = width;
            destination.lineColor = lineColor;
        }

        public object Clone()
        {
            return new LineProperties(this);
        }

        public bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }

            width = category.GetValue("LineWidth", width);
            lineColor = category.GetValue("LineColor", lineColor);
            return true;
        }

        public bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }

            category.SetValue("LineWidth", width);
            category.SetValue("LineColor", lineColor);
            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as LineProperties;
            return other != null && other.width == width && other.lineColor == lineColor;
        }

        public override int GetHashCode()
        {
            return width.GetHashCode() ^ lineColor.GetHashCode();
        }
    }

    [Serializable]
    public partial class HatchFillProperties : ICloneable
    {
        private FillStyle fillStyle;
        private Color fillColor;
        private Color backColor = Color.Transparent;
        private Vector2 textureDimensions;
        private double rotation;

        [NonSerialized]
        private Image image;

        public HatchFillProperties()
        {
        }

        public HatchFillProperties(FillStyle fillStyle, Color fillColor)
        {
            this.fillStyle = fillStyle;
            this.fillColor = fillColor;
        }

        public HatchFillProperties(HatchFillProperties source)
        {
            source?.CopyValuesTo(this);
        }

        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }

        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        // Texture image (FillStyle.Texture); not saved with the data.
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        // Size of one texture tile in world units.
        public Vector2 TextureDimensions
        {
            get { return textureDimensions; }
            set { textureDimensions = value; }
        }

        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public void CopyValuesTo(HatchFillProperties destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }

            destination.fillStyle = fillStyle;
            destination.fillColor = fillColor;
            destination.backColor = backColor;
            destination.textureDimensions = textureDimensions == null ? null : new Vector2(textureDimensions.x, textureDimensions.y);
            destination.rotation = rotation;
            destination.image = image;
        }

        public object Clone()
        {
            return new HatchFillProperties(this);
        }

        public bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }

            fillStyle = category.GetValue("FillStyle", fillStyle);
            fillColor = category.GetValue("FillColor", fillColor);
            backColor = category.GetValue("FillBackColor", backColor);
            return true;
        }

        public bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }

            category.SetValue("FillStyle", fillStyle);
            category.SetValue("FillColor", fillColor);
            category.SetValue("FillBackColor", backColor);
            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as HatchFillProperties;
            return other != null && other.fillStyle == fillStyle && other.fillColor == fillColor && other.backColor == backColor
                && other.rotation == rotation && ReferenceEquals(other.image, image);
        }

        public override int GetHashCode()
        {
            return fillStyle.GetHashCode() ^ fillColor.GetHashCode() ^ backColor.GetHashCode();
        }

        // Brush for drawing the filling (null: nothing to fill).
        internal Brush CreateBrush()
        {
            switch (fillStyle)
            {
                case FillStyle.Solid:
                    return new SolidBrush(fillColor);
                case FillStyle.DiagCross:
                    return new HatchBrush(HatchStyle.DiagonalCross, fillColor, backColor);
                case FillStyle.Texture:
                    return image != null ? (Brush)new TextureBrush(image, WrapMode.Tile) : new SolidBrush(fillColor);
                default:
                    return null;
            }
        }
    }

    [Serializable]
    public partial class TextData : ICloneable
    {
        private double worldHeight = 0.25;

        public TextData()
        {
        }

        public TextData(TextData source)
        {
            source?.CopyValuesTo(this);
        }

        // Height of the text in world units.
        public double WorldHeight
        {
            get { return worldHeight; }
            set { worldHeight = value; }
        }

        public void CopyValuesTo(TextData destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }

            destination.worldHeight = worldHeight;
        }

        public object Clone()
        {
            return new TextData(this);
        }
    }

    // Shows a line drawn with the given line properties.
    public partial class LinePropertiesPreview : Control
    {
        private LineProperties lineProperties;

        public LinePropertiesPreview()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(120, 24);
        }

        public LineProperties LineProperties
        {
            get { return lineProperties; }
            set
            {
                lineProperties = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (lineProperties == null)
            {
                return;
            }

            float width = (float)System.Math.Max(1.0, lineProperties.Width);
            using (var pen = new Pen(lineProperties.LineColor, width))
            {
                int y = ClientSize.Height / 2;
                e.Graphics.DrawLine(pen, 4, y, ClientSize.Width - 4, y);
            }
        }
    }
}

namespace Cad.CyCore.Graphics2D
{
    using Cad.CyGUI.Drawing;

    // Shows a rectangle filled with the given fill properties.
    public partial class FillPropertiesPreview : Control
    {
        private HatchFillProperties fillProperties;

        public FillPropertiesPreview()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(120, 24);
        }

        public HatchFillProperties FillProperties
        {
            get { return fillProperties; }
            set
            {
                fillProperties = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var rectangle = new Rectangle(2, 2, ClientSize.Width - 5, ClientSize.Height - 5);
            if (fillProperties != null)
            {
                using (Brush brush = fillProperties.CreateBrush())
                {
                    if (brush != null)
                    {
                        e.Graphics.FillRectangle(brush, rectangle);
                    }
                }
            }

            e.Graphics.DrawRectangle(Pens.Gray, rectangle);
        }
    }
}
