// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraEditors.Repository: the settings objects behind each editor (its Properties) and behind
// grid column editors (ColumnEdit). Every change raises Changed, which the owning editor or grid applies.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public abstract class RepositoryItem : ISupportInitialize
    {
        private int initCount;
        private bool readOnly;
        private string nullText = string.Empty;

        protected RepositoryItem()
        {
            Appearance.Changed += OnChanged;
        }

        /// <summary>Raised after any setting changes (once at EndInit while initializing).</summary>
        internal event Action Changed;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        public string NullText
        {
            get { return nullText; }
            set { nullText = value ?? string.Empty; OnChanged(); }
        }

        /// <summary>
        /// This and the next two properties are plain auto-properties, so setting them raises no
        /// Changed and an editor already showing them is not updated, unlike DevExpress, where
        /// these setters notify the owning editor as the other setters here do.
        /// </summary>
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;

        public BorderStyles BorderStyle { get; set; }

        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>Value/text pairs for editors that pick from a list; null for the others.</summary>
        internal virtual List<PickEntry> GetEntries() => null;

        internal void OnChanged()
        {
            if (initCount == 0)
                Changed?.Invoke();
        }

        void ISupportInitialize.BeginInit()
        {
            initCount++;
        }

        void ISupportInitialize.EndInit()
        {
            if (initCount > 0)
                initCount--;
            OnChanged();
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = string.Empty;

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? string.Empty; OnChanged(); }
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private bool useSystemPasswordChar;

        public RepositoryItemTextEdit()
        {
            Mask = new MaskProperties(OnChanged);
        }

        /// <summary>0 means no limit.</summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; OnChanged(); }
        }

        public bool UseSystemPasswordChar
        {
            get { return useSystemPasswordChar; }
            set { useSystemPasswordChar = value; OnChanged(); }
        }

        public MaskProperties Mask { get; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        /// <summary>
        /// This is a plain List, so adding or removing a button raises no Changed. In DevExpress,
        /// changes to the EditorButtonCollection refresh the editor.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnChanged(); }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue;
        private decimal maxValue;
        private decimal increment = 1m;

        /// <summary>MinValue and MaxValue both 0 mean no limits.</summary>
        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; OnChanged(); }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnChanged(); }
        }

        public decimal Increment
        {
            get { return increment; }
            set { increment = value; OnChanged(); }
        }
    }

    public class RepositoryItemCalcEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items.CollectionChanged += (s, e) => OnChanged();
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        private bool sorted;
        private int dropDownRows = 7;

        public RepositoryItemImageComboBox()
        {
            Items.CollectionChanged += (s, e) =>
            {
                foreach (ImageComboBoxItem item in Items.OfType<ImageComboBoxItem>())
                    item.Changed = OnChanged;
                OnChanged();
            };
        }

        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();

        /// <summary>When set, the drop-down lists the items by description.</summary>
        public bool Sorted
        {
            get { return sorted; }
            set { sorted = value; OnChanged(); }
        }

        public int DropDownRows
        {
            get { return dropDownRows; }
            set { dropDownRows = value; OnChanged(); }
        }

        internal override List<PickEntry> GetEntries()
        {
            List<PickEntry> entries = Items.OfType<ImageComboBoxItem>().Select(i => new PickEntry(i.Value, i.Description)).ToList();
            if (sorted)
                entries.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture));
            return entries;
        }
    }

    /// <summary>Settings shared by the editors that list the rows of a DataTable or DataView.</summary>
    public abstract class RepositoryItemDataBound : RepositoryItemButtonEdit
    {
        private object dataSource;
        private string displayMember = string.Empty;
        private string valueMember = string.Empty;
        private DataView view;

        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                if (view != null)
                    view.ListChanged -= OnListChanged;
                dataSource = value;
                DataTable table = value as DataTable;
                // Only a DataTable (through its DefaultView) or a DataView is read here. Any other
                // source leaves view null, so GetEntries returns an empty list, whereas DevExpress
                // also binds lists and other IList or IListSource sources.
                view = table != null ? table.DefaultView : value as DataView;
                if (view != null)
                    view.ListChanged += OnListChanged;
                OnChanged();
            }
        }

        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value ?? string.Empty; OnChanged(); }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value ?? string.Empty; OnChanged(); }
        }

        internal override List<PickEntry> GetEntries()
        {
            if (view == null)
                return new List<PickEntry>();
            bool hasValue = view.Table.Columns.Contains(valueMember);
            bool hasDisplay = view.Table.Columns.Contains(displayMember);
            return view.Cast<DataRowView>().Select(row => new PickEntry(hasValue ? row[valueMember] : row.Row,
                Convert.ToString(hasDisplay ? row[displayMember] : hasValue ? row[valueMember] : row.Row))).ToList();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => OnChanged();
    }

    public class RepositoryItemLookUpEdit : RepositoryItemDataBound
    {
        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();

        public int AutoSearchColumnIndex { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public SearchMode SearchMode { get; set; }
        public BestFitMode BestFitMode { get; set; }

        /// <summary>The item itself, so a column editor can be filled like a LookUpEdit.</summary>
        public RepositoryItemLookUpEdit Properties => this;
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemDataBound
    {
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        private string caption = string.Empty;

        /// <summary>Text shown instead of the value when not empty.</summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value ?? string.Empty; OnChanged(); }
        }
    }
}
