using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;


namespace ElementSelection
{
    /// <summary>
    /// Implements mouse events for Elements.
    /// </summary>
    internal class ElementPartSelectionMap : FrontViewMap2D
    {
        #region private fields
        /// <summary>
        /// Is true when the selected element part is toggled on. 
        /// </summary>
        private bool selectionToggled;


        #endregion


        public ElementPartSelectionMap(IView view, ViewMan2D viewMan)
            : base(view, viewMan)
        {
        }

        /// <summary>
        /// Gets whether the selected element part is toggled on.
        /// </summary>
        internal bool SelectionToggled
        {
            get { return this.selectionToggled; }
        }

        /// <summary>
        /// Toggles the selection state when an element part is clicked and updates the view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Snapshot the selection before the base handler runs, so the clicked part can be
            // compared with what was selected before this click.
            List<int> indexes = new List<int>();
            ElementPartField elementPartField = null;

           
            foreach (DisplayItem displayItem in this.selectedSubItems)
            {
                indexes.Add(displayItem.Index);
            }
            base.OnMouseDown(sender, e);

            elementPartField = null;
            int index = -1;
            // Only the first selected sub item whose display item carries an ElementPartField
            // counts; any other selected items are ignored.
            foreach (DisplayItem displayItem in this.selectedSubItems)
            {
                if (elementPartField == null)
                {
                    elementPartField = this.displayList[displayItem.Index].Tag as ElementPartField;
                    if (elementPartField != null)
                    {
                        index = displayItem.Index;
                        break;
                    }
                }
            }
            // A click that hits no element part leaves the toggle state unchanged and skips the
            // view refresh.
            if (elementPartField == null)
            {
                return;
            }
            // Clicking the part that was already selected flips the state, while clicking another
            // part always switches it on. For example, clicking part A twice gives on then off,
            // and clicking part B next gives on.
            if (indexes.Contains(index))
            {
                this.selectionToggled = !this.selectionToggled;
            }
            else
            {
                this.selectionToggled = true;
            }

            this.UpdateView(ViewUpdateReason.NewItems, null);
        }
    }
}
