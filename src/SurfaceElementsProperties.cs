/*
 * Holds the editable settings of a surface element: a dimensions vector whose x, y and z back
 * Width, Height and Thickness, plus a rabbet, a sub-element flag and one texture transform that is
 * kept as the single entry of a transform list. The copy constructor and CopyValuesTo both finish
 * in QuickCopyFrom, which runs after the base class copies its own data and rebuilds the target's
 * list and transform. Clone goes through the copy constructor. GetObjectData writes four named
 * entries after the base data, and the serialization constructor reads them back. AddDialogPages
 * attaches a property page bound to this instance.
 */
namespace Cad.PlugIns.SurfaceEditor
{
    using System;
    using System.Runtime.Serialization;

    using Cad.CyMath;
    using Cad.CyMath.Collections;
    using Cad.CyUtil;
    using Cad.CyUtil.Attributes;
    using Cad.CyAEC.Elements;
    using Cad.CyAEC.Materials;
    using Cad.CyAEC.Collections;
    using Cad.CyAEC;
    using Cad.CyGUI.Base;
    using Infragistics.Win;

    using System.Windows.Forms;

    [Serializable]
    public class SurfaceElementsProperties : AECProperties, ICyDialogPageProvider
    {
        #region Fields

        private Transform3D textureTransform;
        /// <summary>
        /// Holds Width in x, Height in y and Thickness in z. The default constructor sets it to (0,
        /// 0, 0.1), so a new instance has zero width and height and a thickness of 0.1.
        /// </summary>
        Vector3 dimensions;

        /// <summary>
        /// Starts empty with capacity 1. Each constructor, and QuickCopyFrom, leaves
        /// textureTransform as its only entry, so the list and the field refer to the same
        /// transform.
        /// </summary>
        private Transform3DList textureTransformList = new Transform3DList( 1 );

        private bool createSubElements = false;
        private double rabbet = 0;

        #endregion


        #region Constructors
        public SurfaceElementsProperties()
            : base(typeof(BaseSurface), 0) // Special Case
        {
            this.textureTransform = new Transform3D();
            textureTransformList.Add(this.textureTransform);
            // Fills the inherited materials collection, so Material can return a value straight
            // after construction.
            CreateDefaultMaterials();
            this.dimensions = new Vector3(0, 0, 0.1);
        }

        internal SurfaceElementsProperties(SurfaceElementsProperties original) :
            base(original)
        {
            this.QuickCopyFrom(original, this);
        }

        /// <summary>
        /// ctor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SurfaceElementsProperties(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Dimensions and CreateSubElements are read with GetValue, which throws when an entry
            // is missing. Only Rabbet below is optional.
            this.dimensions = (Vector3)info.GetValue("Dimensions", typeof(Vector3));
            this.createSubElements = (bool)info.GetValue("CreateSubElements", typeof(bool));
            try
            {
                // When the entry is absent, rabbet keeps its field default of 0.
                this.rabbet = info.GetDouble("Rabbet");
            }
            catch (SerializationException)
            {
                // written before the rabbet was saved
            }
            this.textureTransform = (Transform3D)info.GetValue("TexTransform", typeof(Transform3D));
            // The field-initialized list starts empty, so without this add TextureTransformList
            // would have no entries after loading.
            this.textureTransformList.Add(this.textureTransform);
        }
        #endregion

        #region Implements ICyDialogData: These methods and properties are required

        /// <summary>
        /// copies values from this Instance to the parameter. 
        /// the parameter has to be of the same type as this Instance.
        /// </summary>
        /// <param name="destination"></param>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            // Copying onto itself returns at once, skipping both the base copy and QuickCopyFrom.
            if (destination == this)
            {
                return;
            }

            SurfaceElementsProperties copy = destination as SurfaceElementsProperties;

            if (copy == null)
            {
                throw new BaseArgumentException("Parameter has not type 'SurfaceElementsProperties'.", "destination");
            }

