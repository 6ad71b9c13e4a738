// Stand-in for the CAD system (not the real SDK): surface areas (contours in a plane with openings), their contours' settings and properties.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyUtil.Configuration;
using Cad.CyVisu.Public;

namespace Cad.CyAEC.Elements.Surfaces
{
    /// <summary>Elements that show a surface area: their contour.</summary>
    public partial interface ISurfaceAreaDisplayElement
    {
        Poly3ExList Contour { get; }
    }

    /// <summary>Settings of one contour of a surface (the outline or an opening): its borders and whether the opening is cut out.</summary>
    [Serializable]
    public partial class SurfaceContour : ISerializable
    {
        public SurfaceContour(Guid refGuid)
        {
            RefGuid = refGuid;
            Create = true;
        }

        public SurfaceContour(SurfaceContour source)
        {
            RefGuid = source.RefGuid;
            LeftBorder = source.LeftBorder;
            RightBorder = source.RightBorder;
            LowerBorder = source.LowerBorder;
            UpperBorder = source.UpperBorder;
            IsUniformBorder = source.IsUniformBorder;
            Create = source.Create;
            Inverted = source.Inverted;
            InnerContour = source.InnerContour;
        }

        protected SurfaceContour(SerializationInfo info, StreamingContext context)
        {
            RefGuid = (Guid)info.GetValue("refGuid", typeof(Guid));
            LeftBorder = info.GetDouble("leftBorder");
            RightBorder = info.GetDouble("rightBorder");
            LowerBorder = info.GetDouble("lowerBorder");
            UpperBorder = info.GetDouble("upperBorder");
            IsUniformBorder = info.GetBoolean("isUniformBorder");
            Create = info.GetBoolean("create");
            Inverted = info.GetBoolean("inverted");
            InnerContour = info.GetBoolean("innerContour");
        }

        /// <summary>The object (e.g. the opening) that the contour comes from.</summary>
        public Guid RefGuid { get; set; }

        public double LeftBorder { get; set; }

        public double RightBorder { get; set; }

        public double LowerBorder { get; set; }

        public double UpperBorder { get; set; }

        public bool IsUniformBorder { get; set; }

        /// <summary>The opening is cut out of the surface.</summary>
        public bool Create { get; set; }

        public bool Inverted { get; set; }

        /// <summary>The contour is an opening (not the outline).</summary>
        public bool InnerContour { get; set; }

        /// <summary>A copy of the same class.</summary>
        internal SurfaceContour CopyContour()
        {
            return (SurfaceContour)MemberwiseClone();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("refGuid", RefGuid);
            info.AddValue("leftBorder", LeftBorder);
            info.AddValue("rightBorder", RightBorder);
            info.AddValue("lowerBorder", LowerBorder);
            info.AddValue("upperBorder", UpperBorder);
            info.AddValue("isUniformBorder", IsUniformBorder);
            info.AddValue("create", Create);
            info.AddValue("inverted", Inverted);
            info.AddValue("innerContour", InnerContour);
        }
    }

    /// <summary>Properties of a surface area: size, thickness, offset, contours' settings, material and line properties.</summary>
    [Serializable]
    public partial class BaseSurfaceProperties : AECProperties
    {
        protected List<SurfaceContour> contours = new List<SurfaceContour>();
        private LineProperties lineProps = new LineProperties();
        private double width;
        private double height;
        private double thickness = 0.1;
        private double offset;

        public BaseSurfaceProperties(Type elementType, int subType, string materialName, bool ignoreMaterials)
            : base(elementType, subType)
        {
            IgnoreMaterials = ignoreMaterials;
            if (!ignoreMaterials)
            {
                AECMaterial material = AECManager.MaterialDatabase.CreateMaterial(materialName, false, true);
                if (material != null)
                {
                    materials.Add(material);
                    // Derived properties that hold their own list make it after this constructor (null here).
                    TextureTransformList?.Add(new Transform3D());
                }
            }
        }

        public BaseSurfaceProperties(BaseSurfaceProperties source) : base(source)
        {
            source.CopySurfaceValuesTo(this);
        }

