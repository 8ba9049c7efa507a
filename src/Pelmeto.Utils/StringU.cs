using System.Security.Cryptography;
using System.Text;

namespace Pelmeto.Utils
{
    public static class StringU
    {
        /// <summary>
        /// Koduje tekst jednostronnie (skrót SHA-256 zapisany szesnastkowo); tekstu nie da się odtworzyć.
        /// </summary>
        public static string ZaKoduj(this string tekst)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder wynik = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(tekst)))
                    wynik.Append(b.ToString("X2"));
                return wynik.ToString();
            }
        }
    }
}
