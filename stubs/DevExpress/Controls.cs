// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraEditors.Controls and .Mask: editor buttons, list items, column infos, events and enums.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis, Combo, Delete
    }

    public enum BorderStyles
    {
        Default, NoBorder, Simple
    }

    public enum TextEditStyles
    {
        Standard, DisableTextEditor, HideTextEditor
    }

    public enum SearchMode
    {
        OnlyInPopup, AutoComplete, AutoFilter
    }

    public enum BestFitMode
    {
        None, BestFit, BestFitResizePopup
    }

    public enum EditValueChangedFiringMode
    {
        Default, Buffered
    }

    /// <summary>A button of a button editor. The stand-in editors draw their own drop-down buttons, so it is only stored.</summary>
    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    /// <summary>Items of a combo box editor; the editor showing them listens to CollectionChanged.</summary>
    public class ComboBoxItemCollection : ObservableCollection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
                Add(item);
        }
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        /// <summary>The first item whose Value equals value (numbers compared by value), or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            return this.OfType<ImageComboBoxItem>().FirstOrDefault(item => PickEntry.ValueEquals(item.Value, value));
        }
    }

    public class ImageComboBoxItem
    {
        private string description;
        private object value;

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            this.description = description;
            this.value = value;
            ImageIndex = imageIndex;
        }

        /// <summary>Set by the editor settings holding the item, to learn of changes.</summary>
        internal Action Changed { get; set; }

        public string Description
        {
            get { return description; }
            set { description = value; Changed?.Invoke(); }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; Changed?.Invoke(); }
        }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return description ?? string.Empty;
        }
    }

    /// <summary>A column of a lookup drop-down; stored (the stand-in list shows the DisplayMember).</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, int width)
            : this(fieldName, width, fieldName)
        {
        }

        public LookUpColumnInfo(string fieldName, int width, string caption)
        {
            FieldName = fieldName;
            Width = width;
            Caption = caption;
        }

        public string FieldName { get; set; }
        public int Width { get; set; }
        public string Caption { get; set; }
    }

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue)
        {
            EditValue = editValue;
        }

        public object EditValue { get; set; }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None, Numeric, RegEx
    }

    /// <summary>Mask settings. Stored; grid columns use EditMask as their display format when UseMaskAsDisplayFormat is set.</summary>
    public class MaskProperties
    {
        private readonly Action changed;
        private MaskType maskType;
        private string editMask = string.Empty;
        private bool useMaskAsDisplayFormat;

        internal MaskProperties(Action changed)
        {
            this.changed = changed;
        }

        public MaskType MaskType
        {
            get { return maskType; }
            set { maskType = value; changed(); }
        }

        public string EditMask
        {
            get { return editMask; }
            set { editMask = value ?? string.Empty; changed(); }
        }

        public bool UseMaskAsDisplayFormat
        {
            get { return useMaskAsDisplayFormat; }
            set { useMaskAsDisplayFormat = value; changed(); }
        }
    }
}
