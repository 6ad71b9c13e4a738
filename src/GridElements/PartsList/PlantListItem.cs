using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// This class stores information about which the plants have this partslist item included. 
    /// </summary>
    [Serializable]
    public class PlantListItem : ISerializable
    {
        #region fields

        /// <summary>
        /// Guid.Empty marks the summary entry.
        /// </summary>
        private readonly Guid _guid;

        private string _name;

        /// <summary>
        /// The guids of the subPlants if a plant has children
        /// </summary>
        private readonly List<Guid> _subPlants = new List<Guid>();
        #endregion, fields

        #region constructors

        /// <summary>
        /// Creates a PlantListItem and sets the name and the guid.
        /// </summary>
        public PlantListItem(Guid guid, string name, List<Guid> subPlants)
        {
            _guid = guid;
            _name = name;
            // Stores the caller's list itself, unlike the copy constructor, which copies it.
            _subPlants = subPlants;
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected PlantListItem(SerializationInfo info, StreamingContext context)
        {
            _name = info.GetString("Name");
            _guid = (Guid)info.GetValue("Guid", typeof(Guid));
            // For data without SubPlants, the field initializer leaves an empty list, so SubPlants
            // is not null.
            try
            {
                _subPlants = (List<Guid>)info.GetValue("SubPlants", typeof(List<Guid>));
            }
            catch (SerializationException)
            {
                // written before the sub plants were saved: none
            }
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public PlantListItem(PlantListItem source)
        {
            _name = source.Name;
            _guid = source.Guid;
            // A separate list, so changes to the copy's sub plants do not reach the source.
            _subPlants = new List<Guid>(source.SubPlants);
        }

        #endregion, constructors
        #region properties
        /// <summary>
        /// Gets or sets the name of the plant
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the guid of the plant
        /// </summary>
        public Guid Guid
        {
            get
            {
                return _guid;
            }
        }

        /// <summary>
        /// Gets the guid's of the subplants
        /// </summary>
        public List<Guid> SubPlants
        {
            get
            {
                return _subPlants;
            }
        }

        #endregion  , properties

        #region serialization

        /// <summary>
        /// will be called if an object is serialized
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys must match those read by the serialization constructor.
            info.AddValue("Guid", _guid);
            info.AddValue("Name", _name);
            info.AddValue("SubPlants", _subPlants);
        }

        #endregion, serialization
    }
}
