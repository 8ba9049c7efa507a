using System.Linq;
using System.Text.RegularExpressions;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Sprawdzanie wartości: pusty tekst oznacza poprawną wartość, inny to opis błędu.
    /// </summary>
    public class ValidacjaU
    {
        public static string Email(string adres, bool mozeBycPusty)
        {
            if (adres.Trim().Length == 0)
                return mozeBycPusty ? string.Empty : "Adres e-mail nie może być pusty";
            if (!Regex.IsMatch(adres.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return "Nieprawidłowy adres e-mail";
            return string.Empty;
        }

        /// <summary>
        /// NIP: 10 cyfr (myślniki i spacje pomijane) z prawidłową cyfrą kontrolną.
        /// </summary>
        public static string Nip(string nip)
        {
            string cyfry = Regex.Replace(nip, @"[\s-]", "");
            if (!Regex.IsMatch(cyfry, @"^\d{10}$"))
                return "NIP musi mieć 10 cyfr";
            int[] wagi = { 6, 5, 7, 2, 3, 4, 5, 6, 7 };
            int suma = wagi.Select((waga, i) => waga * (cyfry[i] - '0')).Sum();
            if (suma % 11 != cyfry[9] - '0')
                return "Nieprawidłowa cyfra kontrolna NIP";
            return string.Empty;
        }
    }
}
