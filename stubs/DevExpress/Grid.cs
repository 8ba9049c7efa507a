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
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;

        public GridControl()
        {
            Grid = new DataGridView { Dock = DockStyle.Fill };
            Controls.Add(Grid);
            RepositoryItems = new Collection<RepositoryItem>();
            MainView = new GridView(this);
            Size = new Size(400, 200);
        }

        /// <summary>The main view, a GridView created with the control.</summary>
        [Browsable(false)]
        public BaseView MainView { get; private set; }

        [Browsable(false)]
        public Collection<RepositoryItem> RepositoryItems { get; private set; }

        /// <summary>The bound data, a DataTable or DataView. Rows added to it later appear in the grid.</summary>
        [Browsable(false)]
        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
                ((GridView)MainView).Bind(value);
            }
        }

        internal DataGridView Grid { get; private set; }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Grid.Focus();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView
    {
        internal BaseView()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect
    }

    /// <summary>Group panel and footer are not drawn by the stand-in; the flags are stored.</summary>
    public class GridOptionsView
    {
        internal GridOptionsView()
        {
        }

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

    /// <summary>
    /// The rows of the bound table as a DataGridView. Row handles are the 0-based indices of the rows as
    /// shown (after any sorting by the user).
    /// </summary>
    public class GridView : BaseView
    {
        private const int InvalidRowHandle = int.MinValue;
        private readonly DataGridView grid;
        private int columnPanelRowHeight = -1;
        private bool syncing;

        internal GridView(GridControl control)
        {
            grid = control.Grid;
            Columns = new GridColumnCollection(this);
            OptionsView = new GridOptionsView();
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
            grid.ColumnWidthChanged += OnColumnWidthChanged;
            grid.EditingControlShowing += OnEditingControlShowing;
            grid.DataError += OnDataError;
            ApplyOptions();
        }

        public GridColumnCollection Columns { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }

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
                if (value > 0)
                {
                    grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                    grid.ColumnHeadersHeight = Math.Max(4, value);
                }
            }
        }

        /// <summary>Stored; no footer is drawn.</summary>
        public int FooterPanelHeight { get; set; } = -1;

        /// <summary>Handle of the current row, or int.MinValue when there is none.</summary>
        [Browsable(false)]
        public int FocusedRowHandle
        {
            get
            {
                return grid.CurrentCell != null ? grid.CurrentCell.RowIndex : InvalidRowHandle;
            }
            set
            {
                if (value < 0 || value >= grid.Rows.Count)
                    return;
                DataGridViewColumn first = null;
                foreach (DataGridViewColumn shown in grid.Columns)
                {
                    if (shown.Visible && (first == null || shown.DisplayIndex < first.DisplayIndex))
                        first = shown;
                }
                if (first != null)
                    grid.CurrentCell = grid.Rows[value].Cells[first.Index];
            }
        }

        /// <summary>Handles of the selected rows in ascending order (the current row when none is selected).</summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in grid.SelectedRows)
                rows.Add(row.Index);
            foreach (DataGridViewCell cell in grid.SelectedCells)
            {
                if (!rows.Contains(cell.RowIndex))
                    rows.Add(cell.RowIndex);
            }
            if (rows.Count == 0 && grid.CurrentCell != null)
                rows.Add(grid.CurrentCell.RowIndex);
            rows.Sort();
            return rows.ToArray();
        }

        /// <summary>The bound item (a DataRowView) of the row, or null.</summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < grid.Rows.Count ? grid.Rows[rowHandle].DataBoundItem : null;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            DataRowView rowView = GetRow(rowHandle) as DataRowView;
            return rowView != null ? rowView.Row : null;
        }

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        /// <summary>Sizes the visible columns that are not FixedWidth to their contents.</summary>
        public void BestFitColumns()
        {
            foreach (GridColumn column in Columns)
            {
                if (column.Visible && !column.OptionsColumn.FixedWidth && column.GridViewColumn != null)
                    grid.AutoResizeColumn(column.GridViewColumn.Index, DataGridViewAutoSizeColumnMode.AllCells);
            }
        }

        /// <summary>Commits the cell being edited, and its row, to the bound table.</summary>
        public void CloseEditor()
        {
            if (grid.IsCurrentCellInEditMode)
                grid.EndEdit();
            DataRowView rowView = grid.CurrentRow != null ? grid.CurrentRow.DataBoundItem as DataRowView : null;
            if (rowView != null && rowView.IsEdit)
                rowView.EndEdit();
        }

        /// <summary>Writes each column's field name, visibility, width and position as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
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
            List<KeyValuePair<int, GridColumn>> order = new List<KeyValuePair<int, GridColumn>>();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                GridColumn column = Columns[element.GetAttribute("FieldName")];
                if (column == null)
                    continue;
                column.Visible = XmlConvert.ToBoolean(element.GetAttribute("Visible"));
                column.Width = XmlConvert.ToInt32(element.GetAttribute("Width"));
                order.Add(new KeyValuePair<int, GridColumn>(XmlConvert.ToInt32(element.GetAttribute("Index")), column));
            }
            order.Sort((a, b) => a.Key.CompareTo(b.Key));
            for (int i = 0; i < order.Count; i++)
                order[i].Value.GridViewColumn.DisplayIndex = i;
        }

        internal void Bind(object source)
        {
            if (grid.IsCurrentCellInEditMode)
                grid.CancelEdit();
            DataTable table = TableOf(source);
            if (table != null && Columns.Count == 0)
            {
                foreach (DataColumn dataColumn in table.Columns)
                    Columns.Add(new GridColumn(this, dataColumn.ColumnName, dataColumn.Caption));
            }
            grid.DataSource = source;
            foreach (GridColumn column in Columns)
                SyncColumn(column);
        }

        /// <summary>Creates or updates the DataGridView column showing column.</summary>
        internal void SyncColumn(GridColumn column)
        {
            if (syncing || column.View != this)
                return;
            syncing = true;
            try
            {
                DataColumn dataColumn = DataColumnOf(column.FieldName);
                RepositoryItem edit = column.ColumnEdit;
                column.Entries = edit != null ? edit.GetEntries() : null;
                DataGridViewColumn shown = column.GridViewColumn;
                Type kind = column.Entries != null ? typeof(DataGridViewComboBoxColumn)
                    : edit is RepositoryItemHyperLinkEdit ? typeof(DataGridViewLinkColumn)
                    : edit == null && dataColumn != null && dataColumn.DataType == typeof(bool) ? typeof(DataGridViewCheckBoxColumn)
                    : typeof(DataGridViewTextBoxColumn);
                if (shown == null || shown.GetType() != kind)
                {
                    DataGridViewColumn fresh = kind == typeof(DataGridViewComboBoxColumn)
                        ? new DataGridViewComboBoxColumn { CellTemplate = new PickCell(), DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing }
                        : (DataGridViewColumn)Activator.CreateInstance(kind);
                    fresh.Tag = column;
                    if (shown == null)
                    {
                        grid.Columns.Add(fresh);
                    }
                    else
                    {
                        int index = shown.Index;
                        int displayIndex = shown.DisplayIndex;
                        grid.Columns.RemoveAt(index);
                        grid.Columns.Insert(index, fresh);
                        fresh.DisplayIndex = displayIndex;
                    }
                    column.GridViewColumn = shown = fresh;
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
                shown.DefaultCellStyle.Alignment = AlignmentOf(column, dataColumn);
                RepositoryItemTextEdit textEdit = edit as RepositoryItemTextEdit;
                shown.DefaultCellStyle.Format = textEdit != null && textEdit.Mask.UseMaskAsDisplayFormat ? textEdit.Mask.EditMask : string.Empty;
                DataGridViewLinkColumn link = shown as DataGridViewLinkColumn;
                if (link != null)
                {
                    string caption = ((RepositoryItemHyperLinkEdit)edit).Caption;
                    link.Text = caption;
                    link.UseColumnTextForLinkValue = caption.Length > 0;
                }
            }
            finally
            {
                syncing = false;
            }
            grid.Invalidate();
        }

        internal void RemoveColumn(GridColumn column)
        {
            if (column.GridViewColumn != null && column.GridViewColumn.DataGridView == grid)
                grid.Columns.Remove(column.GridViewColumn);
            column.GridViewColumn = null;
        }

        private static DataTable TableOf(object source)
        {
            DataView view = source as DataView;
            return view != null ? view.Table : source as DataTable;
        }

        private DataColumn DataColumnOf(string fieldName)
        {
            DataTable table = TableOf(grid.DataSource);
            return table != null && fieldName != null && table.Columns.Contains(fieldName) ? table.Columns[fieldName] : null;
        }

        private static DataGridViewContentAlignment AlignmentOf(GridColumn column, DataColumn dataColumn)
        {
            switch (column.AppearanceCell.TextOptions.HAlignment)
            {
                case HorzAlignment.Near:
                    return DataGridViewContentAlignment.MiddleLeft;
                case HorzAlignment.Center:
                    return DataGridViewContentAlignment.MiddleCenter;
                case HorzAlignment.Far:
                    return DataGridViewContentAlignment.MiddleRight;
            }
            if (column.Entries == null && dataColumn != null && Type.GetTypeCode(dataColumn.DataType) >= TypeCode.SByte
                && Type.GetTypeCode(dataColumn.DataType) <= TypeCode.Decimal)
                return DataGridViewContentAlignment.MiddleRight;
            return DataGridViewContentAlignment.MiddleLeft;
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
            DataRow row = e.RowIndex >= 0 ? GetDataRow(e.RowIndex) : null;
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
            DataGridViewCell cell = gridRow.Cells[e.ColumnIndex];
            if (cell.ErrorText != error)
                cell.ErrorText = error;
        }

        /// <summary>A plain click on an editable cell opens its editor, dropping down pick lists.</summary>
        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || Control.ModifierKeys != Keys.None || grid.IsCurrentCellInEditMode)
                return;
            DataGridViewColumn shown = grid.Columns[e.ColumnIndex];
            if (shown.ReadOnly || shown is DataGridViewCheckBoxColumn || shown is DataGridViewLinkColumn)
                return;
            if (grid.BeginEdit(true))
            {
                ComboBox combo = grid.EditingControl as ComboBox;
                if (combo != null)
                    combo.DroppedDown = true;
            }
        }

        private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            GridColumn column = e.Column.Tag as GridColumn;
            if (!syncing && column != null)
                column.SetWidthFromGrid(e.Column.Width);
        }

        /// <summary>Fills the drop-down of a pick-list cell with the editor's entries and selects the cell's value.</summary>
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            GridColumn column = grid.CurrentCell != null ? grid.CurrentCell.OwningColumn.Tag as GridColumn : null;
            if (combo == null || column == null || column.Entries == null)
                return;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.Clear();
            combo.Items.AddRange(column.Entries.ToArray());
            combo.SelectedIndex = PickEntry.IndexOf(column.Entries, grid.CurrentCell.Value);
        }

        /// <summary>A value that does not fit the column keeps the editor open instead of throwing.</summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            e.Cancel = (e.Context & DataGridViewDataErrorContexts.Commit) != 0;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>A combo box cell that shows the text of the editor entry whose value equals the cell value.</summary>
    internal sealed class PickCell : DataGridViewComboBoxCell
    {
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            GridColumn column = OwningColumn != null ? OwningColumn.Tag as GridColumn : null;
            List<PickEntry> entries = column != null ? column.Entries : null;
            int index = entries != null ? PickEntry.IndexOf(entries, value) : -1;
            if (index >= 0)
                return entries[index].Text;
            if (value == null || value is DBNull)
                return column != null && column.ColumnEdit != null ? column.ColumnEdit.NullText : string.Empty;
            return Convert.ToString(value);
        }

        /// <summary>Sizes the cell (for best fit) to the shown text plus room for the drop-down button.</summary>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            string text = Convert.ToString(GetFormattedValue(GetValue(rowIndex), rowIndex, ref cellStyle, null, null, DataGridViewDataErrorContexts.PreferredSize));
            Size size = TextRenderer.MeasureText(graphics, text, cellStyle.Font);
            return new Size(size.Width + 24, Math.Max(size.Height + 6, 20));
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            ComboBox combo = DataGridView != null ? DataGridView.EditingControl as ComboBox : null;
            PickEntry picked = combo != null ? combo.SelectedItem as PickEntry : null;
            if (picked != null)
                return picked.Value ?? DBNull.Value;
            GridColumn column = OwningColumn != null ? OwningColumn.Tag as GridColumn : null;
            if (column != null && column.Entries != null)
            {
                foreach (PickEntry entry in column.Entries)
                {
                    if (entry.Text == Convert.ToString(formattedValue))
                        return entry.Value ?? DBNull.Value;
                }
            }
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

    /// <summary>A column of a GridView; every change is shown at once in the grid.</summary>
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
            AppearanceCell = new AppearanceObject();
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

        /// <summary>The editor for the cells. Pick lists (image combo, lookup) show the text of the matching item.</summary>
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

        public OptionsColumn OptionsColumn { get; private set; }

        public AppearanceObject AppearanceCell { get; private set; }

        internal GridView View { get; set; }

        internal DataGridViewColumn GridViewColumn { get; set; }

        /// <summary>The pick-list entries of ColumnEdit, refreshed on every change of the editor.</summary>
        internal List<PickEntry> Entries { get; set; }

        internal void SetWidthFromGrid(int value)
        {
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
            if (View != null)
                View.SyncColumn(this);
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

        public int Count
        {
            get { return columns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>The column bound to fieldName, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return columns.Find(c => c.FieldName == fieldName); }
        }

        public void Clear()
        {
            foreach (GridColumn column in columns)
            {
                view.RemoveColumn(column);
                column.Detach();
            }
            columns.Clear();
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(GridColumn column)
        {
            columns.Add(column);
            view.SyncColumn(column);
        }
    }
}
