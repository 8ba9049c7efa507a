using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Odczyt plików tekstowych z polami rozdzielonymi separatorem.
    /// </summary>
    public class FileHelperU
    {
        /// <summary>
        /// Każdy wiersz pliku to wiersz tabeli, każde pole kolumna tekstowa (bez wiersza nagłówka).
        /// </summary>
        public static DataTable TextFileToDataTable(string sciezka, Encoding kodowanie, char ogranicznik, char separator, bool zOgranicznikiem)
        {
            DataTable tabela = new DataTable(Path.GetFileName(sciezka));
            foreach (string linia in File.ReadAllLines(sciezka, kodowanie))
            {
                List<string> pola = ParseLine(linia, ogranicznik, separator, zOgranicznikiem);
                while (tabela.Columns.Count < pola.Count)
                    tabela.Columns.Add("Kolumna" + (tabela.Columns.Count + 1), typeof(string));
                DataRow wiersz = tabela.NewRow();
                for (int i = 0; i < pola.Count; i++)
                    wiersz[i] = pola[i];
                tabela.Rows.Add(wiersz);
            }
            return tabela;
        }

        /// <summary>
        /// Dzieli wiersz na pola. Z ogranicznikiem pole w nim ujęte może zawierać separator, a podwójny
        /// ogranicznik oznacza jeden znak ogranicznika.
        /// </summary>
        public static List<string> ParseLine(string linia, char ogranicznik, char separator, bool zOgranicznikiem)
        {
            List<string> pola = new List<string>();
            StringBuilder pole = new StringBuilder();
            bool wOgraniczniku = false;
            for (int i = 0; i < linia.Length; i++)
            {
                char znak = linia[i];
                if (zOgranicznikiem && znak == ogranicznik)
                {
                    if (wOgraniczniku && i + 1 < linia.Length && linia[i + 1] == ogranicznik)
                        pole.Append(linia[++i]);
                    else
                        wOgraniczniku = !wOgraniczniku;
                }
                else if (znak == separator && !wOgraniczniku)
                {
                    pola.Add(pole.ToString());
                    pole.Clear();
                }
                else
                    pole.Append(znak);
            }
            if (linia.Length > 0)
                pola.Add(pole.ToString());
            return pola;
        }
    }
}
