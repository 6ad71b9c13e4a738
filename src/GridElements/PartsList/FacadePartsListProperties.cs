using System;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyGUI.Base;
using Cad.CyUtil;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// class for the partslist properties for facades
    /// </summary>
    [Serializable]
    public class FacadePartsListProperties : PartsListProperties
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public FacadePartsListProperties(Type type, int subType) : base(type, subType)
        {
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public FacadePartsListProperties(FacadePartsListProperties source) : base(source)
        {
        }

        /// <summary>
        /// serialization constructor
        /// </summary>
        protected FacadePartsListProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// will be called to serialize this object
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds no entries of its own; the serialization constructor reads nothing extra to
            // match.
            base.GetObjectData(info, context);
        }

        #endregion, constructors



        #region CAD.core properties

        /// <summary>
        /// Copies this <see cref="FacadePartsListProperties"/> into the desitination <see cref="CyDialogData"/>
        /// </summary>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            // Copying onto itself is a no-op.
            if (destination == this)
            {
                return;
            }
            // Only a FacadePartsListProperties is accepted; any other dialog data, including other
            // PartsListProperties types, gets a BaseArgumentException.
            var data = destination as FacadePartsListProperties;
            if (data == null)
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'PartsListProperties'.");
            }
            // Base values first, then the members this class adds.
            base.CopyValuesTo(data);
            SetMembersOfInheritedClasses(data);
        }

        /// <summary>
        /// This class has no members of its own yet; fields added later must be copied here.
        /// </summary>
        private void SetMembersOfInheritedClasses(FacadePartsListProperties copy)
        {

        }

        /// <summary>
        /// Clone this <see cref="CyDialogData"/>.
        /// </summary>
        public override object Clone()
        {
            // The copy constructor carries over the base state.
            return new FacadePartsListProperties(this);
        }
        #endregion, CAD.core properties
    }
}
