/*
 * Tests that drive the document-import template editor and the Excel document import, then check
 * the results in the Subiekt test database, in the FrmRoznice differences table and in the import
 * log. TestDokumentow builds a WZ template in the editor: it fills the grids that map spreadsheet
 * cells to contractor, document, product and position fields, saves the template and focuses it in
 * the main window. The tests then run ImportujExcel on dokument.xlsx. Each test sets up its window
 * handlers with GdyOkno before the call that shows the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using InsERT;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public abstract class TestDokumentow : TestBazy
    {
        /// <summary>
        /// Finds the row for one field in the grid of the given field kind and sets its column and
        /// row. The row is matched on "Nazwa pola" against the enum's int value, and Select(...)[0]
        /// throws if the grid has no such field. The row is returned so tests can read the column
        /// errors set on it; column 0 is how the tests leave a field unset.
        /// </summary>
        protected static DataRow Ustaw(FrmAddSzablonImportuDok okno, eTypPola typPola, object pole, int kolumna, int wiersz = 1)
        {
            DataTable pola = Pole<Dictionary<eTypPola, GridPodstawowy>>(okno, "gridy")[typPola].DataSource as DataTable;
            DataRow wiersz1 = pola.Select("[Nazwa pola] = " + (int)pole)[0];
            wiersz1["Kolumna 1"] = kolumna;
            wiersz1["Wiersz"] = wiersz;
            return wiersz1;
        }

        /// <summary>
        /// Szablon WZ dla pliku dokument.xlsx, zapisany w edytorze szablonów dokumentów z głównego okna.
        /// </summary>
        protected FrmMain SzablonWEdytorze(string nazwa, params (eImpKontrahent pole, int wiersz)[] polaKontrahenta)
        {
            FrmMain okno = OknoGlowne();
            // The handler fills the editor: first data row 5, adding of missing products switched
            // on, and the contractor symbol in column 2, row 1. Products use columns 2 and 6.
            // Positions use column 1 for the warehouse, 3 for the quantity, 4 for the net price, 5
            // for the VAT symbol and 6 for the description.
            GdyOkno<FrmAddSzablonImportuDok>(o =>
            {
                Pole<TextEdit>(o, "txtNazwa").Text = nazwa;
                Pole<ImageComboBoxEdit>(o, "comboTyp").EditValue = (int)ImportEnums.TypDok.WZ;
                Pole<SpinEdit>(o, "spinPierwszyWiersz").EditValue = 5m;
                Pole<CheckEdit>(o, "checkTowarDodaj").Checked = true;
                Ustaw(o, eTypPola.DokKh, eImpKontrahent.Symbol, 2, 1);
                foreach (var pole in polaKontrahenta)
                    Ustaw(o, eTypPola.DokKh, pole.pole, 2, pole.wiersz);
                // Only a template without extra contractor fields maps the document cells and the
                // phone cells. Otherwise those spreadsheet cells would be mapped twice, once as
                // document or phone data and once as the given contractor fields.
                if (polaKontrahenta.Length == 0)
                {
                    Ustaw(o, eTypPola.DokDok, eImpDokument.NumerOryginalu, 2, 2);
                    Ustaw(o, eTypPola.DokDok, eImpDokument.Uwagi, 2, 3);
                    Ustaw(o, eTypPola.DokKh, eImpKontrahent.Telefon, 3, 1);
                    Ustaw(o, eTypPola.DokKh, eImpKontrahent.NazwaTelefonu, 4, 1);
                }
                Ustaw(o, eTypPola.DokTw, eImpTowary.Symbol, 2);
                Ustaw(o, eTypPola.DokTw, eImpTowary.Nazwa, 6);
                Ustaw(o, eTypPola.DokPoz, eImpPozycja.SymbolMagazyn, 1);
                Ustaw(o, eTypPola.DokPoz, eImpPozycja.Ilosc, 3);
                Ustaw(o, eTypPola.DokPoz, eImpPozycja.CenaNetto, 4);
                Ustaw(o, eTypPola.DokPoz, eImpPozycja.SymbolPodatku, 5);
                Ustaw(o, eTypPola.DokPoz, eImpPozycja.Opis, 6);
                Pole<Button>(o, "btnOk").PerformClick();
            });
            // This opens the editor that the handler above fills. Afterwards the saved template
            // must be in gridSzablonyDok under its name, and Single throws if the name is missing
            // or repeated.
            okno.EdytujSzablonDok(eAction.Dodaj);
            DataTable szablony = Pole<GridPodstawowy>(okno, "gridSzablonyDok").DataSource as DataTable;
            DataRow szablon = szablony.Rows.Cast<DataRow>().Single(w => (string)w["Nazwa"] == nazwa);
            Assert.Equal((int)ImportEnums.TypDok.WZ, szablon["Typ"]);
            (Pole<GridPodstawowy>(okno, "gridSzablonyDok").MainView as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowHandle = szablony.Rows.IndexOf(szablon);
            return okno;
        }

    }

    public class DokumentyTests : TestDokumentow
    {
        [Fact]
        public void PlikExcelDajeDokumentNaKazdyMagazyn()
        {
            // Adds a second warehouse with Id 2. The spreadsheet rows are then split into one WZ
            // per warehouse, numbered 1 and 2 in the year of issue.
            MsSqlU.ExeCom("INSERT INTO Magazyny VALUES (2, 'MG2', 'MAG2')");
            DataTable roznice = null;
            GdyOkno<FrmRoznice>(o =>
            {
                roznice = o.tableRoznice;
                Pole<Button>(o, "btnOk").PerformClick();
            });
            SzablonWEdytorze("WZ z Excela").ImportujExcel(new[] { Plik("dokument.xlsx") });

            Assert.True(File.Exists(Path.Combine(Katalog, "#dokument.xlsx")));
            int idKontrahenta = gtU.tab.GetIdKhBySymbol("K100");
            DataTable dokumenty = MsSqlU.ExeComToDataTable("SELECT Id, Numer, Kontrahent, MagId FROM DokTNag WHERE TypDok = 11 ORDER BY Id");
            Assert.Equal(new object[] { "WZ 1/" + DateTime.Today.Year, idKontrahenta, 1 }, dokumenty.Rows[0].ItemArray.Skip(1));
            Assert.Equal(new object[] { "WZ 2/" + DateTime.Today.Year, idKontrahenta, 2 }, dokumenty.Rows[1].ItemArray.Skip(1));
            Assert.Equal(2, dokumenty.Rows.Count);
            DataTable pozycje = MsSqlU.ExeComToDataTable("SELECT IdDok, Ilosc, CenaNetto, IdVat, Opis FROM DokTPoz ORDER BY Id");
            // Decimals are rounded to two places through their text form before being compared.
            // The first document gets the rows "pierwsza" and "trzecia", and the second document
            // gets one position with VAT id 2.
            Assert.Equal(new object[] { dokumenty.Rows[0][0], 2m, 10m, 1, "pierwsza" }, pozycje.Rows[0].ItemArray.Select(v => v is decimal ? (object)decimal.Parse(((decimal)v).ToString("0.##")) : v));
            Assert.Equal("trzecia", pozycje.Rows[1]["Opis"]);
            Assert.Equal(new object[] { dokumenty.Rows[1][0], 2 }, new[] { pozycje.Rows[2]["IdDok"], pozycje.Rows[2]["IdVat"] });
            Assert.Equal(3, pozycje.Rows.Count);
            SuDokument wz = Sfera.Subiekt.Dokumenty.Wczytaj(dokumenty.Rows[0][0]) as SuDokument;
            Assert.Equal("ZAM/1/2026", (string)wz.NumerOryginalny);
            Assert.Equal("Dostawa pilna", (string)wz.Uwagi);
            Assert.Equal("druga", (Sfera.Subiekt.Towary.Wczytaj("T101") as Towar).Nazwa);
            // telefon i jego nazwa nowego kontrahenta różnią się od Subiekta; nazwa jest szukana i zapisywana po numerze z komórki telefonu
            Assert.Equal(new object[] { (int)eImpKontrahent.NazwaTelefonu, "(brak)", "Biuro", true }, roznice.Rows[1].ItemArray);
            KhTelefon telefon = (Sfera.Subiekt.Kontrahenci.Wczytaj("K100") as Kontrahent).Telefony.Cast<KhTelefon>().Single();
            Assert.Equal(new[] { "600100200", "Biuro" }, new[] { (string)telefon.Numer, (string)telefon.Nazwa });

            // The log must record the document created on MAG with its 2 positions and two
            // rejected rows: warehouse XXX at A8, and row 9 with an empty product symbol. Because
            // of these rows the single file is counted as imported with errors, even though
            // documents were created.
            string log = Log("ImportExcelDoSubiekt.txt");
            Assert.Contains("> Utworzono dokument WZ 1/" + DateTime.Today.Year + " na magazynie MAG, liczba pozycji: 2", log);
            Assert.Contains("[Magazyn XXX] Nie istnieje magazyn [A8]", log);
            Assert.Contains("Wiersz 9: Pusty symbol towaru", log);
            Assert.Contains("Wystąpiły błędy podczas importu plików: 1 z 1", log);
        }

        [Fact]
        public void PozycjeWymagajaMagazynuIIlosciACenyNettoIBruttoSieWykluczaja()
        {
            DataRow magazyn = null, ilosc = null, netto = null, brutto = null;
            // The editor is created directly for a new template (id 0). Cancel means the editor
            // refused to save: no warehouse column and no quantity column are set (0), and both a
            // net price and a gross price are mapped.
            FrmAddSzablonImportuDok edytor = new FrmAddSzablonImportuDok(eAction.Dodaj, 0);
            Assert.Equal(DialogResult.Cancel, PokazIZatwierdz(edytor, o =>
            {
                Pole<TextEdit>(o, "txtNazwa").Text = "Błędny";
                Ustaw(o, eTypPola.DokKh, eImpKontrahent.Symbol, 2);
                Ustaw(o, eTypPola.DokTw, eImpTowary.Symbol, 2);
                magazyn = Ustaw(o, eTypPola.DokPoz, eImpPozycja.SymbolMagazyn, 0);
                ilosc = Ustaw(o, eTypPola.DokPoz, eImpPozycja.Ilosc, 0);
                netto = Ustaw(o, eTypPola.DokPoz, eImpPozycja.CenaNetto, 4);
                brutto = Ustaw(o, eTypPola.DokPoz, eImpPozycja.CenaBrutto, 5);
            }));
            Assert.Equal("Nie ustawiono symbolu", magazyn.GetColumnError("Nazwa pola"));
            Assert.Equal("Nie ustawiono ilości", ilosc.GetColumnError("Nazwa pola"));
            Assert.Equal("Nie można jednocześnie ustawić ceny netto i brutto", netto.GetColumnError("Nazwa pola"));
            Assert.Equal(netto.GetColumnError("Nazwa pola"), brutto.GetColumnError("Nazwa pola"));
            // A rejected template must leave no row with its name in the template table.
            Assert.Equal(0, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM Zzzqa_Imp_SzablImp WHERE SiNazwa = 'Błędny'"));
        }
    }

    public class RozniceTests : TestDokumentow
    {
        [Fact]
        public void RozniceKontrahentaZaznaczoneWOknieSaNadpisywane()
        {
            // K100 is created beforehand with a different name, so the imported name from column
            // 2, row 3 becomes a difference in FrmRoznice.
            Kontrahent kontrahent = Sfera.Subiekt.KontrahenciManager.DodajKontrahenta();
            kontrahent.Symbol = "K100";
            kontrahent.Nazwa = "Stara nazwa";
            kontrahent.Zapisz();
            DataTable roznice = null;
            GdyOkno<FrmRoznice>(o =>
            {
                roznice = o.tableRoznice;
                Pole<Button>(o, "btnOk").PerformClick();
            });
            SzablonWEdytorze("WZ z nazwą kontrahenta", (eImpKontrahent.Nazwa, 3)).ImportujExcel(new[] { Plik("dokument.xlsx") });
            // The difference row is ticked (true) and the handler confirms with OK, so the saved
            // name is overwritten with the value from the spreadsheet.
            Assert.Equal(new object[] { (int)eImpKontrahent.Nazwa, "Stara nazwa", "Dostawa pilna", true }, roznice.Rows[0].ItemArray);
            Assert.Equal("Dostawa pilna", (Sfera.Subiekt.Kontrahenci.Wczytaj("K100") as Kontrahent).Nazwa);
            // szablon bez komórek dokumentu (numer oryginału, uwagi) też tworzy dokument (tu jest tylko magazyn MAG)
            Assert.Equal(1, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM DokTNag"));
        }
    }
}
