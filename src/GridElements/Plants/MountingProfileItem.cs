/*
 * Extends the mounting system item with a mounting direction and adds it to copying, cloning and
 * serialization, while the base handles its own members. The direction is stored as an Int32 under
 * the key "mountingDirection".
 */
using System;

using Cad.CyCore;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Collections;
using Cad.CyGUI.Controls;
using System.Runtime.Serialization;

using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Plants
{
    [Serializable]
    [ClassVersion(1)]
    public class MountingProfileItem : MountingSystemItem, ICopyable<MountingProfileItem>
    {

        private MountingDirection _MountingDirection;

        private const Int32 VERSION_DIRECTION_ADDED_NEW = 1;

        public MountingProfileItem(String identifier)
            : base(identifier)
        {
        }

        public MountingProfileItem(MountingProfileItem source)
            : base(source)
        {
            source.CopyMembersTo(this);
        }

        protected MountingProfileItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // If the direction is missing or unreadable, only the exception message is logged and
            // the direction keeps its default enum value.
            try
            {
                _MountingDirection = (MountingDirection)info.GetInt32("mountingDirection");

            }
            catch (Exception e)
            {
                Logging.Log(this, e.Message);
            }
        }

        #region Properties

        public MountingDirection MountingDirection
        {
            get { return _MountingDirection; }
            set { _MountingDirection = value; }
        }

        #endregion

        #region Public Methods
        public void CopyValuesTo(MountingProfileItem destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException(nameof(destination));
            }

            if (destination == this)
            {
                return;
            }

            // This type's direction is copied first, then the base copies its own members into the
            // same destination.
            CopyMembersTo(destination);
            base.CopyValuesTo(destination);
        }

        public void CopyValuesFrom(MountingProfileItem source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException(nameof(source));
            }

            if (source == this)
            {
                return;
            }

            // Delegates to the source so the null and self checks of CopyValuesTo apply in this
            // direction too.
            source.CopyValuesTo(this);
        }

        public override object Clone()
        {
            return new MountingProfileItem(this);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// There is no null check here; both callers pass a non-null destination, since
        /// CopyValuesTo rejects null first.
        /// </summary>
        private void CopyMembersTo(MountingProfileItem destination)
        {
            destination._MountingDirection = this._MountingDirection;
        }
        #endregion

        #region Serialization Methods

        /// <summary>
        /// Falls das Element gespeichert bzw. kopiert werden soll, muss das Interface ISerializable implementiert
        /// werden.
        /// </summary>
        /// <seealso cref="GetObjectData"/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Written as Int32 so it matches the GetInt32 read in the deserialization constructor.
            info.AddValue("mountingDirection", (Int32)this._MountingDirection);
        }
        #endregion
    }
}
