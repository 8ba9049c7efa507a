/*
 * Reads rows from Excel workbooks and delimited text files into a grid according to a stored
 * import template, and checks both the templates and the imported values. GetUstawineSzablItem
 * turns a template's stored items into SzablItem entries and, given a table, adds one typed
 * DataColumn per field whose AutoIncrementSeed holds the field id. WczytywaniePlikow runs as a
 * DoWork handler, walks files, sheets and rows, and builds each grid row through
 * ValueFromTablePlik, which converts cells with the types from the GetType overloads. SprawdzGrid
 * and its helpers mark invalid cells by reading those seeds back, while SprawdzGridDaneGrid and
 * ZapiszGrid check and store the template rows themselves. The Get overloads supply the Polish
 * labels used as column names and in messages.
 */
using System;
using System.Windows.Forms;
using Pelmeto.Utils;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ExcelDataReader;
using System.IO;
using System.Text;
using DevExpress.XtraGrid;
using System.Threading;
using System.Linq;

namespace Pelmeto
{
    /// <summary>
    /// Holds only static members and no fields; every call works from its arguments and the
    /// database.
    /// </summary>
    class Import
    {
        #region GetSkrot
        /// <summary>
        /// Maps a card type to a one-letter code; Wszystkie and any value outside the switch both
        /// give an empty string, so a caller cannot tell them apart from the result.
        /// </summary>
        static public string GetSkrot(eTypKartoteki item)
        {
            switch (item)
            {
                case eTypKartoteki.Wszystkie: return "";
                case eTypKartoteki.Kontrahenci: return "K";
                case eTypKartoteki.Towary: return "T";
                default: return "";
            }
        }
        #endregion
        #region Get
        /// <summary>
        /// Turns a stored integer field id into its label by casting it to the enum that belongs to
        /// the card type; Wszystkie and other types give an empty string, as do ids the target
        /// overload does not list.
        /// </summary>
        static public string Get(int item, eTypKartoteki typ)
        {
            switch (typ)
            {
                case eTypKartoteki.Kontrahenci:
                    return Get((eImpKontrahent)item);
                case eTypKartoteki.Towary:
                    return Get((eImpTowary)item);
                default:
                    return "";
            }
        }
        /// <summary>
        /// Works like the overload above but is keyed by field kind: the card and document variants
        /// of contractors share eImpKontrahent, and both goods variants share eImpTowary, so one id
        /// has one label whichever variant it comes from. GetUstawineSzablItem uses the result as a
        /// DataColumn name.
        /// </summary>
        static public string Get(int item, eTypPola typPola)
        {
            switch (typPola)
            {
                case eTypPola.KartKh:
                case eTypPola.DokKh:
                    return Get((eImpKontrahent)item);
                case eTypPola.KartTw:
                case eTypPola.DokTw:
                    return Get((eImpTowary)item);
                case eTypPola.DokPoz:
                    return Get((eImpPozycja)item);
                case eTypPola.DokDok:
                    return Get((eImpDokument)item);
                default:
                    return "";
            }
        }
        /// <summary>
        /// Only three document fields have labels; any other value reaches the return after the
        /// switch and yields an empty string.
        /// </summary>
        static public string Get(eImpDokument item)
        {
            switch (item)
            {
                case eImpDokument.NieWybrano: return "(nie wybrano)";
                case eImpDokument.NumerOryginalu: return "Numer oryginalu";
                case eImpDokument.Uwagi: return "Uwagi";
            }
            return "";
        }
        /// <summary>
        /// Labels for document line fields; values outside the switch give an empty string.
        /// </summary>
        static public string Get(eImpPozycja item)
        {
            switch (item)
            {
                case eImpPozycja.NieWybrano: return "(nie wybrano)";
                case eImpPozycja.SymbolMagazyn: return "Symbol magazynu";
                case eImpPozycja.SymbolPodatku: return "Symbol podatku";
                case eImpPozycja.Ilosc: return "Ilość";
                case eImpPozycja.CenaBrutto: return "Cena brutto";
                case eImpPozycja.CenaNetto: return "Cena netto";
                case eImpPozycja.Opis: return "Opis";
            }
            return "";
        }
        #endregion
        #region Typy
        /// <summary>
        /// Returns the enum type whose values are the field ids for a field kind, pairing kinds the
        /// same way as Get(int, eTypPola). Unknown kinds give typeof(object), unlike the GetType
        /// overloads, which fall back to string.
        /// </summary>
        static public Type GetTypeEnum(eTypPola type)
        {
            switch (type)
            {
                case eTypPola.KartKh:
                case eTypPola.DokKh:
                    return typeof(eImpKontrahent);
                case eTypPola.KartTw:
                case eTypPola.DokTw:
                    return typeof(eImpTowary);
                case eTypPola.DokDok:
                    return typeof(eImpDokument);
                case eTypPola.DokPoz:
                    return typeof(eImpPozycja);
                default:
                    return typeof(object);
            }
        }
        #endregion
        #region Get eOpcjeImp
        /// <summary>
        /// Labels for the three import modes: adding, updating, or both; other values give an empty
        /// string.
        /// </summary>
        static public string Get(eOpcjeImp item)
        {
            switch (item)
            {
                case eOpcjeImp.Dodawanie: return "Dodawanie";
                case eOpcjeImp.Aktual: return "Aktualizacja";
                case eOpcjeImp.DodawaniAktual: return "Dodawanie i aktualizacja";
                default: return "";
            }
        }
        #endregion
        #region Get kh
        /// <summary>
        /// Labels for contractor fields. Because GetUstawineSzablItem adds a DataColumn named by
        /// this label, two fields of one template with the same label would make
        /// DataColumnCollection.Add throw, so labels within this enum must stay distinct.
        /// </summary>
        static public string Get(eImpKontrahent item)
        {
            switch (item)
            {
                case eImpKontrahent.NieWybrano: return "(nie wybrano)";
                case eImpKontrahent.Symbol: return "Symbol";
                case eImpKontrahent.Nazwa: return "Nazwa";
                case eImpKontrahent.NazwaPelna: return "Nazwa pełna";
                case eImpKontrahent.Ulica: return "Adres - Ulica";
                case eImpKontrahent.NrDomu: return "Adres - Nr domu";
                case eImpKontrahent.NrLokalu: return "Adres - Nr lokalu";
                case eImpKontrahent.Region: return "Adres - Region";
                case eImpKontrahent.StronaWww: return "Strona www";
                case eImpKontrahent.KodPocztowy: return "Adres - Kod pocztowy";
                case eImpKontrahent.Miejscowosc: return "Adres - Miejscowość";
                case eImpKontrahent.Wojewodztwo: return "Adres - Województwo";
                case eImpKontrahent.Panstwo: return "Adres - Państwo";
                case eImpKontrahent.Regon: return "REGON";
                case eImpKontrahent.Nip: return "NIP";
                case eImpKontrahent.Pesel: return "PESEL";
                case eImpKontrahent.GaduGadu: return "GaduGadu";
                case eImpKontrahent.Skype: return "Skype";
                case eImpKontrahent.Email: return "E-mail";
                case eImpKontrahent.Telefon: return "Telefon";
                case eImpKontrahent.NazwaTelefonu: return "Nazwa Telefonu";
                case eImpKontrahent.Fax: return "Fax";
                case eImpKontrahent.Grupa: return "Grupa";
                case eImpKontrahent.Cecha1: return "Cecha 1";
                case eImpKontrahent.Cecha2: return "Cecha 2";
                case eImpKontrahent.Cecha3: return "Cecha 3";
                case eImpKontrahent.AdrDostKodPocztowy: return "Adres dostawy - Kod pocztowy";
                case eImpKontrahent.AdrDostMiejscowosc: return "Adres dostawy - Miejscowość";
                case eImpKontrahent.AdrDostNazwa: return "Adres dostawy - Nazwa";
                case eImpKontrahent.AdrDostNrDomu: return "Adres dostawy - Nr domu";
                case eImpKontrahent.AdrDostNrLokalu: return "Adres dostawy - Nr lokalu";
                case eImpKontrahent.AdrDostPanstwo: return "Adres dostawy - Państwo";
                case eImpKontrahent.AdrDostUlica: return "Adres dostawy - Ulica";
                case eImpKontrahent.AdrDostWojewodztwo: return "Adres dostawy - Województwo";
                case eImpKontrahent.AdrKorKodPocztowy: return "Adres do korespondencji - Kod pocztowy";
                case eImpKontrahent.AdrKorMiejscowosc: return "Adres do korespondencji - Miejscowość";
                case eImpKontrahent.AdrKorNazwa: return "Adres do korespondencji - Nazwa";
                case eImpKontrahent.AdrKorNrDomu: return "Adres do korespondencji - Nr domu";
                case eImpKontrahent.AdrKorNrLokalu: return "Adres do korespondencji - Nr lokalu";
                case eImpKontrahent.AdrKorPanstwo: return "Adres do korespondencji - Państwo";
                case eImpKontrahent.AdrKorUlica: return "Adres do korespondencji - Ulica";
                case eImpKontrahent.AdrKorWojewodztwo: return "Adres do korespondencji - Województwo";
                case eImpKontrahent.Typ: return "Typ";
                case eImpKontrahent.Imie: return "Imię";
                case eImpKontrahent.Nazwisko: return "Nazwisko";
                case eImpKontrahent.Rodzaj: return "Rodzaj";
                case eImpKontrahent.BankNazwa: return "Rachunek bankowy - Nazwa banku";
                case eImpKontrahent.BankNumer: return "Rachunek bankowy - Numer";
                case eImpKontrahent.RabatPrzySrzed: return "Rabat przy sprzedaży";
                case eImpKontrahent.PoziomCenPrzySprzedazy: return "Poziom cen przy sprzedaży";
                case eImpKontrahent.Uwagi: return "Uwagi";
                case eImpKontrahent.Zdjecie: return "Zdjęcie";
                case eImpKontrahent.Pole1: return "Pole własne 1";
                case eImpKontrahent.Pole2: return "Pole własne 2";
                case eImpKontrahent.Pole3: return "Pole własne 3";
                case eImpKontrahent.Pole4: return "Pole własne 4";
                case eImpKontrahent.Pole5: return "Pole własne 5";
                case eImpKontrahent.Pole6: return "Pole własne 6";
                case eImpKontrahent.Pole7: return "Pole własne 7";
                case eImpKontrahent.Pole8: return "Pole własne 8";
                case eImpKontrahent.ImiePracownika: return "Imię pracownika";
                case eImpKontrahent.NazwiskoPracownika: return "Nazwisko pracownika";
                case eImpKontrahent.TelefonPracownika: return "Telefon pracownika";
                case eImpKontrahent.EmailPracownika: return "Adres e-mail pracownika";
                case eImpKontrahent.StanowiskoPracownika: return "Stanowisko pracownika";

            }
            return "";
        }
        #endregion
        #region Get TW
        /// <summary>
        /// Labels for goods fields. The price labels here are fixed texts; GetUstawineSzablItem
        /// gives price columns a caption built from the price-level name in the database, but the
        /// column name itself stays this label.
        /// </summary>
        static public string Get(eImpTowary item)
        {
            switch (item)
            {
                case eImpTowary.NieWybrano: return "(nie wybrano)";
                case eImpTowary.Symbol: return "Symbol";
                case eImpTowary.Rodzaj: return "Rodzaj";
                case eImpTowary.Nazwa: return "Nazwa";
                case eImpTowary.Opis: return "Opis";
                case eImpTowary.StawkaVatSprzedazy: return "Stawka VAT sprzedaży";
                case eImpTowary.StawkaVatZakupu: return "Stawka VAT zakupu";
                case eImpTowary.Pkwiu: return "PKWiU";
                case eImpTowary.JednMiaryPodst: return "Podstawowa jednostka miary";
                case eImpTowary.JednMiaryDodatkNazwa: return "Dodatkowa jednostka miary";
                case eImpTowary.JednMiaryDodatkPrzelicz: return "Przelicznik dodatkowej jedn. miary";
                case eImpTowary.CenaKartotekowa: return "Cena kartotekowa";
                case eImpTowary.Cena1Netto: return "Cena 1 netto";
                case eImpTowary.Cena1Brutto: return "Cena 1 brutto";
                case eImpTowary.Cena2Netto: return "Cena 2 netto";
                case eImpTowary.Cena2Brutto: return "Cena 2 brutto";
                case eImpTowary.Cena3Netto: return "Cena 3 netto";
                case eImpTowary.Cena3Brutto: return "Cena 3 brutto";
                case eImpTowary.Cena4Netto: return "Cena 4 netto";
                case eImpTowary.Cena4Brutto: return "Cena 4 brutto";
                case eImpTowary.Cena5Netto: return "Cena 5 netto";
                case eImpTowary.Cena5Brutto: return "Cena 5 brutto";
                case eImpTowary.Cena6Netto: return "Cena 6 netto";
                case eImpTowary.Cena6Brutto: return "Cena 6 brutto";
                case eImpTowary.Cena7Netto: return "Cena 7 netto";
                case eImpTowary.Cena7Brutto: return "Cena 7 brutto";
                case eImpTowary.Cena8Netto: return "Cena 8 netto";
                case eImpTowary.Cena8Brutto: return "Cena 8 brutto";
                case eImpTowary.Cena9Netto: return "Cena 9 netto";
                case eImpTowary.Cena9Brutto: return "Cena 9 brutto";
                case eImpTowary.Cena10Netto: return "Cena 10 netto";
                case eImpTowary.Cena10Brutto: return "Cena 10 brutto";
                case eImpTowary.Cena1Narzut: return "Cena 1 narzut";
                case eImpTowary.Cena2Narzut: return "Cena 2 narzut";
                case eImpTowary.Cena3Narzut: return "Cena 3 narzut";
                case eImpTowary.Cena4Narzut: return "Cena 4 narzut";
                case eImpTowary.Cena5Narzut: return "Cena 5 narzut";
                case eImpTowary.Cena6Narzut: return "Cena 6 narzut";
                case eImpTowary.Cena7Narzut: return "Cena 7 narzut";
                case eImpTowary.Cena8Narzut: return "Cena 8 narzut";
                case eImpTowary.Cena9Narzut: return "Cena 9 narzut";
                case eImpTowary.Cena10Narzut: return "Cena 10 narzut";
                case eImpTowary.Cena1Marza: return "Cena 1 marża";
                case eImpTowary.Cena2Marza: return "Cena 2 marża";
                case eImpTowary.Cena3Marza: return "Cena 3 marża";
                case eImpTowary.Cena4Marza: return "Cena 4 marża";
                case eImpTowary.Cena5Marza: return "Cena 5 marża";
                case eImpTowary.Cena6Marza: return "Cena 6 marża";
                case eImpTowary.Cena7Marza: return "Cena 7 marża";
                case eImpTowary.Cena8Marza: return "Cena 8 marża";
                case eImpTowary.Cena9Marza: return "Cena 9 marża";
                case eImpTowary.Cena10Marza: return "Cena 10 marża";

                case eImpTowary.CenaWWalucie: return "Cena w walucie";
                case eImpTowary.Waluta: return "Waluta";
                case eImpTowary.KursWaluty: return "Kurs waluty";
                case eImpTowary.DataKursuWaluty: return "Data kursu waluty";
                case eImpTowary.PrzeniesSumeImportuDoCenyKart: return "Przenieś sumę importu do ceny kartotekowej";
                case eImpTowary.PrzeliczCenyWgCenyKart: return "Przelicz ceny wg ceny kartotekowej";

                case eImpTowary.NazwaTowaru: return "Nazwa towaru dla urządzeń fiskalnych";
                case eImpTowary.KodPLU: return "Kod PLU";
                case eImpTowary.KodKreskowyPodst: return "Podstawowy kod kreskowy";
                case eImpTowary.OtwartaCenaWKasie: return "Otwarta cena w kasie fiskalnej";
                case eImpTowary.JednMiarySprzed: return "J.m. sprzedaży inna niż podst.";
                case eImpTowary.JednMiaryZakup: return "J.m. zakupu inna niż podst.";
                case eImpTowary.Objetosc: return "Objętość towaru w m3";
                case eImpTowary.Masa: return "Masa towaru w kg";
                case eImpTowary.StanMin: return "Stan minimalny";
                case eImpTowary.DostawcaPodst: return "Symbol podstawowego dostawcy";
                case eImpTowary.SymbolDost: return "Symbol towaru u dostawcy";
                case eImpTowary.CzasDostawy: return "Średni czas dostawy";
                case eImpTowary.Grupa: return "Grupa";
                case eImpTowary.Cecha1: return "Cecha 1";
                case eImpTowary.Cecha2: return "Cecha 2";
                case eImpTowary.Cecha3: return "Cecha 3";
                case eImpTowary.AdresWww: return "Adres WWW";
                case eImpTowary.Uwagi: return "Uwagi";
                case eImpTowary.Zdjecie: return "Zdjęcie";
                case eImpTowary.PozDoSklepuIntern: return "Pozycja do sklepu internetowego";
                case eImpTowary.PozDoSerwisuAukc: return "Pozycja do serwisu aukcyjnego";
                case eImpTowary.KodCn: return "Kod towaru wg CN";
                case eImpTowary.KodKrajuPochodzenia: return "Kod kraju pochodzenia";
                case eImpTowary.Producent: return "Producent";
                case eImpTowary.Pole1: return "Pole własne 1";
                case eImpTowary.Pole2: return "Pole własne 2";
                case eImpTowary.Pole3: return "Pole własne 3";
                case eImpTowary.Pole4: return "Pole własne 4";
                case eImpTowary.Pole5: return "Pole własne 5";
                case eImpTowary.Pole6: return "Pole własne 6";
                case eImpTowary.Pole7: return "Pole własne 7";
                case eImpTowary.Pole8: return "Pole własne 8";
                // All forty component symbols share one computed label. The formula halves the
                // offset from Skladnik1, so it numbers components correctly only when symbol and
                // quantity ids alternate: Skladnik3 sits at offset 4, and 4 / 2 + 1 gives 3.
                // SprawdzWierszDane relies on the same layout when it pairs an odd symbol id with
                // the next id.
                case eImpTowary.Skladnik1:
                case eImpTowary.Skladnik2:
                case eImpTowary.Skladnik3:
                case eImpTowary.Skladnik4:
                case eImpTowary.Skladnik5:
                case eImpTowary.Skladnik6:
                case eImpTowary.Skladnik7:
                case eImpTowary.Skladnik8:
                case eImpTowary.Skladnik9:
                case eImpTowary.Skladnik10:
                case eImpTowary.Skladnik11:
                case eImpTowary.Skladnik12:
                case eImpTowary.Skladnik13:
                case eImpTowary.Skladnik14:
                case eImpTowary.Skladnik15:
                case eImpTowary.Skladnik16:
                case eImpTowary.Skladnik17:
                case eImpTowary.Skladnik18:
                case eImpTowary.Skladnik19:
                case eImpTowary.Skladnik20:
                case eImpTowary.Skladnik21:
                case eImpTowary.Skladnik22:
                case eImpTowary.Skladnik23:
                case eImpTowary.Skladnik24:
                case eImpTowary.Skladnik25:
                case eImpTowary.Skladnik26:
                case eImpTowary.Skladnik27:
                case eImpTowary.Skladnik28:
                case eImpTowary.Skladnik29:
                case eImpTowary.Skladnik30:
                case eImpTowary.Skladnik31:
                case eImpTowary.Skladnik32:
                case eImpTowary.Skladnik33:
                case eImpTowary.Skladnik34:
                case eImpTowary.Skladnik35:
                case eImpTowary.Skladnik36:
                case eImpTowary.Skladnik37:
                case eImpTowary.Skladnik38:
                case eImpTowary.Skladnik39:
                case eImpTowary.Skladnik40:
                    return "Symbol składnika " + (((int)item - (int)eImpTowary.Skladnik1) / 2 + 1);
                // Quantity labels use the same halving counted from IloscSkladnika1, so
                // IloscSkladnika2 at offset 2 gets 2 / 2 + 1 = 2.
                case eImpTowary.IloscSkladnika1:
                case eImpTowary.IloscSkladnika2:
                case eImpTowary.IloscSkladnika3:
                case eImpTowary.IloscSkladnika4:
                case eImpTowary.IloscSkladnika5:
                case eImpTowary.IloscSkladnika6:
                case eImpTowary.IloscSkladnika7:
                case eImpTowary.IloscSkladnika8:
                case eImpTowary.IloscSkladnika9:
                case eImpTowary.IloscSkladnika10:
                case eImpTowary.IloscSkladnika11:
                case eImpTowary.IloscSkladnika12:
                case eImpTowary.IloscSkladnika13:
                case eImpTowary.IloscSkladnika14:
                case eImpTowary.IloscSkladnika15:
                case eImpTowary.IloscSkladnika16:
                case eImpTowary.IloscSkladnika17:
                case eImpTowary.IloscSkladnika18:
                case eImpTowary.IloscSkladnika19:
                case eImpTowary.IloscSkladnika20:
                case eImpTowary.IloscSkladnika21:
                case eImpTowary.IloscSkladnika22:
                case eImpTowary.IloscSkladnika23:
                case eImpTowary.IloscSkladnika24:
                case eImpTowary.IloscSkladnika25:
                case eImpTowary.IloscSkladnika26:
                case eImpTowary.IloscSkladnika27:
                case eImpTowary.IloscSkladnika28:
                case eImpTowary.IloscSkladnika29:
                case eImpTowary.IloscSkladnika30:
                case eImpTowary.IloscSkladnika31:
                case eImpTowary.IloscSkladnika32:
                case eImpTowary.IloscSkladnika33:
                case eImpTowary.IloscSkladnika34:
                case eImpTowary.IloscSkladnika35:
                case eImpTowary.IloscSkladnika36:
                case eImpTowary.IloscSkladnika37:
                case eImpTowary.IloscSkladnika38:
                case eImpTowary.IloscSkladnika39:
                case eImpTowary.IloscSkladnika40:
                    return "Ilość składnika " + (((int)item - (int)eImpTowary.IloscSkladnika1) / 2 + 1);
            }
            return "";
        }
        #endregion

