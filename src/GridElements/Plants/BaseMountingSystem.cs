/*
 * Defines a named mounting system, identified through its base by a string, that holds three lists
 * of profile items: single, horizontal and vertical. New copies come from the copy constructor or
 * Clone. Existing instances exchange values through CopyValuesTo and CopyValuesFrom, which both
 * end in the private CopyMembersTo and copy only when the identifiers match. Deserialization falls
 * back to empty lists, so the list fields are not left null. Equality combines the identifier with
 * a case-insensitive name comparison, and the hash code follows the same rule.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.Serialization;
using Cad.CyGUI.Controls;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Collections;

using Cad.PlugIns.SurfaceEditor.GridElements.Enums;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Plants
{
    [Serializable]
    [ClassVersion(2)]
    public class BaseMountingSystem : UniqueObject<String>, ICopyable<BaseMountingSystem>
    {
        private String _Name;

        /// <summary>
        /// The list fields are readonly, so CopyMembersTo fills the existing lists rather than
        /// replacing them; every constructor leaves each of them non-null.
        /// </summary>
        private readonly BaseList<MountingProfileItem> _SingleProfiles;
        private readonly BaseList<MountingProfileItem> _ProfilesH;
        private readonly BaseList<MountingProfileItem> _ProfilesV;
        
        private const Int32 VERSION_NOT_NUMBERED_WITH_IDENTIFIER_AND_PROFILE_TYPES = 2;
        
        public BaseMountingSystem(String identifier)
            : base(identifier)
        {
            _SingleProfiles = new BaseList<MountingProfileItem>();
            _ProfilesH = new BaseList<MountingProfileItem>();
            _ProfilesV = new BaseList<MountingProfileItem>();
        }

        public BaseMountingSystem(BaseMountingSystem source)
            :base(source)
        {
            // The lists are first copied from the source. CopyMembersTo below then copies the name
            // and fills these new lists from the source lists once more through CopyValuesFrom.
            _SingleProfiles = source._SingleProfiles.Copy() as BaseList<MountingProfileItem>;
            _ProfilesH = source._ProfilesH.Copy() as BaseList<MountingProfileItem>;
            _ProfilesV = source._ProfilesV.Copy() as BaseList<MountingProfileItem>;

            source.CopyMembersTo(this);
        }

        protected BaseMountingSystem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A failed read, such as a missing key, is logged, and fields read before it keep
            // their values; the name may stay null.
            try
            {
                _Name = info.GetString("name");
                
                _SingleProfiles = info.GetValue("singleProfiles", typeof(BaseList<MountingProfileItem>)) as BaseList<MountingProfileItem>;
                _ProfilesH = info.GetValue("profilesH", typeof(BaseList<MountingProfileItem>)) as BaseList<MountingProfileItem>;
                _ProfilesV = info.GetValue("profilesV", typeof(BaseList<MountingProfileItem>)) as BaseList<MountingProfileItem>;
            }
            catch (Exception e)
            {
                Logging.Log(this, e);
            }
            // Any list the try block left null is replaced by an empty list, whether the read
            // failed or the stored value was null or not a BaseList.
            _SingleProfiles = _SingleProfiles ?? new BaseList<MountingProfileItem>();
            _ProfilesH = _ProfilesH ?? new BaseList<MountingProfileItem>();
            _ProfilesV = _ProfilesV ?? new BaseList<MountingProfileItem>();
        }

        public override Object Clone()
        {
            return new BaseMountingSystem(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("name", _Name);

            info.AddValue("singleProfiles", _SingleProfiles);
            info.AddValue("profilesH", _ProfilesH);
            info.AddValue("profilesV", _ProfilesV);
        }

        public virtual void CopyValuesTo(BaseMountingSystem destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException(nameof(destination));
            }

            if (destination == this)
            {
                return;
            }

            // A destination with a different identifier is skipped silently rather than rejected,
            // so the caller gets no sign that nothing was copied.
            if (!destination.Identifier.Equals(this.Identifier))
            {
                return;
            }

            CopyMembersTo(destination);
        }

        public virtual void CopyValuesFrom(BaseMountingSystem source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException(nameof(source));
            }

            if (source == this)
            {
                return;
            }

            // Delegates to the source so the null, self and identifier checks of CopyValuesTo also
            // apply in this direction.
            source.CopyValuesTo(this);
        }

        #region Properties

        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        /// <summary>
        /// Returns the live list, not a copy, so adding or removing items here changes this
        /// mounting system directly.
        /// </summary>
        public List<MountingProfileItem> SingleProfiles
        {
            get { return _SingleProfiles; }
        }

        public List<MountingProfileItem> ProfilesH
        {
            get { return _ProfilesH; }
        }

        public List<MountingProfileItem> ProfilesV
        {
            get { return _ProfilesV; }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The destination keeps its own list instances and receives the source items through
        /// CopyValuesFrom.
        /// </summary>
        private void CopyMembersTo(BaseMountingSystem destination)
        {
            if (destination == null)
            {
                return;
            }

            destination._Name = this._Name;

            destination._SingleProfiles.CopyValuesFrom(this._SingleProfiles);
            destination._ProfilesH.CopyValuesFrom(this._ProfilesH);
            destination._ProfilesV.CopyValuesFrom(this._ProfilesV);
        }


        #endregion

        #region Overridden  Methods
        public override String ToString()
        {
            return String.Format("{0}", _Name);
        }

        public override Boolean Equals(Object obj)
        {
            BaseMountingSystem o = obj as BaseMountingSystem;
            // String.Compare with ignoreCase true uses the current culture, so "Rail" and "RAIL"
            // with the same identifier are equal. Two null names also compare equal.
            return o != null && Identifier == o.Identifier && String.Compare(_Name, o._Name, true) == 0;
        }

        public override int GetHashCode()
        {
            // Uses the current-culture case-insensitive hash, so names equal under Equals hash
            // alike; a null name contributes 0.
            return Identifier.GetHashCode() ^ (_Name == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(_Name));
        }
        #endregion
    }
}
