using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Plants
{
    /// <summary>
    /// Represents an item of an mounting system in plant.
    /// </summary>
    [Serializable, ClassVersion(2)]
    public class MountingSystemItem : UniqueObject<string>, ICopyable<MountingSystemItem>
    {
        /// <summary>
        /// The objects name.
        /// </summary>
        private string name;

        /// <summary>
        /// The objects type.
        /// </summary>
        private AssemblySystemItemType itemType;

        /// <summary>
        /// The objects file.
        /// </summary>
        private string itemFile;

        /// <summary>
        /// The objects offset.
        /// </summary>
        private Vector3 offset;

        /// <summary>
        /// The height of the supporting structure
        /// </summary>
        private double supportHeight;

        /// <summary>
        /// This is not serialized; it is resolved by identifier from AssemblySystemArticles and is
        /// null when no article has that number.
        /// </summary>
        private FacadeMountingArticle mountingArticle;

        private const int ClassVersion = 2;

        /// <summary>
        /// Initializes a new instance of the MountingSystemItem class.
        /// </summary>
        /// <param name="identifier">Unique identifier.</param>
        public MountingSystemItem(string identifier) : base(identifier)
        {
            // Must be non-null, because CloneThisTo copies into the destination's existing offset.
            offset = new Vector3();

            // The first access loads the article file.
            mountingArticle = PartsListManager.AssemblySystemArticles.Find((item)=> item.ArticleNumber == identifier);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MountingSystemItem"/> class.
        /// </summary>
        /// <param name="source">The Source.</param>
        public MountingSystemItem(MountingSystemItem source) : base(source)
        {
            // Created before CloneThisTo, which copies the source offset into this instance.
            offset = new Vector3();
            source.CloneThisTo(this);
        }

        /// <summary>
        /// Initializes a new instance of the MountingSystemItem class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The serialization context.</param>
        protected MountingSystemItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Fields are read in order, so one missing key logs and leaves that field and all
            // later ones at their defaults.
            try
            {
                name = info.GetString("name");
                itemType = (AssemblySystemItemType) info.GetInt32("itemType");
                itemFile = info.GetString("itemFile");
                offset = (Vector3) info.GetValue("offset", typeof (Vector3));
                supportHeight = info.GetDouble("supportHeight");
            }
            catch (Exception e)
            {
                this.Log(e);
            }

            // Resolved again after loading, so it follows the current article file.
            mountingArticle = PartsListManager.AssemblySystemArticles.Find(item =>
                                                                 item.ArticleNumber == this.Identifier);
        }

        /// <summary>
        /// Gets or Sets the Offset Vector
        /// </summary>
        public Vector3 Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        #region IClonable Members

        /// <summary>
        /// Creates a clone of the object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override object Clone()
        {
            return new MountingSystemItem(this);
        }

        /// <summary>
        /// <inherits/>
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys must match those read by the serialization constructor; the mounting
            // article is not written.
            base.GetObjectData(info, context);
            info.AddValue("name", name);
            info.AddValue("itemType", (int) itemType);
            info.AddValue("itemFile", itemFile);
            info.AddValue("offset", offset);
            info.AddValue("supportHeight", supportHeight);
        }

        #endregion

        /// <summary>
        /// Copies all values to the specified <paramref name="destination "/>instance.
        /// </summary>
        /// <param name="destination">The instance.</param>
        public virtual void CopyValuesTo(MountingSystemItem destination)
        {
            if (destination == null)
                throw new BaseArgumentNullException("destination");
            if (destination == this)
                return;
            // A different identifier means nothing is copied, and no error is raised.
            if (!destination.Identifier.Equals(Identifier)) return;
            CloneThisTo(destination);
        }

        /// <summary>
        /// Copies all values from the specified <paramref name="source"/> instance.
        /// </summary>
        /// <param name="source">The source instance.</param>
        public virtual void CopyValuesFrom(MountingSystemItem source)
        {
            if (source == null)
                throw new BaseArgumentNullException("source");
            if (source == this)
                return;
            // Delegates so that the identifier check applies in both directions.
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the objects type.
        /// </summary>
        public AssemblySystemItemType ItemType
        {
            get { return itemType; }
            set { itemType = value; }
        }

        /// <summary>
        /// Gets or sets the height of the supporting structure .
        /// </summary>
        public double SupportHeight
        {
            get { return supportHeight; }
            set { supportHeight = value; }
        }

        /// <summary>
        /// Gets or sets the file of the item.
        /// </summary>
        public string ItemFile
        {
            get { return itemFile; }
            set { itemFile = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read-only.
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        internal bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Clones or copies all internal to the <paramref name="destination "/>instance.
        /// </summary>
        /// <param name="destination">The destination.</param>
        private void CloneThisTo(MountingSystemItem destination)
        {
            if (destination == null)
                return;
            destination.name = name;
            destination.itemType = itemType;
            destination.itemFile = itemFile;
            offset.CopyValuesTo(destination.Offset);
            destination.supportHeight = supportHeight;
            destination.offset = offset;
            destination.supportHeight = supportHeight;
            // The article reference is shared with the source.
            destination.mountingArticle = mountingArticle;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // A null name gives an empty string.
            return string.Format("{0}", name);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2303:Do not hardcode locale-specific string as parameter for System.String.Compare. Consider using an overload of string.Compare that doesn't take a comparison type with CompareOptions.None.", MessageId = "System.String.Compare(System.String,System.String,System.Boolean)")]
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var otherItem = obj as MountingSystemItem;
            if (otherItem == null)
            {
                return false;
            }

            // ReSharper disable once PossibleNullReferenceException
            return (Identifier == otherItem.Identifier && string.Compare(name, otherItem.name, true) == 0);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode()
        {
            // Uses current-culture case-insensitive hashing, matching Equals; a null name is
            // hashed as empty.
            return Identifier.GetHashCode() ^ StringComparer.CurrentCultureIgnoreCase.GetHashCode(name ?? string.Empty);
        }
    }
}
