// Stand-in for the CAD system (not the real SDK): reports of Cad.CyCore.Export (report data, its control, the report writer that writes the exported lists as plain text, the save file dialog).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cad.CyGUI.Base;
using Cad.CyUtil.Configuration;
using Cad.CyUtil.IO;

namespace Cad.CyCore.Export
{
    public enum ExportMode
    {
        StartExport,
        Silent
    }

    public enum ExportError
    {
        None,
        Cancelled,
        InternalError,
        FileError
    }

    // Document types of reports; the name is the export file's extension.
    public enum ReportDocType
    {
        txt,
        rtf
    }

    // Settings of a report: its template and the file it is written to.
    [Serializable]
    public partial class ReportData : CyDialogData
    {
        public ReportData()
        {
        }

        public ReportData(ReportData source) : base(source)
        {
            source?.CopyReportValuesTo(this);
        }

        public string TemplateFile { get; set; }

        public string ExportFile { get; set; }

        public ReportDocType DocType { get; set; } = ReportDocType.txt;

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            var data = destination as ReportData;
            if (data != null && data != this)
            {
                CopyReportValuesTo(data);
            }
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            TemplateFile = category.GetValue("TemplateFile", TemplateFile ?? string.Empty);
            ExportFile = category.GetValue("ExportFile", ExportFile ?? string.Empty);
            return true;
        }

        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            category.SetValue("TemplateFile", TemplateFile ?? string.Empty);
            category.SetValue("ExportFile", ExportFile ?? string.Empty);
            return true;
        }

        private void CopyReportValuesTo(ReportData destination)
        {
            destination.TemplateFile = TemplateFile;
            destination.ExportFile = ExportFile;
            destination.DocType = DocType;
        }
    }

    // Shows the template file and the export file of the report settings; UpdateTemplateFile takes them over.
    public partial class ReportDataControl : UserControl
    {
        private readonly TextBox templateFileBox = new TextBox();
        private readonly TextBox exportFileBox = new TextBox();
        private ReportData reportSettings;

        public ReportDataControl()
        {
            var templateLabel = new System.Windows.Forms.Label { Text = "Template", Location = new Point(3, 6), AutoSize = true };
            var exportLabel = new System.Windows.Forms.Label { Text = "Export file", Location = new Point(3, 34), AutoSize = true };
            templateFileBox.Location = new Point(90, 3);
            templateFileBox.Width = 250;
            templateFileBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            exportFileBox.Location = new Point(90, 31);
            exportFileBox.Width = 250;
            exportFileBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(templateLabel);
            Controls.Add(templateFileBox);
            Controls.Add(exportLabel);
            Controls.Add(exportFileBox);
            Size = new Size(350, 60);
        }

        public ReportData ReportSettings
        {
            get
            {
                return reportSettings;
            }
            set
            {
                reportSettings = value;
                templateFileBox.Text = value?.TemplateFile ?? string.Empty;
                exportFileBox.Text = value?.ExportFile ?? string.Empty;
            }
        }

        // Takes the files shown over into the report settings.
        public void UpdateTemplateFile()
        {
            if (reportSettings == null)
            {
                return;
            }
            reportSettings.TemplateFile = templateFileBox.Text;
            reportSettings.ExportFile = exportFileBox.Text;
        }
    }

    // Writes a report: the export variables, then each exported list (its name, then one line per item with
    // the values of the list's columns, separated by tabs) into the export file as plain text.
    public partial class AECReportWriter
    {
        private readonly ReportData props;
        private readonly Dictionary<string, string> exportVariables = new Dictionary<string, string>();

        // The lists to write (parts lists: their items are written with the list's columns).
        protected IList genericExportList;

        public AECReportWriter(ReportData reportData, bool showProgress)
        {
            props = reportData;
            ShowProgress = showProgress;
        }

        public ReportData Props => props;

        public bool ShowProgress { get; }

        public Dictionary<string, string> ExportVariables => exportVariables;

        public ExportError Write()
        {
            return Write(ExportMode.StartExport);
        }

        public virtual ExportError Write(ExportMode exportMode)
        {
            if (props == null)
            {
                return ExportError.InternalError;
            }
            if (string.IsNullOrEmpty(props.ExportFile) && (exportMode != ExportMode.StartExport || !GetExportFile()))
            {
                return ExportError.Cancelled;
            }
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(props.ExportFile));
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllText(props.ExportFile, BuildText(), Encoding.UTF8);
            }
            catch (IOException)
            {
                return ExportError.FileError;
            }
            catch (UnauthorizedAccessException)
            {
                return ExportError.FileError;
            }
            return ExportError.None;
        }

        // Asks for the export file; false if the user cancelled.
        protected virtual bool GetExportFile()
        {
            var dialog = new CySaveFileDialog(CyFileType.Report, IOManager.IORegistry[CyFileType.Report].Writers);
            dialog.InitialFile = string.IsNullOrEmpty(props.ExportFile) ? "Report." + props.DocType : props.ExportFile;
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            props.ExportFile = dialog.ChosenFile;
            return !string.IsNullOrEmpty(props.ExportFile);
        }

        private string BuildText()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, string> variable in exportVariables)
            {
                text.AppendLine(variable.Key + ": " + variable.Value);
            }
            if (exportVariables.Count > 0)
            {
                text.AppendLine();
            }
            if (genericExportList == null)
            {
                return text.ToString();
            }
            foreach (object list in genericExportList)
            {
                var partsList = list as BasePartsList;
                text.AppendLine(partsList != null ? partsList.Name : Convert.ToString(list, CultureInfo.CurrentCulture));
                if (partsList != null)
                {
                    // A derived list may hide ItemList with its own typed list: take the most derived one.
                    var items = GetMostDerivedPropertyValue(partsList, "ItemList") as IEnumerable;
                    if (items != null)
                    {
                        foreach (object item in items)
                        {
                            var values = new List<string>();
                            foreach (ColumnInfo column in partsList.Columns)
                            {
                                values.Add(Convert.ToString(GetMostDerivedPropertyValue(item, column.PropertyName), CultureInfo.CurrentCulture));
                            }
                            text.AppendLine(string.Join("\t", values));
                        }
                    }
                }
                text.AppendLine();
            }
            return text.ToString();
        }

        private static object GetMostDerivedPropertyValue(object target, string propertyName)
        {
            for (Type type = target?.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property.GetValue(target, null);
                }
            }
            return null;
        }
    }

    // Asks for the file to save to: the file name is typed in (it starts with InitialFile); a name without a folder
    // is in the file type's first default folder, the one the dialog opens in.
    public partial class CySaveFileDialog : Form
    {
        private readonly TextBox fileBox = new TextBox();

        public CySaveFileDialog(CyFileType fileType, IList<string> writers)
        {
            FileType = fileType;
            Writers = writers == null ? new List<string>() : new List<string>(writers);
            Text = "Save " + fileType;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 80);
            fileBox.Location = new Point(10, 12);
            fileBox.Width = 400;
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, 44) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 44) };
            Controls.Add(fileBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public CyFileType FileType { get; }

        // The file extensions that the writers of the file type write.
        public List<string> Writers { get; }

        public string InitialFile
        {
            get { return fileBox.Text; }
            set { fileBox.Text = value ?? string.Empty; }
        }

        public string ChosenFile
        {
            get
            {
                List<IOPath> folders = IOManager.IORegistry[FileType].DefaultPaths;
                if (fileBox.Text.Length == 0 || Path.IsPathRooted(fileBox.Text) || folders.Count == 0)
                {
                    return fileBox.Text;
                }
                return Path.Combine(folders[0].Path, fileBox.Text);
            }
        }
    }
}