        #region Get eTypKartoteki
        /// <summary>
        /// Display names for the card types, with (wszystkie) for the all-types entry and an empty
        /// string for anything else.
        /// </summary>
        static public string Get(eTypKartoteki item)
        {
            switch (item)
            {
                case eTypKartoteki.Wszystkie: return "(wszystkie)";
                case eTypKartoteki.Towary: return "Kartoteka Towary i usługi";
                case eTypKartoteki.Kontrahenci: return "Kartoteka Kontrahenci";
                default: return "";
            }
        }
        #endregion

        #region WczytywaniePlikow
        /// <summary>
        /// DoWork handler that loads every selected file into the grid. Each file is split into
        /// sheets, each sheet into rows from the template's first row on, and each row becomes one
        /// grid row with one value per SzablItem. Errors are caught at row, sheet and file level so
        /// one bad row or file does not stop the rest; every failure goes into a log saved as a
        /// text file at the end.
        /// </summary>
        public static void WczytywaniePlikow(object sender, DoWorkEventArgs e)
        {
            // The worker carries its inputs by position: 0 is the table whose columns match the
            // SzablItem DataCol entries, 1 the item list, 2 the template row, 3 the file paths and
            // 4 the grid. The casts throw if a caller changes this order.
            WorkerPasek w = sender as WorkerPasek;
            DataTable table = w.ListaObiektow[0] as DataTable;
            List<SzablItem> listaSzablItem = (List<SzablItem>)w.ListaObiektow[1];
            DataRow rowSzabl = (DataRow)w.ListaObiektow[2];

            string[] arrayFiles = (string[])w.ListaObiektow[3];
            GridPodstawowy grid = (GridPodstawowy)w.ListaObiektow[4];//GridControl

            // The template type is read from an int column; firstRow is 1-based, because rows are
            // later read as Rows[j - 1] in ValueFromTablePlik.
            eTypKartoteki typImp = (eTypKartoteki)rowSzabl[ColumnNames.si.SiTypImp.ToString()];
            int firstRow = (int)rowSzabl[ColumnNames.si.SiFirstRow.ToString()];

            // Adds a built row to the grid's bound table; it is only run through grid.Invoke
            // below, so the bound DataTable is changed on the grid's own thread rather than on the
            // worker.
            Action<DataRow> value_add = (value) =>
            {
                (grid.DataSource as DataTable).Rows.Add(value);
            };
            // File-format settings (ogranicznik, separator, encoding) and the log flag come from
            // the settings row with id 1 and apply to every text file in this run.
            string sqlParam = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
            DataRow rowParam = MsSqlU.ExeComToDataRow(sqlParam);
            char plikOgranicznik = ImportEnums.GetChar((ImportEnums.ePlikOgranicznik)rowParam[ColumnNames.us.UsPlikOgranicznik.ToString()]);
            // A stored ogranicznik value of 0 switches the ogranicznik off for text files; any
            // positive value turns it on, while GetChar still supplies the character either way.
            bool plikOgranicznikIs = (int)rowParam[ColumnNames.us.UsPlikOgranicznik.ToString()] > 0;
            char plikSeparator = ImportEnums.GetChar((ImportEnums.ePlikSeparator)rowParam[ColumnNames.us.UsPlikSeparator.ToString()]);
            // Encoding.GetEncoding throws for a name it does not know, and since this runs before
            // the file loop and outside any try, that would end the whole run before anything is
            // logged.
            Encoding plikKodowanie = Encoding.GetEncoding(ImportEnums.Get((ImportEnums.ePlikKodowanie)rowParam[ColumnNames.us.UsPlikKodowanie.ToString()]));

            StringBuilder sbLogi = LogiU.Naglowek("Log wczytywania danych z plików");
            sbLogi.AppendLine("Nazwa szablonu: " + rowSzabl[ColumnNames.si.SiNazwa.ToString()]);
            sbLogi.AppendLine("Typ importu: " + Get(typImp));
            // Run totals for the summary: s_files_input counts files with any error, s_rows and
            // s_rows_input count rows read and rows that failed, and s_tables and s_files_w add up
            // sheets and failed sheets across files.
            int s_tables = 0;
            int s_files = 0;
            int max_files = arrayFiles.Length;
            int stepPasek1 = 3;

            int s_files_w = 0;
            int s_rows = 0;
            int s_files_input = 0;
            int s_rows_input = 0;
            foreach (string nazwaPliku in arrayFiles)
            {
                // s_files moves two steps per file, once here and once when the file ends, so
                // s_files / 2 + 1 is the 1-based file number and s_files * 50 / max_files ends at
                // 100. With three files, the first start gives 1, file 1 and 16 percent; its end
                // gives 2 and 33 percent; the second start gives 3, file 2.
                string msgStart = "Plik " + (++s_files / 2 + 1) + " z " + max_files + ": " + nazwaPliku;

                // Declared outside try so the finally block can close them whether reading
                // succeeds or throws; both stay null for text files.
                FileStream stream = null;
                IExcelDataReader excelReader = null;

                try
                {
                    sbLogi.AppendLine(LogiU.cPoczMain + msgStart);
                    w.ReportProgress(s_files * 50 / max_files, new Wus(stepPasek1, msgStart));

                    // A missing path becomes a file-level error: it is logged, counted in
                    // s_files_input, and the loop goes on to the next path.
                    if (!File.Exists(nazwaPliku))
                        throw new Exception("Plik nie istnieje");

                    DataSet result = new DataSet();
                    // .xlsx and .xls names, in any case, go to ExcelDataReader; every other name is
                    // read as a delimited text file.
                    if (nazwaPliku.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        stream = File.Open(nazwaPliku, FileMode.Open, FileAccess.Read);
                        excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                        // AsDataSet returns one DataTable per worksheet, which is why the sheet
                        // choice below can find several tables.
                        result = excelReader.AsDataSet();
                    }
                    else if (nazwaPliku.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                    {
                        stream = File.Open(nazwaPliku, FileMode.Open, FileAccess.Read);
                        excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                        result = excelReader.AsDataSet();
                    }
                    else
                    {
                        // Text files produce exactly one table, so they never reach the sheet
                        // dialog.
                        result.Tables.Add(FileHelperU.TextFileToDataTable(nazwaPliku, plikKodowanie, plikOgranicznik, plikSeparator, plikOgranicznikIs));
                    }

                    List<DataTable> listaZakladek = new List<DataTable>();
                    bool dalej = true;

                    // A single table is used as is. Any other count, zero included, opens
                    // FrmWyborZakladek so the user picks which sheets to load.
                    if (result.Tables.Count == 1)
                    {
                        listaZakladek.Add(result.Tables[0]);
                    }
                    else
                    {
                        // The dialog has to be created and shown on the UI thread, so it is
                        // wrapped in a delegate. It writes the captured locals listaZakladek and
                        // dalej, and a cancel also logs that the user stopped reading this file.
                        Action action = delegate
                        {
                            using (FrmWyborZakladek frmWyborZakladek = new FrmWyborZakladek(nazwaPliku, result.Tables))
                                if (frmWyborZakladek.ShowDialog() == DialogResult.OK)
                                    listaZakladek = frmWyborZakladek.CheckedTables;
                                else
                                {
                                    dalej = false;
                                    sbLogi.AppendLine(LogiU.cLista + "Użytkownik anulował wczytywanie pliku");
                                }
                        };

                        // Control.Invoke waits for the delegate to finish, so the worker sees the
                        // user's choice in listaZakladek and dalej on the next line.
                        grid.Invoke(action);
                    }

                    // When the user cancels, no sheets are read and nothing is counted as an
                    // error, so the file appears among those read without errors in the summary;
                    // it still advances the progress step below.
                    if (dalej)
                    {
                        // curTable, like s_files, moves twice per sheet: curTable / 2 + 1 is the
                        // sheet number and the percentage reaches 100 after the last sheet; rows
                        // use the same scheme with cur_rows. The first argument of each Wus is 3
                        // at file level, 2 at sheet level and 1 at row level.
                        int curTable = 0;
                        int s_files_input_j = 0;
                        int max_tables = listaZakladek.Count;
                        int stepPasek2 = 2;
                        foreach (DataTable tableFromFiles in listaZakladek)
                        {
                            string msgStart2 = "Zakładka " + (++curTable / 2 + 1) + " z " + max_tables + ": " + tableFromFiles.TableName;
                            try
                            {
                                sbLogi.AppendLine(LogiU.cPocz + msgStart2);
                                w.ReportProgress(curTable * 50 / max_tables, new Wus(stepPasek2, msgStart2));


                                int rowsCount = tableFromFiles.Rows.Count;
                                int cur_rows = 0;
                                int s_rows_input_j = 0;
                                // Rows firstRow through rowsCount are read, both inclusive and
                                // 1-based: a sheet of 10 rows with firstRow 2 gives max_rows = 10
                                // + 1 - 2 = 9, with j running from 2 to 10.
                                int max_rows = rowsCount + 1 - firstRow;
                                #region sprawdz
                                // These checks throw sheet-level errors, so a sheet that is too
                                // short or too narrow is logged and skipped as a whole, and none
                                // of its rows are added to s_rows.
                                if (rowsCount < firstRow)
                                    throw new Exception("Ilość wierszy w pliku jest mniejsza od numeru pierwszego wiersza w szablonie");

                                // maxCol is the largest 1-based column any template item reads,
                                // and at least 1; a Col1 or Col2 of 0 reads no column and does not
                                // raise it. If an item reads column 7 and the sheet has 6 columns,
                                // the whole sheet is rejected instead of failing row by row.
                                int maxCol = 1;
                                foreach (SzablItem szb in listaSzablItem)
                                {
                                    if (maxCol < szb.Col1)
                                        maxCol = szb.Col1;
                                    if (maxCol < szb.Col2)
                                        maxCol = szb.Col2;
                                }

                                if (tableFromFiles.Columns.Count < maxCol)
                                    throw new Exception("Ilość kolumn w pliku jest mniejsza od numeru ostatniej kolumny w szablonie");
                                #endregion
                                for (int j = firstRow; j <= rowsCount; j++)
                                {
                                    string msgStart3 = "Wiersz " + (++cur_rows / 2 + 1) + " z " + max_rows + ": Nr wiersza w pliku - " + j;
                                    try
                                    {
                                        w.ReportProgress(cur_rows * 50 / max_rows, new Wus(1, msgStart3));

                                        // The row is created by table but added to the grid's
                                        // DataSource; DataRowCollection.Add accepts only rows made
                                        // by the same table, so those two must be the same
                                        // DataTable.
                                        DataRow newRow = table.NewRow();
                                        // cur_rows is odd at this point (1, 3, 5 and so on), so
                                        // the one-millisecond pause happens when it equals 7, 21,
                                        // 35 and so on, about once every seven rows.
                                        if (cur_rows % 7 == 0) Thread.Sleep(1);
                                        foreach (SzablItem szb in listaSzablItem)
                                        {
                                            // Each template item fills its own DataCol.
                                            // (eTypPola)typImp reuses the eTypKartoteki number as
                                            // an eTypPola, so the conversion type depends on how
                                            // those two enums number their members. A conversion
                                            // that throws fails only this row.
                                            newRow[szb.DataCol] = ValueFromTablePlik(szb, tableFromFiles, (eTypPola)typImp, j);
                                        }

                                        // The add runs on the grid's thread while the worker waits
                                        // for it, so an exception there is also caught below as a
                                        // row error.
                                        grid.Invoke(value_add, new object[] { newRow });

                                        w.ReportProgress(++cur_rows * 50 / max_rows, new Wus(1, msgStart3 + Environment.NewLine + "Wczytano wiersz"));
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed row is logged with its position and still
                                        // advances cur_rows, keeping the percentage in step;
                                        // nothing is added to the grid for it.
                                        sbLogi.AppendLine(LogiU.cPocz + msgStart3);
                                        sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                                        w.ReportProgress(++cur_rows * 50 / max_rows, new Wus(1, msgStart3 + Environment.NewLine + "Błąd"));
                                        s_rows_input_j += 1;
                                    }
                                }

                                // Row totals include failed rows: s_rows grows by all max_rows and
                                // s_rows_input by the failures, so the summary shows both out of
                                // the same total.
                                s_rows_input += s_rows_input_j;
                                s_rows += max_rows;
                                // A sheet with at least one failed row counts once as a failed
                                // sheet, the same as a sheet that throws in the catch below.
                                if (s_rows_input_j > 0) s_files_input_j++;
                                w.ReportProgress(++curTable * 50 / max_tables, new Wus(stepPasek2, msgStart2));
                            }
                            catch (Exception ex)
                            {
                                sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                                w.ReportProgress(++curTable * 50 / max_tables, new Wus(stepPasek2, msgStart2 + Environment.NewLine + "Błąd"));
                                // A sheet that throws counts like a sheet with row errors: the
                                // file adds one to the failed-file count, after the loop.
                                s_files_input_j += 1;
                            }
                        }
                        // s_files_input gains at most one per file here, however many sheets
                        // failed; the outer catch adds one for a file that fails outside the sheet
                        // loop.
                        s_files_w += s_files_input_j;
                        s_tables += max_tables;
                        if (s_files_input_j > 0) s_files_input += 1;

                    }
                    // Second half-step for this file; on success it brings s_files back to an even
                    // number.
                    w.ReportProgress(++s_files * 50 / max_files, new Wus(stepPasek1, msgStart));
                }
                catch (Exception ex)
                {
                    // Covers a missing file, an unreadable workbook or text file, and errors
                    // around the sheet dialog; the file adds one to the failed-file count and
                    // progress moves on just as on success.
                    sbLogi.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));
                    w.ReportProgress(++s_files * 50 / max_files, new Wus(stepPasek1, msgStart + Environment.NewLine + "Błąd"));
                    s_files_input += 1;
                }
                finally
                {
                    // Closing both here frees the file handle even when reading throws.
                    if (stream != null) stream.Close();
                    if (excelReader != null) excelReader.Close();
                }
            }
            sbLogi.AppendLine(); sbLogi.AppendLine();
            // The two summary lines are independent: with 4 files of which 1 failed, both are
            // written, 3 of 4 without errors and 1 of 4 with errors, each followed by row counts
            // out of s_rows.
            if (max_files - s_files_input > 0)
                sbLogi.AppendLine("Wczytano bez błędów plików: " + (max_files - s_files_input) + " z " + max_files + " (wierszy " + (s_rows - s_rows_input) + " z " + s_rows + ")");
            if (s_files_input > 0)
                sbLogi.AppendLine("Wystąpiły błędy podczas wczytywania plików: " + s_files_input + " z " + max_files + " (wierszy " + s_rows_input + " z " + s_rows + ")");

