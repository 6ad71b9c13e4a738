using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.Grids;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// class for the facade parts list items
    /// </summary>
    [System.Serializable]
    public class FacadePartsListItem : PartsListItem
    {
        #region local members

        private Bitmap _image;

        private Poly2Ex _contour;

        private List<string> _materialsList;

        private ElementPartsGrid _elementPartsGrid;

        private int indexX;

        private int indexY;

        #endregion, local members

        #region constructors

        /// <summary>
        /// serialization constructor
        /// </summary>
        public FacadePartsListItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The "as" casts give null when null was stored.
            _image = info.GetValue("image", typeof(Bitmap)) as Bitmap;
            // The key is "countour", the same as in GetObjectData; both must change together or
            // stored items stop loading.
            _contour = info.GetValue("countour", typeof(Poly2Ex)) as Poly2Ex;
            _materialsList = info.GetValue("materialsList", typeof(List<string>)) as List<string>;
            _elementPartsGrid = info.GetValue("elementPartsGrid", typeof(ElementPartsGrid)) as ElementPartsGrid;
            // These have no missing-key fallback; every stream must contain indexX and indexY.
            indexX = info.GetInt32("indexX");
            indexY = info.GetInt32("indexY");
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public FacadePartsListItem(FacadePartsListItem source): base(source)
        {
            // Image, contour, materials list and grid are copied as new instances, not shared with
            // the source.
            source.SetMembersOfInheritedClasses(this);
        }

        /// <summary>
        /// constructor
        /// </summary>
        public FacadePartsListItem(BaseArticle article) : base(article)
        {
            // Both indices stay -1 until a position is set.
            indexX = -1;
            indexY = -1;
            // The list must not be null, because SetMembersOfInheritedClasses copies it with new
            // List<string>, which throws on null.
            _materialsList = new List<string>();
        }

        /// <summary>
        /// returns the length of the items b1
        /// </summary>
        public string Length => System.Math.Round(Article.Length, 2).ToString(System.Windows.Forms.Application.CurrentCulture);

        /// <summary>
        /// returns the height of the items b2
        /// </summary>
        public string Height => System.Math.Round(Article.Height, 2).ToString(System.Windows.Forms.Application.CurrentCulture);
        

        /// <summary>
        /// returns a string with dimensions of the item --> e.g. "length x height"
        /// </summary>
        public string Dimension => System.Math.Abs(Article.Height) < 1e-5 ? Length : Length + " x " + Height;

        /// <summary>
        /// gets/ sets the image
        /// </summary>
        public Bitmap Image
        {
            get
            {
                return _image;
            }
            set
            {
                // The item owns its image: the previous bitmap is disposed on replacement, so
                // callers must not keep using it afterwards.
                _image?.Dispose();
                _image = value;
            }
        }

        /// <summary>
        /// gets/sets the contour
        /// </summary>
        public Poly2Ex Contour
        {
            get
            {
                return _contour;
            }
            set
            {
                _contour = value;
            }
        }

        /// <summary>
        /// the element parts grid
        /// </summary>
        public ElementPartsGrid ElementPartsGrid
        {
            get
            {
                return _elementPartsGrid;
            }
            set
            {
                _elementPartsGrid = value;
            }
        }

        /// <summary>
        /// gets/sets the material list
        /// </summary>
        public List<string> MaterialsList
        {
            get
            {
                return _materialsList;
            }
            set
            {
                _materialsList = value;
            }
        }

        /// <summary>
        /// gets/sets the x index of the element
        /// </summary>
        public int IndexX
        {
            get
            {
                return indexX;
            }
            set
            {
                indexX = value;
            }
        }

        /// <summary>
        /// gets/sets the y index of the element
        /// </summary>
        public int IndexY
        {
            get
            {
                return indexY;
            }
            set
            {
                indexY = value;
            }
        }

        #endregion, constructors

        #region IPartsListItem members

        /// <summary>
        /// Will be called if an <see cref="FacadePartsListItem"/> is serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("image", _image);
            info.AddValue("countour", _contour);
            info.AddValue("materialsList", _materialsList);
            info.AddValue("elementPartsGrid", _elementPartsGrid);
            info.AddValue("indexX", indexX);
            info.AddValue("indexY", indexY);
        }

        /// <summary>
        /// Clones this <see cref="FacadePartsListItem"/>.
        /// </summary>
        public override object Clone()
        {
            return new FacadePartsListItem(this);
        }

        /// <summary>
        /// Defines how to copy values from this instance to the 'destination' object.
        /// </summary>
        public override void CopyValuesTo(PartsListItem destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            if (destination == this)
            {
                // Copying onto itself is a no-op.
                return;
            }
            base.CopyValuesTo(destination);
            // Destination must be a FacadePartsListItem for the facade members to be copied.
            SetMembersOfInheritedClasses(destination as FacadePartsListItem);
        }

        private void SetMembersOfInheritedClasses(FacadePartsListItem copy)
        {
            // Cloned, so disposing one item's image leaves the other's intact.
            copy._image = (Bitmap)_image?.Clone();
            copy._contour = _contour == null ? null : new Poly2Ex(_contour);
            // The list is new, but the strings are shared; they are immutable.
            copy._materialsList = new List<string>(_materialsList);
            // New contour and grid instances, so later edits to the copy do not reach the source.
            copy._elementPartsGrid = _elementPartsGrid == null ? null : new ElementPartsGrid(_elementPartsGrid);
            copy.indexX = indexX;
            copy.indexY = indexY;
        }
        #endregion
    }
}
