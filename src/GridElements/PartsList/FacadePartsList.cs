using System.Collections.Generic;
using System.Linq;
using Cad.CyCore.Export;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// base class for the facade parts lists
    /// </summary>
    public class FacadePartsList : BasePartsList
    {
        #region fields

        private List<FacadePartsListItem> _itemList;

        private System.Drawing.Bitmap _facadeBitmap;
        #endregion, fields

        /// <summary>
        /// Constructor
        /// </summary>
        public FacadePartsList(BasePartsList baseList) : base(baseList)
        {
            // Cast throws InvalidCastException if any item of the base list is not a
            // FacadePartsListItem. The result is a separate list, so later changes to
            // baseList.ItemList do not show up here.
            _itemList = baseList.ItemList.Cast<FacadePartsListItem>().ToList();
        }

        /// <summary>
        /// gets the item list
        /// </summary>
        public new List<FacadePartsListItem> ItemList
        {
            get
            {
                return _itemList;
            }
        }

        #region properties

        /// <summary>
        /// gets the bitmap of the facade.
        /// </summary>
        public System.Drawing.Bitmap FacadeBitmap
        {
            get
            {
                return _facadeBitmap;
            }
            set
            {
                _facadeBitmap = value;
            }
        }

        #endregion, properties


    }
}