        protected BaseSurfaceProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            width = info.GetDouble("width");
            height = info.GetDouble("height");
            thickness = info.GetDouble("thickness");
            offset = info.GetDouble("offset");
            lineProps = (LineProperties)info.GetValue("lineProps", typeof(LineProperties)) ?? new LineProperties();
            foreach (SerializationEntry entry in info)
            {
                // Data of old versions (DataVersion 0) has none here: the derived class reads them.
                if (entry.Name == "contours" && entry.Value is List<SurfaceContour> list)
                {
                    contours = list;
                }
            }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public double Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        /// <summary>Distance of the surface from its plane (along the normal).</summary>
        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>Settings of the contours: [0] the outline, then one an opening.</summary>
        public List<SurfaceContour> Contours => contours;

        /// <summary>The main material (the first of the list).</summary>
        public IAECMaterial Material
        {
            get { return materials.Count > 0 ? materials[0] : null; }
            set
            {
                if (materials.Count > 0)
                {
                    materials[0] = value;
                }
                else
                {
                    materials.Add(value);
                }
            }
        }

        public LineProperties LineProps => lineProps;

        private void CopySurfaceValuesTo(BaseSurfaceProperties destination)
        {
            destination.width = width;
            destination.height = height;
            destination.thickness = thickness;
            destination.offset = offset;
            destination.lineProps = new LineProperties(lineProps);
            List<SurfaceContour> copies = new List<SurfaceContour>();
            foreach (SurfaceContour contour in contours)
            {
                copies.Add(contour?.CopyContour());
            }
            destination.contours = copies;
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseSurfaceProperties properties && properties != this)
            {
                CopySurfaceValuesTo(properties);
            }
        }

        public override object Clone()
        {
            return new BaseSurfaceProperties(this);
        }

