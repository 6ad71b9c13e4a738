// Stand-in for the CAD system (not the real SDK): parts lists of Cad.CyCore.Export (articles, items, lists, their properties object, grid columns, providers).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyGUI.Base;
using Cad.CyUtil.Collections;

namespace Cad.CyCore.Export
{
    public enum UnitType
    {
        Piece,
        Meter,
        SquareMeter
    }

    // An article of a catalogue: number, name, unit and dimensions (metres).
    [Serializable]
    public partial class BaseArticle : ISerializable, ICloneable
    {
        protected string articleNumber = string.Empty;
        protected string articleName = string.Empty;
        protected string description = string.Empty;
        protected double unitAmount = 1.0;
        protected UnitType unitType = UnitType.Piece;
        protected double height;
        protected double depth;
        protected double length;

        public BaseArticle()
        {
        }

        public BaseArticle(BaseArticle source)
        {
            if (source == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(source));
            }
            source.CopyValuesTo(this);
        }

        protected BaseArticle(SerializationInfo info, StreamingContext context)
        {
            articleNumber = info.GetString("articleNumber");
            articleName = info.GetString("articleName");
            description = info.GetString("description");
            unitAmount = info.GetDouble("unitAmount");
            unitType = (UnitType)info.GetValue("unitType", typeof(UnitType));
            height = info.GetDouble("height");
            depth = info.GetDouble("depth");
            length = info.GetDouble("length");
            ImageFile = info.GetString("imageFile");
            Paths = (BaseList<string>)info.GetValue("paths", typeof(BaseList<string>));
        }

        public string ArticleNumber
        {
            get { return articleNumber; }
            set { articleNumber = value; }
        }

        public string ArticleName
        {
            get { return articleName; }
            set { articleName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public double UnitAmount
        {
            get { return unitAmount; }
            set { unitAmount = value; }
        }

        public UnitType UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public double Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        public string ImageFile { get; set; }

        public BaseList<string> Paths { get; set; }

        public virtual void CopyValuesTo(BaseArticle destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }
            destination.articleNumber = articleNumber;
            destination.articleName = articleName;
            destination.description = description;
            destination.unitAmount = unitAmount;
            destination.unitType = unitType;
            destination.height = height;
            destination.depth = depth;
            destination.length = length;
            destination.ImageFile = ImageFile;
            destination.Paths = Paths == null ? null : new BaseList<string>(Paths);
        }

        public virtual object Clone()
        {
            BaseArticle copy = (BaseArticle)MemberwiseClone();
            copy.Paths = Paths == null ? null : new BaseList<string>(Paths);
            return copy;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("articleNumber", articleNumber);
            info.AddValue("articleName", articleName);
            info.AddValue("description", description);
            info.AddValue("unitAmount", unitAmount);
            info.AddValue("unitType", unitType);
            info.AddValue("height", height);
            info.AddValue("depth", depth);
            info.AddValue("length", length);
            info.AddValue("imageFile", ImageFile);
            info.AddValue("paths", Paths);
        }

        public override string ToString()
        {
            return articleNumber + " " + articleName;
        }
    }

    // One line of a parts list: an article and its amount.
    [Serializable]
    public partial class PartsListItem : ISerializable, ICloneable
    {
        private BaseArticle article;
        private int amount;

        public PartsListItem(BaseArticle article)
        {
            this.article = article;
        }

        public PartsListItem(PartsListItem source)
        {
            if (source == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(source));
            }
            article = source.article == null ? null : (BaseArticle)source.article.Clone();
            amount = source.amount;
        }

        protected PartsListItem(SerializationInfo info, StreamingContext context)
        {
            article = (BaseArticle)info.GetValue("article", typeof(BaseArticle));
            amount = info.GetInt32("amount");
        }

        public BaseArticle Article
        {
            get { return article; }
            set { article = value; }
        }

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public string ArticleNumber => article?.ArticleNumber;

        public string ArticleName => article?.ArticleName;

        public string UnitTypeShortText
        {
            get
            {
                switch (article?.UnitType ?? UnitType.Piece)
                {
                    case UnitType.Meter:
                        return "m";
                    case UnitType.SquareMeter:
                        return "m²";
                    default:
                        return "pcs";
                }
            }
        }

        public virtual void CopyValuesTo(PartsListItem destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }
            destination.article = article == null ? null : (BaseArticle)article.Clone();
            destination.amount = amount;
        }

        public virtual object Clone()
        {
            return new PartsListItem(this);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("article", article);
            info.AddValue("amount", amount);
        }
    }

    // A named list of parts list items; Columns are the item properties that a report writes of each item.
    [Serializable]
    public partial class BasePartsList
    {
        private readonly List<PartsListItem> itemList = new List<PartsListItem>();
        private readonly List<ColumnInfo> columns = new List<ColumnInfo>
        {
            new ColumnInfo("Amount", "Amount", true),
            new ColumnInfo("UnitTypeShortText", "Unit", true),
            new ColumnInfo("ArticleNumber", "Article number", true),
            new ColumnInfo("ArticleName", "Article", true)
        };

        public BasePartsList()
        {
        }

        public BasePartsList(BasePartsList source)
        {
            if (source == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(source));
            }
            Name = source.Name;
            ID = source.ID;
            foreach (PartsListItem item in source.itemList)
            {
                itemList.Add((PartsListItem)item.Clone());
            }
            columns.Clear();
            columns.AddRange(source.columns);
        }

        public string Name { get; set; }

        public string ID { get; set; }

        public List<PartsListItem> ItemList => itemList;

        public List<ColumnInfo> Columns => columns;

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }

    // The parts list of a document object, kept among its properties.
    [Serializable]
    public partial class PartsListProperties : BaseProperties
    {
        private BasePartsList partsList = new BasePartsList();

        public PartsListProperties(Type type, int subType) : base(type, subType)
        {
        }

        public PartsListProperties(PartsListProperties source) : base(source)
        {
            if (source != null)
            {
                partsList = new BasePartsList(source.partsList);
            }
        }

        protected PartsListProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            partsList = (BasePartsList)info.GetValue("partsList", typeof(BasePartsList)) ?? new BasePartsList();
        }

        public BasePartsList PartsList
        {
            get { return partsList; }
            set { partsList = value ?? new BasePartsList(); }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            var data = destination as PartsListProperties;
            if (data != null && data != this)
            {
                data.partsList = new BasePartsList(partsList);
            }
        }

        public override object Clone()
        {
            return new PartsListProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("partsList", partsList);
        }
    }

    // A column of a parts list view: the item property it shows, its heading and whether it is shown.
    [Serializable]
    public partial class ColumnInfo
    {
        public ColumnInfo(string propertyName, string heading, bool visible)
        {
            PropertyName = propertyName;
            Heading = heading;
            Visible = visible;
        }

        public string PropertyName { get; set; }

        public string Heading { get; set; }

        public bool Visible { get; set; }

        // Replaces the grid's columns by one text column per column info, bound to its property.
        public static void InitDataGrid(List<ColumnInfo> columns, DataGridView grid)
        {
            if (grid == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(grid));
            }
            grid.Columns.Clear();
            if (columns == null)
            {
                return;
            }
            foreach (ColumnInfo info in columns)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = info.PropertyName,
                    DataPropertyName = info.PropertyName,
                    HeaderText = info.Heading,
                    Visible = info.Visible
                });
            }
        }
    }

    // A document object that has a parts list.
    public partial interface IPartsListProvider
    {
        PartsListProperties PartsListProps { get; }

        Guid ObjectGuid { get; }

        string Name { get; }
    }
}
