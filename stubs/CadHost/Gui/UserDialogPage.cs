// Stand-in for the CAD system (not the real SDK): the dialog page base class of Cad.CyGUI.Base (a UserControl that edits one CyDialogData).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public partial class CyUserDialogPage : UserControl, ISupportInitialize
    {
        // Set by pages that are created "pre-initialized": only size and text are known until PostInitialize.
        protected bool preInitialized;
        protected Size preInitSize;
        protected string preInitText;

        // Set by the pages while they move values between controls and data.
        protected bool updatingDialogData;

        private int initializing;

        public CyUserDialogPage()
        {
        }

        public event CyFinishDialogEventHandler FinishingDialogPage;

        public event CyFinishDialogEventHandler FinishedDialogPage;

        public event EventHandler DialogPageChanging;

        public event EventHandler DialogPageChanged;

        // The data the page edits.
        [Browsable(false)]
        public CyDialogData Data { get; private set; }

        [Browsable(false)]
        public Image ListImage { get; set; }

        [Browsable(false)]
        public Image TreeImage { get; set; }

        // The node that holds the page in the dialog's page container (null until added).
        [Browsable(false)]
        public CyPageNode PageNode { get; internal set; }

        public void SetDataReference(CyDialogData data)
        {
            Data = data;
        }

        // Called for a pre-initialized page before it is used; pages override it to build their controls.
        public virtual void PostInitialize()
        {
            preInitialized = false;
            if (preInitSize != Size.Empty)
            {
                Size = preInitSize;
            }

            if (!string.IsNullOrEmpty(preInitText) && string.IsNullOrEmpty(Text))
            {
                Text = preInitText;
            }
        }

        // Moves values between controls and data: true = controls -> data, false = data -> controls.
        protected virtual UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            return UpdateDialogDataResult.Nothing;
        }

        // Called once when the dialog opens; the base shows the data in the controls.
        protected virtual void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            UpdateDialogData(false);
        }

        protected virtual void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            FinishingDialogPage?.Invoke(sender, e);
        }

        protected virtual void OnFinishedDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            FinishedDialogPage?.Invoke(sender, e);
        }

        // Handler pages may attach to their own FinishedDialogPage event (a hook for derived pages).
        protected virtual void OnPageFinished(object sender, CyFinishDialogEventArgs e)
        {
        }

        // Called when the page is shown in the dialog (a hook for derived pages).
        public virtual void OnPageActivated(CyDialogPageContainer sender, CyPageSelectionEventArgs psea)
        {
        }

        // Event handlers for the page's controls: a value is being changed / has been changed.
        protected void OnDialogPageChanging(object sender, EventArgs e)
        {
            if (updatingDialogData)
            {
                return;
            }

            DialogPageChanging?.Invoke(this, e);
        }

        protected void OnDialogPageChanged(object sender, EventArgs e)
        {
            if (updatingDialogData)
            {
                return;
            }

            DialogPageChanged?.Invoke(this, e);
        }

        // Entry points of the page dialog.
        internal void RunInitDialogPage(CyPageDialog dialog)
        {
            if (preInitialized)
            {
                PostInitialize();
            }

            OnInitDialogPage(dialog, new CyInitDialogEventArgs(dialog));
        }

        internal UpdateDialogDataResult RunUpdateDialogData(bool updateDialogData)
        {
            return UpdateDialogData(updateDialogData);
        }

        internal void RunFinishing(CyPageDialog dialog, CyFinishDialogEventArgs e)
        {
            OnFinishingDialogPage(dialog, e);
        }

        internal void RunFinished(CyPageDialog dialog, CyFinishDialogEventArgs e)
        {
            OnFinishedDialogPage(dialog, e);
        }

        public virtual void BeginInit()
        {
            initializing++;
        }

        public virtual void EndInit()
        {
            if (initializing > 0)
            {
                initializing--;
            }
        }
    }
}
