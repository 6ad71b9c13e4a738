/*
 * Row element of the surface grid whose grid element properties are looked up by type in its
 * object properties. Clone and CloneUndo both use the copy constructor, but only Clone gives the
 * copy a new object Guid. SetMaterials replaces the property materials, appends their
 * visualization materials and rebuilds the texture transforms. AddMaterial inserts one material
 * into the properties and the visualization list, and appends a texture transform.
 */
using System;
using System.Resources;
using System.Runtime.Serialization;
using Cad.CyAEC.Collections;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// Implements a row element of the surface grid control.
    /// </summary>
    [Serializable] 
    public class SurfaceGridRowElement : BaseGridRowElement
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SurfaceGridRowElement(Document doc, BasePropertiesCollList propsList, GridOrientation orientation, GridRowBase row) : base(doc, propsList, orientation, row)
        {
        }


        /// <summary>
        /// Copy constructor: Necessary for clone function.
        /// </summary>
        public SurfaceGridRowElement(SurfaceGridRowElement source) : base(source)
        {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        protected SurfaceGridRowElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region ViewMode

        /// <inheritdoc />
        public override object CloneUndo()
        {
            // The undo copy keeps objectGuid, so it still identifies the same element.
            return new SurfaceGridRowElement(this);
        }
        #endregion

        #region Clone methods

        /// <inheritdoc />
        public override object Clone()
        {
            SurfaceGridRowElement clone = new SurfaceGridRowElement(this);

            // Unlike CloneUndo, the clone gets a new Guid, so it is a separate element.
            clone.objectGuid = Guid.NewGuid();

            return clone;
        }
        #endregion

        #region Element properties
        /// <summary>
        /// Element Facde properties
        /// </summary>
        public GridElementProperties GridElementProps
        {
            // Looks the entry up by type; the as cast yields null when the object returned is not
            // GridElementProperties.
            get { return this.objectProps.GetTypedObject(typeof(GridElementProperties)) as GridElementProperties; }
        }
        #endregion

        #region BaseGridRowElement
        /// <inheritdoc />
        public override void UpdateFields()
        {
            GridElementProperties prop = this.GridElementProps;
            foreach (BaseGridField field in this.fieldArray.GridFields)
            {
                SurfaceGridElementField reasonField = (SurfaceGridElementField)field;
            }
        }
        #region Materials

        /// <inheritdoc />
        public override void SetMaterials(AECMaterialList materials)
        {
            // The base update runs first, and then the property material list is replaced with the
            // given materials in order.
            base.SetMaterials(materials);
            this.GridElementProps.Materials.Clear();
            this.GridElementProps.Materials.AddRange(materials);
            foreach (Cad.CyAEC.Materials.IAECMaterial material in materials)
            {
                // Visualization materials are appended to whatever the list holds after the base
                // call; the list is not cleared here.
                this.visualizationMaterials.Add(material.VisuMaterial);
            }
            this.GridElementProps.TextureTransformList.Clear();
            // One new Transform3D is added for each entry in Props.Materials after the old
            // transforms are cleared.
            for (int i = 0; i < this.Props.Materials.Count; i++)
            {
                this.GridElementProps.TextureTransformList.Add(new Transform3D());
            }
        }

        /// <inheritdoc />
        public override void AddMaterial(Cad.CyAEC.Materials.IAECMaterial material, int index, bool onlyVisuMaterial = false)
        {
            // With onlyVisuMaterial true, the property material list is left unchanged and only
            // the visualization list grows.
            if (!onlyVisuMaterial)
            {
                this.GridElementProps.Materials.Insert(index, material);
            }
            // The insert position moves up by 2 once the visualization list has more than two
            // entries. For example, Count 4 and index 1 inserts at 3, while Count 2 and index 1
            // inserts at 1.
            index = this.visualizationMaterials.Count > 2 ? index + 2 : index;
            this.visualizationMaterials.Insert(index, material.VisuMaterial);
            // The texture transform is always appended at the end, whatever index the material was
            // inserted at.
            this.GridElementProps.TextureTransformList.Add(new Transform3D());
        }
        #endregion
        #endregion
        #region IDocumentElement members

        /// <inheritdoc />
        public override void OnDeserializationFinished()
        {
            base.OnDeserializationFinished();
        }
        #endregion
    }
}
