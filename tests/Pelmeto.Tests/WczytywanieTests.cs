/*
 * Loads text files and workbooks into the main window's data grid under a template and checks the
 * result. It covers typed columns, values combined from two file columns or prefixed with text,
 * sheet choice in multi-sheet workbooks, and log entries for missing or too-short files. The last
 * test checks that Sprawdz marks invalid cells with column errors and passes once the bad rows are
 * gone.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class WczytywanieTests : TestBazy
    {
        private static int SzablonTowarow(string nazwa, int pierwszyWiersz)
        {
            const eTypPola tw = eTypPola.KartTw;
            // Nazwa gets a text prefix in which <spacja> stands for a space, and Cena1Netto reads
            // columns 5 and 6 together.
            return Szablon(nazwa, (int)eTypKartoteki.Towary, eTypSzabl.Kartoteki, pierwszyWiersz,
                (tw, eImpTowary.Symbol, 1, 0, "", 1), (tw, eImpTowary.Nazwa, 2, 0, "Produkt<spacja>", 1), (tw, eImpTowary.Rodzaj, 3, 0, "", 1),
                (tw, eImpTowary.StawkaVatSprzedazy, 4, 0, "", 1), (tw, eImpTowary.Cena1Netto, 5, 6, "", 1), (tw, eImpTowary.KodKreskowyPodst, 7, 0, "", 1));
        }

        private static int SzablonSymbolNazwa(string nazwa, int pierwszyWiersz)
        {
            // Minimal template with only symbol and name, used where only row selection matters.
            return Szablon(nazwa, (int)eTypKartoteki.Towary, eTypSzabl.Kartoteki, pierwszyWiersz,
                (eTypPola.KartTw, eImpTowary.Symbol, 1, 0, "", 1), (eTypPola.KartTw, eImpTowary.Nazwa, 2, 0, "", 1));
        }

        private static DataTable Dane(FrmMain okno)
        {
            return Pole<GridPodstawowy>(okno, "gridDane").DataSource as DataTable;
        }

        [Fact]
        public void SzablonyWczytujaPlikiDoKolumnTypowanych()
        {
            int idTowary = SzablonTowarow("Towary", 2);
            const eTypPola kh = eTypPola.KartKh;
            int idKontrahenci = Szablon("Kontrahenci", (int)eTypKartoteki.Kontrahenci, eTypSzabl.Kartoteki, 2,
                (kh, eImpKontrahent.Symbol, 1, 0, "", 1), (kh, eImpKontrahent.Nazwa, 2, 0, "", 1), (kh, eImpKontrahent.Ulica, 4, 0, "ul.<spacja>", 1), (kh, eImpKontrahent.Miejscowosc, 6, 5, "", 1));
            FrmMain okno = OknoGlowne(idTowary);
            // The header line is skipped because the first row is 2. The prices 3,5 in column 5
            // and 0,5 in column 6 are summed to 4 in Cena 1 netto.
            string tekst = PlikTekstowy("towary.txt", "Symbol;Nazwa\r\nT003;Cukier;Towar;5;3,5;0,5;5901234123471\r\n");
            // Rows from both files are appended to one table in file order, so T003 from the text
            // file comes third.
            okno.WczytajPliki(new[] { Plik("towary.xlsx"), tekst });

            DataTable towary = Dane(okno);
            Assert.Equal(typeof(decimal), towary.Columns["Cena 1 netto"].DataType);
            // The column is typed decimal and named after the field, but its caption is the price
            // level name 'Cena Detaliczna netto'.
            Assert.Equal("Cena Detaliczna netto", towary.Columns["Cena 1 netto"].Caption);
            Assert.Equal(new[] { "T001", "T002", "T003" }, towary.Rows.Cast<DataRow>().Select(w => w["Symbol"]));
            Assert.Equal("Produkt Kawa", towary.Rows[0]["Nazwa"]);
            Assert.Equal(12.5m, towary.Rows[0]["Cena 1 netto"]);
            Assert.Equal(4m, towary.Rows[2]["Cena 1 netto"]);
            Assert.Equal("5901234123471", towary.Rows[2]["Podstawowy kod kreskowy"]);
            Assert.Contains("Wczytano bez błędów plików: 2 z 2 (wierszy 3 z 3)", Log("WczytywaniePlikow.txt"));

            // Switching the template makes the next load rebuild the table with only the
            // contractor template's four columns.
            Pole<DevExpress.XtraEditors.LookUpEdit>(okno, "lookSzablon").EditValue = idKontrahenci;
            // rozszerzenie wielkimi literami to też skoroszyt
            string duzeLitery = Path.Combine(Katalog, "KONTRAHENCI.XLS");
            File.Move(Plik("kontrahenci.xls"), duzeLitery);
            okno.WczytajPliki(new[] { duzeLitery });
            DataTable kontrahenci = Dane(okno);
            Assert.Equal(4, kontrahenci.Columns.Count);
            Assert.Equal("ul. Polna 1", kontrahenci.Rows[0]["Adres - Ulica"]);
            // Kolumna 1 is 6 (postal code) and Kolumna 2 is 5 (city). Text values are joined in
            // that order with nothing between them.
            Assert.Equal("00-001Warszawa", kontrahenci.Rows[0]["Adres - Miejscowość"]);
            Assert.Equal("K002", kontrahenci.Rows[1]["Symbol"]);
        }

        [Fact]
        public void SkoroszytZWielomaZakladkamiWczytujeZaznaczone()
        {
            // The first row is 1 because this file has no header line to skip.
            FrmMain okno = OknoGlowne(SzablonSymbolNazwa("Zakładki", 1));
            // Handler for the sheet choice dialog that leaves only the second sheet checked.
            GdyOkno<FrmWyborZakladek>(o =>
            {
                CheckedListBox lista = Pole<CheckedListBox>(o, "listZakladki");
                lista.SetItemChecked(0, false);
                lista.SetItemChecked(1, true);
                Pole<Button>(o, "btnOk").PerformClick();
            });
            okno.WczytajPliki(new[] { Plik("dwie_zakladki.xlsx") });
            Assert.Equal(new object[] { "T020" }, Dane(okno).Rows.Cast<DataRow>().Select(w => w["Symbol"]));
        }

        [Fact]
        public void BrakPlikuIZaMaloWierszyToBledyWLogu()
        {
            FrmMain okno = OknoGlowne(SzablonSymbolNazwa("Od wiersza 5", 5));
            // The missing file and the workbook with fewer than five rows are errors. The
            // five-line text file yields only its fifth line.
            okno.WczytajPliki(new[] { Katalog + "/brak.xlsx", Plik("towary.xlsx"), PlikTekstowy("a.txt", "T1;a\r\nT2;b\r\nT3;c\r\nT4;d\r\nT5;e\r\n") });
            string log = Log("WczytywaniePlikow.txt");
            Assert.Contains("Plik nie istnieje", log);
            Assert.Contains("Ilość wierszy w pliku jest mniejsza od numeru pierwszego wiersza w szablonie", log);
            Assert.Contains("Wystąpiły błędy podczas wczytywania plików: 2 z 3", log);
            Assert.Single(Dane(okno).Rows);
        }

        [Fact]
        public void SprawdzenieZaznaczaBledneKomorki()
        {
            FrmMain okno = OknoGlowne(SzablonTowarow("Do sprawdzenia", 1));
            // The second line breaks three rules at once: a symbol over 20 characters, VAT 99 and
            // a negative price.
            okno.WczytajPliki(new[] { PlikTekstowy("b.txt", "T1;Dobry;Towar;23;10;0;1\r\nSYMBOL-DLUZSZY-NIZ-20-ZNAKOW;Zły;Towar;99;-5;0;2\r\n") });
            Assert.False(okno.Sprawdz());
            DataRow dobry = Dane(okno).Rows[0], zly = Dane(okno).Rows[1];
            Assert.False(dobry.HasErrors);
            Assert.Equal("Wartość nie może być dłuższa niż 20 symboli", zly.GetColumnError("Symbol"));
            Assert.StartsWith("Dopuszczalne wartości: 23, 23%", zly.GetColumnError("Stawka VAT sprzedaży"));
            // The limit is formatted with the current culture, so the expected text is built the
            // same way.
            Assert.Equal("Wartość nie może być mniejsza niż " + 0m.ToString("F2"), zly.GetColumnError("Cena 1 netto"));
            // GetColumnError returns an empty string for a valid cell, even in a row that has
            // errors.
            Assert.Equal("", zly.GetColumnError("Nazwa"));

            // With the bad row removed, Sprawdz passes and reports success as its last message.
            Dane(okno).Rows.Remove(zly);
            Assert.True(okno.Sprawdz());
            Assert.Equal("Wszystkie wiersze są poprawne", Komunikaty.Last());
        }
    }
}
