using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Grid formularzy programu.
    /// </summary>
    public class GridPodstawowy : GridControl
    {
        /// <summary>
        /// Menu ustawień widoku grida.
        /// </summary>
        public bool MeniWidok { get; set; }

        /// <summary>
        /// Rosnąca numeracja wierszy.
        /// </summary>
        public bool NumberDirectAsc { get; set; }

        /// <summary>
        /// Dodaje pusty wiersz do danych grida i ustawia go jako bieżący.
        /// </summary>
        public void ViewAddRow()
        {
            DataTable tabela = DataSource as DataTable;
            tabela.Rows.Add(tabela.NewRow());
            (MainView as GridView).FocusedRowHandle = tabela.Rows.Count - 1;
        }
    }
}
