/*
 * Edits a surface's size, thickness, offset, per-contour borders, opening flags, material and
 * texture transform. It also draws a 2D sketch of the surface with its contours and shows the
 * computed area. OnInitDialogPage binds the page to a SurfaceProperties object, makes sure it has
 * a BaseSurface parent, and fills the contour combo box and selectors. UpdateDialogData then
 * copies values between the controls and the data in the direction it is asked for, and redraws
 * through UpdateSketch. The combo box's selected index addresses surfaceData.Contours, the
 * highlighted sketch items and the click-to-select mapping, so all three depend on the item order
 * that UpdateSketch builds.
 */
namespace Cad.PlugIns.SurfaceEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Cad.CyAEC.Elements.Surfaces;
    using Cad.CyCore;
    using Cad.CyCore.Graphics3D;
    using Cad.CyGUI.Base;
    using Cad.CyGUI.Controls;
    using Cad.CyGUI.Drawing;
    using Cad.CyGUI.Sketches;
    using Cad.CyMath;
    using Cad.CyMath.Collections;
    using Cad.CyMath.Geo2D;
    using Cad.CyMath.Geo3D;
    using Cad.CyUtil;
    using Cad.CyVisu.Public;

    public partial class SurfacePropertiesPage : CyUserDialogPage
    {
        /// <summary>
        /// Set from Data in OnInitDialogPage; when Data is not a SurfaceProperties it stays null
        /// and the update, click and sketch paths back out early.
        /// </summary>
        private SurfaceProperties surfaceData;
        private System.Windows.Forms.GroupBox grpSize;
        private IContainer components = null;
        private System.Windows.Forms.GroupBox grpName;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label lblThickness;
        private NumericEditor numHeight;
        private NumericEditor numThickness;
        private System.Windows.Forms.GroupBox grpSurfaceSettings;
        private System.Windows.Forms.Label lblLowerBorder;
        private NumericEditor numLowerBorder;
        private NumericEditor numUpperBorder;
        private System.Windows.Forms.Label lblRightBorder;
        private System.Windows.Forms.Label lblUpperBorder;
        private NumericEditor numRightBorder;
        private NumericEditor numLeftBorder;
        private System.Windows.Forms.Label blbLeftBorder;
        private System.Windows.Forms.CheckBox chkCreateOpening;
        /// <summary>
        /// UpdateSketch fills this canvas with 2N items for N contours: index 0 is the raw outer
        /// contour, 1..N are the generated contour polygons, and N+1..2N-1 are the raw inner
        /// contours 1..N-1.
        /// </summary>
        private SketchDynamic sketchDynamic;
        private System.Windows.Forms.Label lblSurfacePoly;
        private NumericEditor numOffset;
        private System.Windows.Forms.ComboBox cboPolyType;
        private NumericEditor numWidth;
        private Cad.CyAEC.Materials.AECMaterialSelector aecMaterialSelector;
        private TextureTransformSelector textureTransformSelector;
        private System.Windows.Forms.Label lblTranslation;
        private System.Windows.Forms.CheckBox chkUniformBorder;
        private NumericEditor numUniformBorder;
        private System.Windows.Forms.Label lblArea;
        private NumericEditor numArea;
        private Button btnAdjustBase;

        /// <summary>
        /// Builds the controls immediately, because this chains to the constructor with
        /// preInitialize false.
        /// </summary>
        public SurfacePropertiesPage() : this(false)
        {
        }

        /// <summary>
        /// With preInitialize set, only the page size and title are read from the resources, and
        /// the controls are created later in PostInitialize.
        /// </summary>
        public SurfacePropertiesPage(bool preInitialize)
        {
            if (preInitialize)
            {
                this.preInitialized = true;
                var resources = new System.Resources.ResourceManager(typeof(SurfacePropertiesPage));
                this.preInitSize = (Size)resources.GetObject("$this.Size");
                this.preInitText = resources.GetString("$this.Text");
            }
            else
            {
                this.InitializePage();
            }
        }

        /// <summary>
        /// Releases the designer component container before the base class disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The updatingDialogData flag stays set while the combo box and selectors are filled, so
        /// the SelectedIndexChanged event raised by setting SelectedIndex reaches UpdateDialogData
        /// and returns Nothing instead of refreshing half-filled controls.
        /// </summary>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // Buffer data                                         
            this.updatingDialogData = true;
            this.surfaceData = this.Data as SurfaceProperties;
            if (this.surfaceData == null)
            {
                return;
            }

            // When the data has no BaseSurface parent, a new one is built from the properties and
            // attached, and the contour settings group is disabled.
            var surface = this.Data.Parent as BaseSurface;
            if (surface == null)
            {
                surface = new BaseSurface(this.surfaceData);
                this.Data.Parent = surface;
                grpSurfaceSettings.Enabled = false;
            }

            // Combo entries are in contour order: entry 0 is the main surface and entry i is
            // opening i, so the entry index doubles as the index into the contour lists.
            this.cboPolyType.Items.Add(ResourceHelper.GetString("strMainSurface"));
            for (int i = 1; i < surface.Contours[0].Contours.Count; i++)
            {
                this.cboPolyType.Items.Add(ResourceHelper.GetString("strOpening") + " " + i);
            }

            // Index -1 means no contour is selected, and the border fields are then neither read
            // nor written.
            this.cboPolyType.SelectedIndex = (surface.Contours[0].Contours.Count > 0) ? 0 : -1;

            #region Obtain Sketch

            var poly = new Poly3(surface.Contours[0][0]);
            poly.Transform(surface.Contours[0][0].GetPolygonPlane().CreateInverseMatrix());
            poly.Closed = true;
            #endregion

            // Only the first material and the first texture transform are shown here.
            if (this.surfaceData.Materials.Count > 0)
            {
                this.aecMaterialSelector.InitializeSelection(this.surfaceData.Materials, 0);
            }

            if (this.surfaceData.TextureTransformList.Count > 0)
            {
                this.textureTransformSelector.TextureTransform = this.surfaceData.TextureTransformList[0];
            }


            // The flag is cleared before the base call so that later updates pass the guard.
            this.updatingDialogData = false;
            base.OnInitDialogPage(sender, e);
        }

        /// <summary>
        /// With updateDialogData true, control values go into surfaceData and the method returns
        /// UpdateParent; with it false, data goes into the controls and it returns UpdateDialog.
        /// Missing data or a missing BaseSurface parent gives Failed, and a call made during
        /// another update gives Nothing.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            if (this.updatingDialogData)
            {
                return UpdateDialogDataResult.Nothing;
            }

            if (this.surfaceData == null)
            {
                return UpdateDialogDataResult.Failed;
            }

            var returnType = UpdateDialogDataResult.Update;
            // The parent is resolved here only to fail early; the sketch redraw below reads it
            // again.
            var surface = this.Data.Parent as BaseSurface;
            if (surface == null)
            {
                return UpdateDialogDataResult.Failed;
            }

            // Setting control values below can raise change events, and this flag makes any nested
            // UpdateDialogData call return Nothing until the finally block clears it.
            this.updatingDialogData = true;
            try
            {
                if (updateDialogData)
                {
                    this.surfaceData.Width = this.numWidth.Value;
                    this.surfaceData.Height = this.numHeight.Value;
                    this.surfaceData.Thickness = this.numThickness.Value;
                    // All border values and the uniform flag apply only to the contour currently
                    // chosen in the combo box.
                    if (this.cboPolyType.SelectedIndex > -1 && this.surfaceData.Contours.Count > 0)
                    {
                        this.surfaceData.Contours[this.cboPolyType.SelectedIndex].LeftBorder = this.numLeftBorder.Value;
                        this.surfaceData.Contours[this.cboPolyType.SelectedIndex].RightBorder = this.numRightBorder.Value;
                        this.surfaceData.Contours[this.cboPolyType.SelectedIndex].UpperBorder = this.numUpperBorder.Value;
                        this.surfaceData.Contours[this.cboPolyType.SelectedIndex].LowerBorder = this.numLowerBorder.Value;
                        this.surfaceData.Contours[this.cboPolyType.SelectedIndex].IsUniformBorder = this.chkUniformBorder.Checked;
                        // Index 0 is the main surface, which has no create-opening flag, so the
                        // flag is read or written only for openings.
                        if (this.cboPolyType.SelectedIndex > 0)
                        {
                            this.surfaceData.Contours[this.cboPolyType.SelectedIndex].Create = this.chkCreateOpening.Checked;
                        }
                    }
                                        
                    this.surfaceData.Offset = this.numOffset.Value;
                    returnType = UpdateDialogDataResult.UpdateParent;
                }
                else
                {
                    this.numWidth.Value = this.surfaceData.Width;
                    this.numHeight.Value = this.surfaceData.Height;
                    this.numThickness.Value = this.surfaceData.Thickness;
                    this.numOffset.Value = this.surfaceData.Offset;
                    if (this.cboPolyType.SelectedIndex > -1 && this.surfaceData.Contours.Count > 0)
                    {
                        this.numLeftBorder.Value = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].LeftBorder;
                        this.numRightBorder.Value = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].RightBorder;
                        this.numUpperBorder.Value = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].UpperBorder;
                        this.numLowerBorder.Value = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].LowerBorder;
                        this.chkUniformBorder.Checked = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].IsUniformBorder;
                        if (this.cboPolyType.SelectedIndex > 0)
                        {
                            this.chkCreateOpening.Checked = this.surfaceData.Contours[this.cboPolyType.SelectedIndex].Create;
                        }
                    }

                    returnType = UpdateDialogDataResult.UpdateDialog;
                }
            }
            catch (Exception ex)
            {
                // If an exception is logged here, returnType keeps its initial Update value.
                Logging.Log(this, "UpdateDialogData", ex, LoggingType.Error);
            }
            finally
            {
                this.updatingDialogData = false;
            }


            // The sketch is redrawn after both directions, and also after a logged exception.
            this.UpdateSketch();
            
            // The opening checkbox is disabled only for the main surface; index -1 leaves it
            // enabled.
            chkCreateOpening.Enabled = cboPolyType.SelectedIndex != 0;
            numUniformBorder.Enabled = chkUniformBorder.Checked ;

            return returnType;
        }

        /// <summary>
        /// Maps a clicked sketch item back to a combo index using the item layout from
        /// UpdateSketch. Setting SelectedIndex raises opening_Changed, which reloads the controls
        /// and the sketch.
        /// </summary>
        private void sketchDynamic_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.surfaceData == null)
            {
                return;
            }

            var item = this.sketchDynamic.FindSketchItem(e.X, e.Y);
            if (item == null)
            {
                return;
            }

            var primitives = this.sketchDynamic.GetPrimitives();
            int index = primitives.IndexOf(item);
            // Item 0 is the raw outer contour, and clicking it changes nothing.
            if (index < 1)
            {
                return;
            }

            if (index == 1)
            {
                this.cboPolyType.SelectedIndex = 0;
                return;
            }

            // Second half of the items holds the generated contours
            int contourCount = primitives.Count / 2 - 1;
            // Raw inner contour j sits at index N+j, and contourCount is N-1, so subtracting gives
            // j+1; for example, with N=3 a click on item 5 becomes index 3 and selects contour 2.
            if (index - 1 > contourCount)
            {
                index -= contourCount;
            }

            this.cboPolyType.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Rebuilds every sketch item from copies of the parent surface's contours, highlights the
        /// selected contour, and recomputes the area field. The item order it builds is relied on
        /// by sketchDynamic_MouseClick.
        /// </summary>
        private void UpdateSketch()
        {
            this.sketchDynamic.ItemList.Clear();

            var surface = this.Data.Parent as BaseSurface;
            if (surface == null)
            {
                return;
            }

            // Copies are taken so that the transforms and translations below do not move the
            // surface's own contours.
            var polyList = new Poly3ExList();
            foreach (var poly in surface.Contours)
            {
                var contour = new Poly3Ex();
                poly.CopyValuesTo(contour);
                polyList.Add(contour);
            }

            var sketchList = new List<SketchPolygon>();

            // First obtain values directly from the plane
            var matrix = polyList[0].GetPolygonPlane().CreateInverseMatrix();
            // The inverse plane matrix of the first polygon moves every polygon into that plane's
            // local XY coordinates, so z can be dropped later.
            foreach (var poly in polyList)
            {
                poly.Transform(matrix);
            }

            // Determine the localwide bounding box
            var polyBBox = polyList.GetBBox();

            // A direction of -1 mirrors the view by rotating 180 degrees about the bounding-box
            // centre around Z before the polygons are moved to the origin.
            if (surface.Direction == -1)
            {
                polyList.Rotate(polyBBox.GetCenter(), Vector3.unitZ, Util.DegreesToRadians(180));
            }

            // Moves the bounding-box minimum to (0,0), so the re-read box runs from zero to its
            // width and depth; the texture tile sizing below uses this box.
            polyList.Translate(new Vector3(-polyBBox.min.x, -polyBBox.min.y, 0));
            polyBBox = polyList.GetBBox();

            // Determine polygons
            var poly2List = new Poly2ExList();
            // Builds flat 2D copies by dropping z, and closes each contour.
            for (int i = 0; i < polyList.Count; i++)
            {
                var poly = new Poly2Ex();
                foreach (var contour3D in polyList[i].Contours)
                {
                    var contour2D = new Poly2();
                    foreach (var point in contour3D.Points)
                    {
                        contour2D.Points.Add(new Vector2(point.x, point.y));
                    }

                    contour2D.Closed = true;
                    poly.AddContour(contour2D);
                }

                poly2List.Add(poly);
            }

            // Determine global bounding box
            var width = poly2List[0].GetBBox().max.x - poly2List[0].GetBBox().min.x;
            // The world size comes from the first polygon set only. A 1/30 border is added, and
            // the shift by half of it leaves equal margins: a width of 6 gives a border of 0.2, a
            // world width of 6.2 and an offset of 0.1.
            var height = poly2List[0].GetBBox().max.y - poly2List[0].GetBBox().min.y;

            var borderX = width / 30;
            var borderY = height / 30;
                       
            this.sketchDynamic.WorldWidth = width + borderX;
            this.sketchDynamic.WorldHeight = height + borderY;

            // Shifting
            polyList.Translate(new Vector3(borderX / 2, borderY / 2, 0));
            // Both the 3D list and the 2D list are shifted, because later steps read from both.
            poly2List.Translate(new Vector2(borderX / 2, borderY / 2));

            //---------- Wand - Start -----------
            var polygon = new SketchPolygon(this.sketchDynamic, poly2List[0][0]);
            // The raw outer contour is a light gray solid item at index 0.
            polygon.Filling.FillStyle = FillStyle.Solid;
            polygon.Filling.FillColor = Color.LightGray;
            sketchList.Add(polygon);
            // The raw inner contours take their style from the matching entry in
            // surfaceData.Contours: contours that are not created get a gray outline with no fill,
            // and created ones get a light blue fill.
            for (int i = 1; i < poly2List[0].Contours.Count; i++)
            {
                var pathPolygon = poly2List[0][i];
                var sketchPolygon = new SketchPolygon(this.sketchDynamic, pathPolygon);
                if (!surfaceData.Contours[i].Create)
                {
                    sketchPolygon.Filling.BackColor = Color.Transparent;
                    sketchPolygon.Filling.FillStyle = FillStyle.Empty;
                    sketchPolygon.LineProps.LineColor = Color.Gray;
                }
                else
                {
                    sketchPolygon.LineProps.LineColor = Color.Black;
                    sketchPolygon.Filling.FillStyle = FillStyle.Solid;
                    sketchPolygon.Filling.FillColor = Color.LightBlue;
                }

                sketchList.Add(sketchPolygon);
            }

            // ---------- Wand- End -----------
           
            for (int i = 0; i < polyList[0].Contours.Count; i++)
            {
                // Each contour's settings are copied, or an empty-Guid contour is used when the
                // data lists none, and the copy is passed with Inverted cleared to
                // BuildContourPolygon for index i.
                SurfaceContour contour;
                if (surfaceData.Contours.Count > 0)
                {
                    contour = new SurfaceContour(surfaceData.Contours[i]);
                }
                else
                {
                    contour = new SurfaceContour(Guid.Empty);
                }

                contour.Inverted = false;
                var contourPolygon = SurfaceEditor.BuildContourPolygon(contour, polyList, i);
                var pathPolygon = new Poly2();
                foreach (var point in contourPolygon.Points)
                {
                    pathPolygon.Points.Add(new Vector2(point.x, point.y));
                }

                // First item is the surface itself, the others are only "newly created" contours
                if (i == 0)
                {
                    // The generated main contour may carry a tiled texture image, sized from the
                    // first texture transform.
                    var sketchPolygon = new SketchPolygon(this.sketchDynamic, pathPolygon);
                    // Insert textures if necessary
                    if (this.surfaceData.Material.VisuMaterial.BaseTexture != null && !string.IsNullOrEmpty(this.surfaceData.Material.VisuMaterial.BaseTexture.Name))
                    {
                        var scale = new Vector3();
                        var translation = new Vector3();
                        var rotation = new Vector3();
                        var shear = new Vector3();
                        // The first texture transform matrix is split into scale, translation,
                        // rotation and shear; the Z rotation turns the image, and the scale and
                        // translation set the tile size and offset.
                        Matrix4.Decompose(this.surfaceData.TextureTransformList[0].Matrix, scale, translation, rotation, shear);
                        sketchPolygon.ImageRotation = rotation.z;
                        var texture = SceneManager.LoadTexture(this.surfaceData.Material.VisuMaterial.BaseTexture.Name);
                        System.Drawing.Bitmap bitmap;
                        if (texture != null)
                        {
                            bitmap = texture.CreateBitmap();
                        }
                        else
                        {
                            bitmap = new Bitmap(10, 10);
                        }

                        int pixelX;
                        int pixelY;
                        // A landscape box sizes tiles from the usable canvas width, otherwise from
                        // the height; for example, (400 - 2*10 - 4) / 4 units gives 94 px per
                        // unit, and a scale.x of 0.5 doubles that to a 188 px tile.
                        if (polyBBox.Width > polyBBox.Depth)
                        {
                            pixelX = Util.RoundToInt(((sketchDynamic.Width - this.sketchDynamic.BaseSketch.Transformation.OffsetX * 2 - 4) / polyBBox.max.x) * (1 / scale.x));
                            pixelY = Util.RoundToInt(pixelX / (1 / scale.x) * (1 / scale.y));
                        }
                        else
                        {
                            pixelY = Util.RoundToInt(((this.sketchDynamic.Height - this.sketchDynamic.BaseSketch.Transformation.OffsetY * 2 - 4) / (polyBBox.max.y + 0.2)) * (1 / scale.y));
                            pixelX = Util.RoundToInt(pixelY / (1 / scale.y) * (1 / scale.x));
                        }

                        // A tile is drawn only when both pixel sizes are positive, and the source
                        // bitmap, or a 10x10 blank bitmap when the texture does not load, is
                        // disposed either way.
                        if (pixelX > 0 && pixelY > 0)
                        {
                            sketchPolygon.ImageOffsetX = translation.x * pixelX;
                            sketchPolygon.ImageOffsetY = translation.y * pixelY;
                            var tileBitmap = new Bitmap(pixelX, pixelY);
                            var graphic = Graphics.FromImage(tileBitmap);
                            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                            graphic.DrawImage(bitmap, 0, 0, tileBitmap.Width, tileBitmap.Height);
                            graphic.Dispose();
                            sketchPolygon.ImageTiled = true;
                            sketchPolygon.Filling.Image = tileBitmap;
                        }
                        bitmap.Dispose();
                    }

                    sketchPolygon.LineProps.Width = 1;

                    // Inserting at 1 puts the generated main contour ahead of the raw inner
                    // contours already in the list.
                    sketchList.Insert(1, sketchPolygon);
                }
                else
                {
                    var sketchPolygon = new SketchPolygon(this.sketchDynamic, pathPolygon);
                    if (!this.surfaceData.Contours[i].Create)
                    {
                        sketchPolygon.Filling.BackColor = Color.Transparent;
                        sketchPolygon.Filling.FillStyle = FillStyle.Empty;
                        sketchPolygon.LineProps.LineColor = Color.Gray;
                    }
                    else
                    {
                        sketchPolygon.LineProps.LineColor = Color.Black;
                        sketchPolygon.Filling.FillStyle = FillStyle.Solid;
                        sketchPolygon.Filling.FillColor = Color.LightGray;
                    }

                    sketchPolygon.LineProps.Width = 1;

                    // Generated contour i goes to index 1+i, which pushes the raw inner contours
                    // to the end of the list.
                    sketchList.Insert(1 + i, sketchPolygon);
                }
            }


            foreach (var primitive in sketchList)
            {
                this.sketchDynamic.AddPrimitive(primitive);
            }

            // Both items of the selected contour turn red: the generated one at index+1, and the
            // raw one at 0 for the main surface or at index+N for an opening.
            int itemIndex = this.cboPolyType.SelectedIndex + 1;
            this.sketchDynamic.ItemList[itemIndex].Element.LineProps.LineColor = Color.Red;
            this.sketchDynamic.ItemList[itemIndex == 1 ? 0 : itemIndex + this.sketchDynamic.ItemList.Count / 2 - 1].Element.LineProps.LineColor = Color.Red;
            this.sketchDynamic.Refresh();

            // Determine area
            double correction = 0;
            // The area starts from the generated main contour, which is sketch item 1.
            var remainingSurfs = new Poly2List();
            remainingSurfs.Add(sketchList[1].Polygon);
            // Only openings marked Create are tested, by counting how many of their points lie
            // inside the first remaining polygon.
            for (int i = 1; i < this.surfaceData.Contours.Count; i++)
            {
                int inPoints = 0;
                if (surfaceData.Contours[i].Create) 
                {
                    // Check inner points, where target polygon is virtual opening
                    for (int k = 0; k < sketchList[i + 1].Polygon.Points.Count; k++)
                    {
                        var point = sketchList[i + 1].Polygon.Points[k];
                        // Compare against base surface polygon
                        if (remainingSurfs[0].IsPointInside(point, true, true))
                        {
                            inPoints++;
                        }
                    }
                }

                // Openings with no points inside leave the area unchanged.
                if (inPoints != 0)
                {                    
                    // A partly overlapping opening is clipped away from the first remaining
                    // polygon, and the clip result replaces the remaining list; an opening that
                    // lies wholly inside has its area subtracted through correction instead.
                    if (inPoints < sketchList[i + 1].Polygon.Points.Count)
                    {
                        // Solve with clipping.
                        remainingSurfs = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, remainingSurfs[0], sketchList[i + 1].Polygon);
                    }
                    else
                    {
                        // Completely inside: subtract surface from actual area
                        correction -= sketchList[i + 1].Polygon.Area;
                    }
                }
            }

            // The area is the sum of the remaining polygons plus the negative correction, rounded
            // to two decimals.
            double calcedArea = 0;

            foreach (Poly2 remainingSurf in remainingSurfs)
            {
                calcedArea += remainingSurf.Area;
            }
            numArea.Value = Util.Round(calcedArea + correction,2);
        }

        /// <summary>
        /// Controls are created only while the page has none, so a second call does not duplicate
        /// them.
        /// </summary>
        private void InitializePage()
        {
            if (this.Controls.Count == 0)
            {
                this.InitializeComponent();
            }
        }

        /// <summary>
        /// Completes a pre-initialized page by building its controls after the base initialization.
        /// </summary>
        public override void PostInitialize()
        {
            base.PostInitialize();
            this.InitializePage();
        }

        /// <summary>
        /// A change of the selected contour reloads the controls from the data, which also redraws
        /// the sketch.
        /// </summary>
        private void opening_Changed(object sender, EventArgs e)
        {
            this.UpdateDialogData(false);
        }

        /// <summary>
        /// With uniform borders checked, the edited value is copied into the other three border
        /// fields, and the page reports a change in every case.
        /// </summary>
        private void numBorder_Changed(object sender, EventArgs e)
        {
            var changedControl = sender as NumericEditor;
            // Controls set here raise their own change events, and each of those copies the same
            // value again.
            if (changedControl != null && this.chkUniformBorder.Checked)
            {
                if (changedControl != this.numLeftBorder)
                {
                    this.numLeftBorder.Value = changedControl.Value;
                }

                if (changedControl != this.numRightBorder)
                {
                    this.numRightBorder.Value = changedControl.Value;
                }

                if (changedControl != this.numUpperBorder)
                {
                    this.numUpperBorder.Value = changedControl.Value;
                }

                if (changedControl != this.numLowerBorder)
                {
                    this.numLowerBorder.Value = changedControl.Value;
                }
            }
            this.OnDialogPageChanged(sender, e);
        }

        /// <summary>
        /// Resets the first texture transform and scales it by the reciprocals of the width and
        /// height, so a width of 4 and a height of 2 give 0.25 and 0.5, and then redraws the
        /// sketch.
        /// </summary>
        private void btnAdjustBase_Click(object sender, EventArgs e)
        {
            this.surfaceData.TextureTransformList[0].Reset();
            this.surfaceData.TextureTransformList[0].Scale(1/surfaceData.Width, 1/surfaceData.Height);
            UpdateSketch();
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SurfacePropertiesPage));
            this.grpName = new System.Windows.Forms.GroupBox();
            this.numArea = new NumericEditor();
            this.lblArea = new System.Windows.Forms.Label();
            this.aecMaterialSelector = new Cad.CyAEC.Materials.AECMaterialSelector();
            this.lblTranslation = new System.Windows.Forms.Label();
            this.textureTransformSelector = new TextureTransformSelector();
            this.numOffset = new NumericEditor();
            this.numHeight = new NumericEditor();
            this.numWidth = new NumericEditor();
            this.numThickness = new NumericEditor();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblThickness = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.grpSize = new System.Windows.Forms.GroupBox();
            this.sketchDynamic = new Cad.CyGUI.Sketches.SketchDynamic();
            this.grpSurfaceSettings = new System.Windows.Forms.GroupBox();
            this.numUniformBorder = new NumericEditor();
            this.chkUniformBorder = new System.Windows.Forms.CheckBox();
            this.lblSurfacePoly = new System.Windows.Forms.Label();
            this.chkCreateOpening = new System.Windows.Forms.CheckBox();
            this.cboPolyType = new System.Windows.Forms.ComboBox();
            this.lblUpperBorder = new System.Windows.Forms.Label();
            this.blbLeftBorder = new System.Windows.Forms.Label();
            this.numLowerBorder = new NumericEditor();
            this.numRightBorder = new NumericEditor();
            this.numLeftBorder = new NumericEditor();
            this.numUpperBorder = new NumericEditor();
            this.lblLowerBorder = new System.Windows.Forms.Label();
            this.lblRightBorder = new System.Windows.Forms.Label();
            this.btnAdjustBase = new System.Windows.Forms.Button();
            grpName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThickness)).BeginInit();
            grpSize.SuspendLayout();
            grpSurfaceSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUniformBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRightBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeftBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // grpName
            // 
            this.grpName.Controls.Add(this.btnAdjustBase);
            this.grpName.Controls.Add(this.numArea);
            this.grpName.Controls.Add(this.lblArea);
            this.grpName.Controls.Add(this.aecMaterialSelector);
            this.grpName.Controls.Add(this.lblTranslation);
            this.grpName.Controls.Add(this.textureTransformSelector);
            this.grpName.Controls.Add(this.numOffset);
            this.grpName.Controls.Add(this.numHeight);
            this.grpName.Controls.Add(this.numWidth);
            this.grpName.Controls.Add(this.numThickness);
            this.grpName.Controls.Add(this.lblHeight);
            this.grpName.Controls.Add(this.lblThickness);
            this.grpName.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.grpName, "grpName");
            this.grpName.Name = "grpName";
            this.grpName.TabStop = false;
            // 
            // numArea
            // 
            this.numArea.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numArea, "numArea");
            this.numArea.MaxValue = 10000000000000D;
            this.numArea.MinValue = -100D;
            this.numArea.Name = "numArea";
            this.numArea.ValueType = NumericValueType.UnSigned;
            // 
            // lblArea
            // 
            resources.ApplyResources(this.lblArea, "lblArea");
            this.lblArea.Name = "lblArea";
            // 
            // aecMaterialSelector
            // 
            this.aecMaterialSelector.DynamicList = false;
            resources.ApplyResources(this.aecMaterialSelector, "aecMaterialSelector");
            this.aecMaterialSelector.Name = "aecMaterialSelector";
            // 
            // lblTranslation
            // 
            resources.ApplyResources(this.lblTranslation, "lblTranslation");
            this.lblTranslation.Name = "lblTranslation";
            // 
            // textureTransformSelector
            // 
            resources.ApplyResources(this.textureTransformSelector, "textureTransformSelector");
            this.textureTransformSelector.Name = "textureTransformSelector";
            this.textureTransformSelector.TextureTransform = null;
            // 
            // numOffset
            // 
            this.numOffset.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numOffset, "numOffset");
            this.numOffset.MinValue = -100D;
            this.numOffset.Name = "numOffset";
            this.numOffset.ValueType = NumericValueType.UnSigned;
            // 
            // numHeight
            // 
            this.numHeight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numHeight, "numHeight");
            this.numHeight.Name = "numHeight";
            this.numHeight.ValueType = NumericValueType.UnSigned;
            // 
            // numWidth
            // 
            this.numWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.Name = "numWidth";
            this.numWidth.ValueType = NumericValueType.UnSigned;
            // 
            // numThickness
            // 
            this.numThickness.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numThickness, "numThickness");
            this.numThickness.MaxValue = 6.283185D;
            this.numThickness.Name = "numThickness";
            this.numThickness.ValueType = NumericValueType.UnSigned;
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblThickness
            // 
            resources.ApplyResources(this.lblThickness, "lblThickness");
            this.lblThickness.Name = "lblThickness";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // grpSize
            // 
            this.grpSize.Controls.Add(this.sketchDynamic);
            resources.ApplyResources(this.grpSize, "grpSize");
            this.grpSize.Name = "grpSize";
            this.grpSize.TabStop = false;
            // 
            // sketchDynamic
            // 
            resources.ApplyResources(this.sketchDynamic, "sketchDynamic");
            this.sketchDynamic.BackColor = System.Drawing.Color.White;
            this.sketchDynamic.DecimalPlaces = 4;
            this.sketchDynamic.Name = "sketchDynamic";
            this.sketchDynamic.VirtualSize = new System.Drawing.Size(651, 252);
            // 
            // grpSurfaceSettings
            // 
            this.grpSurfaceSettings.Controls.Add(this.numUniformBorder);
            this.grpSurfaceSettings.Controls.Add(this.chkUniformBorder);
            this.grpSurfaceSettings.Controls.Add(this.lblSurfacePoly);
            this.grpSurfaceSettings.Controls.Add(this.chkCreateOpening);
            this.grpSurfaceSettings.Controls.Add(this.cboPolyType);
            this.grpSurfaceSettings.Controls.Add(this.lblUpperBorder);
            this.grpSurfaceSettings.Controls.Add(this.blbLeftBorder);
            this.grpSurfaceSettings.Controls.Add(this.numLowerBorder);
            this.grpSurfaceSettings.Controls.Add(this.numRightBorder);
            this.grpSurfaceSettings.Controls.Add(this.numLeftBorder);
            this.grpSurfaceSettings.Controls.Add(this.numUpperBorder);
            this.grpSurfaceSettings.Controls.Add(this.lblLowerBorder);
            this.grpSurfaceSettings.Controls.Add(this.lblRightBorder);
            resources.ApplyResources(this.grpSurfaceSettings, "grpSurfaceSettings");
            this.grpSurfaceSettings.Name = "grpSurfaceSettings";
            this.grpSurfaceSettings.TabStop = false;
            // 
            // numUniformBorder
            // 
            this.numUniformBorder.BackColor = System.Drawing.Color.Transparent;
            this.numUniformBorder.DecimalPlaces = -4;
            resources.ApplyResources(this.numUniformBorder, "numUniformBorder");
            this.numUniformBorder.MaxValue = 1000D;
            this.numUniformBorder.MinValue = -1000D;
            this.numUniformBorder.Name = "numUniformBorder";
            this.numUniformBorder.Value = 0D;
            this.numUniformBorder.ValueType = NumericValueType.UnSigned;
            // 
            // chkUniformBorder
            // 
            this.chkUniformBorder.Checked = true;
            this.chkUniformBorder.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkUniformBorder, "chkUniformBorder");
            this.chkUniformBorder.Name = "chkUniformBorder";
            this.chkUniformBorder.UseVisualStyleBackColor = true;
            // 
            // lblSurfacePoly
            // 
            resources.ApplyResources(this.lblSurfacePoly, "lblSurfacePoly");
            this.lblSurfacePoly.Name = "lblSurfacePoly";
            // 
            // chkCreateOpening
            // 
            this.chkCreateOpening.Checked = true;
            this.chkCreateOpening.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkCreateOpening, "chkCreateOpening");
            this.chkCreateOpening.Name = "chkCreateOpening";
            this.chkCreateOpening.UseVisualStyleBackColor = true;
            // 
            // cboPolyType
            // 
            this.cboPolyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPolyType.FormattingEnabled = true;
            resources.ApplyResources(this.cboPolyType, "cboPolyType");
            this.cboPolyType.Name = "cboPolyType";
            this.cboPolyType.SelectedIndexChanged += new System.EventHandler(this.opening_Changed);
            // 
            // lblUpperBorder
            // 
            resources.ApplyResources(this.lblUpperBorder, "lblUpperBorder");
            this.lblUpperBorder.Name = "lblUpperBorder";
            // 
            // blbLeftBorder
            // 
            resources.ApplyResources(this.blbLeftBorder, "blbLeftBorder");
            this.blbLeftBorder.Name = "blbLeftBorder";
            // 
            // numLowerBorder
            // 
            this.numLowerBorder.BackColor = System.Drawing.Color.Transparent;
            this.numLowerBorder.DecimalPlaces = -4;
            resources.ApplyResources(this.numLowerBorder, "numLowerBorder");
            this.numLowerBorder.MaxValue = 1000D;
            this.numLowerBorder.MinValue = -1000D;
            this.numLowerBorder.Name = "numLowerBorder";
            this.numLowerBorder.Value = 0D;
            this.numLowerBorder.ValueType = NumericValueType.UnSigned;
            this.numLowerBorder.ValueChanging += new System.EventHandler(this.numBorder_Changed);
            this.numLowerBorder.ValueChanged += new System.EventHandler(this.numBorder_Changed);
            // 
            // numRightBorder
            // 
            this.numRightBorder.BackColor = System.Drawing.Color.Transparent;
            this.numRightBorder.DecimalPlaces = -4;
            resources.ApplyResources(this.numRightBorder, "numRightBorder");
            this.numRightBorder.MaxValue = 1000D;
            this.numRightBorder.MinValue = -1000D;
            this.numRightBorder.Name = "numRightBorder";
            this.numRightBorder.Value = 0D;
            this.numRightBorder.ValueType = NumericValueType.UnSigned;
            this.numRightBorder.ValueChanging += new System.EventHandler(this.numBorder_Changed);
            this.numRightBorder.ValueChanged += new System.EventHandler(this.numBorder_Changed);
            // 
            // numLeftBorder
            // 
            this.numLeftBorder.BackColor = System.Drawing.Color.Transparent;
            this.numLeftBorder.DecimalPlaces = -4;
            resources.ApplyResources(this.numLeftBorder, "numLeftBorder");
            this.numLeftBorder.MaxValue = 1000D;
            this.numLeftBorder.MinValue = -1000D;
            this.numLeftBorder.Name = "numLeftBorder";
            this.numLeftBorder.Value = 0D;
            this.numLeftBorder.ValueType = NumericValueType.UnSigned;
            this.numLeftBorder.ValueChanging += new System.EventHandler(this.numBorder_Changed);
            this.numLeftBorder.ValueChanged += new System.EventHandler(this.numBorder_Changed);
            // 
            // numUpperBorder
            // 
            this.numUpperBorder.BackColor = System.Drawing.Color.Transparent;
            this.numUpperBorder.DecimalPlaces = -4;
            resources.ApplyResources(this.numUpperBorder, "numUpperBorder");
            this.numUpperBorder.MaxValue = 1000D;
            this.numUpperBorder.MinValue = -1000D;
            this.numUpperBorder.Name = "numUpperBorder";
            this.numUpperBorder.Value = 0D;
            this.numUpperBorder.ValueType = NumericValueType.UnSigned;
            this.numUpperBorder.ValueChanging += new System.EventHandler(this.numBorder_Changed);
            this.numUpperBorder.ValueChanged += new System.EventHandler(this.numBorder_Changed);
            // 
            // lblLowerBorder
            // 
            resources.ApplyResources(this.lblLowerBorder, "lblLowerBorder");
            this.lblLowerBorder.Name = "lblLowerBorder";
            // 
            // lblRightBorder
            // 
            resources.ApplyResources(this.lblRightBorder, "lblRightBorder");
            this.lblRightBorder.Name = "lblRightBorder";
            // 
            // btnAdjustBase
            // 
            resources.ApplyResources(this.btnAdjustBase, "btnAdjustBase");
            this.btnAdjustBase.Name = "btnAdjustBase";
            this.btnAdjustBase.UseVisualStyleBackColor = true;
            this.btnAdjustBase.Click += new System.EventHandler(this.btnAdjustBase_Click);
            // 
            // SurfacePropertiesPage
            // 
            this.Controls.Add(this.grpSurfaceSettings);
            this.Controls.Add(this.grpSize);
            this.Controls.Add(this.grpName);
            this.Name = "SurfacePropertiesPage";
            resources.ApplyResources(this, "$this");
            grpName.ResumeLayout(false);
            grpName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThickness)).EndInit();
            grpSize.ResumeLayout(false);
            grpSurfaceSettings.ResumeLayout(false);
            grpSurfaceSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUniformBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRightBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeftBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
