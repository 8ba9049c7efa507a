// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraEditors: each editor is a UserControl wrapping a standard control (TextBox, CheckBox,
// NumericUpDown, ComboBox, LinkLabel); its Properties object (a RepositoryItem) is applied whenever it changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A value with the text shown for it in a drop-down list.</summary>
    internal sealed class PickEntry
    {
        internal PickEntry(object value, string text)
        {
            Value = value;
            Text = text ?? string.Empty;
        }

        internal object Value { get; private set; }
        internal string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>Equals, treating null and DBNull alike and comparing numbers and enums by value.</summary>
        internal static bool ValueEquals(object a, object b)
        {
            if (a is DBNull)
                a = null;
            if (b is DBNull)
                b = null;
            if (a == null || b == null)
                return a == null && b == null;
            if (a.Equals(b))
                return true;
            if (!IsNumber(a) || !IsNumber(b))
                return false;
            try
            {
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            }
        }

        internal static int IndexOf(List<PickEntry> entries, object value)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                if (ValueEquals(entries[i].Value, value))
                    return i;
            }
            return -1;
        }

        private static bool IsNumber(object o)
        {
            TypeCode code = Type.GetTypeCode(o.GetType());
            return o is Enum || (code >= TypeCode.SByte && code <= TypeCode.Decimal);
        }
    }

    /// <summary>A drop-down list of entries that reports the entry the user picks.</summary>
    internal sealed class PickCombo : ComboBox
    {
        private bool syncing;

        internal PickCombo()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Entries = new List<PickEntry>();
        }

        internal event Action<PickEntry> Picked;

        internal List<PickEntry> Entries { get; private set; }

        internal void Fill(List<PickEntry> entries, object value)
        {
            Entries = entries ?? new List<PickEntry>();
            syncing = true;
            BeginUpdate();
            Items.Clear();
            Items.AddRange(Entries.ToArray());
            EndUpdate();
            syncing = false;
            ShowValue(value);
        }

        internal void ShowValue(object value)
        {
            syncing = true;
            SelectedIndex = PickEntry.IndexOf(Entries, value);
            syncing = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!syncing && SelectedIndex >= 0 && SelectedIndex < Entries.Count)
                Picked?.Invoke(Entries[SelectedIndex]);
        }
    }

    /// <summary>Base of the editors: a UserControl holding one inner control that fills it.</summary>
    public abstract class BaseEdit : UserControl
    {
        internal BaseEdit(RepositoryItem item, Control inner)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Item = item;
            Inner = inner;
            inner.Dock = DockStyle.Fill;
            inner.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(inner);
            Size = new Size(100, 20);
            item.Changed += ApplyProperties;
        }

        internal RepositoryItem Item { get; private set; }

        internal Control Inner { get; private set; }

        [Browsable(false)]
        public abstract object EditValue { get; set; }

        public override string Text
        {
            get { return Inner != null ? Inner.Text : base.Text; }
            set
            {
                if (Inner != null)
                    Inner.Text = value;
                else
                    base.Text = value;
            }
        }

        internal virtual void ApplyProperties()
        {
            Item.Appearance.ApplyTo(Inner, Inner is Label);
            if (!Item.Appearance.BackColor.IsEmpty)
                BackColor = Item.Appearance.BackColor;
        }

        internal static string Format(object value)
        {
            return Convert.ToString(value is DBNull ? null : value);
        }
    }

    public class TextEdit : BaseEdit
    {
        private readonly TextBox box;
        private object editValue;
        private bool syncing;

        public TextEdit()
            : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit item)
            : this(item, new TextBox())
        {
        }

        private TextEdit(RepositoryItemTextEdit item, TextBox box)
            : base(item, box)
        {
            this.box = box;
            box.TextChanged += (s, e) =>
            {
                if (!syncing)
                    editValue = box.Text;
            };
            ApplyProperties();
        }

        public RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)Item; }
        }

        public override object EditValue
        {
            get
            {
                return editValue;
            }
            set
            {
                editValue = value;
                syncing = true;
                box.Text = Format(value);
                syncing = false;
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            box.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            box.ReadOnly = Properties.ReadOnly;
        }
    }

    /// <summary>A text editor for numbers; the calculator drop-down is not provided.</summary>
    public class CalcEdit : TextEdit
    {
        public CalcEdit()
            : base(new RepositoryItemCalcEdit())
        {
        }

        public new RepositoryItemCalcEdit Properties
        {
            get { return (RepositoryItemCalcEdit)Item; }
        }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox box;

        public CheckEdit()
            : this(new RepositoryItemCheckEdit(), new CheckBox())
        {
        }

        private CheckEdit(RepositoryItemCheckEdit item, CheckBox box)
            : base(item, box)
        {
            this.box = box;
            ApplyProperties();
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return (RepositoryItemCheckEdit)Item; }
        }

        public bool Checked
        {
            get { return box.Checked; }
            set { box.Checked = value; }
        }

        public override object EditValue
        {
            get { return box.Checked; }
            set { box.Checked = value != null && !(value is DBNull) && Convert.ToBoolean(value); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            box.Text = Properties.Caption;
            box.AutoCheck = !Properties.ReadOnly;
        }
    }

    public class SpinEdit : BaseEdit
    {
        private readonly NumericUpDown box;

        public SpinEdit()
            : this(new RepositoryItemSpinEdit(), new NumericUpDown())
        {
        }

        private SpinEdit(RepositoryItemSpinEdit item, NumericUpDown box)
            : base(item, box)
        {
            this.box = box;
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties
        {
            get { return (RepositoryItemSpinEdit)Item; }
        }

        public decimal Value
        {
            get { return box.Value; }
            set { box.Value = Math.Min(box.Maximum, Math.Max(box.Minimum, value)); }
        }

        public override object EditValue
        {
            get { return box.Value; }
            set { Value = value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RepositoryItemSpinEdit p = Properties;
            bool limited = p.MinValue != 0m || p.MaxValue != 0m;
            decimal value = box.Value;
            box.Minimum = decimal.MinValue;
            box.Maximum = limited ? Math.Max(p.MinValue, p.MaxValue) : decimal.MaxValue;
            box.Minimum = limited ? p.MinValue : decimal.MinValue;
            box.Increment = p.Increment;
            box.DecimalPlaces = DecimalPlaces(p.Mask.EditMask, p.Increment);
            box.ReadOnly = p.ReadOnly;
            Value = value;
        }

        /// <summary>Digits after a format letter ("N2" gives 2, "d" gives 0), else the increment's scale.</summary>
        internal static int DecimalPlaces(string mask, decimal increment)
        {
            if (!string.IsNullOrEmpty(mask) && char.IsLetter(mask[0]))
            {
                int digits;
                if (int.TryParse(mask.Substring(1), out digits))
                    return Math.Min(digits, 28);
                return "dD".IndexOf(mask[0]) >= 0 ? 0 : 2;
            }
            return (decimal.GetBits(increment)[3] >> 16) & 0xFF;
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox box;
        private object editValue;
        private bool syncing;

        public ComboBoxEdit()
            : this(new RepositoryItemComboBox(), new ComboBox())
        {
        }

        private ComboBoxEdit(RepositoryItemComboBox item, ComboBox box)
            : base(item, box)
        {
            this.box = box;
            box.SelectedIndexChanged += (s, e) => TakeUserValue();
            box.TextChanged += (s, e) => TakeUserValue();
            ApplyProperties();
        }

        public RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)Item; }
        }

        public override object EditValue
        {
            get { return editValue; }
            set { editValue = value; ShowValue(); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            syncing = true;
            box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.Items.Clear();
            foreach (object item in Properties.Items)
                box.Items.Add(item);
            box.Enabled = !Properties.ReadOnly;
            syncing = false;
            ShowValue();
        }

        private void ShowValue()
        {
            syncing = true;
            int index = editValue == null ? -1 : box.Items.IndexOf(editValue);
            box.SelectedIndex = index;
            if (index < 0 && box.DropDownStyle == ComboBoxStyle.DropDown)
                box.Text = Format(editValue);
            syncing = false;
        }

        private void TakeUserValue()
        {
            if (!syncing)
                editValue = box.SelectedIndex >= 0 ? box.SelectedItem : (box.DropDownStyle == ComboBoxStyle.DropDown ? box.Text : null);
        }
    }

    /// <summary>Picks one of Properties.Items; EditValue is the Value of the chosen item.</summary>
    public class ImageComboBoxEdit : BaseEdit
    {
        private readonly PickCombo box;
        private object editValue;

        public ImageComboBoxEdit()
            : this(new RepositoryItemImageComboBox(), new PickCombo())
        {
        }

        private ImageComboBoxEdit(RepositoryItemImageComboBox item, PickCombo box)
            : base(item, box)
        {
            this.box = box;
            box.Picked += entry => EditValue = entry.Value;
            ApplyProperties();
        }

        /// <summary>Raised whenever EditValue changes, from code or by the user.</summary>
        public event EventHandler SelectedIndexChanged;

        public RepositoryItemImageComboBox Properties
        {
            get { return (RepositoryItemImageComboBox)Item; }
        }

        public override object EditValue
        {
            get
            {
                return editValue;
            }
            set
            {
                bool changed = !PickEntry.ValueEquals(editValue, value);
                editValue = value;
                box.ShowValue(value);
                if (changed)
                    SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            box.MaxDropDownItems = Math.Max(1, Math.Min(100, Properties.DropDownRows));
            box.Enabled = !Properties.ReadOnly;
            box.Fill(Properties.GetEntries(), editValue);
        }
    }

    /// <summary>Picks a row of Properties.DataSource; EditValue is the row's ValueMember value.</summary>
    public class LookUpEdit : BaseEdit
    {
        private readonly PickCombo box;
        private object editValue;

        public LookUpEdit()
            : this(new RepositoryItemLookUpEdit(), new PickCombo())
        {
        }

        private LookUpEdit(RepositoryItemLookUpEdit item, PickCombo box)
            : base(item, box)
        {
            this.box = box;
            box.Picked += entry => EditValue = entry.Value;
            ApplyProperties();
        }

        public RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)Item; }
        }

        public override object EditValue
        {
            get
            {
                return editValue;
            }
            set
            {
                editValue = value;
                box.ShowValue(value);
            }
        }

        /// <summary>Index of the row whose value equals EditValue, or -1.</summary>
        [Browsable(false)]
        public int ItemIndex
        {
            get { return PickEntry.IndexOf(box.Entries, editValue); }
            set { EditValue = value >= 0 && value < box.Entries.Count ? box.Entries[value].Value : null; }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            box.Enabled = !Properties.ReadOnly;
            box.Fill(Properties.GetEntries(), editValue);
        }
    }

    /// <summary>Checks several rows of Properties.DataSource; EditValue is their values joined with ", ".</summary>
    public class CheckedComboBoxEdit : BaseEdit
    {
        private readonly TextBox box;
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private object editValue;

        public CheckedComboBoxEdit()
            : this(new RepositoryItemCheckedComboBoxEdit(), new TextBox())
        {
        }

        private CheckedComboBoxEdit(RepositoryItemCheckedComboBoxEdit item, TextBox box)
            : base(item, box)
        {
            this.box = box;
            box.ReadOnly = true;
            box.BackColor = SystemColors.Window;
            Button drop = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", TabStop = false };
            Controls.Add(drop);
            drop.Click += (s, e) => ShowList();
            box.Click += (s, e) => ShowList();
            menu.Closing += (s, e) => e.Cancel = e.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
            ApplyProperties();
        }

        public RepositoryItemCheckedComboBoxEdit Properties
        {
            get { return (RepositoryItemCheckedComboBoxEdit)Item; }
        }

        public override object EditValue
        {
            get
            {
                return editValue;
            }
            set
            {
                editValue = value;
                RefreshEditValue();
            }
        }

        /// <summary>Shows the checked rows again after EditValue or the data source changed.</summary>
        public void RefreshEditValue()
        {
            List<string> texts = new List<string>();
            foreach (PickEntry entry in Properties.GetEntries())
            {
                if (IsChecked(entry))
                    texts.Add(entry.Text);
            }
            box.Text = string.Join(", ", texts);
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RefreshEditValue();
        }

        private bool IsChecked(PickEntry entry)
        {
            string value = Format(entry.Value);
            foreach (string part in Format(editValue).Split(','))
            {
                if (part.Trim() == value)
                    return true;
            }
            return false;
        }

        private void ShowList()
        {
            if (Properties.ReadOnly)
                return;
            menu.Items.Clear();
            foreach (PickEntry entry in Properties.GetEntries())
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(entry.Text) { CheckOnClick = true, Checked = IsChecked(entry), Tag = entry };
                menuItem.CheckedChanged += (s, e) => TakeChecks();
                menu.Items.Add(menuItem);
            }
            menu.Show(this, new Point(0, Height));
        }

        private void TakeChecks()
        {
            List<string> values = new List<string>();
            foreach (ToolStripMenuItem menuItem in menu.Items)
            {
                if (menuItem.Checked)
                    values.Add(Format(((PickEntry)menuItem.Tag).Value));
            }
            EditValue = string.Join(", ", values);
        }
    }

    /// <summary>Shows EditValue (or Properties.Caption) as a link and raises OpenLink when it is clicked.</summary>
    public class HyperLinkEdit : BaseEdit
    {
        private readonly LinkLabel link;
        private object editValue;

        public HyperLinkEdit()
            : this(new RepositoryItemHyperLinkEdit(), new LinkLabel())
        {
        }

        private HyperLinkEdit(RepositoryItemHyperLinkEdit item, LinkLabel link)
            : base(item, link)
        {
            this.link = link;
            link.TextAlign = ContentAlignment.MiddleLeft;
            link.LinkClicked += (s, e) => OpenLink?.Invoke(this, new OpenLinkEventArgs(editValue));
            ApplyProperties();
        }

        public event OpenLinkEventHandler OpenLink;

        public RepositoryItemHyperLinkEdit Properties
        {
            get { return (RepositoryItemHyperLinkEdit)Item; }
        }

        public override object EditValue
        {
            get
            {
                return editValue;
            }
            set
            {
                editValue = value;
                ApplyProperties();
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            link.Text = Properties.Caption.Length > 0 ? Properties.Caption : Format(editValue);
            link.Enabled = !Properties.ReadOnly;
        }
    }

    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    /// <summary>A Label styled by Appearance; Vertical auto-size keeps the width and grows the height to the text.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            Appearance = new DevExpress.Utils.AppearanceObject();
            Appearance.Changed += ApplyAppearance;
            AutoSize = true;
        }

        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get
            {
                return autoSizeMode;
            }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                FitHeight();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitHeight();
        }

        private void ApplyAppearance()
        {
            Appearance.ApplyTo(this, true);
            TextAlign = Appearance.LabelAlignment();
        }

        private void FitHeight()
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical)
                return;
            int height = TextRenderer.MeasureText(Text, Font, new Size(Math.Max(1, Width), int.MaxValue), TextFormatFlags.WordBreak).Height;
            if (height > Height)
                Height = height;
        }
    }

    /// <summary>A captioned panel (a GroupBox).</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
