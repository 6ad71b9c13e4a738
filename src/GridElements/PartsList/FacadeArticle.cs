/*
 * Facade articles are built from a table row, by copy, or by deserialization, and carry an article
 * type on top of the BaseArticle data. The type moves through the copy constructor, GetObjectData,
 * the serialization constructor and CopyValuesTo. Each of these also runs the base class logic.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyUtil.Collections;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Class for the facade articles
    /// </summary>
    [Serializable]
    public abstract class FacadeArticle : BaseArticle
    {
        #region local members

        private ArticleType _articleType;

        #endregion, local members

        /// <summary>
        /// Reads columns in this order: 0 number, 1 name, 2 description, 3 unit amount, 4 unit
        /// type, 5 height, 6 depth, 7 length. A row with fewer than eight columns throws on the
        /// indexer.
        /// </summary>
        internal FacadeArticle(DataRow row, ArticleType articleType)
        {
            _articleType = articleType;
            Paths = new BaseList<string>();
            ArticleNumber = row[0].ToString();
            ArticleName = row[1].ToString();
            Description = row[2].ToString();
            // A value that does not parse, for example "abc", sets unitAmount to 0 through the out
            // parameter, so the amount is then set to 1.
            if (!double.TryParse(row[3].ToString(), out unitAmount))
            {
                UnitAmount = 1;
            }
            try
            {
                // A failed parse, and any exception raised while reading the column, both fall
                // back to UnitType.Piece.
                if (!Enum.TryParse(row[4].ToString(), out unitType))
                {
                    UnitType = UnitType.Piece;
                }
            }
            catch
            {
                UnitType = UnitType.Piece;
            }
            // Return values are ignored: an empty or unparsable dimension leaves that value at 0.
            double.TryParse(row[5].ToString(), out height);
            double.TryParse(row[6].ToString(), out depth);
            double.TryParse(row[7].ToString(), out length);
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        protected FacadeArticle(FacadeArticle source) : base(source)
        {
            _articleType = source._articleType;
        }

        /// <summary>
        /// serialization constructor
        /// </summary>
        protected FacadeArticle(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetValue throws SerializationException when "articleType" is missing. Catching it
            // leaves the type at the enum default.
            try
            {
                _articleType = (ArticleType)info.GetValue("articleType", typeof(ArticleType));
            }
            catch (SerializationException)
            {
                // written before the article type was saved: the default type
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected FacadeArticle(ArticleType articleType)
        {
            _articleType = articleType;
        }

        /// <summary>
        /// gets the article type
        /// </summary>
        public ArticleType ArticleType => _articleType;

        /// <summary>
        /// will be called if an object is serialized
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("articleType", _articleType);
        }

        /// <summary>
        /// defines how to copy this type of object
        /// </summary>
        public override void CopyValuesTo(BaseArticle destination)
        {
            // Only a FacadeArticle destination receives the article type. Any other BaseArticle
            // gets only the base values.
            var article = destination as FacadeArticle;
            if (article != null)
            {
                article._articleType = _articleType;
            }
            base.CopyValuesTo(destination);
        }
    }
}
