// Stand-in for the CAD system (not the real SDK): input controls of Cad.CyGUI.Controls (numeric editor, file pickers, text data), the color selector and the texture transform selector, as plain WinForms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Cad.CyGUI.Drawing;
using Cad.CyUtil.IO;

namespace Cad.CyGUI.Controls
{
    public enum NumericValueType
    {
        Float,
        UnSigned,
        PositiveDouble,
        CyDecimal,
        CyLengthUnit2
    }

    // A text box for a number: Value, ValueChanging while typing, ValueChanged when a value is taken.
    public partial class NumericEditor : UserControl, ISupportInitialize
    {
        private readonly TextBox textBox;
        private double value;
        private double committedValue;
        private int decimalPlaces = 3;
        private bool settingText;
        private int initializing;

        public NumericEditor()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            textBox = new TextBox { Dock = DockStyle.Fill, TextAlign = HorizontalAlignment.Right, Name = "textBox" };
            Controls.Add(textBox);
            Size = new Size(100, textBox.PreferredHeight);
            textBox.TextChanged += OnTextBoxTextChanged;
            textBox.Leave += (sender, e) => CommitText();
            textBox.KeyDown += OnTextBoxKeyDown;
            MinValue = 0;
            MaxValue = 100;
            ShowValue();
        }

        public event EventHandler ValueChanging;

        public event EventHandler ValueChanged;

        public double Value
        {
            get { return value; }
            set
            {
                bool changed = this.value != value;
                this.value = value;
                committedValue = value;
                ShowValue();
                if (changed)
                {
                    RaiseValueChanged();
                }
            }
        }