            // The log goes to WczytywaniePlikow.txt; the settings flag UsLogiNieOtwPliku is passed
            // on, and what it does is decided inside LogiU.UtworzPlik.
            LogiU.UtworzPlik("WczytywaniePlikow.txt", sbLogi, (bool)rowParam[ColumnNames.us.UsLogiNieOtwPliku.ToString()]);
        }
        #endregion
        /// <summary>
        /// Builds one cell value for a template item from row iWiersz of a sheet. Col1 and Col2 are
        /// 1-based column numbers where 0 means unused, and iWiersz is 1-based too. The type from
        /// GetType decides how the up to two cell texts and the three constant texts are combined.
        /// </summary>
        public static object ValueFromTablePlik(SzablItem iSzItem, DataTable tablePlik, eTypPola typPola, int iWiersz)
        {
            string dane1 = string.Empty, dane2 = string.Empty;

            // Cell values are converted with ToString and trimmed, so a numeric or date cell from
            // a workbook enters as text and outer spaces are dropped; an unused column leaves an
            // empty string.
            if (iSzItem.Col1 > 0)
                dane1 = tablePlik.Rows[iWiersz - 1][iSzItem.Col1 - 1].ToString().Trim();
            if (iSzItem.Col2 > 0)
                dane2 = tablePlik.Rows[iWiersz - 1][iSzItem.Col2 - 1].ToString().Trim();

