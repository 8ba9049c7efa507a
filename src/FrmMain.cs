using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>
    /// Główne okno: import kartotek według szablonów, szablony kartotek i dokumentów, import plików
    /// Excel do dokumentów i faktur Eurocash, opcje.
    /// </summary>
    public class FrmMain : Form
    {
        /// <summary>
        /// Rodzaj kartotek wczytanych do gridDane
        /// </summary>
        private eTypKartoteki typWczytanych = eTypKartoteki.Wszystkie;

        public FrmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            foreach (eOpcjeImp opcja in Enum.GetValues(typeof(eOpcjeImp)))
                comboOpcje.Properties.Items.Add(new ImageComboBoxItem(Import.Get(opcja), (int)opcja, -1));
            comboOpcje.EditValue = (int)eOpcjeImp.DodawaniAktual;
            OdswiezSzablony();
            ImportDatabaseHelper.SzabImpDokToGrid(gridSzablonyDok, eTabl.Zest_SzablImpDok, false, false, 0);
        }

        private void OdswiezSzablony()
        {
            ImportDatabaseHelper.SzablonyToLookUp(lookSzablon, eTypSzabl.Kartoteki, ConstU.NieWybrCombo, lookSzablon.EditValue ?? 0);
            ImportDatabaseHelper.SzabImpToGrid(gridSzablony, eTabl.Zzzqa_Imp_SzablImp, false, false, (int)eTypKartoteki.Wszystkie);
        }

        /// <summary>
        /// Id szablonu z bieżącego wiersza grida (0, gdy brak wiersza).
        /// </summary>
        private static int IdZaznaczonego(GridPodstawowy grid)
        {
            DataRow wiersz = (grid.MainView as GridView).GetFocusedDataRow();
            return wiersz == null ? 0 : (int)wiersz[ColumnNames.Get(ColumnNames.si.SiId)];
        }

        private static string[] WybierzPliki(string filtr)
        {
            using (OpenFileDialog okno = new OpenFileDialog { Filter = filtr, Multiselect = true })
                return okno.ShowDialog() == DialogResult.OK ? okno.FileNames : new string[0];
        }

        private int IdMagazynuEurocash()
        {
            return MsSqlU.ExeComToInt("SELECT " + ColumnNames.us.UsEcIdMagazyn + " FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1");
        }

        private static void Uruchom(string tytul, System.ComponentModel.DoWorkEventHandler praca, params object[] dane)
        {
            WorkerPasek worker = new WorkerPasek();
            worker.ListaObiektow.AddRange(dane);
            worker.DoWork += praca;
            worker.Uruchom(tytul);
        }

        #region Kartoteki

        /// <summary>
        /// Wczytuje pliki wybranym szablonem do grida: tabela z kolumną na każde ustawione pole.
        /// </summary>
        internal void WczytajPliki(string[] pliki)
        {
            if (pliki.Length == 0)
                return;
            int idSzablonu = Convert.ToInt32(lookSzablon.EditValue);
            if (idSzablonu == 0)
            {
                MsgU.UwagaStandart("Wybierz szablon importu");
                return;
            }
            DataRow wierszSzablonu = MsSqlU.ExeComToDataRow("SELECT * FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiId + " = @p0", idSzablonu);
            typWczytanych = (eTypKartoteki)wierszSzablonu[ColumnNames.si.SiTypImp.ToString()];
            DataTable tabela = new DataTable();
            List<SzablItem> polaSzablonu = new List<SzablItem>();
            Import.GetUstawineSzablItem(idSzablonu, polaSzablonu, tabela, (eTypPola)typWczytanych);
            gridDane.DataSource = null;
            (gridDane.MainView as GridView).Columns.Clear();
            gridDane.DataSource = tabela;
            Uruchom("Wczytywanie plików", Import.WczytywaniePlikow, tabela, polaSzablonu, wierszSzablonu, pliki, gridDane);
        }

        internal bool Sprawdz()
        {
            bool poprawne = Import.SprawdzGrid(gridDane, typWczytanych);
            if (poprawne)
                MsgU.InfoStandart("Wszystkie wiersze są poprawne");
            else
                MsgU.UwagaStandart("Błędne wartości zaznaczono w komórkach grida");
            return poprawne;
        }

        internal void Importuj()
        {
            Uruchom("Import do Subiekta GT", Sfera.DodajKartoteki, gridDane.DataSource as DataTable, typWczytanych, (eOpcjeImp)comboOpcje.EditValue);
        }

        internal void EdytujSzablon(eAction akcja)
        {
            int id = akcja == eAction.Dodaj ? 0 : IdZaznaczonego(gridSzablony);
            if (akcja != eAction.Dodaj && id == 0)
                return;
            using (FrmAddSzablonImportu okno = new FrmAddSzablonImportu(akcja, id))
                if (okno.ShowDialog(this) == DialogResult.OK)
                    OdswiezSzablony();
        }

        #endregion

        #region Dokumenty

        internal void EdytujSzablonDok(eAction akcja)
        {
            int id = akcja == eAction.Dodaj ? 0 : IdZaznaczonego(gridSzablonyDok);
            if (akcja != eAction.Dodaj && id == 0)
                return;
            using (FrmAddSzablonImportuDok okno = new FrmAddSzablonImportuDok(akcja, id))
                if (okno.ShowDialog(this) == DialogResult.OK)
                    ImportDatabaseHelper.SzabImpDokToGrid(gridSzablonyDok, eTabl.Zest_SzablImpDok, false, false, 0);
        }

        internal void ImportujExcel(string[] pliki)
        {
            int idSzablonu = IdZaznaczonego(gridSzablonyDok);
            if (idSzablonu == 0)
                MsgU.UwagaStandart("Wybierz szablon dokumentu");
            else if (pliki.Length > 0)
                Uruchom("Import plików Excel do dokumentów", Sfera.ImportExcel, pliki.ToList(), idSzablonu, dataWystawienia.Value.Date);
        }

        #endregion

        #region Eurocash

        internal void ZapiszEurocash()
        {
            DataTable pozycje = gridEurocash.DataSource as DataTable;
            if (pozycje == null)
                MsgU.UwagaStandart("Wczytaj fakturę Eurocash");
            else
                Sfera.ZapiszGridEurocash(pozycje, IdMagazynuEurocash());
        }

        internal void ImportujEurocash(string[] pliki)
        {
            if (pliki.Length > 0)
                Uruchom("Import faktur Eurocash", Sfera.ImportEurocash, pliki.ToList(), IdMagazynuEurocash());
        }

        #endregion

        #region Okno

        private static Button Przycisk(Control panel, string tekst, Action klik)
        {
            Button przycisk = new Button { Text = tekst, AutoSize = true };
            przycisk.Click += (s, e) =>
            {
                try
                {
                    klik();
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                }
            };
            panel.Controls.Add(przycisk);
            return przycisk;
        }

        private static FlowLayoutPanel Zakladka(TabControl zakladki, string tekst, GridPodstawowy grid)
        {
            TabPage strona = new TabPage(tekst);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            grid.Dock = DockStyle.Fill;
            strona.Controls.Add(grid);
            strona.Controls.Add(panel);
            zakladki.TabPages.Add(strona);
            return panel;
        }

        private void InitializeComponent()
        {
            gridDane = new GridPodstawowy();
            gridSzablony = new GridPodstawowy();
            gridSzablonyDok = new GridPodstawowy();
            gridEurocash = new GridPodstawowy();
            lookSzablon = new LookUpEdit { Size = new Size(260, 20) };
            comboOpcje = new ImageComboBoxEdit { Size = new Size(180, 20) };
            dataWystawienia = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
            TabControl zakladki = new TabControl { Dock = DockStyle.Fill };

            FlowLayoutPanel panel = Zakladka(zakladki, "Import kartotek", gridDane);
            panel.Controls.Add(new Label { Text = "Szablon:", AutoSize = true, Margin = new Padding(3, 8, 0, 0) });
            panel.Controls.Add(lookSzablon);
            Przycisk(panel, "Wczytaj pliki", () => WczytajPliki(WybierzPliki("Pliki danych (*.xlsx;*.xls;*.txt;*.csv)|*.xlsx;*.xls;*.txt;*.csv|Wszystkie pliki|*.*")));
            Przycisk(panel, "Sprawdź", () => Sprawdz());
            panel.Controls.Add(comboOpcje);
            Przycisk(panel, "Importuj", Importuj);

            panel = Zakladka(zakladki, "Szablony kartotek", gridSzablony);
            Przycisk(panel, "Dodaj", () => EdytujSzablon(eAction.Dodaj));
            Przycisk(panel, "Edytuj", () => EdytujSzablon(eAction.Edytuj));
            Przycisk(panel, "Powiel", () => EdytujSzablon(eAction.Powiel));

            panel = Zakladka(zakladki, "Import dokumentów", gridSzablonyDok);
            Przycisk(panel, "Dodaj szablon", () => EdytujSzablonDok(eAction.Dodaj));
            Przycisk(panel, "Edytuj szablon", () => EdytujSzablonDok(eAction.Edytuj));
            panel.Controls.Add(new Label { Text = "Data wystawienia:", AutoSize = true, Margin = new Padding(12, 8, 0, 0) });
            panel.Controls.Add(dataWystawienia);
            Przycisk(panel, "Importuj pliki Excel", () => ImportujExcel(WybierzPliki("Pliki Excel (*.xlsx;*.xls)|*.xlsx;*.xls")));

            panel = Zakladka(zakladki, "Eurocash", gridEurocash);
            Przycisk(panel, "Wczytaj fakturę", () => Sfera.WczytajPlikEurocash(gridEurocash, Sfera.Subiekt));
            Przycisk(panel, "Zapisz fakturę", ZapiszEurocash);
            Przycisk(panel, "Importuj pliki", () => ImportujEurocash(WybierzPliki("Dokument Eurocash (*.225)|*.225")));

            MenuStrip menu = new MenuStrip();
            menu.Items.Add("Opcje", null, (s, e) => { using (FrmOpcje okno = new FrmOpcje()) okno.ShowDialog(this); });

            Controls.Add(zakladki);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ClientSize = new Size(900, 600);
            Text = "Import danych do Subiekta GT";
            StartPosition = FormStartPosition.CenterScreen;
            Load += FrmMain_Load;
        }

        private GridPodstawowy gridDane;
        private GridPodstawowy gridSzablony;
        private GridPodstawowy gridSzablonyDok;
        private GridPodstawowy gridEurocash;
        private LookUpEdit lookSzablon;
        private ImageComboBoxEdit comboOpcje;
        private DateTimePicker dataWystawienia;

        #endregion
    }
}
