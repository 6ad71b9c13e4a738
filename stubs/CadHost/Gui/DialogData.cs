// Stand-in for the CAD system (not the real SDK): dialog data base class, dialog interfaces, results and event arguments of Cad.CyGUI.Base.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cad.CyUtil.Configuration;

namespace Cad.CyGUI.Base
{
    // Several names of the SDK's versions stand for one value each.
    public enum UpdateDialogDataResult
    {
        Failed = -1,
        Error = -1,
        IncorrectData = -1,
        DataClassInvalid = -1,
        UnknownError = -1,

        Nothing = 0,
        Unchanged = 0,
        Skipped = 0,
        DataNotAdoptAllowed = 0,

        Update = 1,
        UpdateParent = 1,
        Updated = 1,
        ApiDataChanged = 1,
        Ok = 1,

        UpdateDialog = 2,
        Unmodified = 2,
        DialogDataChanged = 2,
        DataAdopted = 2
    }

    public enum PageEventHandlingType
    {
        None,
        CommandChangedProperty,
        ExcludeAll
    }

    public partial interface ICyDialogPageProvider
    {
        bool AddDialogPages(CyDialogPageArgs args);
    }

    public partial interface ICyDialogDefaultsProvider
    {
        bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs);

        bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs);
    }

    // Base of all data objects that dialog pages edit (the properties objects derive from it).
    [Serializable]
    public partial class CyDialogData : ICloneable
    {
        [NonSerialized]
        private object parent;

        public CyDialogData()
        {
        }

        protected CyDialogData(CyDialogData source)
        {
            if (source != null)
            {
                parent = source.parent;
            }
        }

        [field: NonSerialized]
        public event EventHandler UpdateDialogRequested;

        // The object that owns the data (e.g. the document object whose properties these are).
        public object Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public virtual void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new Cad.CyUtil.BaseArgumentNullException(nameof(destination));
            }
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        // Adds the pages that edit this data; data classes override it (or implement ICyDialogPageProvider).
        public virtual bool AddDialogPages(CyDialogPageArgs args)
        {
            return false;
        }

        public virtual bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            return eventArgs != null;
        }

        public virtual bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            return eventArgs != null;
        }

        // Asks the open dialog to show the data anew (its pages run UpdateDialogData(false)).
        public void StartFireUpdateDialog()
        {
            UpdateDialogRequested?.Invoke(this, EventArgs.Empty);
        }

        // Opens the page dialog with the pages of this data; on OK the pages have taken over their values.
        public DialogResult ShowDialog(IWin32Window owner)
        {
            return CyPageDialog.ShowDataDialog(this, null, owner);
        }
    }

    public partial class CyDialogDefaultsEventArgs : EventArgs
    {
        public CyDialogDefaultsEventArgs()
        {
        }

        public CyDialogDefaultsEventArgs(CyConfigCategory configCategory)
        {
            ConfigCategory = configCategory;
        }

        public CyConfigCategory ConfigCategory { get; set; }
    }

    public partial class CyInitDialogEventArgs : EventArgs
    {
        public CyInitDialogEventArgs(CyPageDialog pageDialog)
        {
            PageDialog = pageDialog;
        }

        public CyPageDialog PageDialog { get; }
    }

    public delegate void CyFinishDialogEventHandler(object sender, CyFinishDialogEventArgs e);

    public partial class CyFinishDialogEventArgs : CancelEventArgs
    {
        public CyFinishDialogEventArgs(DialogResult result)
        {
            Result = result;
        }

        public DialogResult Result { get; }
    }

    public partial class CyPageSelectionEventArgs : EventArgs
    {
        public CyPageSelectionEventArgs(CyPageNode previousNode, CyPageNode selectedNode)
        {
            PreviousNode = previousNode;
            SelectedNode = selectedNode;
        }

        public CyPageNode PreviousNode { get; }

        public CyPageNode SelectedNode { get; }
    }
}