            Type myType = GetType(iSzItem.Id, typPola);
            object value = string.Empty;
            if (myType == typeof(string))
            {
                // Text fields concatenate in a fixed order: with Text1 "PL", cell 1 "123", Text2
                // "-", cell 2 "A" and no Text3, the result is "PL123-A". Constant texts can hold
                // spaces because GetUstawineSzablItem turns <spacja> into a space.
                value = iSzItem.Text1 + dane1 + iSzItem.Text2 + dane2 + iSzItem.Text3;
            }
            else if (myType == typeof(decimal))
            {
                // Decimal fields add all five parts after conversion, so a constant in a text slot
                // works as an offset: if Text1 converts to 5 and cell 1 to 20, with the other
                // parts converting to 0, the value is 25.
                value = kU.ObjectToDecimal(iSzItem.Text1) + kU.ObjectToDecimal(dane1) + kU.ObjectToDecimal(iSzItem.Text2) + kU.ObjectToDecimal(dane2) + kU.ObjectToDecimal(iSzItem.Text3);
            }
            else if (myType == typeof(bool))
            {
                // Boolean and date fields use only the first cell; Col2 and the three texts are
                // ignored for them.
                value = kU.StrToBool(dane1);
            }
            else if (myType == typeof(int))
            {
                // Integer fields add the five parts the same way as decimals, using kU.ObjectToInt
                // for each.
                value = kU.ObjectToInt(iSzItem.Text1) + kU.ObjectToInt(dane1) + kU.ObjectToInt(iSzItem.Text2) + kU.ObjectToInt(dane2) + kU.ObjectToInt(iSzItem.Text3);
            }
            else if (myType == typeof(DateTime))
            {
                value = kU.StrToDateTime(dane1);
            }
            // A type not matched above leaves the empty string from the initialisation.
            return value;
        }

