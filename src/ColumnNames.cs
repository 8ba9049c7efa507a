namespace Pelmeto
{
    /// <summary>
    /// Kolumny tabel programu; nazwa elementu jest nazwą kolumny w SQL i w wierszach danych.
    /// </summary>
    public class ColumnNames
    {
        /// <summary>
        /// Ustawienia (Zzzqa_Imp_Ustawienia)
        /// </summary>
        public enum us
        {
            UsId, UsWersja, UsKatalog, UsLicKlucz, UsLicNr, UsLicEmail, UsLicKodPt, UsLicMiejsc, UsLicNazwa, UsLicNip,
            UsLicNrDomu, UsLicNrLokalu, UsLicTel, UsLicUlica, UsLicPoczta, UsLogiNieOtwPliku, UsLogiTylkoBledy,
            UsPlikKodowanie, UsPlikOgranicznik, UsPlikSeparator, UsCechyCzysc, UsEcIdMagazyn
        }

        /// <summary>
        /// Pamiętanie widoków (Zzzqa_Imp_Pamietanie)
        /// </summary>
        public enum pa
        {
            PaId, PaIdView, PaLook1, PaLook2, PaLook3, PaLook4, PaTxt1, PaTxt2, PaCheckedCombo1, PaCheckedCombo2,
            PaBool1, PaBool2, PaMoney1, PaMoney2, PaDate1, PaDate2, PaDate3, PaDate4, PaGrid1, PaGrid2
        }

        /// <summary>
        /// Szablony importu (Zzzqa_Imp_SzablImp)
        /// </summary>
        public enum si
        {
            SiId, SiNazwa, SiTypImp, SiFirstRow, SiSeparator, SiOgranicznik, SiTypSzabl, SiTowarDodaj, SiTowarAktualizuj
        }

        /// <summary>
        /// Pozycje szablonów importu (Zzzqa_Imp_SzablImpItem)
        /// </summary>
        public enum sii
        {
            SiiId, SiiIdSzablonu, SiiIdPola, SiiCol1, SiiCol2, SiiCol3, SiiRow1, SiiRow2, SiiText1, SiiText2, SiiText3,
            SiiTypPola
        }

        /// <summary>
        /// Nagłówki kolumn szablonu (aliasy w zapytaniach i nagłówki gridów)
        /// </summary>
        public static string Get(si item)
        {
            switch (item)
            {
                case si.SiId: return "Id";
                case si.SiNazwa: return "Nazwa";
                case si.SiTypImp: return "Typ";
                case si.SiFirstRow: return "Pierwszy wiersz";
                default: return item.ToString();
            }
        }

        public static string Get(sii item)
        {
            switch (item)
            {
                case sii.SiiCol1: return "Kolumna 1";
                case sii.SiiCol2: return "Kolumna 2";
                case sii.SiiText1: return "Tekst 1";
                case sii.SiiText2: return "Tekst 2";
                case sii.SiiText3: return "Tekst 3";
                case sii.SiiRow1: return "Wiersz";
                default: return item.ToString();
            }
        }
    }
}
