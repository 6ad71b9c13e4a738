// Stand-in for the Infragistics controls (not the real library): ValueListItem, UIElementBorderStyle and UltraOptionSet, a working option set on plain WinForms radio buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        Inset,
        Raised
    }

    public partial class ValueListItem
    {
        private string displayText;

        public ValueListItem()
        {
        }

        public event EventHandler Changed;

        public object DataValue { get; set; }

        public string DisplayText
        {
            get { return displayText ?? DataValue?.ToString() ?? string.Empty; }
            set
            {
                displayText = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        // Set by the designer so that resources are applied; holds what is set.
        public string ForceApplyResources { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public partial class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        public event EventHandler CollectionChanged;

        public int Count
        {
            get { return items.Count; }
        }

        public ValueListItem this[int index]
        {
            get { return items[index]; }
        }

        public ValueListItem Add(ValueListItem item)
        {
            items.Add(item);
            item.Changed += OnItemChanged;
            OnCollectionChanged();
            return item;
        }

        public void AddRange(ValueListItem[] range)
        {
            foreach (ValueListItem item in range)
            {
                items.Add(item);
                item.Changed += OnItemChanged;
            }

            OnCollectionChanged();
        }

        public IEnumerator<ValueListItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    // One radio button per item; Value is the DataValue of the checked item; ValueChanged when it changes.
    public partial class UltraOptionSet : Control, ISupportInitialize
    {
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private int checkedIndex = -1;
        private int initializing;
        private bool updatingButtons;

        public UltraOptionSet()
        {
            Items = new ValueListItemsCollection();
            Items.CollectionChanged += (sender, e) => RebuildButtons();
            Size = new Size(200, 24);
        }

        public event EventHandler ValueChanged;

        public ValueListItemsCollection Items { get; }

        /// <summary>
        /// This stub only stores the value and draws no border, unlike the Infragistics option set,
        /// which draws its border in the chosen style.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }

        public int ItemSpacingHorizontal { get; set; }

        public int CheckedIndex
        {
            get { return checkedIndex; }
            set
            {
                int index = value < -1 || value >= Items.Count ? -1 : value;
                if (index == checkedIndex)
                {
                    return;
                }

                checkedIndex = index;
                UpdateButtons();
                if (initializing == 0)
                {
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public object Value
        {
            get { return checkedIndex >= 0 ? Items[checkedIndex].DataValue : null; }
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(Items[i].DataValue, value))
                    {
                        index = i;
                        break;
                    }
                }

                CheckedIndex = index;
            }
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

            RebuildButtons();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutButtons();
        }

        private void RebuildButtons()
        {
            if (checkedIndex >= Items.Count)
            {
                checkedIndex = -1;
            }

            SuspendLayout();
            foreach (RadioButton button in buttons)
            {
                Controls.Remove(button);
                button.Dispose();
            }

            buttons.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Items[i].DisplayText, AutoSize = true, Tag = Items[i] };
                button.CheckedChanged += (sender, e) =>
                {
                    if (!updatingButtons && ((RadioButton)sender).Checked)
                    {
                        CheckedIndex = index;
                    }
                };
                buttons.Add(button);
                Controls.Add(button);
            }

            UpdateButtons();
            LayoutButtons();
            ResumeLayout();
        }

        private void UpdateButtons()
        {
            updatingButtons = true;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Checked = i == checkedIndex;
            }

            updatingButtons = false;
        }

        private void LayoutButtons()
        {
            int x = 0;
            int y = 0;
            foreach (RadioButton button in buttons)
            {
                button.Location = new Point(x, y);
                if (ItemSpacingHorizontal > 0)
                {
                    x += button.PreferredSize.Width + ItemSpacingHorizontal;
                }
                else
                {
                    y += button.PreferredSize.Height;
                }
            }
        }
    }
}
