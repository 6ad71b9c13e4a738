/*
 * Simple grid that builds its columns from its rows. BuildColumns visits every row's fields and
 * adds each one to the ElementColumn at the same position, creating those columns while it walks
 * the first row. The copy methods reject null, ignore self-copies and otherwise leave the copying
 * to SimpleGrid.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyCore.Grids;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;


namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Enhance the simple grid base class.
    /// </summary>
    [Serializable]
    public class ElementPartsGrid : SimpleGrid
    {
        #region Constructors

        public ElementPartsGrid()
        {
        }

        protected ElementPartsGrid(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ElementPartsGrid(SimpleGrid source) : base(source)
        {
        }
        #endregion

        /// <inheritdoc />
        protected override void BuildColumns()
        {
            //	for each element field create "ElementColumn"
            for (int row = 0; row < this.Rows.Count; row++)
            {
                // Example: two rows of three fields each. Row 0 creates three columns with the
                // widths of its fields, and each column then holds two fields, one from each row.
                // A later row must not have more fields than row 0, since columns are only created
                // while row 0 is visited.
                for (int actualColumn = 0; actualColumn < this.Rows[row].GridFields.Count; actualColumn++)
                {
                    if (row == 0)
                    {
                        ElementColumn column = new ElementColumn();
                        // The column width comes from the first row's field only; fields from
                        // later rows do not change it.
                        column.Width = this.Rows[row].GridFields[actualColumn].Width;
                        this.Columns.Add(column);
                    }
                    this.Columns[actualColumn].GridFields.Add(this.Rows[row].GridFields[actualColumn]);
                }
            }
        }

        /// <inheritdoc />
        public override void CopyValuesTo(SimpleGrid destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            
            if (destination == this)
            {
                return;
            }

            base.CopyValuesTo(destination);
        }

        /// <inheritdoc />
        public override void CopyValuesFrom(SimpleGrid source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            
            if (source == this)
            {
                return;
            }

            // Delegates to the source's CopyValuesTo, so the source's runtime type decides what is
            // copied.
            source.CopyValuesTo(this);
        }
    }
}
