// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraEditors: each editor is a UserControl wrapping a standard control (TextBox, CheckBox,
// NumericUpDown, ComboBox, LinkLabel); its Properties (a RepositoryItem) are applied whenever they change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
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

        internal object Value { get; }
        internal string Text { get; }

        public override string ToString() => Text;

        /// <summary>Equals, treating null and DBNull alike and comparing numbers and enums by value.</summary>
        internal static bool ValueEquals(object a, object b)
        {
            a = a is DBNull ? null : a;
            b = b is DBNull ? null : b;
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
            return entries.FindIndex(e => ValueEquals(e.Value, value));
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
        }

        internal event Action<PickEntry> Picked;

        internal List<PickEntry> Entries { get; private set; } = new List<PickEntry>();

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
        /// <summary>
        /// This stub declares no EditValueChanged event, so changing EditValue notifies no one.
        /// DevExpress editors raise EditValueChanged.
        /// </summary>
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

        internal RepositoryItem Item { get; }

        internal Control Inner { get; }

        internal virtual void ApplyProperties()
        {
            Item.Appearance.ApplyTo(Inner, Inner is Label);
            if (!Item.Appearance.BackColor.IsEmpty)
                BackColor = Item.Appearance.BackColor;
        }

        internal static string Format(object value) => Convert.ToString(value is DBNull ? null : value);
    }

    public class TextEdit : BaseEdit
    {
        private object editValue;
        private bool syncing;

        public TextEdit()
            : this(new RepositoryItemTextEdit())
        {
        }

        internal TextEdit(RepositoryItemTextEdit item)
            : base(item, new TextBox())
        {
            Box.TextChanged += (s, e) =>
            {
                if (!syncing)
                    editValue = Box.Text;
            };
            ApplyProperties();
        }

        private TextBox Box => (TextBox)Inner;

        public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)Item;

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
                Box.Text = Format(value);
                syncing = false;
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            // A MaxLength of 0 gives the TextBox limit of 32767 characters here. In DevExpress, 0
            // means no limit.
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            Box.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
            Box.ReadOnly = Properties.ReadOnly;
        }
    }

    /// <summary>A text editor; the calculator drop-down is not provided.</summary>
    public class CalcEdit : TextEdit
    {
        public CalcEdit()
            : base(new RepositoryItemCalcEdit())
        {
        }

        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)Item;
    }

    public class CheckEdit : BaseEdit
    {
        public CheckEdit()
            : base(new RepositoryItemCheckEdit(), new CheckBox())
        {
            ApplyProperties();
        }

        private CheckBox Box => (CheckBox)Inner;

        public RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)Item;

        public bool Checked
        {
            get { return Box.Checked; }
            set { Box.Checked = value; }
        }

        public override object EditValue
        {
            get { return Box.Checked; }
            set { Box.Checked = value != null && !(value is DBNull) && Convert.ToBoolean(value); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.Text = Properties.Caption;
            Box.AutoCheck = !Properties.ReadOnly;
        }
    }

    public class SpinEdit : BaseEdit
    {
        public SpinEdit()
            : base(new RepositoryItemSpinEdit(), new NumericUpDown())
        {
            ApplyProperties();
        }

        private NumericUpDown Box => (NumericUpDown)Inner;

        public RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)Item;

        /// <summary>The value, kept between MinValue and MaxValue; a number typed into the box counts as entered.</summary>
        public decimal Value
        {
            get
            {
                // Mono's NumericUpDown can miss the user's typing (it takes the first edit after a property change as its own).
                decimal typed;
                if (decimal.TryParse(Box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
                    Value = typed;
                return Box.Value;
            }
            set { Box.Value = Math.Min(Box.Maximum, Math.Max(Box.Minimum, value)); }
        }

        public override object EditValue
        {
            get { return Value; }
            set { Value = value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RepositoryItemSpinEdit p = Properties;
            bool limited = p.MinValue != 0m || p.MaxValue != 0m;
            decimal value = Box.Value;
            Box.Minimum = decimal.MinValue;
            Box.Maximum = limited ? Math.Max(p.MinValue, p.MaxValue) : decimal.MaxValue;
            Box.Minimum = limited ? p.MinValue : decimal.MinValue;
            Box.Increment = p.Increment;
            Box.DecimalPlaces = DecimalPlaces(p.Mask.EditMask, p.Increment);
            Box.ReadOnly = p.ReadOnly;
            Value = value;
        }

        /// <summary>Digits after a format letter ("N2" gives 2, "d" gives 0), else the increment's scale.</summary>
        private static int DecimalPlaces(string mask, decimal increment)
        {
            int digits;
            if (mask.Length == 0 || !char.IsLetter(mask[0]))
                return (decimal.GetBits(increment)[3] >> 16) & 0xFF;
            if (int.TryParse(mask.Substring(1), out digits))
                return Math.Min(digits, 28);
            return "dD".IndexOf(mask[0]) >= 0 ? 0 : 2;
        }
    }

    /// <summary>EditValue is the chosen item, or the typed text when TextEditStyle is Standard.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        public ComboBoxEdit()
            : base(new RepositoryItemComboBox(), new ComboBox())
        {
            ApplyProperties();
        }

        private ComboBox Box => (ComboBox)Inner;

        public RepositoryItemComboBox Properties => (RepositoryItemComboBox)Item;

        public override object EditValue
        {
            get { return Box.SelectedIndex >= 0 ? Box.SelectedItem : Box.DropDownStyle == ComboBoxStyle.DropDown ? Box.Text : null; }
            set { ShowValue(value); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            object value = EditValue;
            Box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Box.Items.Clear();
            Box.Items.AddRange(Properties.Items.ToArray());
            Box.Enabled = !Properties.ReadOnly;
            ShowValue(value);
        }

        private void ShowValue(object value)
        {
            Box.SelectedIndex = value == null ? -1 : Box.Items.IndexOf(value);
            if (Box.SelectedIndex < 0 && Box.DropDownStyle == ComboBoxStyle.DropDown)
                Box.Text = Format(value);
        }
    }

    /// <summary>Picks one of Properties.Items; EditValue is the Value of the chosen item.</summary>
    public class ImageComboBoxEdit : BaseEdit
    {
        private object editValue;

        /// <summary>
        /// Only the items' text is listed, because this stub draws no item images. DevExpress shows
        /// an item's image beside its text.
        /// </summary>
        public ImageComboBoxEdit()
            : base(new RepositoryItemImageComboBox(), new PickCombo())
        {
            Box.Picked += entry => EditValue = entry.Value;
            ApplyProperties();
        }

        /// <summary>Raised whenever EditValue changes, from code or by the user.</summary>
        public event EventHandler SelectedIndexChanged;

        private PickCombo Box => (PickCombo)Inner;

        public RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)Item;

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
                Box.ShowValue(value);
                if (changed)
                    SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.MaxDropDownItems = Math.Max(1, Math.Min(100, Properties.DropDownRows));
            Box.Enabled = !Properties.ReadOnly;
            Box.Fill(Properties.GetEntries(), editValue);
        }
    }

    /// <summary>Picks a row of Properties.DataSource; EditValue is the row's ValueMember value.</summary>
    public class LookUpEdit : BaseEdit
    {
        private object editValue;

        /// <summary>
        /// The drop-down is a plain list of entry texts here. DevExpress opens a popup with
        /// columns.
        /// </summary>
        public LookUpEdit()
            : base(new RepositoryItemLookUpEdit(), new PickCombo())
        {
            Box.Picked += entry => EditValue = entry.Value;
            ApplyProperties();
        }

        private PickCombo Box => (PickCombo)Inner;

        public RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)Item;

        public override object EditValue
        {
            get { return editValue; }
            set { editValue = value; Box.ShowValue(value); }
        }

        /// <summary>Index of the row whose value equals EditValue, or -1.</summary>
        public int ItemIndex
        {
            get { return PickEntry.IndexOf(Box.Entries, editValue); }
            set { EditValue = value >= 0 && value < Box.Entries.Count ? Box.Entries[value].Value : null; }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Box.Enabled = !Properties.ReadOnly;
            Box.Fill(Properties.GetEntries(), editValue);
        }
    }

    /// <summary>Checks rows of Properties.DataSource; EditValue is their values joined with ", ".</summary>
    public class CheckedComboBoxEdit : BaseEdit
    {
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private object editValue;

        public CheckedComboBoxEdit()
            : base(new RepositoryItemCheckedComboBoxEdit(), new TextBox())
        {
            Box.ReadOnly = true;
            Box.BackColor = SystemColors.Window;
            Button drop = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", TabStop = false };
            Controls.Add(drop);
            drop.Click += (s, e) => ShowList();
            Box.Click += (s, e) => ShowList();
            menu.Closing += (s, e) => e.Cancel = e.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
            ApplyProperties();
        }

        private TextBox Box => (TextBox)Inner;

        public RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)Item;

        public override object EditValue
        {
            get { return editValue; }
            set { editValue = value; RefreshEditValue(); }
        }

        /// <summary>Shows the checked rows again after EditValue or the data source changed.</summary>
        public void RefreshEditValue()
        {
            List<PickEntry> entries = Properties.GetEntries().FindAll(IsChecked);
            Box.Text = string.Join(", ", entries.ConvertAll(e => e.Text));
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            RefreshEditValue();
        }

        private bool IsChecked(PickEntry entry)
        {
            return Array.Exists(Format(editValue).Split(','), part => part.Trim() == Format(entry.Value));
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
        private object editValue;

        public HyperLinkEdit()
            : base(new RepositoryItemHyperLinkEdit(), new LinkLabel())
        {
            Link.TextAlign = ContentAlignment.MiddleLeft;
            // The click is only reported through OpenLink, and this stub never opens the link.
            // DevExpress opens it itself unless a handler sets Handled.
            Link.LinkClicked += (s, e) => OpenLink?.Invoke(this, new OpenLinkEventArgs(editValue));
            ApplyProperties();
        }

        public event OpenLinkEventHandler OpenLink;

        private LinkLabel Link => (LinkLabel)Inner;

        public RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)Item;

        public override object EditValue
        {
            get { return editValue; }
            set { editValue = value; ApplyProperties(); }
        }

        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            Link.Text = Properties.Caption.Length > 0 ? Properties.Caption : Format(editValue);
            Link.Enabled = !Properties.ReadOnly;
        }
    }

    public enum LabelAutoSizeMode
    {
        Default, None, Horizontal, Vertical
    }

    /// <summary>A Label styled by Appearance; Vertical auto-size keeps the width and grows the height to the text.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            Appearance.Changed += () =>
            {
                Appearance.ApplyTo(this, true);
                HorzAlignment align = Appearance.TextOptions.HAlignment;
                TextAlign = align == HorzAlignment.Far ? ContentAlignment.TopRight
                    : align == HorzAlignment.Center ? ContentAlignment.TopCenter : ContentAlignment.TopLeft;
            };
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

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