        /// <summary>Reads thickness and offset from the settings category; a value it lacks stays.</summary>
        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            thickness = category.GetValue("thickness", thickness);
            offset = category.GetValue("offset", offset);
            return true;
        }

        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            category.SetValue("thickness", thickness);
            category.SetValue("offset", offset);
            return true;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("width", width);
            info.AddValue("height", height);
            info.AddValue("thickness", thickness);
            info.AddValue("offset", offset);
            info.AddValue("lineProps", lineProps);
            info.AddValue("contours", contours);
        }
    }

    /// <summary>
    /// A surface area: contours (the outline and its openings, Contours[0]) in a plane, with the objects
    /// it refers to (e.g. the walls it was drawn on), its properties and materials.
    /// </summary>
    [Serializable]
    public partial class BaseSurfaceArea : BConstructionalElement
    {
        private Poly3ExList contours = new Poly3ExList();
        private Plane plane = new Plane();
        private List<Guid> referencedGuids = new List<Guid>();
        private int direction = 1;

        public BaseSurfaceArea()
        {
        }

        public BaseSurfaceArea(Document doc, Poly3ExList contours, BasePropertiesCollList properties, List<Guid> parentGuids, Plane plane)
            : base(doc, properties)
        {
            if (contours != null)
            {
                foreach (Poly3Ex contour in contours)
                {
                    this.contours.Add(new Poly3Ex(contour));
                }
            }
            if (parentGuids != null)
            {
                referencedGuids.AddRange(parentGuids);
            }
            if (plane != null)
            {
                this.plane = new Plane(plane);
            }
            else if (this.contours.Count > 0 && this.contours[0].GetPolygonPlane() != null)
            {
                this.plane = new Plane(this.contours[0].GetPolygonPlane());
            }
            if (this.plane != null && this.contours.Count > 0 && this.contours[0].GetPolygonPlane() != null)
            {
                direction = Vector3.Dot(this.plane.Normal, this.contours[0].GetPolygonPlane().Normal) < 0.0 ? -1 : 1;
            }
        }

        public BaseSurfaceArea(BaseSurfaceArea source) : base(source)
        {
            foreach (Poly3Ex contour in source.contours)
            {
                contours.Add(new Poly3Ex(contour));
            }
            plane = new Plane(source.plane);
            referencedGuids.AddRange(source.referencedGuids);
            direction = source.direction;
            ShowFillPropsInSectionView = source.ShowFillPropsInSectionView;
        }

        protected BaseSurfaceArea(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            contours = (Poly3ExList)info.GetValue("contours", typeof(Poly3ExList)) ?? new Poly3ExList();
            plane = (Plane)info.GetValue("plane", typeof(Plane)) ?? new Plane();
            referencedGuids = (List<Guid>)info.GetValue("referencedGuids", typeof(List<Guid>)) ?? new List<Guid>();
            direction = info.GetInt32("direction");
            ShowFillPropsInSectionView = info.GetBoolean("showFillPropsInSectionView");
        }

        public override object CloneUndo()
        {
            return new BaseSurfaceArea(this);
        }

        /// <summary>The contours of the surface in world coordinates: [0] the outline with its openings.</summary>
        public Poly3ExList Contours => contours;

        public Plane Plane => plane;

        /// <summary>1 where the contours run with the plane's normal, -1 against it.</summary>
        public int Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public bool ShowFillPropsInSectionView { get; set; }

        /// <summary>The objects that the surface was made on (walls, surfaces).</summary>
        public List<Guid> ReferencedGuids => referencedGuids;

        public virtual BaseSurfaceProperties Props
        {
            get
            {
                foreach (BaseProperties properties in objectProps)
                {
                    if (properties is BaseSurfaceProperties surfaceProperties)
                    {
                        return surfaceProperties;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Brings the contours' settings of the properties in line with the contours: one setting for the
        /// outline and one an opening; new openings are cut out where createOpenings is set.
        /// </summary>
        public virtual void UpdateOpenings(bool createOpenings)
        {
            BaseSurfaceProperties properties = Props;
            if (properties == null)
            {
                return;
            }
            int count = contours.Count > 0 ? contours[0].Contours.Count : 0;
            List<SurfaceContour> settings = properties.Contours;
            while (settings.Count < count)
            {
                SurfaceContour contour = new SurfaceContour(Guid.Empty);
                contour.InnerContour = settings.Count > 0;
                contour.Create = settings.Count == 0 || createOpenings;
                settings.Add(contour);
            }
            while (settings.Count > count && settings.Count > 1)
            {
                settings.RemoveAt(settings.Count - 1);
            }
        }

        /// <summary>The surface's scene node: its contours (world coordinates), named by the object's Guid.</summary>
        public override ISceneNode CreateVisualizationObject()
        {
            IGeometryNode node = SceneManager.CreateGeometryNode();
            node.GUID = objectGuid;
            node.Name = GetType().Name;
            node.Selectable = true;
            if (visualizationMaterials.Count > 0)
            {
                node.Material = visualizationMaterials[0];
            }
            else if (Props?.Material?.VisuMaterial != null)
            {
                node.Material = Props.Material.VisuMaterial;
            }
            foreach (Poly3Ex contour in contours)
            {
                node.AddPolygon(contour);
            }
            visualizationObject = node;
            return node;
        }

        /// <summary>Moves the contours (and the plane); the geometry is built anew.</summary>
        public override void Move(Vector3 delta, bool undo)
        {
            contours.Translate(delta);
            UpdatePlane();
            ConstructSolidGeometry();
            SendEvent(BaseObjectEventDescription.Moved, new Vector3(delta));
        }

        /// <summary>Rotates the contours (and the plane) about the axis through the centre; the geometry is built anew.</summary>
        public override void Rotate(Vector3 center, Vector3 axis, double angle, bool undo)
        {
            contours.Rotate(center, axis, angle);
            UpdatePlane();
            ConstructSolidGeometry();
            SendEvent(BaseObjectEventDescription.Rotated, new BaseObjectEventDataRotated(center, axis, angle));
        }

        private void UpdatePlane()
        {
            Plane polygonPlane = contours.Count > 0 ? contours[0].GetPolygonPlane() : null;
            if (polygonPlane != null)
            {
                plane.CopyValuesFrom(polygonPlane);
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("contours", contours);
            info.AddValue("plane", plane);
            info.AddValue("referencedGuids", referencedGuids);
            info.AddValue("direction", direction);
            info.AddValue("showFillPropsInSectionView", ShowFillPropsInSectionView);
        }
    }
}
