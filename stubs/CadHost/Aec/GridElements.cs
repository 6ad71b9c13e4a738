// Stand-in for the CAD system (not the real SDK): grid (raster) elements: the element, its row and column elements, their properties and the AEC grid field.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyAEC.Collections;
using Cad.CyAEC.Elements.Grids;
using Cad.CyAEC.Elements.Profile;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;

namespace Cad.CyAEC.Elements.Grids
{
    /// <summary>Properties of a row or column element of a grid: its materials and profiles.</summary>
    [Serializable]
    public partial class BaseGridArrayElementProperties : AECProperties
    {
        private Vector3 profileOffset = new Vector3();
        private Vector3 profileScale = new Vector3(1.0, 1.0, 1.0);
        private string profileFileH = string.Empty;
        private string profileFileV = string.Empty;
        private bool createProfiles = true;

        public BaseGridArrayElementProperties(Type elementType, int subType) : base(elementType, subType)
        {
        }

        public BaseGridArrayElementProperties(BaseGridArrayElementProperties source) : base(source)
        {
            source.CopyArrayValuesTo(this);
        }

        protected BaseGridArrayElementProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            profileOffset = (Vector3)info.GetValue("profileOffset", typeof(Vector3));
            profileScale = (Vector3)info.GetValue("profileScale", typeof(Vector3));
            profileFileH = info.GetString("profileFileH");
            profileFileV = info.GetString("profileFileV");
            createProfiles = info.GetBoolean("createProfiles");
        }

        /// <summary>Offset of the profile from the grid's lines (x, y in the profile's section, z from the surface).</summary>
        public Vector3 ProfileOffset
        {
            get { return profileOffset; }
            set { profileOffset = value ?? new Vector3(); }
        }

        public Vector3 ProfileScale
        {
            get { return profileScale; }
            set { profileScale = value ?? new Vector3(1.0, 1.0, 1.0); }
        }

        public string ProfileFileH
        {
            get { return profileFileH; }
            set { profileFileH = value; }
        }

        public string ProfileFileV
        {
            get { return profileFileV; }
            set { profileFileV = value; }
        }

        /// <summary>The element builds its profiles along the grid lines.</summary>
        public bool CreateProfiles
        {
            get { return createProfiles; }
            set { createProfiles = value; }
        }