        // Range for typed values.
        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        // Digits after the decimal point (a negative number: up to that many).
        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = value;
                ShowValue();
            }
        }

        public NumericValueType ValueType { get; set; }

        public int LabelWidth { get; set; }

        public bool Editable
        {
            get { return !textBox.ReadOnly; }
            set { textBox.ReadOnly = !value; }
        }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public void BeginInit()
        {
            initializing++;
        }

        public void EndInit()
        {
            if (initializing > 0)
            {
                initializing--;
            }
        }

        private string Format(double number)
        {
            if (decimalPlaces < 0)
            {
                return number.ToString("0." + new string('#', -decimalPlaces), CultureInfo.CurrentCulture);
            }

            return number.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
        }

        private void ShowValue()
        {
            settingText = true;
            try
            {
                textBox.Text = Format(value);
            }
            finally
            {
                settingText = false;
            }
        }

        private bool TryParse(string text, out double number)
        {
            text = (text ?? string.Empty).Trim();
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                || double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            if (settingText || initializing > 0)
            {
                return;
            }

            double number;
            if (TryParse(textBox.Text, out number) && number >= MinValue && number <= MaxValue && number != value)
            {
                value = number;
                ValueChanging?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CommitText();
            }
        }

        private void CommitText()
        {
            double number;
            if (TryParse(textBox.Text, out number))
            {
                value = System.Math.Min(MaxValue, System.Math.Max(MinValue, number));
            }

            ShowValue();
            if (value != committedValue)
            {
                committedValue = value;
                RaiseValueChanged();
            }
        }

        private void RaiseValueChanged()
        {
            if (initializing == 0)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public delegate void FileChangedEventHandler(object sender, FileChangedEventArgs e);

    public partial class FileChangedEventArgs : EventArgs
    {
        public FileChangedEventArgs(string oldFileName, string fileName)
        {
            OldFileName = oldFileName;
            FileName = fileName;
        }

        public string OldFileName { get; }

        public string FileName { get; }
    }

    // A path text box with a browse button; Path is the control's Text (TextChanged), Click is raised after browsing.
    public partial class FilePicker : UserControl
    {
        private readonly TextBox textBox;
        private readonly Button browseButton;

        public FilePicker()
        {
            textBox = new TextBox { Dock = DockStyle.Fill, Name = "textBox" };
            browseButton = new Button { Dock = DockStyle.Right, Width = 28, Text = "...", Name = "btnBrowse" };
            Controls.Add(textBox);
            Controls.Add(browseButton);
            Size = new Size(200, textBox.PreferredHeight + 2);
            textBox.TextChanged += (sender, e) => base.Text = textBox.Text;
            browseButton.Click += OnBrowse;
        }

        public CyFileType FileType { get; set; }

        public bool UseRelativePath { get; set; }

        public string Path
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? string.Empty; }
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = FileFilters.For(FileType);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Path = dialog.FileName;
                    OnClick(EventArgs.Empty);
                }
            }
        }
    }

    // A button that picks a catalog file; FileChanged is raised when another file has been chosen.
    public partial class CatalogFileSelector : Button
    {
        public CatalogFileSelector()
        {
            Text = "...";
        }

        public event FileChangedEventHandler FileChanged;

        public string FileName { get; set; }

        public object FileTypeCategory { get; set; }

        public string DisplayFilter { get; set; }

        public bool SplitButton { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = string.IsNullOrEmpty(DisplayFilter) ? "*.*|*.*" : DisplayFilter;
                dialog.FileName = FileName ?? string.Empty;
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog.FileName != FileName)
                {
                    string old = FileName;
                    FileName = dialog.FileName;
                    FileChanged?.Invoke(this, new FileChangedEventArgs(old, FileName));
                }
            }
        }
    }

    // Edits a TextData (its height).
    public partial class TextDataControl : UserControl
    {
        private readonly NumericEditor heightEditor;
        private TextData data;

        public TextDataControl()
        {
            var label = new Label { Text = "Height", Dock = DockStyle.Left, Width = 60, TextAlign = ContentAlignment.MiddleLeft };
            heightEditor = new NumericEditor { Dock = DockStyle.Fill, MinValue = 0, MaxValue = 100, Name = "numHeight" };
            Controls.Add(heightEditor);
            Controls.Add(label);
            Size = new Size(200, heightEditor.Height);
            heightEditor.ValueChanged += (sender, e) =>
            {
                if (data != null)
                {
                    data.WorldHeight = heightEditor.Value;
                }
            };
            Enabled = false;
        }

        public TextData Data
        {
            get { return data; }
            set
            {
                data = value;
                Enabled = data != null;
                if (data != null)
                {
                    heightEditor.Value = data.WorldHeight;
                }
            }
        }

        public bool TextPositionControlsEnabled { get; set; }
    }

    internal static partial class FileFilters
    {
        internal static string For(CyFileType fileType)
        {
            switch (fileType)
            {
                case CyFileType.BITMAP:
                    return "Bitmaps (*.bmp;*.png;*.jpg)|*.bmp;*.png;*.jpg|*.*|*.*";
                case CyFileType.CyJpeg:
                    return "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|*.*|*.*";
                default:
                    return "*.*|*.*";
            }
        }
    }
}

namespace Cad.CyGUI.Controls.ColorSelection
{
    // Shows a color; a click opens the color dialog.
    public partial class ColorSelector : Control
    {
        private Color color = Color.Black;

        public ColorSelector()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Size = new Size(60, 22);
            Cursor = Cursors.Hand;
        }

        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value)
                {
                    return;
                }

                color = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new ColorDialog { Color = color })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Color = dialog.Color;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var rectangle = new Rectangle(2, 2, ClientSize.Width - 5, ClientSize.Height - 5);
            using (var brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, rectangle);
            }

            e.Graphics.DrawRectangle(Pens.Gray, rectangle);
        }
    }
}

namespace Cad.CyCore.Graphics3D
{
    using Cad.CyMath;

    // Holds the texture transformation of a material; "Reset" sets it back (TextureTransformed).
    public partial class TextureTransformSelector : UserControl
    {
        private Transform3D textureTransform;

        public TextureTransformSelector()
        {
            var resetButton = new Button { Text = "Reset", Dock = DockStyle.Left, Width = 80, Name = "btnReset" };
            Controls.Add(resetButton);
            Size = new Size(200, 26);
            resetButton.Click += (sender, e) =>
            {
                if (textureTransform != null)
                {
                    textureTransform.Reset();
                    TextureTransformed?.Invoke(this, EventArgs.Empty);
                }
            };
        }

        public event EventHandler TextureTransformed;

        public Transform3D TextureTransform
        {
            get { return textureTransform; }
            set { textureTransform = value; }
        }
    }
}
