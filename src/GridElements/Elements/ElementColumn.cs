/*
 * Column type that ElementPartsGrid.BuildColumns creates, one per field position in the grid's
 * first row, before it adds each row's field at that position to the column's GridFields. All
 * constructors only forward to GridColumnBase, so width, spacing and field storage are handled
 * there. Contour can be set only from inside this class.
 */
#region Using directives

using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyUtil.Attributes;

#endregion

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Implements element column of simple grid
    /// </summary>
    [Serializable]
    [ClassVersion(1)]
    public class ElementColumn : GridColumnBase, ISurfaceAreaDisplayElement 
    {
        private const int itemOrientation = 1;
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ElementColumn()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public ElementColumn(ElementColumn source) : base(source)
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ElementColumn(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Forwards orientation, spacing index and spacing to the base constructor and passes null
        /// for the base's second argument.
        /// </summary>
        internal ElementColumn(GridOrientation orientation, int spacingIndex, int spacing) : base(orientation, null, spacingIndex, spacing)
        { 
        }
        #endregion
        #region ISurfaceAreaDisplayElement Members
        /// <summary>
        /// Contour surface
        /// </summary>
        public Poly3ExList Contour { get; private set; }
        #endregion
    }
}
