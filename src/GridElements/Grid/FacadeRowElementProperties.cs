using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Grids;
using Cad.CyGUI.Base;
using Cad.CyUtil;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// Stores the facade row element properties to a structure which is used to create
    /// a facade (curtain wall) grid along its width and height.
    /// </summary>
    [Serializable]
    public class FacadeRowElementProperties : BaseGridRowElementProperties
    {
        #region Constructors

        /// <summary>
        /// Copy constructor
        /// </summary> 
        /// <param name="source">The source</param> 
        public FacadeRowElementProperties(FacadeRowElementProperties source) : base(source)
        {
            // The base copy constructor handles the inherited fields, and this call copies the
            // fields declared in this class.
            source.OnCopyValuesTo(this);
        }

        /// <summary>
        /// Constructor: Sets the grid properties to a default values.
        /// </summary> 
        public FacadeRowElementProperties()
            : base(typeof(SurfaceGridRowElement), 0)
        { 
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary> 
        protected FacadeRowElementProperties(SerializationInfo info, StreamingContext context)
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
            
            // Copying onto the same instance does nothing.
            if (destination == this)
            {
                return;
            }

            // The base fields are copied first, which leaves OnCopyValuesTo responsible only for
            // this class's own fields.
            base.CopyValuesTo(destination);
            FacadeRowElementProperties facadeRowElementProps = (FacadeRowElementProperties)destination;
            if (facadeRowElementProps == null)
            {
                throw new BaseArgumentException("Parameter has not type 'BaseGridRowElementProperties'.", "destination");
            }
            /*
             * Just copy the fields that are defined in this class, 
             * because the base fields are already copied
             * through the above "base.CopyValuesTo" call. 
             */
            this.OnCopyValuesTo(facadeRowElementProps);
        }
        /// <summary>
        /// The copy constructor and CopyValuesTo both call this, so this class's fields are copied
        /// the same way on both paths.
        /// </summary>
        private void OnCopyValuesTo(FacadeRowElementProperties destination)
        {
        }

        /// <summary>
        /// Clone the row element properties.
        /// </summary>
        public override object Clone()
        {
            // Cloning goes through the copy constructor, so the clone receives both the base
            // fields and this class's fields.
            return new FacadeRowElementProperties(this);
        }
        #endregion
    }
}