        private void CopyArrayValuesTo(BaseGridArrayElementProperties destination)
        {
            destination.profileOffset = new Vector3(profileOffset);
            destination.profileScale = new Vector3(profileScale);
            destination.profileFileH = profileFileH;
            destination.profileFileV = profileFileV;
            destination.createProfiles = createProfiles;
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseGridArrayElementProperties properties && properties != this)
            {
                CopyArrayValuesTo(properties);
            }
        }

        public override object Clone()
        {
            return new BaseGridArrayElementProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("profileOffset", profileOffset);
            info.AddValue("profileScale", profileScale);
            info.AddValue("profileFileH", profileFileH);
            info.AddValue("profileFileV", profileFileV);
            info.AddValue("createProfiles", createProfiles);
        }
    }

    [Serializable]
    public partial class BaseGridRowElementProperties : BaseGridArrayElementProperties
    {
        public BaseGridRowElementProperties(Type elementType, int subType) : base(elementType, subType)
        {
        }

        public BaseGridRowElementProperties(BaseGridRowElementProperties source) : base(source)
        {
        }

        protected BaseGridRowElementProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new BaseGridRowElementProperties(this);
        }
    }

    [Serializable]
    public partial class BaseGridColumnElementProperties : BaseGridArrayElementProperties
    {
        public BaseGridColumnElementProperties(Type elementType, int subType) : base(elementType, subType)
        {
        }

        public BaseGridColumnElementProperties(BaseGridColumnElementProperties source) : base(source)
        {
        }

        protected BaseGridColumnElementProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object Clone()
        {
            return new BaseGridColumnElementProperties(this);
        }
    }

    /// <summary>A field of an AEC grid element, with the materials of its visualization.</summary>
    [Serializable]
    public partial class AECGridField : GridField
    {
        protected MaterialList visualizationMaterials = new MaterialList();

        public AECGridField(double width, double height, Vector3 fieldCenter, double[] distanceX, double[] distanceY, int indexX, int indexY)
            : base(width, height, fieldCenter, distanceX, distanceY, indexX, indexY)
        {
        }

        public AECGridField(AECGridField source) : base(source)
        {
        }

        protected AECGridField(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            visualizationMaterials = (MaterialList)info.GetValue("visualizationMaterials", typeof(MaterialList));
        }

        public MaterialList VisualizationMaterials => visualizationMaterials ?? new MaterialList();

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("visualizationMaterials", visualizationMaterials);
        }

        public override object Clone()
        {
            return new AECGridField(this);
        }
    }

    /// <summary>A row or column of a grid element: the fields of the row (column) and the profiles along them.</summary>
    [Serializable]
    public abstract partial class BaseGridArrayElement : BConstructionalElement
    {
        [NonSerialized]
        private BaseGridElement parent;
        private GridOrientation orientation;
        private Poly3ExList solidGeometry = new Poly3ExList();

        protected BaseGridArrayElement(Document doc, BasePropertiesCollList propsList, GridOrientation orientation)
            : base(doc, propsList)
        {
            this.orientation = orientation;
        }

        protected BaseGridArrayElement(BaseGridArrayElement source) : base(source)
        {
            parent = source.parent;
            orientation = source.orientation;
            foreach (Poly3Ex polygon in source.solidGeometry)
            {
                solidGeometry.Add(new Poly3Ex(polygon));
            }
        }

        protected BaseGridArrayElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            orientation = (GridOrientation)info.GetInt32("orientation");
        }

        /// <summary>The grid element that the row (column) belongs to.</summary>
        public BaseGridElement Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public GridOrientation Orientation => orientation;

        /// <summary>The fields of the row (column).</summary>
        protected abstract GridArrayBase GridArray { get; }

        /// <summary>The profile that runs along the fields.</summary>
        protected abstract Profile2 ArrayProfile { get; }

        public virtual BaseGridArrayElementProperties Props
        {
            get
            {
                foreach (BaseProperties properties in objectProps)
                {
                    if (properties is BaseGridArrayElementProperties arrayProperties)
                    {
                        return arrayProperties;
                    }
                }
                return null;
            }
        }

        /// <summary>The profile bars in the grid's coordinates: one box along each border of the fields.</summary>
        public Poly3ExList SolidGeometry => solidGeometry;

        public virtual void SetMaterials(AECMaterialList materials)
        {
            BaseGridArrayElementProperties properties = Props;
            if (properties != null && !ReferenceEquals(properties.Materials, materials))
            {
                properties.Materials.Clear();
                if (materials != null)
                {
                    properties.Materials.AddRange(materials);
                }
            }
            visualizationMaterials.Clear();
        }

        public virtual void AddMaterial(IAECMaterial material, int index, bool onlyVisuMaterial = false)
        {
            BaseGridArrayElementProperties properties = Props;
            if (!onlyVisuMaterial && properties != null)
            {
                properties.Materials.Insert(Math.Max(0, Math.Min(index, properties.Materials.Count)), material);
            }
            visualizationMaterials.Insert(Math.Max(0, Math.Min(index, visualizationMaterials.Count)), material.VisuMaterial);
        }

        /// <summary>The material at the index is shown with the given visualization material.</summary>
        public void ChangeVisuMaterial(IMaterial material, int index)
        {
            BaseGridArrayElementProperties properties = Props;
            if (properties != null && index >= 0 && index < properties.Materials.Count && properties.Materials[index] != null)
            {
                IMaterial old = properties.Materials[index].VisuMaterial;
                properties.Materials[index].VisuMaterial = material;
                int visuIndex = old == null ? -1 : visualizationMaterials.IndexOf(old);
                if (visuIndex >= 0)
                {
                    visualizationMaterials[visuIndex] = material;
                    return;
                }
            }
            if (index >= 0 && index < visualizationMaterials.Count)
            {
                visualizationMaterials[index] = material;
            }
            else if (material != null && !visualizationMaterials.Contains(material))
            {
                visualizationMaterials.Add(material);
            }
        }

        /// <summary>Builds the profile bars: a box of the profile's section along each border of the fields.</summary>
        public override void ConstructSolidGeometry()
        {
            solidGeometry.Clear();
            BaseGridArrayElementProperties properties = Props;
            GridArrayBase array = GridArray;
            if (array == null || (properties != null && !properties.CreateProfiles))
            {
                return;
            }
            Profile2 profile = ArrayProfile;
            Vector3 scale = properties != null ? properties.ProfileScale : new Vector3(1.0, 1.0, 1.0);
            Vector3 offset = properties != null ? properties.ProfileOffset : new Vector3();
            double size = profile != null && profile.Width > 0.0 ? profile.Width * scale.x : 0.05;
            double depth = profile != null && profile.Height > 0.0 ? profile.Height * scale.y : 0.05;
            foreach (Line3 line in array.FieldBorders)
            {
                Vector3 along = line.p2 - line.p1;
                if (along.Length < 1E-09)
                {
                    continue;
                }
                Vector3 across = Vector3.Cross(Vector3.unitZ, along.GetNormalized()) * (size / 2.0);
                Poly3 bottom = new Poly3();
                bottom.Points.Add(line.p1 - across + offset);
                bottom.Points.Add(line.p2 - across + offset);
                bottom.Points.Add(line.p2 + across + offset);
                bottom.Points.Add(line.p1 + across + offset);
                bottom.Closed = true;
                Poly3 top = new Poly3(bottom);
                top.Translate(0.0, 0.0, depth);
                solidGeometry.Add(new Poly3Ex(bottom));
                solidGeometry.Add(new Poly3Ex(top));
            }
        }

        /// <summary>The scene node of the profile bars, placed by the grid element's transformation.</summary>
        public override ISceneNode CreateVisualizationObject()
        {
            IGeometryNode node = SceneManager.CreateGeometryNode();
            node.GUID = objectGuid;
            node.Name = GetType().Name;
            if (visualizationMaterials.Count > 0)
            {
                node.Material = visualizationMaterials[0];
            }
            foreach (Poly3Ex polygon in solidGeometry)
            {
                node.AddPolygon(polygon);
            }
            if (parent != null)
            {
                node.LocalTransform.Transform(parent.Transformation.Matrix);
            }
            visualizationObject = node;
            return node;
        }

        /// <summary>Builds the element's geometry anew.</summary>
        public virtual void Rebuild()
        {
            ConstructSolidGeometry();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("orientation", (int)orientation);
        }
    }
}

