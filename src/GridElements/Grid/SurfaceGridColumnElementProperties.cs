using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Grids;
using Cad.CyGUI.Base;
using Cad.CyUtil;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// Stores the surface grid column element properties to a structure which is used to create
    /// a facade (curtain wall) grid along its width and height, for its columns.
    /// </summary>
    [Serializable]
    public class SurfaceGridColumnElementProperties : BaseGridColumnElementProperties
    {
        #region Constructors

        /// <summary>
        /// Copy constructor
        /// </summary> 
        /// <param name="source">The source</param> 
        public SurfaceGridColumnElementProperties(SurfaceGridColumnElementProperties source) : base(source)
        {
            // Copies this class's own fields after the base copy constructor has taken over the
            // base ones.
            source.OnCopyValuesTo(this);
        }

        /// <summary>
        /// Constructor: Sets the grid properties to a default values.
        /// </summary> 
        public SurfaceGridColumnElementProperties()
            : base(typeof(SurfaceGridColumnElement), 0)
        { 
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary> 
        protected SurfaceGridColumnElementProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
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
            
            // Copying onto itself does nothing.
            if (destination == this)
            {
                return;
            }

            base.CopyValuesTo(destination);
            SurfaceGridColumnElementProperties columnElementProps = (SurfaceGridColumnElementProperties)destination;
            if (columnElementProps == null)
            {
                throw new BaseArgumentException("Parameter has not type 'BaseGridColumnElementProperties'.", "destination");
            }
            /*
             * Just copy the fields that are defined in this class, 
             * because the base fields are already copied
             * through the above "base.CopyValuesTo" call. 
             */
            this.OnCopyValuesTo(columnElementProps);
        }
        /// <summary>
        /// This class declares no fields of its own, so nothing is copied here.
        /// </summary>
        private void OnCopyValuesTo(SurfaceGridColumnElementProperties destination)
        {
        }

        /// <summary>
        /// Clone the column element properties.
        /// </summary>
        public override object Clone()
        {
            // Goes through the copy constructor, so base and own fields are both copied.
            return new SurfaceGridColumnElementProperties(this);
        }
        #endregion
    }
}