        #region SprawdzGridKartoteka
        /// <summary>
        /// Sprawdza czy dane w gridzie-kartotece są poprawne
        /// </summary>
        /// <param name="grid">kartoteka do sprawdzenia</param>
        /// <param name="typImp">typ kartoteki</param>
        public static bool SprawdzGrid(DevExpress.XtraGrid.GridControl grid, eTypKartoteki typImp)
        {
            // The grid must be bound to a DataTable; its columns are checked through the seed
            // scheme set up in GetUstawineSzablItem.
            DataTable tableGrid = grid.DataSource as DataTable;
            bool poprawne = true;

            // Every row is checked without stopping at the first failure, so all bad cells get
            // marked. poprawne stays true only if every row passes.
            foreach (DataRow dr in tableGrid.Rows)
            {
                if (!SprawdzWiersz(dr, typImp)) poprawne = false;
            }

            return poprawne;
        }

        /// <summary>
        /// Wszystkie and any other type pass without checks.
        /// </summary>
        public static bool SprawdzWiersz(DataRow row, eTypKartoteki typImp)
        {
            switch (typImp)
            {
                case eTypKartoteki.Kontrahenci:
                    return SprawdzWierszKontrahenta(row);
                case eTypKartoteki.Towary:
                    return SprawdzWierszTowaru(row);
                default:
                    return true;
            }
        }
        /// <summary>
        /// Returns an empty string when the value, trimmed and lower-cased, equals any allowed
        /// value lower-cased, otherwise a message listing all allowed values; " firma" passes
        /// against "Firma". The value must be a string, since it is cast directly, and the allowed
        /// values themselves are not trimmed.
        /// </summary>
        private static string TestWartosci(object objValue, List<string> wartosci)
        {
            string value = (string)objValue;
            bool czyBlad = true;
            string wartStr = string.Empty;
            foreach (string wart in wartosci)
            {
                if (wartStr.Length > 0)
                    wartStr += ", ";
                wartStr += wart;
                if (value.Trim().ToLower().Equals(wart.ToLower()))
                    czyBlad = false;
            }
            if (czyBlad)
            {
                return "Dopuszczalne wartości: " + wartStr;
            }
            return string.Empty;
        }
        /// <summary>
        /// Checks string length against an inclusive range; a value shorter than min overwrites any
        /// too-long message, and with min 1 an empty string fails. The value must be a string.
        /// </summary>
        private static string TestDlugoscStr(object objValue, int min, int max)
        {
            string value = (string)objValue;
            string msgErr = string.Empty;
            if (value.Length > max)
            {
                msgErr = "Wartość nie może być dłuższa niż " + max + " symboli";
            }
            if (value.Length < min)
            {
                msgErr = "Wartość nie może być krótsza niż " + min + " symboli";
            }
            return msgErr;
        }
        /// <summary>
        /// Inclusive integer range; the value must be a boxed int, which matches the Int32 columns
        /// GetType creates for such fields.
        /// </summary>
        private static string TestZakresInt(object objValue, int min, int max)
        {
            int value = (int)objValue;
            if (value > max)
            {
                return "Wartość nie może być większa niż " + max;
            }
            if (value < min)
            {
                return "Wartość nie może być mniejsza niż " + min;
            }
            return string.Empty;
        }
        /// <summary>
        /// Inclusive decimal range, with the limits shown to two decimals in the message; the value
        /// must be a boxed decimal.
        /// </summary>
        private static string TestZakresDecimal(object objValue, decimal min, decimal max)
        {
            decimal value = (decimal)objValue;
            if (value > max)
            {
                return "Wartość nie może być większa niż " + max.ToString("F2");
            }
            if (value < min)
            {
                return "Wartość nie może być mniejsza niż " + min.ToString("F2");
            }
            return string.Empty;
        }
        /// <summary>
        /// Lower bound only, used for prices and the conversion factor, which may not be negative.
        /// </summary>
        private static string TestDecimalMin(object objValue, decimal min)
        {
            decimal value = (decimal)objValue;
            if (value < min)
            {
                return "Wartość nie może być mniejsza niż " + min.ToString("F2");
            }
            return string.Empty;
        }
        /// <summary>
        /// Upper bound only, with the same message as the upper side of TestZakresDecimal.
        /// </summary>
        private static string TestDecimalMax(object objValue, decimal max)
        {
            decimal value = (decimal)objValue;
            if (value > max)
            {
                return "Wartość nie może być większa niż " + max.ToString("F2");
            }
            return string.Empty;
        }

        /// <summary>
        /// Sprawdza wartość kolumny
        /// </summary>
        /// <param name="pole">byIdKolumny w kartotece</param>
        /// <param name="value">Wartość</param>
        public static string SprawdzWartoscKontrahenta(eImpKontrahent pole, object value)
        {
            // Returns an error text for a contractor field value, or an empty string when the
            // value passes or the field has no rule; fields missing from the switch, such as the
            // employee fields and NieWybrano, are never checked.
            string msgError = string.Empty;
            switch (pole)
            {
                // Symbol is the one contractor field that may not be empty: its length must be 1
                // to 20.
                case eImpKontrahent.Symbol: msgError = TestDlugoscStr(value, 1, 20);
                    break;
                case eImpKontrahent.Typ:
                    // Typ and Rodzaj accept the full word or its letter code, in any letter case
                    // and with surrounding spaces.
                    msgError = TestWartosci(value, new List<string>() { "Firma", "F", "Osoba", "O" });
                    break;
                case eImpKontrahent.Rodzaj:
                    msgError = TestWartosci(value, new List<string>() { "dostawca/odbiorca", "D/O", "dostawca", "D", "odbiorca", "O" });
                    break;
                case eImpKontrahent.Nazwa:
                case eImpKontrahent.Nazwisko:
                    msgError = TestDlugoscStr(value, 0, 51);
                    break;
                case eImpKontrahent.Imie:
                    msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpKontrahent.NazwaPelna: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                case eImpKontrahent.Nip: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpKontrahent.Pesel: msgError = TestDlugoscStr(value, 0, 11);
                    break;
                case eImpKontrahent.Regon: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpKontrahent.Ulica: 
                case eImpKontrahent.AdrKorUlica: 
                case eImpKontrahent.AdrDostUlica: msgError = TestDlugoscStr(value, 0, 60);
                    break;
                case eImpKontrahent.NrDomu:
                case eImpKontrahent.NrLokalu:
                case eImpKontrahent.AdrKorNrDomu: 
                case eImpKontrahent.AdrKorNrLokalu: 
                case eImpKontrahent.AdrDostNrDomu: 
                case eImpKontrahent.AdrDostNrLokalu: msgError = TestDlugoscStr(value, 0, 10);
                    break;
                case eImpKontrahent.KodPocztowy: 
                case eImpKontrahent.AdrKorKodPocztowy: 
                case eImpKontrahent.AdrDostKodPocztowy: msgError = TestDlugoscStr(value, 0, 8);
                    break;
                case eImpKontrahent.Miejscowosc: 
                case eImpKontrahent.AdrKorMiejscowosc: 
                case eImpKontrahent.AdrDostMiejscowosc: msgError = TestDlugoscStr(value, 0, 40);
                    break;
                case eImpKontrahent.Wojewodztwo: 
                case eImpKontrahent.Region: 
                case eImpKontrahent.Panstwo: 
                case eImpKontrahent.AdrKorWojewodztwo: 
                case eImpKontrahent.AdrKorPanstwo: 
                case eImpKontrahent.AdrDostWojewodztwo:
                case eImpKontrahent.AdrDostPanstwo: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.StronaWww: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                // GaduGadu is an Int32 column, so the range 0 to int.MaxValue only rejects
                // negative numbers.
                case eImpKontrahent.GaduGadu: msgError = TestZakresInt(value, 0, int.MaxValue);
                    break;
                case eImpKontrahent.Skype:
                case eImpKontrahent.Email: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                case eImpKontrahent.Telefon:
                case eImpKontrahent.Fax: msgError = TestDlugoscStr(value, 0, 35);
                    break;
                case eImpKontrahent.NazwaTelefonu: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.Grupa:
                case eImpKontrahent.Cecha1:
                case eImpKontrahent.Cecha2: 
                case eImpKontrahent.Cecha3: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.BankNumer: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.BankNazwa: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                case eImpKontrahent.RabatPrzySrzed: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.PoziomCenPrzySprzedazy: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpKontrahent.Uwagi: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                case eImpKontrahent.Zdjecie: msgError = TestDlugoscStr(value, 0, 255);
                    break;
                case eImpKontrahent.Pole1:
                case eImpKontrahent.Pole2:
                case eImpKontrahent.Pole3: 
                case eImpKontrahent.Pole4: 
                case eImpKontrahent.Pole5: 
                case eImpKontrahent.Pole6: 
                case eImpKontrahent.Pole7: 
                case eImpKontrahent.Pole8: msgError = TestDlugoscStr(value, 0, 50);
                    break;
            }
            return msgError;
        }