            // The base class copies its data first, then this class's own fields are copied.
            base.CopyValuesTo(copy);

            this.QuickCopyFrom(this, copy);
        }

        /// <summary>
        /// Returns a copy of this instance 
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new SurfaceElementsProperties(this);
        }


        public override void CreateDefaultMaterials()
        {
            // Disposes and clears any existing materials, so calling this again replaces the
            // defaults instead of appending to them.
            if (this.materials.Count > 0) { this.materials.DisposeVisuMaterials(); this.materials.Clear(); }

            AECMaterial material = AECManager.MaterialDatabase.CreateMaterial(AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatStairSteps"), false, true);
            AECMaterial material1 = AECManager.MaterialDatabase.CreateMaterial(AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatStairFlightpanel"), false, true);

            // A material the database fails to create is skipped, so the collection can end up
            // with zero, one or two entries. If only the second one succeeds, it sits at index 0
            // and Material returns it.
            if (material != null) this.materials.Add(material);
            if (material1 != null) this.materials.Add(material1);
        }
        #endregion

        #region --> My public Properties
        public override Transform3DList TextureTransformList
        {
            get { return this.textureTransformList; }
        }

        public double Thickness
        {
            get { return this.dimensions.z; }
            set { this.dimensions.z = value; }
        }

        public double Width
        {
            get { return this.dimensions.x; }
            set { this.dimensions.x = value; }
        }

        public double Height
        {
            get { return this.dimensions.y; }
            set { this.dimensions.y = value; }
        }

        public IAECMaterial Material
        {
            // Returns the first material, or null when the collection is empty.
            get { return (this.materials.Count > 0) ? this.materials[0] : null; }
        }

        public double Rabbet
        {
            get { return this.rabbet; }
            set { this.rabbet = value; }
        }

        public bool CreateSubElements
        {
            get { return this.createSubElements; }
            set { this.createSubElements = value; }
        }

        public Vector3 Dimensions
        {
            get { return this.dimensions; }
            set { this.dimensions = value; }
        }
        #endregion

        #region --> My Public Methods

        public bool AddDialogPages(CyDialogPageArgs args)
        {
            // A null args returns false without adding any page.
            if (args == null)
                return false;

            SurfacePropertiesPage page = new SurfacePropertiesPage();

            // The page title is taken from ObjectName.
            page.Text = this.ObjectName;
            page.SetDataReference(this);
            // special icon ...
            page.ListImage = global::Cad.PlugIns.SurfaceEditor.ResourceHelper.LoadBitmap("imgSurface32");

            // The page goes under the parent node when one is given, otherwise at the top level of
            // the page container.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(page);
            }
            else
            {
                args.PageContainer.PageNodes.Add(page);
            }

            return true;
        }
        #endregion

        #region My Private Methods
        private void QuickCopyFrom(SurfaceElementsProperties source, SurfaceElementsProperties target)
        {
            // Gives the target a vector built from the source's components.
            target.dimensions = new Vector3(source.dimensions.x, source.dimensions.y, source.dimensions.z);
            // Creates the list if it is null, otherwise clears it. Either way the target ends with
            // exactly one transform entry.
            if (target.textureTransformList == null)
            {
                target.textureTransformList = new Transform3DList();
            }
            else
            {
                target.textureTransformList.Clear();
            }

            // The target gets a new Transform3D constructed from the source's transform, and that
            // new instance is what its list holds.
            target.textureTransform = new Transform3D(source.textureTransform);
            target.TextureTransformList.Add(target.textureTransform);
            target.createSubElements = source.createSubElements;
            target.rabbet = source.rabbet;
        }
        #endregion


        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // These key names must match the ones the serialization constructor reads.
            info.AddValue("Dimensions", this.dimensions);
            info.AddValue("TexTransform", this.textureTransform);
            info.AddValue("CreateSubElements", this.createSubElements);
            info.AddValue("Rabbet", this.rabbet);
        }
        #endregion
    }
}
