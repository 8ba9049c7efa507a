// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraGrid: a GridControl hosting a DataGridView bound to its DataSource; its GridView keeps the
// GridColumns and mirrors each one onto a DataGridView column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Shows a bound DataTable or DataView in a WinForms DataGridView. GridControl hosts that grid
    /// and a single GridView. Each GridColumn passes every property or option change through
    /// SyncColumn to one DataGridView column, which is created once and then updated in place.
    /// Binding a source to a view with no columns first adds one column per table column. GridCell
    /// shows pick-list entry texts and maps the chosen entry back to its value. The syncing flag
    /// keeps width changes made by SyncColumn from being written back into GridColumn.Width.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;

        public GridControl()
        {
            Grid = new HostedGrid { Dock = DockStyle.Fill };
            Controls.Add(Grid);
            // MainView has no setter here, so this GridView is always the view. The DevExpress
            // MainView property can be assigned another view.
            MainView = new GridView(this);
            Size = new Size(400, 200);
        }

        /// <summary>The main view, a GridView created with the control.</summary>
        public BaseView MainView { get; }

        public Collection<RepositoryItem> RepositoryItems { get; } = new Collection<RepositoryItem>();

        /// <summary>The bound DataTable (or DataView). Rows added to it later appear in the grid.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; ((GridView)MainView).Bind(value); }
        }

        internal HostedGrid Grid { get; }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Grid.Focus();
        }

        /// <summary>
        /// BeginInit and EndInit do nothing here, so every property set during initialization
        /// updates the grid at once. The DevExpress control defers these updates until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>The DataGridView that shows the rows of a GridControl.</summary>
    internal sealed class HostedGrid : DataGridView
    {
        /// <summary>
        /// Scrolls back to the first column. Mono's grid keeps painting from the column it was scrolled to,
        /// and fails once that column is gone.
        /// </summary>
        internal void ScrollToFirstColumn()
        {
            HorizontalScrollBar.Value = 0;
            OnResize(EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Has no members here, so code that holds a BaseView must cast it to GridView, as the
    /// DataSource setter does. The DevExpress BaseView carries much of the view's API.
    /// </summary>
    public abstract class BaseView
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect, CellSelect
    }

    /// <summary>No group panel or footer is drawn; the flags are stored.</summary>
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
    }

    public class GridOptionsSelection
    {
        private readonly Action changed;
        private bool multiSelect;
        private GridMultiSelectMode multiSelectMode;

        internal GridOptionsSelection(Action changed)
        {
            this.changed = changed;
        }

        public bool MultiSelect
        {
            get { return multiSelect; }
            set { multiSelect = value; changed(); }
        }

        public GridMultiSelectMode MultiSelectMode
        {
            get { return multiSelectMode; }
            set { multiSelectMode = value; changed(); }
        }
    }

    public class GridOptionsBehavior
    {
        private readonly Action changed;
        private bool editable = true;

        internal GridOptionsBehavior(Action changed)
        {
            this.changed = changed;
        }

        /// <summary>False makes the whole grid read-only.</summary>
        public bool Editable
        {
            get { return editable; }
            set { editable = value; changed(); }
        }
    }

    /// <summary>The rows of the bound table. Row handles are the 0-based indices of the rows as shown.</summary>
    public class GridView : BaseView
    {
        private readonly HostedGrid grid;
        private int columnPanelRowHeight = -1;
        private DataTable boundTable;
        private bool syncing;

        internal GridView(GridControl control)
        {
            grid = control.Grid;
            Columns = new GridColumnCollection(this);
            OptionsSelection = new GridOptionsSelection(ApplyOptions);
            OptionsBehavior = new GridOptionsBehavior(ApplyOptions);
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToOrderColumns = true;
            grid.AllowUserToResizeRows = false;
            grid.ShowCellErrors = true;
            grid.ShowRowErrors = true;
            grid.BackgroundColor = SystemColors.Window;
            grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            grid.BindingContext = new BindingContext();
            grid.CellPainting += OnCellPainting;
            grid.CellClick += OnCellClick;
            grid.ColumnWidthChanged += (s, e) => (e.Column.Tag as GridColumn)?.SetWidthFromGrid(e.Column.Width, syncing);
            grid.DataError += (s, e) =>
            {
                // A value that does not fit the column keeps the editor open instead of throwing.
                e.ThrowException = false;
                e.Cancel = (e.Context & DataGridViewDataErrorContexts.Commit) != 0;
            };
            ApplyOptions();
        }

        public GridColumnCollection Columns { get; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; }
        public GridOptionsBehavior OptionsBehavior { get; }

        /// <summary>Height of the column header row; -1 keeps the default.</summary>
        public int ColumnPanelRowHeight
        {
            get
            {
                return columnPanelRowHeight;
            }
            set
            {
                columnPanelRowHeight = value;
                if (value <= 0)
                    return;
                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                grid.ColumnHeadersHeight = Math.Max(4, value);
            }
        }

        /// <summary>Stored; no footer is drawn.</summary>
        public int FooterPanelHeight { get; set; } = -1;

        /// <summary>Handle of the current row, or int.MinValue when there is none.</summary>
        public int FocusedRowHandle
        {
            get
            {
                return grid.CurrentCell != null ? grid.CurrentCell.RowIndex : int.MinValue;
            }
            set
            {
                DataGridViewColumn first = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible)
                    .OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (value >= 0 && value < grid.Rows.Count && first != null)
                    grid.CurrentCell = grid.Rows[value].Cells[first.Index];
            }
        }

        /// <summary>Handles of the selected rows in ascending order (the current row when none is selected).</summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                .Concat(grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex)).Distinct().OrderBy(i => i).ToList();
            if (rows.Count == 0 && grid.CurrentCell != null)
                rows.Add(grid.CurrentCell.RowIndex);
            return rows.ToArray();
        }

        /// <summary>The bound item (a DataRowView) of the row, or null.</summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < grid.Rows.Count ? grid.Rows[rowHandle].DataBoundItem : null;
        }

        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;

        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

        /// <summary>Sizes the visible columns that are not FixedWidth to their header and shown cell texts.</summary>
        public void BestFitColumns()
        {
            foreach (GridColumn column in Columns.Where(c => c.Visible && !c.OptionsColumn.FixedWidth))
            {
                DataGridViewColumn shown = column.GridViewColumn;
                int width = TextRenderer.MeasureText(shown.HeaderText, grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font).Width + 12;
                // Only the first 1000 rows are measured here. By default the DevExpress
                // BestFitColumns measures all rows.
                for (int i = 0; i < Math.Min(grid.Rows.Count, 1000); i++)
                {
                    string text = Convert.ToString(grid.Rows[i].Cells[shown.Index].FormattedValue);
                    width = Math.Max(width, TextRenderer.MeasureText(text, grid.DefaultCellStyle.Font ?? grid.Font).Width + 8);
                }
                shown.Width = Math.Max(shown.MinimumWidth, width);
            }
        }

        /// <summary>Commits the cell being edited, and its row, to the bound table.</summary>
        public void CloseEditor()
        {
            if (grid.IsCurrentCellInEditMode)
                grid.EndEdit();
            DataRowView rowView = grid.CurrentRow?.DataBoundItem as DataRowView;
            if (rowView != null && rowView.IsEdit)
                rowView.EndEdit();
        }

        /// <summary>Writes each column's field name, visibility, width and position as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // Only these column attributes are written here. The DevExpress layout XML also holds
            // settings such as sorting and grouping, and it uses a different format.
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false }))
            {
                writer.WriteStartElement("GridLayout");
                foreach (GridColumn column in Columns)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("FieldName", column.FieldName);
                    writer.WriteAttributeString("Visible", XmlConvert.ToString(column.Visible));
                    writer.WriteAttributeString("Width", XmlConvert.ToString(column.Width));
                    writer.WriteAttributeString("Index", XmlConvert.ToString(column.GridViewColumn.DisplayIndex));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Applies a layout written by SaveLayoutToStream; columns it does not name are left as they are.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            SortedList<int, GridColumn> order = new SortedList<int, GridColumn>();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                GridColumn column = Columns[element.GetAttribute("FieldName")];
                if (column == null)
                    continue;
                column.Visible = XmlConvert.ToBoolean(element.GetAttribute("Visible"));
                column.Width = XmlConvert.ToInt32(element.GetAttribute("Width"));
                order[XmlConvert.ToInt32(element.GetAttribute("Index"))] = column;
            }
            for (int i = 0; i < order.Count; i++)
                order.Values[i].GridViewColumn.DisplayIndex = i;
        }

        internal void Bind(object source)
        {
            if (grid.IsCurrentCellInEditMode)
                grid.CancelEdit();
            boundTable = source is DataView ? ((DataView)source).Table : source as DataTable;
            if (boundTable != null && Columns.Count == 0)
            {
                foreach (DataColumn dataColumn in boundTable.Columns)
                    Columns.Add(new GridColumn(this, dataColumn.ColumnName, dataColumn.Caption));
            }
            grid.DataSource = source;
            foreach (GridColumn column in Columns)
                SyncColumn(column);
        }

        /// <summary>Creates (once) or updates the DataGridView column showing column.</summary>
        internal void SyncColumn(GridColumn column)
        {
            if (syncing || column.View != this)
                return;
            syncing = true;
            try
            {
                DataColumn dataColumn = boundTable != null && boundTable.Columns.Contains(column.FieldName)
                    ? boundTable.Columns[column.FieldName] : null;
                RepositoryItem edit = column.ColumnEdit;
                column.Entries = edit?.GetEntries();
                DataGridViewColumn shown = column.GridViewColumn;
                if (shown == null)
                {
                    // Created once: Mono's bound grid only fills the cells of columns that exist when rows are made.
                    shown = dataColumn != null && dataColumn.DataType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                        : new DataGridViewTextBoxColumn { CellTemplate = new GridCell() };
                    shown.Tag = column;
                    grid.Columns.Add(shown);
                    column.GridViewColumn = shown;
                }
                shown.Name = column.FieldName;
                shown.DataPropertyName = column.FieldName;
                shown.HeaderText = column.Caption;
                shown.Width = Math.Max(shown.MinimumWidth, column.Width);
                shown.Visible = column.Visible;
                shown.Resizable = column.OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
                shown.SortMode = DataGridViewColumnSortMode.Automatic;
                shown.ReadOnly = !column.OptionsColumn.AllowEdit || !OptionsBehavior.Editable
                    || (dataColumn != null && (dataColumn.ReadOnly || dataColumn.Expression.Length > 0));
                HorzAlignment align = column.AppearanceCell.TextOptions.HAlignment;
                TypeCode type = dataColumn != null ? Type.GetTypeCode(dataColumn.DataType) : TypeCode.Empty;
                if (align == HorzAlignment.Default)
                    align = column.Entries == null && type >= TypeCode.SByte && type <= TypeCode.Decimal ? HorzAlignment.Far : HorzAlignment.Near;
                shown.DefaultCellStyle.Alignment = align == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight
                    : align == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                RepositoryItemTextEdit textEdit = edit as RepositoryItemTextEdit;
                shown.DefaultCellStyle.Format = textEdit != null && textEdit.Mask.UseMaskAsDisplayFormat ? textEdit.Mask.EditMask : string.Empty;
            }
            finally
            {
                syncing = false;
            }
            grid.Invalidate();
        }

        internal void RemoveColumn(GridColumn column)
        {
            if (grid.HorizontalScrollingOffset > 0)
                grid.ScrollToFirstColumn();
            if (column.GridViewColumn != null && column.GridViewColumn.DataGridView == grid)
                grid.Columns.Remove(column.GridViewColumn);
            column.GridViewColumn = null;
        }

        private void ApplyOptions()
        {
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            grid.ReadOnly = !OptionsBehavior.Editable;
            foreach (GridColumn column in Columns)
                SyncColumn(column);
        }

        /// <summary>Copies the errors of the bound DataRow to the cell (and row header) about to be painted.</summary>
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataRow row = GetDataRow(e.RowIndex);
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                return;
            DataGridViewRow gridRow = grid.Rows[e.RowIndex];
            if (e.ColumnIndex < 0)
            {
                if (gridRow.ErrorText != row.RowError)
                    gridRow.ErrorText = row.RowError;
                return;
            }
            string field = grid.Columns[e.ColumnIndex].DataPropertyName;
            string error = row.Table.Columns.Contains(field) ? row.GetColumnError(field) : string.Empty;
            if (gridRow.Cells[e.ColumnIndex].ErrorText != error)
                gridRow.Cells[e.ColumnIndex].ErrorText = error;
        }

        /// <summary>A plain click on an editable cell opens its editor, dropping down pick lists.</summary>
        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || Control.ModifierKeys != Keys.None || grid.IsCurrentCellInEditMode)
                return;
            DataGridViewColumn shown = grid.Columns[e.ColumnIndex];
            if (shown.ReadOnly || shown is DataGridViewCheckBoxColumn || !grid.BeginEdit(true))
                return;
            ComboBox combo = grid.EditingControl as ComboBox;
            if (combo != null)
                combo.DroppedDown = true;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// The cell of every non-boolean column. With a pick-list editor (image combo, lookup) it shows the text of
    /// the entry whose value equals the cell value and edits in a drop-down list; a link editor with a Caption
    /// shows the caption; otherwise it is a plain text cell.
    /// </summary>
    internal sealed class GridCell : DataGridViewTextBoxCell
    {
        private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;

        public override Type EditType => Entries != null ? typeof(DataGridViewComboBoxEditingControl) : base.EditType;

        private GridColumn Column => OwningColumn?.Tag as GridColumn;

        private List<PickEntry> Entries => Column?.Entries;

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // .NET's base puts the editor on the grid (ignoring a non-TextBox); Mono's would swap in its own TextBox.
            ComboBox combo = DataGridView.EditingControl as ComboBox;
            if (Entries == null || combo == null || !OnMono)
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (Entries == null || combo == null)
                return;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.Clear();
            combo.Items.AddRange(Entries.ToArray());
            combo.SelectedIndex = PickEntry.IndexOf(Entries, GetValue(rowIndex));
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            RepositoryItemHyperLinkEdit link = Column?.ColumnEdit as RepositoryItemHyperLinkEdit;
            if (link != null && link.Caption.Length > 0)
                return link.Caption;
            if (Entries == null)
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            int index = PickEntry.IndexOf(Entries, value);
            if (index >= 0)
                return Entries[index].Text;
            return value == null || value is DBNull ? Column.ColumnEdit.NullText : Convert.ToString(value);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (Entries == null)
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            PickEntry picked = (DataGridView?.EditingControl as ComboBox)?.SelectedItem as PickEntry
                ?? Entries.Find(e => e.Text == Convert.ToString(formattedValue));
            if (picked != null)
                return picked.Value ?? DBNull.Value;
            return RowIndex >= 0 ? Value : DBNull.Value;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        private readonly Action changed;
        private bool allowEdit = true;
        private bool fixedWidth;

        internal OptionsColumn(Action changed)
        {
            this.changed = changed;
        }

        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; changed(); }
        }

        public bool FixedWidth
        {
            get { return fixedWidth; }
            set { fixedWidth = value; changed(); }
        }

        /// <summary>Stored; there is no customization form.</summary>
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    /// <summary>A column of a GridView; every change shows at once in the grid.</summary>
    public class GridColumn
    {
        private string fieldName;
        private string caption;
        private bool visible = true;
        private int width = 75;
        private RepositoryItem columnEdit;

        internal GridColumn(GridView view, string fieldName, string caption)
        {
            View = view;
            this.fieldName = fieldName;
            this.caption = caption;
            OptionsColumn = new OptionsColumn(Sync);
            AppearanceCell.Changed += Sync;
        }

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; Sync(); }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Sync(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Sync(); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; Sync(); }
        }

        /// <summary>The cell editor. Pick lists (image combo, lookup) show the text of the matching item.</summary>
        public RepositoryItem ColumnEdit
        {
            get
            {
                return columnEdit;
            }
            set
            {
                if (columnEdit != null)
                    columnEdit.Changed -= Sync;
                columnEdit = value;
                if (columnEdit != null)
                    columnEdit.Changed += Sync;
                Sync();
            }
        }

        public OptionsColumn OptionsColumn { get; }

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        internal GridView View { get; private set; }

        internal DataGridViewColumn GridViewColumn { get; set; }

        /// <summary>The pick-list entries of ColumnEdit, refreshed on every change of the editor.</summary>
        internal List<PickEntry> Entries { get; set; }

        internal void SetWidthFromGrid(int value, bool syncing)
        {
            if (!syncing)
                width = value;
        }

        internal void Detach()
        {
            if (columnEdit != null)
                columnEdit.Changed -= Sync;
            View = null;
        }

        private void Sync()
        {
            View?.SyncColumn(this);
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> columns = new List<GridColumn>();
        private readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public int Count => columns.Count;

        public GridColumn this[int index] => columns[index];

        /// <summary>The column bound to fieldName, or null.</summary>
        public GridColumn this[string fieldName] => columns.Find(c => c.FieldName == fieldName);

        public void Clear()
        {
            foreach (GridColumn column in columns)
            {
                view.RemoveColumn(column);
                column.Detach();
            }
            columns.Clear();
        }

        public IEnumerator<GridColumn> GetEnumerator() => columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Add is internal here, so columns come only from Bind filling an empty collection. The
        /// DevExpress collection also lets callers add their own GridColumn objects.
        /// </summary>
        internal void Add(GridColumn column)
        {
            columns.Add(column);
            view.SyncColumn(column);
        }
    }
}
