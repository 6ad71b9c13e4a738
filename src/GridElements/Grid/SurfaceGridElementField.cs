/*
 * Grid field of a surface grid; it carries its own element properties, a display key, the grid
 * part it sits in and a list of visualization materials. The public constructor takes a copy of
 * the given properties, reduces width and height by the row and column distances, marks the field
 * as Facade and builds one visualization material for each property material. When the field sits
 * in a Field or SubField part, serialization also stores the Guids of its visualization materials.
 * ReconstructMaterials then rebuilds the material list from those Guids through SceneManager and
 * adds the property materials. Dispose releases the visualization materials through SceneManager
 * and drops the list.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Grids;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// Implements the elements of a surface grid.
    /// </summary>
    [Serializable]
    public class SurfaceGridElementField : AECGridField, ISurfaceAreaDisplayElement, IDisposable
    {
        /// <summary>
        /// Elements properties of grid 
        /// </summary>
        private GridElementProperties elementFacadeProps;

        /// <summary>
        /// Info for FacadeElementField view map
        /// </summary>
        private readonly FacadeElementFieldInfo fieldInfo;
        /// <summary>
        /// Parent grid part where the field is located in(Field or SubField)
        /// </summary>
        private ParentGridPart parentGridPart;


        /// <summary>
        /// Material guids for local material list
        /// </summary>
        private GuidCollList materialGuids;

        #region Constructors

        /// <summary>
        /// Implements the elements of a surface grid.
        /// </summary>
        public SurfaceGridElementField(GridElementProperties elementFacadeProps, double width, double height, Vector3 fieldCenter, double[] distanceX, double[] distanceY, int indexX, int indexY) : base(width, height, fieldCenter, distanceX, distanceY, indexX, indexY)
        {
            // The field gets its own properties object from CreateCopy, whose materials are the
            // same objects as the passed-in properties'. The argument must not be null.
            this.elementFacadeProps = elementFacadeProps.CreateCopy();
            // The key is built from the two indexes; for indexX 2 and indexY 5 it is "2.5".
            string key = indexX.ToString() + "." + indexY.ToString();
            this.fieldInfo = new FacadeElementFieldInfo(key);
            // The copied properties point back to this field as their parent.
            this.elementFacadeProps.Parent = this;

            //	take the column/row distances into account
            this.elementFacadeProps.Width = width - distanceX[0] - distanceX[1];
            // The net size removes both distances on each axis. For example, width 1.2 with
            // distanceX {0.05, 0.1} gives 1.05. distanceX and distanceY each need at least two
            // entries.
            this.elementFacadeProps.Height = height - distanceY[0] - distanceY[1];

            // New fields start as Facade, so GetObjectData stores no material Guids until
            // ParentPart is set to Field or SubField.
            this.parentGridPart = ParentGridPart.Facade;

            //add the basic material from the material list to the visu material list
            this.visualizationMaterials = new MaterialList();
            // The visualization list holds each property material's VisuMaterial, in the order of
            // the property materials.
            foreach (Cad.CyAEC.Materials.IAECMaterial material in this.elementFacadeProps.Materials)
            {
                this.visualizationMaterials.Add(material.VisuMaterial);
            }
        }

        /// <summary>
        /// Implements the elements of a surface grid.
        /// </summary>
        protected SurfaceGridElementField(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Any exception while reading is caught and ignored, so the fields not yet read keep
            // their defaults, for example a null fieldInfo or null properties.
            try
            {
                this.fieldInfo = info.GetValue("fieldInfo", typeof(FacadeElementFieldInfo)) as FacadeElementFieldInfo;
                this.parentGridPart = (ParentGridPart)info.GetInt32("parentGridPart");
                this.elementFacadeProps = info.GetValue("elementFacadeProps", typeof(GridElementProperties)) as GridElementProperties;
                if (this.parentGridPart == ParentGridPart.Field || this.parentGridPart == ParentGridPart.SubField)
                {
                    // MaterialGuids is read only for the parts whose data contains it, the same
                    // condition GetObjectData uses; ReconstructMaterials uses these Guids later.
                    this.materialGuids = (GuidCollList)info.GetValue("MaterialGuids", typeof(GuidCollList));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Implements the elements of a surface grid.
        /// </summary>
        public SurfaceGridElementField(SurfaceGridElementField source) : base(source)
        {
            // The copy uses the source's properties object itself, not a copy, so a change made
            // through one field is seen by the other.
            this.elementFacadeProps = source.elementFacadeProps;
            // fieldInfo is rebuilt from the source's, so each copy has its own info object.
            this.fieldInfo = new FacadeElementFieldInfo(source.fieldInfo);
            if (source.visualizationMaterials != null)
            {
                // The visualization list is copied only when the source has one; without it, this
                // field's list is left as the base constructor set it.
                this.visualizationMaterials = source.visualizationMaterials.Copy();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Element facade properties
        /// </summary>
        public GridElementProperties ElementFacadeProps
        {
            get { return this.elementFacadeProps; }
            set { this.elementFacadeProps = value; }
        }

        #endregion

        #region Clone methods
        /// <inheritdoc />
        public override void CopyValuesTo(GridField destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            
            if (destination == this)
            {
                return;
            }

            // Base values are copied first; the field-specific values follow only when the
            // destination is a SurfaceGridElementField.
            base.CopyValuesTo(destination);

            SurfaceGridElementField aecGridElementField = destination as SurfaceGridElementField;
            if (aecGridElementField != null)
            {
                this.OnCopyValuesTo(aecGridElementField);
            }
        }
        private void OnCopyValuesTo(SurfaceGridElementField destination)
        {
            // The destination shares this field's properties object and takes its parent part;
            // fieldInfo and materials are not copied.
            destination.elementFacadeProps = this.elementFacadeProps;
            destination.parentGridPart = this.parentGridPart;
        }

        /// <inheritdoc />
        public override void CopyValuesFrom(GridField source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            
            if (source == this)
            {
                return;
            }

            // Delegates to the source's CopyValuesTo, so the source's runtime type decides what is
            // copied.
            source.CopyValuesTo(this);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new SurfaceGridElementField(this);
        }
        #endregion

        #region ISurfacesAreaDisplayElement Members
        /// <summary>
        /// Contour surface of element field
        /// </summary>
        public Poly3ExList Contour
        {
            get
            {
                // A new list is built on every get, with each 2D surface of the field turned into
                // a Poly3Ex.
                Poly3ExList contour = new Poly3ExList();
                foreach (Cad.CyMath.Geo2D.Poly2Ex surface2d in this.Surfaces)
                {
                    contour.Add(new Poly3Ex(surface2d));
                }
                return contour;
            }
        }
        #endregion
        #region ViewMan

        internal FacadeElementFieldInfo FieldInfo { get { return this.fieldInfo; } }

        internal ParentGridPart ParentPart
        {
            get { return this.parentGridPart; }
            set { this.parentGridPart = value; }
        }
        #endregion

        #region Other methods
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The object overload is true only when obj is a SurfaceGridElementField whose
            // properties are the same object by == and the base Equals also agrees; fieldInfo and
            // parent part are not compared here.
            SurfaceGridElementField gridElementField = obj as SurfaceGridElementField;
            if (gridElementField == null)
            {
                return false;
            }
            //	if reference is the same we are done
            if (this.elementFacadeProps == gridElementField.elementFacadeProps &&
                base.Equals(obj))
            {
                return true;
            }
            return false;
        }

        protected bool Equals(SurfaceGridElementField other)
        {
            // The typed overload also compares properties and fieldInfo by Equals, and the parent
            // part by value.
            return base.Equals(other) && Equals(this.elementFacadeProps, other.elementFacadeProps) && Equals(this.fieldInfo, other.fieldInfo) && this.parentGridPart == other.parentGridPart;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hashCode = base.GetHashCode();
            // Each step multiplies the running hash by 397 and XORs in the next value; a null
            // member adds 0.
            hashCode = (hashCode*397) ^ (this.elementFacadeProps != null ? this.elementFacadeProps.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (this.fieldInfo != null ? this.fieldInfo.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (int)this.parentGridPart;
            return hashCode;
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Each non-null material is unlocked, handed to SceneManager.DisposeMaterial and
            // removed from the list, and then the list itself is dropped. Any exception is
            // ignored, and a second call does nothing because the list is already null.
            try
            {
                if (this.visualizationMaterials != null)
                {
                    for (int index = 0; index < this.visualizationMaterials.Count; index++)
                    {
                        if (this.visualizationMaterials[index] != null)
                        {
                            // ReconstructMaterials sets LockDispose on the materials it collects,
                            // so it is cleared here before the material is handed to SceneManager.
                            this.visualizationMaterials[index].LockDispose = false;
                            SceneManager.DisposeMaterial(this.visualizationMaterials[index]);
                            this.visualizationMaterials[index] = null;
                        }
                    }
                    this.visualizationMaterials = null;
                }
            }
            catch
            {
                // ignored
            }
        }
        #endregion
        #region ISerializable members

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("fieldInfo", this.fieldInfo);
            info.AddValue("parentGridPart", (int)this.parentGridPart);
            info.AddValue("elementFacadeProps", this.elementFacadeProps);
            // Guids are stored only for Field and SubField parts, and the deserialization
            // constructor reads them back under the same condition.
            if (this.parentGridPart == ParentGridPart.Field || this.parentGridPart == ParentGridPart.SubField)
            {
                GuidCollList guids = new GuidCollList();
                // Guids are taken from VisualizationMaterials in list order; ReconstructMaterials
                // looks them up again in that order.
                foreach (IMaterial material in this.VisualizationMaterials)
                {
                    guids.Add(material.GUID);
                }
                info.AddValue("MaterialGuids", guids);
            }
        }
        #endregion
        #region Local Materials

        /// <summary>
        /// Meant to run after deserialization. It always replaces the visualization list: it first
        /// adds the scene materials found by stored Guid, then each property material's
        /// VisuMaterial. A Facade field has no stored Guids, so only the property materials are
        /// added. The properties must not be null.
        /// </summary>
        internal void ReconstructMaterials()
        {
            this.visualizationMaterials = new MaterialList();
            if (this.materialGuids != null && this.materialGuids.Count > 0)
            {
                foreach (Guid guid in this.materialGuids)
                {
                    // Each stored Guid goes through GetFixedUpGuid before the lookup; a Guid with
                    // no material found is skipped.
                    IMaterial material = SceneManager.FindMaterial(Cad.CyUtil.Serialization.Util.GetFixedUpGuid(guid));
                    if (material != null)
                    {
                        // Found materials are locked before they are listed, and Dispose unlocks
                        // them again.
                        material.LockDispose = true;
                        this.visualizationMaterials.Add(material);
                    }
                }
            }
            // References in the properties are rebuilt both before and after the materials are
            // loaded, and the parent link is set last.
            this.elementFacadeProps.OnReconstructReferences();
            foreach (Cad.CyAEC.Materials.IAECMaterial material in this.elementFacadeProps.Materials)
            {
                //	material list is new so at least the visumaterial in facade props material list is not present in the scene manager database
                if (material.VisuMaterial == null)
                {
                    ((Cad.CyAEC.Materials.AECMaterial)material).LoadVisuMaterial();
                    // A VisuMaterial loaded here is locked like the ones found by Guid.
                    material.VisuMaterial.LockDispose = true;
                }
                this.visualizationMaterials.Add(material.VisuMaterial);
            }
            this.elementFacadeProps.OnReconstructReferences();
            this.elementFacadeProps.Parent = this;
        }
        #endregion
    }
}
