/*
 * Drives product and contractor card imports through the main window. A template maps file columns
 * to card fields, Wczytaj loads files under that template and picks the import mode, and Importuj
 * writes the rows through Sfera.Subiekt. The tests read the cards back and check the import log.
 * They cover the add, update and add-or-update modes, clearing of attributes before import, and
 * per-field errors that still let the rest of a row be saved.
 */
using System.Linq;
using InsERT;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class ImportKartotekTests : TestBazy
    {
        /// <summary>
        /// Short alias that keeps the long tuple lists below readable.
        /// </summary>
        private const eTypPola tw = eTypPola.KartTw;

        /// <summary>
        /// Opens the main window on the given template and loads the files first. Only then does it
        /// set the import mode combo, so Importuj called on the result runs in that mode.
        /// </summary>
        private FrmMain Wczytaj(int idSzablonu, eOpcjeImp opcja, params string[] pliki)
        {
            FrmMain okno = OknoGlowne(idSzablonu);
            okno.WczytajPliki(pliki);
            Pole<DevExpress.XtraEditors.ImageComboBoxEdit>(okno, "comboOpcje").EditValue = (int)opcja;
            return okno;
        }

        /// <summary>
        /// Szablon towarów dla kolumn: symbol, nazwa, rodzaj, VAT, cena, (dopłata), kod kreskowy, grupa.
        /// </summary>
        private static int SzablonTowarow(params (eTypPola, object, int, int, string, int)[] dodatkowe)
        {
            // A Guid suffix gives each call a distinct template name, so one test can build
            // several templates. The mapping leaves file column 6 unmapped and starts reading at
            // row 2. Extra mappings from dodatkowe are appended after the fixed ones.
            return Szablon("Towary " + System.Guid.NewGuid(), (int)eTypKartoteki.Towary, eTypSzabl.Kartoteki, 2, new[] {
                (tw, (object)eImpTowary.Symbol, 1, 0, "", 1), (tw, eImpTowary.Nazwa, 2, 0, "", 1), (tw, eImpTowary.Rodzaj, 3, 0, "", 1),
                (tw, eImpTowary.StawkaVatSprzedazy, 4, 0, "", 1), (tw, eImpTowary.Cena1Netto, 5, 0, "", 1),
                (tw, eImpTowary.KodKreskowyPodst, 7, 0, "", 1), (tw, eImpTowary.Grupa, 8, 0, "", 1) }.Concat(dodatkowe).ToArray());
        }

        [Fact]
        public void ImportDodajeTowaryIKontrahentow()
        {
            // Add-or-update mode on the sample workbook creates T001 and T002, and the asserts
            // read every mapped field back from the saved cards.
            Wczytaj(SzablonTowarow(), eOpcjeImp.DodawaniAktual, Plik("towary.xlsx")).Importuj();
            Towar kawa = Sfera.Subiekt.Towary.Wczytaj("T001") as Towar;
            Assert.Equal("Kawa", kawa.Nazwa);
            Assert.Equal(1, (int)kawa.Rodzaj);
            Assert.Equal(1, (int)kawa.SprzedazVatId);
            Assert.Equal(10m, (decimal)kawa.Ceny.Cast<TwCena>().First(c => (int)c.Id == 1).Netto);
            Assert.Equal("5901234123457", (string)kawa.KodyKreskowe.Podstawowy);
            // The group is compared by the id looked up from its name, because the import resolves
            // the group name found in column 8.
            Assert.Equal(gtU.tab.GetIdGrupaTwByNazwa("Napoje"), (int)kawa.GrupaId);
            Assert.Equal(2, (int)(Sfera.Subiekt.Towary.Wczytaj("T002") as Towar).Rodzaj);
            Assert.True(gtU.tab.GetIdTowaruBySymbolOrNazwa("T002") > 0);
            Assert.Contains("Zaimportowano bez błędów wierszy: 2 z 2", Log("ImportDanych.txt"));

            const eTypPola kh = eTypPola.KartKh;
            // Contractor template with ten mapped columns, read from row 2. Phone number and phone
            // name come from columns 7 and 8, and bank name and account number from columns 9 and
            // 10.
            int idKontrahentow = Szablon("Kontrahenci", (int)eTypKartoteki.Kontrahenci, eTypSzabl.Kartoteki, 2,
                (kh, eImpKontrahent.Symbol, 1, 0, "", 1), (kh, eImpKontrahent.Nazwa, 2, 0, "", 1), (kh, eImpKontrahent.Nip, 3, 0, "", 1),
                (kh, eImpKontrahent.Ulica, 4, 0, "", 1), (kh, eImpKontrahent.Miejscowosc, 5, 0, "", 1), (kh, eImpKontrahent.KodPocztowy, 6, 0, "", 1),
                (kh, eImpKontrahent.Telefon, 7, 0, "", 1), (kh, eImpKontrahent.NazwaTelefonu, 8, 0, "", 1),
                (kh, eImpKontrahent.BankNazwa, 9, 0, "", 1), (kh, eImpKontrahent.BankNumer, 10, 0, "", 1));
            Wczytaj(idKontrahentow, eOpcjeImp.DodawaniAktual, Plik("kontrahenci.xls")).Importuj();
            Kontrahent alfa = Sfera.Subiekt.Kontrahenci.Wczytaj("K001") as Kontrahent;
            Assert.Equal("Firma Alfa", alfa.Nazwa);
            Assert.Equal("526-000-12-46", alfa.NIP);
            Assert.Equal("Polna 1", alfa.Ulica);
            Assert.Equal("00-001", alfa.KodPocztowy);
            // Single also proves that the import added exactly one phone and one bank account for
            // this contractor.
            KhTelefon telefon = alfa.Telefony.Cast<KhTelefon>().Single();
            Assert.Equal("22 111 22 33", (string)telefon.Numer);
            Assert.Equal("Biuro", (string)telefon.Nazwa);
            KhRachunek rachunek = alfa.Rachunki.Cast<KhRachunek>().Single();
            Assert.Equal("PKO BP", (string)rachunek.Bank);
            Assert.Equal(gtU.tab.GetIdKhBySymbol("K001"), (int)alfa.Identyfikator);
            Assert.Equal("Telefon", (string)(Sfera.Subiekt.Kontrahenci.Wczytaj("K002") as Kontrahent).Telefony.Cast<KhTelefon>().Single().Nazwa);
            Assert.Contains("Zaimportowano bez błędów wierszy: 2 z 2", Log("ImportDanych.txt"));
        }
    
        [Fact]
        public void AktualizacjaPomijaNieznaneADodawanieNieZmieniaIstniejacych()
        {
            int idSzablonu = SzablonTowarow();
            // Semicolon-separated text whose header line is skipped because the template's first
            // row is 2. A001 does not yet exist in the database.
            string plik = PlikTekstowy("a.txt", "Symbol\r\nA001;Nowa nazwa;Towar;23;1;0;1;\r\nA002;Druga;Towar;8;1;0;2;\r\n");
            // Update-only mode ignores unknown symbols, so nothing is created for A001.
            Wczytaj(idSzablonu, eOpcjeImp.Aktual, plik).Importuj();
            Assert.False(Sfera.Subiekt.Towary.Istnieje("A001"));

            Towar istniejacy = Sfera.Subiekt.TowaryManager.DodajTowar();
            istniejacy.Symbol = "A001";
            istniejacy.Nazwa = "Stara nazwa";
            istniejacy.Zapisz();
            // Add-only mode then skips the existing A001 and keeps its name, but still creates the
            // new A002.
            Wczytaj(idSzablonu, eOpcjeImp.Dodawanie, plik).Importuj();
            Assert.Equal("Stara nazwa", (Sfera.Subiekt.Towary.Wczytaj("A001") as Towar).Nazwa);
            Assert.Equal("Druga", (Sfera.Subiekt.Towary.Wczytaj("A002") as Towar).Nazwa);
        }

        [Fact]
        public void CechyCzyszczonePrzedImportemGdyTakMowiaOpcje()
        {
            // Set in the database before the window opens, so the import reads the attribute
            // clearing option as enabled.
            MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsCechyCzysc = 1");
            Towar towar = Sfera.Subiekt.TowaryManager.DodajTowar();
            towar.Symbol = "C001";
            towar.Nazwa = "Z cechą";
            towar.Cechy.Dodaj(gtU.tab.InsertCechaTw("Stara"));
            towar.Zapisz();
            // Adds a mapping of the first attribute to column 9. Column 8 in the row below is the
            // empty group.
            int idSzablonu = SzablonTowarow((tw, eImpTowary.Cecha1, 9, 0, "", 1));
            Wczytaj(idSzablonu, eOpcjeImp.Aktual, PlikTekstowy("c.txt", "Symbol\r\nC001;Z cechą;Towar;23;1;0;1;;Nowa\r\n")).Importuj();
            // Single shows that the old attribute 'Stara' was removed and only 'Nowa' from the
            // file remains.
            TwCecha cecha = (Sfera.Subiekt.Towary.Wczytaj("C001") as Towar).Cechy.Cast<TwCecha>().Single();
            Assert.Equal(gtU.tab.GetIdCechaTwByNazwa("Nowa"), (int)cecha.Id);
            Assert.Contains("Wyczyszczono cechy", Log("ImportDanych.txt"));
        }

        [Fact]
        public void BlednaWartoscTrafiaDoLoguAResztaWierszaDoSubiekta()
        {
            // Adds the first component symbol in column 9 and its quantity in column 10.
            int idSzablonu = SzablonTowarow((tw, eImpTowary.Skladnik1, 9, 0, "", 1), (tw, eImpTowary.IloscSkladnika1, 10, 0, "", 1));
            // Row 1 has an empty symbol. Row 2 has the unknown VAT rate 99 and the component
            // symbol NIEMA, which is not in the database.
            FrmMain okno = Wczytaj(idSzablonu, eOpcjeImp.DodawaniAktual, PlikTekstowy("b.txt", "Symbol\r\n;Bez symbolu;Towar;23;5;0;4\r\nZ001;Zestaw;Komplet;99;5;0;3;Zestawy;NIEMA;2\r\n"));
            // symbol wyczyszczony w gridzie (NULL) to błąd tylko tego wiersza
            (Pole<GridPodstawowy>(okno, "gridDane").DataSource as System.Data.DataTable).Rows[0]["Symbol"] = System.DBNull.Value;
            okno.Importuj();
            string log = Log("ImportDanych.txt");
            // The empty symbol fails the whole first row, while on row 2 each bad field is logged
            // separately under its field name.
            Assert.Contains("Błąd: Nie wypełniono wymaganej wartości (Wymagana wartość jest pusta: symbol towaru)", log);
            Assert.Contains("Pole Stawka VAT sprzedaży - błąd: Nie rozpoznano stawki VAT '99'", log);
            Assert.Contains("Pole Symbol składnika 1 - błąd: Nie dodano składnika 'NIEMA' - brak towaru w kartotece", log);
            Assert.Contains("Wystąpiły błędy podczas importu wierszy: 2 z 2", log);
            // Despite its two field errors, Z001 is saved with its name, group and kind, with
            // 'Komplet' from column 3 ending up as Rodzaj 8.
            Towar zestaw = Sfera.Subiekt.Towary.Wczytaj("Z001") as Towar;
            Assert.Equal("Zestaw", zestaw.Nazwa);
            Assert.Equal(8, (int)zestaw.Rodzaj);
            Assert.Equal(gtU.tab.GetIdGrupaTwByNazwa("Zestawy"), (int)zestaw.GrupaId);
        }
    }
}
