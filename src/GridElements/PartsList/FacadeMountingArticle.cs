using System;
using System.Data;
using System.Runtime.Serialization;
using Cad.CyUtil.Attributes;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Base article class which holds all needed generic properties.
    /// </summary>
    /// <remarks>This class provides one connection to the database</remarks>
    [Serializable, ClassVersion(1)]
    public sealed class FacadeMountingArticle : FacadeArticle
    {
        #region Fields

        /// <summary>
        /// The mounting system of this item.
        /// </summary>
        private string mountingSystem;

        /// <summary>
        /// Mirrors the value given to the ClassVersion attribute on this class; keep the two equal.
        /// </summary>
        private const int ClassVersion = 1;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeMountingArticle"/> class with the given article type.
        /// </summary>
        /// <param name="articleType">Type of article.</param>
        internal FacadeMountingArticle(ArticleType articleType): base(articleType) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeMountingArticle"/> class.
        /// </summary>
        /// <param name="dataRow">Data Row.</param>
        /// <param name="articleType">Type of article.</param>
        public FacadeMountingArticle(DataRow dataRow, ArticleType articleType)
            : base(dataRow, articleType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeMountingArticle"/> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The context.</param>
        public FacadeMountingArticle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetString throws SerializationException when the stream has no "mountingSystem"
            // entry, so older data still loads and the field stays null.
            try
            {
                // The key must match the one written in GetObjectData.
                mountingSystem = info.GetString("mountingSystem");
            }
            catch (SerializationException)
            {
                // written before the mounting system was saved: none
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeMountingArticle"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public FacadeMountingArticle(FacadeMountingArticle source)
            : base(source)
        {
            // Strings are immutable, so sharing the reference gives the copy its own value in
            // effect.
            mountingSystem = source.mountingSystem;
        }
        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the mounting system.
        /// </summary>
        public string MountingSystem
        {
            get { return mountingSystem; }
            set { mountingSystem = value; }
        }

        #endregion

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        /// <exception cref="T:System.Security.SecurityException">The caller does not have the required permission. </exception>
        /// <PermissionSet>
        ///  <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="loc"/>
        ///  <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter"/>
        /// </PermissionSet>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base writes its entries first; AddValue throws on a name that is already
            // present, so "mountingSystem" must not clash with a base key.
            base.GetObjectData(info, context);
            // A null mounting system is stored as null and read back as null.
            info.AddValue("mountingSystem", mountingSystem);
        }

        /// <summary>
        /// Creates a new objects that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Goes through the copy constructor so the mounting system travels with the base
            // state.
            return new FacadeMountingArticle(this);
        }

        #endregion

        #endregion
    }
}
