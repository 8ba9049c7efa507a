/*
 * Exercises the supplier invoice import from start to finish. A tab-separated text file with FH,
 * FS and FP records is written to disk, loaded into the main window's invoice grid with price
 * proposals, and then saved as a purchase invoice through Sfera.Subiekt. The second test passes
 * several files straight to ImportujEurocash and checks the documents it creates, their payment
 * settings and the error log. Each test starts with the invoice warehouse option set by the
 * constructor.
 */
using System;
using System.Data;
using System.Linq;
using InsERT;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class EurocashTests : TestBazy
    {
        /// <summary>
        /// FS record shared by every generated invoice: tax number, name, street, postal code and
        /// city, tab-separated and ending in CRLF. A file without it fails with 'Brak wiersza FS'.
        /// </summary>
        private const string Dostawca = "FS\t526-104-08-28\tEurocash S.A.\tWiśniowa 11\t62-052\tKomorniki\r\n";

        /// <summary>
        /// Builds an invoice file from an FH header, then the FS record, then one FP line per entry
        /// of pozycje. The header carries numer in its fourth field and dni (payment days) in its
        /// sixth, so pozycje hold only the tab-separated position fields.
        /// </summary>
        private string Faktura(string nazwa, string numer, int dni, params string[] pozycje)
        {
            return PlikTekstowy(nazwa, "FH\t2026-12-01\tx\t" + numer + "\tx\t" + dni + "\r\n" + Dostawca
                + string.Concat(pozycje.Select(p => "FP\t" + p + "\r\n")));
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so this update runs before every test. It
        /// has no WHERE clause and sets the column in every settings row.
        /// </summary>
        public EurocashTests()
        {
            // magazyn faktur Eurocash z opcji
            MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsEcIdMagazyn = 1");
        }

        [Fact]
        public void FakturaWczytanaZPropozycjamiCenZapisujeSieJakoFz()
        {
            FrmMain okno = OknoGlowne();
            GridPodstawowy grid = Pole<GridPodstawowy>(okno, "gridEurocash");
            WybierzPlik(Faktura("f1.225", "FV/1", 14, "E001\tKawa mielona\tszt\t10\t12,50\t23\t10.83.11\tx\t5900000000011", "E002\tHerbata\tszt\t5\t4,00\t8\t10.83.13\tx\t5900000000028"));
            Sfera.WczytajPlikEurocash(grid, Sfera.Subiekt);
            DataTable pozycje = grid.DataSource as DataTable;
            Assert.Equal(2, pozycje.Rows.Count);
            // Quantity 10 at 12,50 gives the value 125. The retail proposal 16.25 is 12.50 raised
            // by 30% and the wholesale 15 is 12.50 raised by 20%, each multiplied by 1.23 for the
            // line's VAT field 23. The second line's 4.4 is 4.00 raised by 10%, multiplied by
            // 1.08.
            Assert.Equal(12.5m, pozycje.Rows[0]["Cena kartotekowa - propozycja"]);
            Assert.Equal(125m, pozycje.Rows[0]["Wartość"]);
            Assert.Equal(16.25m * 1.23m, pozycje.Rows[0]["Cena detaliczna - propozycja"]);
            Assert.Equal(15m * 1.23m, pozycje.Rows[0]["Cena hurtowa - propozycja"]);
            Assert.Equal(4.4m * 1.08m, pozycje.Rows[1]["Cena specjalna - propozycja"]);

            // Counted before saving, because the new invoice is expected to get the number one
            // above the current count of TypDok 1 documents.
            int numer = MsSqlU.ExeComToInt("SELECT COUNT(*) FROM DokTNag WHERE TypDok = 1") + 1;
            okno.ZapiszEurocash();
            Assert.Contains("Dodano kontrahenta 'Eurocash S.A.', NIP: 526-104-08-28", Komunikaty);
            Assert.Contains("Utworzono fakturę nr 'FZ " + numer + "/2026', liczba pozycji: 2", Komunikaty);
            int idDostawcy = gtU.tab.GetIdKhBySymbol("Eurocash S.A.");
            int idFaktury = MsSqlU.ExeComToInt("SELECT MAX(Id) FROM DokTNag WHERE TypDok = 1");
            Assert.Equal(idDostawcy, MsSqlU.ExeComToInt("SELECT Kontrahent FROM DokTNag WHERE Id = @p0", idFaktury));
            Assert.Equal(2, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM DokTPoz WHERE IdDok = @p0", idFaktury));
            Towar kawa = Sfera.Subiekt.Towary.Wczytaj("E001") as Towar;
            Assert.Equal(12.5m, (decimal)kawa.CenaKartotekowa);
            Assert.Equal("5900000000011", (string)kawa.KodyKreskowe.Podstawowy);
            // 16.25 × 1.23 = 19.9875, which is stored as the gross price with Id 1, rounded to
            // 19.99.
            Assert.Equal(19.99m, (decimal)kawa.Ceny.Cast<TwCena>().First(c => (int)c.Id == 1).Brutto);
            Assert.Equal(idDostawcy, (int)kawa.DostawcaId);
        }

        [Fact]
        public void PlikiZaKredytILGotowkeDajaFakturyABledyTrafiajaDoLogu()
        {
            // 30 payment days produce a credit payment and 0 days in gotowka produce cash.
            // bezDostawcy has only the FH header.
            string kredyt = Faktura("k.225", "FV/2", 30, "E101\tCukier\tkg\t2\t3,00\t5\t-\tx\t5900000000101");
            string gotowka = Faktura("g.225", "FV/3", 0, "E102\tSól\tkg\t1\t2,00\t5\t-\tx\t5900000000102", "E103\tMąka\tkg\t1\t2,00\t99\t-\tx\t5900000000103");
            string bezDostawcy = PlikTekstowy("b.225", "FH\t2026-12-01\tx\tFV/4\tx\t0\r\n");
            // Highest document id before the import, so afterwards only documents created by this
            // import are counted.
            int ostatnia = MsSqlU.ExeComToInt("SELECT MAX(Id) FROM DokTNag");
            OknoGlowne().ImportujEurocash(new[] { kredyt, gotowka, bezDostawcy });

            DataTable faktury = MsSqlU.ExeComToDataTable("SELECT Id FROM DokTNag WHERE TypDok = 1 AND Id > @p0 ORDER BY Id", ostatnia);
            Assert.Equal(2, faktury.Rows.Count);
            SuDokument naKredyt = Sfera.Subiekt.Dokumenty.Wczytaj(faktury.Rows[0][0]) as SuDokument;
            // 2 kg at 3,00 is 6.00 net, and adding 5% VAT gives 6.30. The deadline is the
            // 2026-12-01 header date plus 30 days.
            Assert.Equal(6.3m, (decimal)naKredyt.PlatnoscKredytKwota);
            Assert.Equal(new DateTime(2026, 12, 31), (DateTime)naKredyt.PlatnoscKredytTermin);
            SuDokument zaGotowke = Sfera.Subiekt.Dokumenty.Wczytaj(faktury.Rows[1][0]) as SuDokument;
            // The cash invoice is paid in full and settled, even though its Mąka line carried the
            // unknown VAT rate '99'. A bad position therefore does not stop its invoice from being
            // created.
            Assert.Equal((decimal)zaGotowke.KwotaDoZaplaty, (decimal)zaGotowke.PlatnoscGotowkaKwota);
            Assert.True((bool)zaGotowke.Rozliczony);

            string log = Log("ImportFakturEurocash.txt");
            Assert.Contains("## BŁĄD ## Nie rozpoznano stawki VAT '99'", log);
            Assert.Contains("## BŁĄD ## Brak wiersza FS", log);
            Assert.Contains("Utworzono faktur: 2 z 3", log);
        }
    }
}