        /// <summary>
        /// Sprawdza wszystkie kolumny wiersza tabeli-kartoteki
        /// </summary>
        /// <param name="row">wiersz kartoteki</param>
        /// <returns>Jeżeli false to kartoteka nie przejdzie testu edycji</returns>
        public static bool SprawdzWierszKontrahenta(DataRow row)
        {
            bool poprawne = true;
            string msgErr = string.Empty;
            // Earlier marks are cleared first so that a corrected cell loses its error when the
            // row is checked again.
            row.ClearErrors();
            foreach (DataColumn dc in row.Table.Columns)
            {
                // Each column's field id is read from AutoIncrementSeed, where
                // GetUstawineSzablItem stored it; every column is checked even after a failure, so
                // all bad cells get marked.
                msgErr = SprawdzWartoscKontrahenta((eImpKontrahent)dc.AutoIncrementSeed, row[dc]);
                if (msgErr.Length > 0)
                {
                    row.SetColumnError(dc, msgErr);
                    poprawne = false;
                }
            }
            return poprawne;
        }
        /// <summary>
        /// Sprawdza wartość kolumny
        /// </summary>
        /// <param name="pole">byIdKolumny w kartotece</param>
        /// <param name="value">Wartość</param>
        public static string SprawdzWartoscTowaru(eImpTowary pole, object value)
        {
            string msgError = string.Empty;
            switch (pole)
            {
                // As for contractors, Symbol is the only goods field that must be non-empty, with
                // 1 to 20 characters.
                case eImpTowary.Symbol: msgError = TestDlugoscStr(value, 1, 20);
                    break;
                case eImpTowary.Rodzaj:
                    msgError = TestWartosci(value, new List<string>() { "Towar", "T", "Usługa", "U", "Opakowanie", "O", "Komplet", "K" });
                    break;
                case eImpTowary.Nazwa: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpTowary.Opis: msgError = TestDlugoscStr(value, 0, 255);
                    break;

                // VAT fields must match a symbol or a rate from the VAT table, compared
                // case-insensitively. The table is queried again on every call, so checking a grid
                // runs one query per VAT cell.
                case eImpTowary.StawkaVatSprzedazy:
                case eImpTowary.StawkaVatZakupu:
                    string sql = "SELECT " + gtU.vat.Stawka + ", " + gtU.vat.Symbol + " FROM " + gtU.na.StawkaVat;
                    DataTable tableVat = MsSqlU.ExeComToDataTable(sql);
                    List<string> wartosci = new List<string>();
                    foreach (DataRow row in tableVat.Rows)
                    {
                        wartosci.Add((string)row[gtU.vat.Symbol.ToString()]);
                        wartosci.Add((string)row[gtU.vat.Stawka.ToString()]);
                    }
                    msgError = TestWartosci(value, wartosci);
                    break;
                case eImpTowary.Pkwiu: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpTowary.JednMiaryPodst:
                case eImpTowary.JednMiarySprzed:
                case eImpTowary.JednMiaryZakup:
                case eImpTowary.JednMiaryDodatkNazwa: msgError = TestDlugoscStr(value, 0, 10);
                    break;
                // The conversion factor and every netto, brutto and narzut price may be zero or
                // more, with no upper limit.
                case eImpTowary.JednMiaryDodatkPrzelicz: msgError = TestDecimalMin(value, 0);
                    break;

                case eImpTowary.CenaKartotekowa: msgError = TestDecimalMin(value, 0);
                    break;
                case eImpTowary.Cena1Netto:
                case eImpTowary.Cena1Brutto:
                case eImpTowary.Cena1Narzut: 
                case eImpTowary.Cena2Netto:
                case eImpTowary.Cena2Brutto:
                case eImpTowary.Cena2Narzut: 
                case eImpTowary.Cena3Netto:
                case eImpTowary.Cena3Brutto:
                case eImpTowary.Cena3Narzut: 
                case eImpTowary.Cena4Netto:
                case eImpTowary.Cena4Brutto:
                case eImpTowary.Cena4Narzut: 
                case eImpTowary.Cena5Netto:
                case eImpTowary.Cena5Brutto:
                case eImpTowary.Cena5Narzut: 
                case eImpTowary.Cena6Netto:
                case eImpTowary.Cena6Brutto: 
                case eImpTowary.Cena6Narzut: 
                case eImpTowary.Cena7Netto:
                case eImpTowary.Cena7Brutto: 
                case eImpTowary.Cena7Narzut: 
                case eImpTowary.Cena8Netto:
                case eImpTowary.Cena8Brutto: 
                case eImpTowary.Cena8Narzut: 
                case eImpTowary.Cena9Netto:
                case eImpTowary.Cena9Brutto: 
                case eImpTowary.Cena9Narzut: 
                case eImpTowary.Cena10Netto:
                case eImpTowary.Cena10Brutto: 
                case eImpTowary.Cena10Narzut: msgError = TestDecimalMin(value, 0);
                    break;
                case eImpTowary.Cena1Marza: 
                case eImpTowary.Cena2Marza: 
                case eImpTowary.Cena3Marza: 
                case eImpTowary.Cena4Marza: 
                case eImpTowary.Cena5Marza: 
                case eImpTowary.Cena6Marza: 
                case eImpTowary.Cena7Marza: 
                case eImpTowary.Cena8Marza: 
                case eImpTowary.Cena9Marza: 
                case eImpTowary.Cena10Marza: 
                    // Margin values are limited to 0 through 99.99 inclusive.
                    msgError = TestZakresDecimal(value, 0, 99.99M);
                    break;
                case eImpTowary.NazwaTowaru: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpTowary.KodPLU: msgError = TestZakresInt(value, 0, 999999);
                    break;
                case eImpTowary.KodKreskowyPodst: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpTowary.DostawcaPodst: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpTowary.SymbolDost: msgError = TestDlugoscStr(value, 0, 20);
                    break;
                case eImpTowary.Grupa:
                case eImpTowary.Cecha1:
                case eImpTowary.Cecha2:
                case eImpTowary.Cecha3: msgError = TestDlugoscStr(value, 0, 50);
                    break;
                case eImpTowary.Uwagi:
                case eImpTowary.AdresWww:
                case eImpTowary.Zdjecie: msgError = TestDlugoscStr(value, 0, 255);
                    break;

                case eImpTowary.KodCn: msgError = TestDlugoscStr(value, 0, 8);
                    break;
                case eImpTowary.KodKrajuPochodzenia:
                    // Country of origin is valid only if gtU.tab.GetIdKrajPochodzenia finds an id
                    // for the text; an id of 0 is treated as not found and the message quotes the
                    // value.
                    int id = gtU.tab.GetIdKrajPochodzenia(value.ToString());
                    if (id == 0) msgError = "Brak kraju '" + value + "'";
                    break;
                case eImpTowary.Producent:
                    msgError = TestDlugoscStr(value, 0, 20);
                    break;

                case eImpTowary.Pole1:
                case eImpTowary.Pole2:
                case eImpTowary.Pole3:
                case eImpTowary.Pole4:
                case eImpTowary.Pole5:
                case eImpTowary.Pole6:
                case eImpTowary.Pole7:
                case eImpTowary.Pole8:
                    msgError = TestDlugoscStr(value, 0, 50);
                    break;

            }
            return msgError;
        }



        /// <summary>
        /// Sprawdza wszystkie kolumny wiersza tabeli-kartoteki
        /// </summary>
        /// <param name="row">wiersz kartoteki</param>
        /// <returns>Jeżeli false to kartoteka nie przejdzie testu edycji</returns>
        public static bool SprawdzWierszTowaru(DataRow row)
        {
            bool poprawne = true;
            string msgErr = string.Empty;
            row.ClearErrors();
            foreach (DataColumn dc in row.Table.Columns)
            {
                // Same seed scheme as for contractors; a failing column does not stop the
                // remaining columns from being checked.
                msgErr = SprawdzWartoscTowaru((eImpTowary)dc.AutoIncrementSeed, row[dc]);
                if (msgErr.Length > 0)
                {
                    row.SetColumnError(dc, msgErr);
                    poprawne = false;
                }
            }
            return poprawne;
        }
        #endregion

        #region Typy danych
        /// <summary>
        /// Column type for a field id by card type; Wszystkie and unknown types fall back to
        /// string.
        /// </summary>
        public static Type GetType(int item, eTypKartoteki typImp)
        {
            switch (typImp)
            {
                case eTypKartoteki.Kontrahenci:
                    return GetType((eImpKontrahent)item);
                case eTypKartoteki.Towary:
                    return GetType((eImpTowary)item);
                default:
                    return typeof(string);
            }
        }
        /// <summary>
        /// Used by ValueFromTablePlik and for new DataColumns; it pairs field kinds with enums the
        /// same way as Get(int, eTypPola), so a column's type and its label come from the same
        /// enum.
        /// </summary>
        public static Type GetType(int item, eTypPola typImp)
        {
            switch (typImp)
            {
                case eTypPola.KartKh:
                case eTypPola.DokKh:
                    return GetType((eImpKontrahent)item);
                case eTypPola.KartTw:
                case eTypPola.DokTw:
                    return GetType((eImpTowary)item);
                case eTypPola.DokDok:
                    return GetType((eImpDokument)item);
                case eTypPola.DokPoz:
                    return GetType((eImpPozycja)item);
                default:
                    return typeof(string);
            }
        }
        /// <summary>
        /// Quantity and both prices of a document line are decimal; the other line fields are text.
        /// </summary>
        static private Type GetType(eImpPozycja item)
        {
            switch (item)
            {
                case eImpPozycja.Ilosc: 
                case eImpPozycja.CenaBrutto: 
                case eImpPozycja.CenaNetto: return typeof(decimal);
            }
            return typeof(string);
        }
        /// <summary>
        /// Every document field is text.
        /// </summary>
        static private Type GetType(eImpDokument item)
        {
            return typeof(string);
        }
        /// <summary>
        /// Dla poszczególnych pól danych kh zwraca typ danych
        /// </summary>
        /// <param name="item">pole danych</param>
        /// <returns>typ danych</returns>
        static public Type GetType(eImpKontrahent item)
        {
            // GaduGadu is the only contractor field that is not text.
            switch (item)
            {
                case eImpKontrahent.GaduGadu:
                    return typeof(Int32);
                default:
                    return typeof(string);
            }
        }
        /// <summary>
        /// Dla poszczególnych pól danych tw zwraca typ danych
        /// </summary>
        /// <param name="item">pole danych</param>
        /// <returns>typ danych</returns>
        static public Type GetType(eImpTowary item)
        {
            // KodPLU is Int32; prices, margins, currency values, volume, mass, minimum stock and
            // OtwartaCenaWKasie are decimal; the exchange-rate date is DateTime; four flags are
            // bool; everything else, component fields included, is text. ValueFromTablePlik and
            // the Test helpers rely on these exact types.
            switch (item)
            {
                case eImpTowary.KodPLU:
                    return typeof(Int32);
                case eImpTowary.OtwartaCenaWKasie:
                case eImpTowary.JednMiaryDodatkPrzelicz:
                case eImpTowary.Objetosc:
                case eImpTowary.Masa:
                case eImpTowary.StanMin:
                case eImpTowary.CenaKartotekowa:
                case eImpTowary.Cena1Netto:
                case eImpTowary.Cena1Brutto: 
                case eImpTowary.Cena1Narzut:
                case eImpTowary.Cena1Marza: 
                case eImpTowary.Cena2Netto:
                case eImpTowary.Cena2Brutto:
                case eImpTowary.Cena2Narzut: 
                case eImpTowary.Cena2Marza: 
                case eImpTowary.Cena3Netto:
                case eImpTowary.Cena3Brutto:
                case eImpTowary.Cena3Narzut: 
                case eImpTowary.Cena3Marza: 
                case eImpTowary.Cena4Netto:
                case eImpTowary.Cena4Brutto:
                case eImpTowary.Cena4Narzut: 
                case eImpTowary.Cena4Marza: 
                case eImpTowary.Cena5Netto:
                case eImpTowary.Cena5Brutto: 
                case eImpTowary.Cena5Narzut: 
                case eImpTowary.Cena5Marza: 
                case eImpTowary.Cena6Netto: 
                case eImpTowary.Cena6Brutto: 
                case eImpTowary.Cena6Narzut: 
                case eImpTowary.Cena6Marza: 
                case eImpTowary.Cena7Netto:
                case eImpTowary.Cena7Brutto: 
                case eImpTowary.Cena7Narzut: 
                case eImpTowary.Cena7Marza: 
                case eImpTowary.Cena8Netto:
                case eImpTowary.Cena8Brutto: 
                case eImpTowary.Cena8Narzut: 
                case eImpTowary.Cena8Marza: 
                case eImpTowary.Cena9Netto:
                case eImpTowary.Cena9Brutto: 
                case eImpTowary.Cena9Narzut: 
                case eImpTowary.Cena9Marza: 
                case eImpTowary.Cena10Netto:
                case eImpTowary.Cena10Brutto: 
                case eImpTowary.Cena10Narzut: 
                case eImpTowary.Cena10Marza: 
                case eImpTowary.CenaWWalucie:
                case eImpTowary.KursWaluty:
                    return typeof(decimal);
                case eImpTowary.DataKursuWaluty:
                    return typeof(DateTime);
                case eImpTowary.PrzeniesSumeImportuDoCenyKart:
                case eImpTowary.PrzeliczCenyWgCenyKart:
                case eImpTowary.PozDoSklepuIntern:
                case eImpTowary.PozDoSerwisuAukc:
                    return typeof(bool);

            }
            return typeof(string);
        }
        #endregion

