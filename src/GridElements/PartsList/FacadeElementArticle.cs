using System;
using System.Data;
using System.Runtime.Serialization;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Configuration;
using Cad.PlugIns.SurfaceEditor.Resources;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Facade element article.
    /// </summary>
    [Serializable, ClassVersion(1)]
    public sealed class FacadeElementArticle : FacadeArticle
    {
        /// <summary>
        /// The objects file name
        /// </summary>
        private string objectFile;

        /// <summary>
        /// The objects auxiliary file
        /// </summary>
        private string auxiliaryFile;

        /// <summary>
        /// The API string, define the type of the mark.
        /// </summary>
        private string marking;

        /// <summary>
        /// The API string, define the position of the text related to the mark.
        /// </summary>
        private string positionText;

        private const int ClassVersion = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeElementArticle"/> class.
        /// </summary>
        /// <param name="dataRow">The data row, this article is based on.</param>
        public FacadeElementArticle(DataRow dataRow)
            : base(dataRow, ArticleType.Module)
        {
            try
            {
                ImageFile = ArticleNumber; // ArticleNumber = Catalouge number
                // Spaces in the name become underscores, e.g. "Panel A" gives "Panel_A.cyg" in
                // that folder; if this fails, the image file is already set but the object file is
                // not.
                objectFile = System.IO.Path.Combine("*\\SmartFlex", ArticleName.Replace(" ", "_") + ".cyg");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initializes a new instance of the FacadeElementArticle class.
        /// This is a empty instance so files can be added
        /// </summary>
        public FacadeElementArticle(ArticleType articleType) : base(articleType)
        {
            // Only module articles get a placeholder name and number; other types start without
            // them.
            if (articleType == ArticleType.Module)
            {
                ArticleName = Strings.strDefaultElement;
                ArticleNumber = "1234";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeElementArticle"/> class.
        /// Only to implement the serializable.
        /// </summary>
        public FacadeElementArticle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                // Entries are read in order, so a missing entry also skips those after it; data
                // lacking objectFile loses all four.
                objectFile = info.GetString("objectFile");
                marking = info.GetString("marking");
                positionText = info.GetString("positionText");
                auxiliaryFile = info.GetString("auxiliaryFile");
            }
            catch
            {
                // WORKAROUND for data which don't support these values
                // since this values this class does not serialized before.
                if (marking == null)
                    marking = "Type X";
                if (positionText == null)
                    positionText = string.Empty;
            }

            // These defaults apply whether or not reading failed, e.g. for a saved null.
            if (marking == null)
                marking = "Type X";
            if (positionText == null)
                positionText = string.Empty;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">Source article to copy.</param>
        public FacadeElementArticle(FacadeElementArticle source)
            : base(source)
        {
            // All four own values are copied; the base copy constructor handles the rest.
            objectFile = source.objectFile;
            marking = source.marking;
            positionText = source.positionText;
            auxiliaryFile = source.auxiliaryFile;
        }

        /// <summary>
        /// Initializes a new instance of the FacadeElementArticle class.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <param name="width">The width.</param>
        internal FacadeElementArticle(int partNumber, double width)
            : base(ArticleType.Module)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacadeElementArticle"/> class.
        /// </summary>
        /// <param name="categorie">The categorie used to hold information.</param>
        internal FacadeElementArticle(CyConfigCategory categorie)
            : base(ArticleType.Module)
        {
            articleName = categorie.ItemName;
            // A missing Name entry yields an empty name, not the item name.
            articleName = categorie.GetValue("Name", string.Empty);
            // The category's item name serves as the article number.
            articleNumber = categorie.ItemName;
            description = categorie.GetValue("Longname", string.Empty);
            // Thickness defaults to 0.1 when the category has none.
            Depth = categorie.GetValue("Thickness", 0.1);
        }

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
            // Own values are written before the base ones; the names must match those read in the
            // serialization constructor.
            info.AddValue("objectFile", objectFile);

            info.AddValue("marking", marking);
            info.AddValue("positionText", positionText);
            info.AddValue("auxiliaryFile", auxiliaryFile);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets or sets the name of the object file.
        /// </summary>
        /// <value>The name of the object file.</value>
        internal string ObjectFile
        {
            get { return objectFile; }
            set { objectFile = value; }
        }

        /// <summary>
        /// Gets or sets the auxiliary file.
        /// </summary>
        /// <value>The auxiliary file.</value>
        internal string AuxiliaryFile
        {
            get { return auxiliaryFile; }
            set { auxiliaryFile = value; }
        }

        /// <summary>
        /// Gets or sets the marking.
        /// </summary>
        internal string Marking
        {
            get { return marking; }
            set { marking = value; }
        }

        /// <summary>
        /// Gets or sets the position text.
        /// </summary>
        internal string PositionText
        {
            get { return positionText; }
            set { positionText = value; }
        }

        /// <summary>
        /// Creates a new objects that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Goes through the copy constructor, so file, marking and position text come along.
            return new FacadeElementArticle(this);
        }
    }
}
