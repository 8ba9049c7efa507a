using System.Data;

namespace Pelmeto
{
    /// <summary>
    /// Ustawione pole szablonu: numer pola, kolumny (1 to A, 0 - brak) i wiersze pliku, stałe teksty
    /// oraz kolumna tabeli danych, do której trafia wartość.
    /// </summary>
    public class SzablItem
    {
        public int Id { get; set; }

        public int Col1 { get; set; }

        public int Col2 { get; set; }

        public int Row1 { get; set; }

        public int Row2 { get; set; }

        public string Text1 { get; set; } = string.Empty;

        public string Text2 { get; set; } = string.Empty;

        public string Text3 { get; set; } = string.Empty;

        public DataColumn DataCol { get; set; }
    }
}