        /// <summary>
        /// Zapisuje wiersze grida do tabeli pozycji szablonu
        /// </summary>
        /// <param name="grid">Grid do zapisania</param>
        public static void ZapiszGrid(GridPodstawowy grid, int idSzablonu, eTypPola typPola)
        {
            // Writes each template row to the item table: rows without an Id are inserted with the
            // template id, field id and field kind, while rows with an Id are updated in their
            // column, text and row settings only, so field id and kind of a saved row do not
            // change here.
            try
            {
                foreach (DataRow row in (grid.DataSource as DataTable).Rows)
                {
                    string sql;
                    // Id is read as int?, so both DBNull and 0 mean the row has not been saved
                    // yet.
                    if ((row["Id"] as int?).GetValueOrDefault() == 0)
                    {
                        sql = "INSERT INTO " + eTabl.Zzzqa_Imp_SzablImpItem + "(" + ColumnNames.sii.SiiIdSzablonu + ", " + ColumnNames.sii.SiiIdPola + ", " + ColumnNames.sii.SiiTypPola + ", " 
                            + ColumnNames.sii.SiiCol1 + ", " + ColumnNames.sii.SiiCol2 + ", " + ColumnNames.sii.SiiText1 + ", " + ColumnNames.sii.SiiText2 + ", " + ColumnNames.sii.SiiText3 + ", " + ColumnNames.sii.SiiRow1 
                            + ") VALUES (" + idSzablonu + ", " + row["Nazwa pola"] + ", " + (int)typPola + ", " 
                            + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiCol1)]) + ", " + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiCol2)]) + ", " 
                            + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText1)]) + ", " + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText2)]) + ", " + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText3)]) + ", " 
                            + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiRow1)]) + ")";
                        
                        MsSqlU.ExeCom(sql);
                    }
                    else
                    {
                        // The update is keyed on SiiId and leaves SiiIdSzablonu, SiiIdPola and
                        // SiiTypPola as they are.
                        sql = "UPDATE " + eTabl.Zzzqa_Imp_SzablImpItem + " SET  "
                            + ColumnNames.sii.SiiCol1 + " = " + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiCol1)]) + ", "
                            + ColumnNames.sii.SiiCol2 + " = " + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiCol2)]) + ", "
                            + ColumnNames.sii.SiiText1 + " = " + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText1)]) + ", "
                            + ColumnNames.sii.SiiText2 + " = " + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText2)]) + ", "
                            + ColumnNames.sii.SiiText3 + " = " + kU.s(row[ColumnNames.Get(ColumnNames.sii.SiiText3)]) + ", "
                            + ColumnNames.sii.SiiRow1 + " = " + kU.i(row[ColumnNames.Get(ColumnNames.sii.SiiRow1)])
                            + " WHERE " + ColumnNames.sii.SiiId + " = " + row["Id"];

                        MsSqlU.ExeCom(sql);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure ends the loop: rows written before it stay saved, later rows are not
                // written, and the message is shown without being rethrown.
                MsgU.ErrorStandart(ex.Message);
            }
        }

        /// <summary>
        /// Sprawdza czy pola są prawidłowo wypełnione
        /// </summary>
        /// <param name="grid">Grid z wypełnionymi polami</param>
        /// <param name="typPola">Typ grida</param>
        /// <returns>Zwraca true jeśli OK lub false jeśli nie przeszło testu</returns>
        public static bool SprawdzGridDaneGrid(GridPodstawowy grid, eTypPola typPola)
        {
            // Errors are cleared for every row before any row is checked, because the checks below
            // also set errors on other rows; clearing inside the checking loop would erase marks
            // already placed while checking earlier rows.
            DataTable tableGrid = grid.DataSource as DataTable;
            foreach (DataRow row in tableGrid.Rows)
            {
                row.ClearErrors();
            }
            bool poprawne = true;
            foreach (DataRow dr in tableGrid.Rows)
            {
                // Each row is checked even after a failure, so all problems are marked at once.
                if (!SprawdzWierszDane(dr, typPola)) poprawne = false;
            }

            return poprawne;
        }

        /// <summary>
        /// Checks one template row: some fields must read a column, and some fields must be set
        /// together or must not be set together. Errors go on the "Nazwa pola" cell of this row or
        /// of the related row, and the result is false if any was set.
        /// </summary>
        private static bool SprawdzWierszDane(DataRow row, eTypPola typPola)
        {
            bool poprawne = true;
            // "Nazwa pola" holds the numeric field id, read through the enum that matches typPola.
            int nazwaPola = (int)row["Nazwa pola"];

            if (typPola == eTypPola.KartTw || typPola == eTypPola.DokTw ||
                typPola == eTypPola.KartKh || typPola == eTypPola.DokKh)
            {
                // For contractor and goods templates, field id 1 must read from at least one
                // column; constant texts alone are not enough here, since only Col1 + Col2 is
                // tested.
                if (nazwaPola == 1)
                {
                    if ((int)row[ColumnNames.Get(ColumnNames.sii.SiiCol1)] + (int)row[ColumnNames.Get(ColumnNames.sii.SiiCol2)] == 0)
                    {
                        row.SetColumnError("Nazwa pola", "Nie ustawiono symbolu");
                        poprawne = false;
                    }
                }
            }
            // For document lines, the warehouse symbol and the quantity likewise need a source
            // column.
            if (typPola == eTypPola.DokPoz)
            {
                if (nazwaPola == (int)eImpPozycja.SymbolMagazyn)
                {
                    if ((int)row[ColumnNames.Get(ColumnNames.sii.SiiCol1)] + (int)row[ColumnNames.Get(ColumnNames.sii.SiiCol2)] == 0)
                    {
                        row.SetColumnError("Nazwa pola", "Nie ustawiono symbolu");
                        poprawne = false;
                    }
                }
                else if (nazwaPola == (int)eImpPozycja.Ilosc)
                {
                    if ((int)row[ColumnNames.Get(ColumnNames.sii.SiiCol1)] + (int)row[ColumnNames.Get(ColumnNames.sii.SiiCol2)] == 0)
                    {
                        row.SetColumnError("Nazwa pola", "Nie ustawiono ilości");
                        poprawne = false;
                    }
                }
            }
            // The cross-field rules below run only when this row itself is set, that is, has a
            // text or a column.
            bool ustawione = SprawdzUstawienieWiersza(row);

            if (ustawione)
            {
                if (typPola == eTypPola.DokPoz)
                {
                    if (nazwaPola == (int)eImpPozycja.CenaNetto) 
                    {
                        // Netto and brutto line prices exclude each other; the check runs from the
                        // netto row and marks both rows when a brutto row is also set.
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (int)eImpPozycja.CenaBrutto);
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (SprawdzUstawienieWiersza(dr))
                                {
                                    dr.SetColumnError("Nazwa pola", "Nie można jednocześnie ustawić ceny netto i brutto");
                                    row.SetColumnError("Nazwa pola", "Nie można jednocześnie ustawić ceny netto i brutto");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                }
                else if (typPola == eTypPola.KartTw || typPola == eTypPola.DokTw)
                {
                    // Goods prices are grouped by level in blocks of ten ids, with netto, brutto,
                    // narzut and marża at remainders 1 to 4, the same layout GetUstawineSzablItem
                    // uses for captions.
                    if (nazwaPola >= (int)eImpTowary.Cena1Netto && nazwaPola <= (int)eImpTowary.Cena10Marza) 
                    {
                        // Rounding down to the block start finds the four siblings: for an id of
                        // 23 the block starts at 20 and the query selects 21, 22, 23 and 24, the
                        // current row included. If two or more of them are set, every set one is
                        // marked, so each price level may be given in only one way.
                        int nazwaPolaMod = ((nazwaPola / 10) * 10);
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (nazwaPolaMod + 1) + " OR [Nazwa pola] = " + (nazwaPolaMod + 2) + " OR [Nazwa pola] = " + (nazwaPolaMod + 3) + " OR [Nazwa pola] = " + (nazwaPolaMod + 4));

                        List<DataRow> ustawioneRows = new List<DataRow>();
                        foreach (DataRow dr in rows)
                        {
                            if (SprawdzUstawienieWiersza(dr)) 
                            {
                                ustawioneRows.Add(dr);
                            }
                        }
                        if (ustawioneRows.Count > 1)
                        {
                            foreach (DataRow dr in ustawioneRows)
                            {
                                dr.SetColumnError("Nazwa pola", "Można ustawić tylko jedną z cen: netto, brutto, narzut lub marża");
                                poprawne = false;
                            }
                        }
                    }
                    else if (nazwaPola == (int)eImpTowary.JednMiaryDodatkPrzelicz)
                    {
                        // A conversion factor needs the additional unit name to be set; when a
                        // name row exists but is not set, the factor row is marked. With no name
                        // row in the grid, nothing is reported.
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (int)eImpTowary.JednMiaryDodatkNazwa);
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (!SprawdzUstawienieWiersza(dr))
                                {
                                    row.SetColumnError("Nazwa pola", "Nie jest ustawiona dodatkowa jednostka miary");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                    else if (nazwaPola >= (int)eImpTowary.Skladnik1 && (nazwaPola % 2 == 1))
                    {
                        // An odd id from Skladnik1 upward is a component symbol; its quantity at
                        // the next id must be set too, and if it is not, the quantity row gets the
                        // error.
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (nazwaPola + 1));
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (!SprawdzUstawienieWiersza(dr))
                                {
                                    dr.SetColumnError("Nazwa pola", "Nie jest ustawiona ilość składnika");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                    else if (nazwaPola >= (int)eImpTowary.Skladnik1 && (nazwaPola % 2 == 0))
                    {
                        // An even id from Skladnik1 upward is a quantity; the symbol at the
                        // previous id must be set, and if it is not, the symbol row gets the
                        // error. With the branch above, a half-filled component pair is flagged
                        // from whichever side is set.
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (nazwaPola - 1));
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (!SprawdzUstawienieWiersza(dr))
                                {
                                    dr.SetColumnError("Nazwa pola", "Nie jest ustawiony symbol składnika");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                }
                else if (typPola == eTypPola.KartKh || typPola == eTypPola.DokKh)
                {
                    // Bank name and account number must be set together; each side marks its own
                    // row when the other row exists but is not set. A partner row absent from the
                    // grid is not reported.
                    if (nazwaPola == (int)eImpKontrahent.BankNazwa)
                    {
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (int)eImpKontrahent.BankNumer);
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (!SprawdzUstawienieWiersza(dr))
                                {
                                    row.SetColumnError("Nazwa pola", "Nie jest ustawiony numer rachunku bankowego");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                    else if (nazwaPola == (int)eImpKontrahent.BankNumer)
                    {
                        DataRow[] rows = row.Table.Select("[Nazwa pola] = " + (int)eImpKontrahent.BankNazwa);
                        if (rows.Length > 0)
                        {
                            foreach (DataRow dr in rows)
                            {
                                if (!SprawdzUstawienieWiersza(dr))
                                {
                                    row.SetColumnError("Nazwa pola", "Nie jest ustawiona nazwa banku");
                                    poprawne = false;
                                }
                            }
                        }
                    }
                }
            }

            return poprawne;
        }
        private static bool SprawdzUstawienieWiersza(DataRow row)
        {
            // Text2 and Text3 are joined through ToString, where DBNull gives an empty string.
            string tekst = (string)row[ColumnNames.Get(ColumnNames.sii.SiiText1)] + row[ColumnNames.Get(ColumnNames.sii.SiiText2)] + row[ColumnNames.Get(ColumnNames.sii.SiiText3)];
            int sumaKolumn = (int)row[ColumnNames.Get(ColumnNames.sii.SiiCol1)] + (int)row[ColumnNames.Get(ColumnNames.sii.SiiCol2)];
            // A row counts as set when any text is non-empty or the column sum is positive: Col1 0
            // and Col2 3 give 3, which counts as set.
            return tekst.Length > 0 || sumaKolumn > 0;
        }

        /// <summary>
        /// Loads a template's items of one field kind and turns each row that uses a column or a
        /// text into a SzablItem appended to list. When table is given, it also adds a DataColumn
        /// per item, named by the field label and typed by GetType; WczytywaniePlikow later fills
        /// rows through these DataCol references. With table null the items carry no DataCol.
        /// </summary>
        public static void GetUstawineSzablItem(int idSzabl, List<SzablItem> list, DataTable table, eTypPola typPola)
        {
            string sql = ImportDatabaseHelper.CommandSzablImpItem(idSzabl, typPola);
            DataTable tableConfig = MsSqlU.ExeComToDataTable(sql);

            // The goods parameters row with id 1 supplies the price-level names used below to drop
            // and to caption price columns.
            sql = "SELECT * FROM " + gtU.na.tw_Parametr + " WHERE " + gtU.twp.twp_Id + " = 1";
            DataRow rowUstawienia = MsSqlU.ExeComToDataRow(sql);
            foreach (DataRow row in tableConfig.Rows)
            {
                bool dodano = false;
                SzablItem item = new SzablItem();
                item.Id = (int)row["Nazwa pola"];
                // Column numbers of 0 or DBNull mean unused and leave Col1 or Col2 at their
                // default; either positive number marks the item as used.
                int kolumna = (row[ColumnNames.Get(ColumnNames.sii.SiiCol1)] as int?).GetValueOrDefault();
                if (kolumna > 0)
                {
                    item.Col1 = kolumna;
                    dodano = true;
                }
                kolumna = (row[ColumnNames.Get(ColumnNames.sii.SiiCol2)] as int?).GetValueOrDefault();
                if (kolumna > 0)
                {
                    item.Col2 = kolumna;
                    dodano = true;
                }
                // Texts are trimmed before storing, so a space typed directly would vanish; the
                // <spacja> marker survives the trim and is then turned into a space. A text of
                // only whitespace leaves the item's text unset and does not mark it as used.
                string tekst = row[ColumnNames.Get(ColumnNames.sii.SiiText1)].ToString().Trim();
                if (tekst.Length > 0)
                {
                    item.Text1 = tekst.Replace("<spacja>", " ");
                    dodano = true;
                }
                tekst = row[ColumnNames.Get(ColumnNames.sii.SiiText2)].ToString().Trim();
                if (tekst.Length > 0)
                {
                    item.Text2 = tekst.Replace("<spacja>", " ");
                    dodano = true;
                }
                tekst = row[ColumnNames.Get(ColumnNames.sii.SiiText3)].ToString().Trim();
                if (tekst.Length > 0)
                {
                    item.Text3 = tekst.Replace("<spacja>", " ");
                    dodano = true;
                }
                // Row1 is copied even for items that end up dropped, and it is read with a direct
                // int cast.
                item.Row1 = (int)row[ColumnNames.Get(ColumnNames.sii.SiiRow1)];

                if (typPola == eTypPola.DokTw || typPola == eTypPola.KartTw)
                {
                    if (item.Id >= (int)eImpTowary.Cena1Netto && item.Id <= (int)eImpTowary.Cena10Marza) 
                    {
                        // nrCeny is the 0-based price level: the id's distance from Cena1Netto
                        // divided by ten. That level's name column is found by adding nrCeny to
                        // twp_NazwaCeny1, so the name columns must follow one another in gtU.twp;
                        // a level with an empty name drops the item.
                        int nrCeny = (item.Id - (int)eImpTowary.Cena1Netto) / 10;
                        if (rowUstawienia[((gtU.twp)((int)gtU.twp.twp_NazwaCeny1 + nrCeny)).ToString()].ToString().Trim().Length == 0)
                        {
                            dodano = false;
                        }
                    }
                }

                if (dodano) 
                {
                    if (table != null)
                    {
                        // The column name is the field label, so a duplicate label within one
                        // template would make Add throw.
                        item.DataCol = table.Columns.Add(Get(item.Id, typPola), GetType(item.Id, typPola));
                        // AutoIncrementSeed is not used for numbering here: it stores the field id
                        // that SprawdzWierszKontrahenta and SprawdzWierszTowaru read back.
                        item.DataCol.AutoIncrementSeed = item.Id;
                    }
                    list.Add(item);
                    if (item.DataCol != null)
                    {
                        if (typPola == eTypPola.DokTw || typPola == eTypPola.KartTw)
                        {
                            if (item.Id >= (int)eImpTowary.Cena1Netto && item.Id <= (int)eImpTowary.Cena10Marza)
                            {
                                int nrCeny = (item.Id - (int)eImpTowary.Cena1Netto) / 10;
                                item.DataCol.Caption = "Cena " + rowUstawienia[((gtU.twp)((int)gtU.twp.twp_NazwaCeny1 + nrCeny)).ToString()].ToString();
                                // The caption becomes "Cena " plus the price-level name plus the
                                // kind taken from the id's remainder, so an id ending in 2 gives
                                // the level name followed by " brutto". Remainders other than 1 to
                                // 4 keep the caption without a kind.
                                switch(item.Id % 10)
                                {
                                    case 1: item.DataCol.Caption += " netto";
                                        break;
                                    case 2: item.DataCol.Caption += " brutto";
                                        break;
                                    case 3: item.DataCol.Caption += " narzut";
                                        break;
                                    case 4: item.DataCol.Caption += " marża";
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
