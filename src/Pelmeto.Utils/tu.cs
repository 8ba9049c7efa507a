namespace Pelmeto.Utils
{
    /// <summary>
    /// Tabele wspólne programów: komunikaty Sfery.
    /// </summary>
    public class tu
    {
        public enum ena { Sfera_Bledy }

        public enum esb { Wiadomosc, Ikona, Nagłowek, Opis }
    }

    public class ConstU
    {
        public const string NieWybrCombo = "(nie wybrano)";

        public const string BrakCombo = "(brak)";
    }

    public class glo
    {
        /// <summary>
        /// Litery kolumny arkusza dla jej numeru: 1 to A, 26 to Z, 27 to AA.
        /// </summary>
        public static string NaglowekKolumnyExcel(int nrKolumny)
        {
            string naglowek = string.Empty;
            for (; nrKolumny > 0; nrKolumny = (nrKolumny - 1) / 26)
                naglowek = (char)('A' + (nrKolumny - 1) % 26) + naglowek;
            return naglowek;
        }
    }
}
