/*
 * Holds the surface properties of a grid element. Most behaviour (copying, defaults,
 * serialization) is passed on to ElementSurfaceProperties, and the constructor chooses Surface
 * usage for subType 0 and SubCover for any other subType. AddDialogPages adds a surface settings
 * page and a display settings page, both bound to this object. CreateCopy, which
 * SurfaceGridElementField uses for each new field, builds a new instance whose material list
 * contains the same material objects as this one.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Collections;
using Cad.CyAEC.Materials;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Stores the element properties to a structure which is used to create grid
    /// as part of curtain wall.
    /// </summary>
    [Serializable]
    public sealed class GridElementProperties : ElementSurfaceProperties
    {
        #region Constructors

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source"></param> 
        internal GridElementProperties(ElementSurfaceProperties source) : base(source)
        {
            // Runs after the base copy constructor; because CopyValuesTo is virtual, a
            // GridElementProperties source copies through the override below.
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Constructor: Sets the properties to its default values.
        /// </summary>
        internal GridElementProperties(Type type, int subType, bool ignoreMaterials = false) : base(type, subType, subType == 0 ? ElementUsage.Surface : ElementUsage.SubCover, ignoreMaterials)
        {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        public GridElementProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion
        #region Clone methods

        /// <inheritdoc />
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            
            if (destination == this)
            {
                return;
            }

            // A destination of any other type makes this cast throw, so only GridElementProperties
            // destinations reach the base copy.
            GridElementProperties props = (GridElementProperties)destination;
            if (props == null)
            {
                throw new BaseArgumentException("Parameter has not type 'SurfaceProperties'.", "destination");
            }

            base.CopyValuesTo(props);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Cloning goes through the copy constructor, which calls CopyValuesTo on this
            // instance.
            return new GridElementProperties(this);
        }

        /// <summary>
        /// Clone the element .
        /// </summary>
        public object Clone(bool cloneMaterials)
        {
            return new GridElementProperties(this);
        }
        #endregion

        #region Dialog pages

        /// <inheritdoc />
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // When args is null, no page is added and false is returned.
            if (args == null)
            {
                return false;
            }
            //setting page
            ElementSurfaceDisplayPropertiesPage displayPropertiesPage;
            ElementSurfacePropertiesPage surfacePropertiesPage = new ElementSurfacePropertiesPage();
            // The page is bound to this object, so it shows and edits these properties.
            surfacePropertiesPage.SetDataReference(this);
            surfacePropertiesPage.ListImage = ResourceHelper.LoadBitmap("imgFacade32");//	icon in display page
            // Pages go under the parent page node when there is one, otherwise at the top level of
            // the page container; the display page below follows the same rule.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(surfacePropertiesPage);
            }
            else
            {
                args.PageContainer.PageNodes.Add(surfacePropertiesPage);
            }


            //display settings page
            displayPropertiesPage = new ElementSurfaceDisplayPropertiesPage();
            displayPropertiesPage.SetDataReference(this);
            displayPropertiesPage.ListImage = ResourceHelper.LoadBitmap("imgElement2D32");//	icon in display page
            displayPropertiesPage.TreeImage = ResourceHelper.LoadBitmap("imgElement2D32");//	icon in navigation tree
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(displayPropertiesPage);
            }
            else
            {
                args.PageContainer.PageNodes.Add(displayPropertiesPage);
            }
            // True is returned once both pages have been added.
            return true;
        }
        #endregion

        #region IConfigurable interface

        /// <inheritdoc />
        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            // Passes the base result on: false when the base read fails, true otherwise.
            if (!base.ReadDefaults(eventArgs))
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            // With no config category, nothing is written and false is returned.
            if (eventArgs.ConfigCategory == null)
            {
                return false;
            }
            return base.WriteDefaults(eventArgs);
        }
        #endregion

        #region ISerializable members

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This class adds no fields of its own, so only the base data is stored.
            base.GetObjectData(info, context);
        }
        #endregion
        #region Other methods

        /// <summary>
        /// Builds a copy with the same values that holds the same material objects as this
        /// instance, in the same order.
        /// </summary>
        internal GridElementProperties CreateCopy()
        {
            this.IgnoreMaterials = true;
            GridElementProperties clone = new GridElementProperties(this.type, this.subType, this.IgnoreMaterials);
            // type and subType are set again after construction; they already went into the
            // constructor.
            clone.type = this.type;
            clone.subType = this.subType;
            this.CopyValuesTo(clone);
            this.IgnoreMaterials = false;
            // The clone's material list is emptied and filled with this instance's material
            // objects, so both lists refer to the same materials.
            clone.Materials.Clear();
            foreach (IAECMaterial material in this.Materials)
            {
                clone.Materials.Add(material);
            }
            return clone;
        }
        #endregion
    }
}