namespace Cad.CyAEC.Elements
{
    using Cad.CyAEC.Elements.Grids;

    /// <summary>A row of a grid element.</summary>
    [Serializable]
    public partial class BaseGridRowElement : BaseGridArrayElement
    {
        protected GridRowBase fieldArray;
        private Profile2 profileH;

        public BaseGridRowElement(Document doc, BasePropertiesCollList propsList, GridOrientation orientation, GridRowBase row)
            : base(doc, propsList, orientation)
        {
            fieldArray = row ?? new GridRowBase();
            fieldArray.Orientation = orientation;
        }

        public BaseGridRowElement(BaseGridRowElement source) : base(source)
        {
            fieldArray = (GridRowBase)source.fieldArray.Clone();
            profileH = source.profileH;
        }

        protected BaseGridRowElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            fieldArray = (GridRowBase)info.GetValue("fieldArray", typeof(GridRowBase));
            profileH = (Profile2)info.GetValue("profileH", typeof(Profile2));
        }

        public override object CloneUndo()
        {
            return new BaseGridRowElement(this);
        }

        /// <summary>The fields of the row.</summary>
        public GridRowBase Fields => fieldArray;

        public Profile2 ProfileH
        {
            get { return profileH; }
            set { profileH = value; }
        }

        protected override GridArrayBase GridArray => fieldArray;

        protected override Profile2 ArrayProfile => profileH;

