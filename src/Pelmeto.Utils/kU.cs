/*
 * Turns values into SQL literal text and parses loosely written values read from files. The
 * methods s, i, b, d and m return text meant to be placed straight into a command. i and m go
 * through ObjectToDecimal and format with the invariant culture, so they always yield a plain
 * number with a '.' separator.
 */
using System;
using System.Globalization;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Wartości do tekstu poleceń SQL (s, i, b, d, m) i konwersje wartości z plików.
    /// </summary>
    public class kU
    {
        public static string s(object wartosc)
        {
            // Single quotes are doubled, so O'Brien becomes 'O''Brien'. A null value gives ''.
            return "'" + Convert.ToString(wartosc).Replace("'", "''") + "'";
        }

        public static string i(object wartosc)
        {
            return ObjectToInt(wartosc).ToString(CultureInfo.InvariantCulture);
        }

        public static string b(bool wartosc)
        {
            return wartosc ? "1" : "0";
        }

        public static string d(DateTime wartosc)
        {
            // Sortable yyyy-MM-ddTHH:mm:ss form, quoted, with no fractional seconds or zone.
            return "'" + wartosc.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }

        public static string m(object wartosc)
        {
            return ObjectToDecimal(wartosc).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Liczba z wartości lub tekstu ("12,50", "12.50", "1 234,5"); pusta lub błędna daje 0.
        /// </summary>
        public static decimal ObjectToDecimal(object wartosc)
        {
            if (wartosc == null || wartosc is DBNull)
                return 0;
            if (!(wartosc is string))
                return Convert.ToDecimal(wartosc, CultureInfo.InvariantCulture);
            // Spaces and non-breaking spaces are removed and commas become points, so "1 234,5"
            // becomes "1234.5" and parses to 1234.5. "1.234,50" becomes "1.234.50", which fails
            // and gives 0.
            string tekst = ((string)wartosc).Replace(" ", "").Replace("\u00a0", "").Replace(',', '.');
            decimal liczba;
            return decimal.TryParse(tekst, NumberStyles.Number, CultureInfo.InvariantCulture, out liczba) ? liczba : 0;
        }

        public static int ObjectToInt(object wartosc)
        {
            // The cast truncates toward zero: "12,9" gives 12 and "-3,7" gives -3. A value outside
            // int range throws OverflowException.
            return (int)ObjectToDecimal(wartosc);
        }

        public static bool StrToBool(string wartosc)
        {
            // Matching ignores case and surrounding spaces, so " Tak " gives true. Any other text,
            // including "", gives false. A null argument throws.
            switch (wartosc.Trim().ToLower())
            {
                case "1":
                case "true":
                case "prawda":
                case "tak":
                case "t":
                case "x":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Data z tekstu (ustawienia regionalne, polski zapis dd.MM.yyyy, ISO, yyyyMMdd); błędna daje
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime StrToDateTime(string wartosc)
        {
            DateTime data;
            // yyyyMMdd is tried first so that an eight-digit string is always read that way. Next
            // come the current culture, then Polish, then invariant. The first parser that
            // succeeds wins.
            if (DateTime.TryParseExact(wartosc.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out data)
                || DateTime.TryParse(wartosc, CultureInfo.CurrentCulture, DateTimeStyles.None, out data)
                || DateTime.TryParse(wartosc, new CultureInfo("pl-PL"), DateTimeStyles.None, out data)
                || DateTime.TryParse(wartosc, CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                return data;
            return DateTime.MinValue;
        }
    }
}
