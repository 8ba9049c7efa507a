using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Pliki logów operacji. Zapisywane w katalogu Katalog, otwierane po zapisie, chyba że ustawienia
    /// mówią inaczej.
    /// </summary>
    public class LogiU
    {
        public const string cPoczMain = "## ";

        public const string cPocz = "# ";

        public const string cLista = "   - ";

        public static string Katalog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logi");

        public static StringBuilder Naglowek(string tytul)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(tytul);
            sb.AppendLine("Data: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine(new string('-', 60));
            return sb;
        }

        /// <summary>
        /// Zapisuje log do pliku i zwraca jego ścieżkę; plik otwiera, gdy nieOtwieraj jest false.
        /// </summary>
        public static string UtworzPlik(string nazwaPliku, StringBuilder sb, bool nieOtwieraj = false)
        {
            Directory.CreateDirectory(Katalog);
            string sciezka = Path.Combine(Katalog, nazwaPliku);
            File.WriteAllText(sciezka, sb.ToString(), Encoding.UTF8);
            if (!nieOtwieraj)
            {
                try
                {
                    Process.Start(sciezka);
                }
                catch (Exception ex)
                {
                    MsgU.InfoStandart("Zapisano log: " + sciezka + Environment.NewLine + ex.Message);
                }
            }
            return sciezka;
        }
    }
}