        /// <summary>Brings the fields in line with the row's properties.</summary>
        public virtual void UpdateFields()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("fieldArray", fieldArray);
            info.AddValue("profileH", profileH);
        }
    }

    /// <summary>A column of a grid element.</summary>
    [Serializable]
    public partial class BaseGridColumnElement : BaseGridArrayElement
    {
        protected GridColumnBase column;
        private Profile2 profileV;

        public BaseGridColumnElement(Document doc, BasePropertiesCollList propsList, GridOrientation orientation, GridColumnBase column)
            : base(doc, propsList, orientation)
        {
            this.column = column ?? new GridColumnBase();
            this.column.Orientation = orientation;
        }

        public BaseGridColumnElement(BaseGridColumnElement source) : base(source)
        {
            column = (GridColumnBase)source.column.Clone();
            profileV = source.profileV;
        }

        protected BaseGridColumnElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            column = (GridColumnBase)info.GetValue("column", typeof(GridColumnBase));
            profileV = (Profile2)info.GetValue("profileV", typeof(Profile2));
        }

        public override object CloneUndo()
        {
            return new BaseGridColumnElement(this);
        }

        /// <summary>The fields of the column.</summary>
        public GridColumnBase Column => column;

        public Profile2 ProfileV
        {
            get { return profileV; }
            set { profileV = value; }
        }

        protected override GridArrayBase GridArray => column;

        protected override Profile2 ArrayProfile => profileV;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("column", column);
            info.AddValue("profileV", profileV);
        }
    }

    /// <summary>
    /// A grid (raster) element: a surface area divided into rows and columns of fields. The fields' surfaces
    /// are in the element's own coordinates (Transformation maps them into the world).
    /// </summary>
    [Serializable]
    public partial class BaseGridElement : BaseSurfaceArea, IDeserializationCallback
    {
        private List<BaseGridRowElement> rows = new List<BaseGridRowElement>();
        private List<BaseGridColumnElement> columns = new List<BaseGridColumnElement>();

        public BaseGridElement(Document doc, Poly3ExList contours, BasePropertiesCollList properties, List<Guid> parentGuids, Plane plane)
            : base(doc, contours, properties, parentGuids, plane)
        {
        }

        public BaseGridElement(BaseGridElement source) : base(source)
        {
            foreach (BaseGridRowElement row in source.rows)
            {
                BaseGridRowElement copy = (BaseGridRowElement)row.CloneUndo();
                copy.Parent = this;
                rows.Add(copy);
            }
            foreach (BaseGridColumnElement column in source.columns)
            {
                BaseGridColumnElement copy = (BaseGridColumnElement)column.CloneUndo();
                copy.Parent = this;
                columns.Add(copy);
            }
        }

        protected BaseGridElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            rows = (List<BaseGridRowElement>)info.GetValue("rows", typeof(List<BaseGridRowElement>)) ?? new List<BaseGridRowElement>();
            columns = (List<BaseGridColumnElement>)info.GetValue("columns", typeof(List<BaseGridColumnElement>)) ?? new List<BaseGridColumnElement>();
        }

        public override object CloneUndo()
        {
            return new BaseGridElement(this);
        }

        public List<BaseGridRowElement> Rows => rows;

        public List<BaseGridColumnElement> Columns => columns;

        /// <summary>The field whose surface holds the world point; null where none does.</summary>
        public GridField GetFieldAtPosition(Vector3 position)
        {
            if (position == null)
            {
                return null;
            }
            Vector3 local = new Vector3(position);
            local.Transform(Transformation.Matrix.Inverse());
            Vector2 point = new Vector2(local.x, local.y);
            foreach (BaseGridRowElement row in rows)
            {
                if (row?.Fields == null)
                {
                    continue;
                }
                foreach (GridField field in row.Fields.GridFields)
                {
                    if (field?.MainSurface != null && field.MainSurface.Contours.Count > 0 && field.MainSurface[0].IsPointInside(point, true, true))
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        /// <summary>A material dropped on the element replaces the (first) material of the field under the point; off every field, none.</summary>
        protected override void BeforeMaterialReplaced(ref IMaterial oldMaterial, Vector3 hitPosition)
        {
            if (GetFieldAtPosition(hitPosition) is AECGridField field && field.VisualizationMaterials.Count > 0)
            {
                oldMaterial = field.VisualizationMaterials[0];
            }
        }

        /// <summary>Builds the element anew; the rows and columns belong to it.</summary>
        public virtual void Rebuild(bool updateOnly)
        {
            SetParents();
        }

        private void SetParents()
        {
            foreach (BaseGridRowElement row in rows)
            {
                if (row != null)
                {
                    row.Parent = this;
                }
            }
            foreach (BaseGridColumnElement column in columns)
            {
                if (column != null)
                {
                    column.Parent = this;
                }
            }
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetParents();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rows", rows);
            info.AddValue("columns", columns);
        }
    }
}
