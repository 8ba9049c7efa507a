namespace Pelmeto
{
    /// <summary>
    /// Wartości ustawień plików, typy dokumentów i kolumny faktury Eurocash z ich nazwami.
    /// </summary>
    public class ImportEnums
    {
        /// <summary>
        /// Kodowanie plików tekstowych; Get daje nazwę kodowania
        /// </summary>
        public enum ePlikKodowanie { Windows1250, Utf8, Iso88592 }

        public enum ePlikSeparator { Srednik, Przecinek, Tabulator }

        /// <summary>
        /// Znak ujmujący pola plików tekstowych; Brak (0) oznacza pola bez niego
        /// </summary>
        public enum ePlikOgranicznik { Brak, Cudzyslow, Apostrof }

        /// <summary>
        /// Typy dokumentów Subiekta GT (wartości jak w Sferze)
        /// </summary>
        public enum TypDok { FZ = 1, FS = 2, PZ = 10, WZ = 11, PW = 12, RW = 13, ZD = 15, ZK = 16 }

        /// <summary>
        /// Kolumny grida faktury Eurocash: najpierw tekstowe (Nazwa do KodKreskowy), potem liczbowe
        /// </summary>
        public enum EcKolumny { Nazwa, Symbol, Pkwiu, Jm, JmDod, SymbolVat, KodKreskowy, JmDodPrzelicznik, CenaKart, CenaKartProp, Ilosc, Wartosc }

        public static string Get(ePlikKodowanie item)
        {
            switch (item)
            {
                case ePlikKodowanie.Utf8: return "utf-8";
                case ePlikKodowanie.Iso88592: return "iso-8859-2";
                default: return "windows-1250";
            }
        }

        public static string Get(ePlikSeparator item)
        {
            switch (item)
            {
                case ePlikSeparator.Przecinek: return "Przecinek (,)";
                case ePlikSeparator.Tabulator: return "Tabulator";
                default: return "Średnik (;)";
            }
        }

        public static string Get(ePlikOgranicznik item)
        {
            switch (item)
            {
                case ePlikOgranicznik.Cudzyslow: return "Cudzysłów (\")";
                case ePlikOgranicznik.Apostrof: return "Apostrof (')";
                default: return "(brak)";
            }
        }

        public static char GetChar(ePlikSeparator item)
        {
            switch (item)
            {
                case ePlikSeparator.Przecinek: return ',';
                case ePlikSeparator.Tabulator: return '\t';
                default: return ';';
            }
        }

        public static char GetChar(ePlikOgranicznik item)
        {
            switch (item)
            {
                case ePlikOgranicznik.Cudzyslow: return '"';
                case ePlikOgranicznik.Apostrof: return '\'';
                default: return '\0';
            }
        }

        public static string Get(TypDok item)
        {
            switch (item)
            {
                case TypDok.FZ: return "Faktura zakupu";
                case TypDok.FS: return "Faktura sprzedaży";
                case TypDok.PZ: return "Przyjęcie zewnętrzne";
                case TypDok.WZ: return "Wydanie zewnętrzne";
                case TypDok.PW: return "Przyjęcie wewnętrzne";
                case TypDok.RW: return "Rozchód wewnętrzny";
                case TypDok.ZD: return "Zamówienie do dostawcy";
                case TypDok.ZK: return "Zamówienie od klienta";
                default: return string.Empty;
            }
        }

        public static string GetSkrot(TypDok item)
        {
            return item.ToString();
        }

        public static string Get(EcKolumny item)
        {
            switch (item)
            {
                case EcKolumny.Nazwa: return "Nazwa";
                case EcKolumny.Symbol: return "Symbol";
                case EcKolumny.Pkwiu: return "PKWiU";
                case EcKolumny.Jm: return "J.m.";
                case EcKolumny.JmDod: return "J.m. dodatkowa";
                case EcKolumny.SymbolVat: return "Stawka VAT";
                case EcKolumny.KodKreskowy: return "Kod kreskowy";
                case EcKolumny.JmDodPrzelicznik: return "Przelicznik j.m. dodatkowej";
                case EcKolumny.CenaKart: return "Cena kartotekowa";
                case EcKolumny.CenaKartProp: return "Cena kartotekowa - propozycja";
                case EcKolumny.Ilosc: return "Ilość";
                case EcKolumny.Wartosc: return "Wartość";
                default: return string.Empty;
            }
        }

        public static string Get(eTabl item)
        {
            switch (item)
            {
                case eTabl.Zzzqa_Imp_SzablImp: return "Szablon importu";
                case eTabl.Zest_SzablImpDok: return "Szablon importu dokumentów";
                default: return item.ToString();
            }
        }
    }
}
