using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Komunikaty dla użytkownika. Każde okno idzie przez delegat Pokaz (tekst, tytuł, przyciski,
    /// ikona), który można podmienić, by odczytać tekst i podać odpowiedź.
    /// </summary>
    public class MsgU
    {
        public static Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult> Pokaz =
            (tekst, tytul, przyciski, ikona) => MessageBox.Show(tekst, tytul, przyciski, ikona);

        public static void ErrorStandart(string tekst)
        {
            Pokaz(tekst, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void UwagaStandart(string tekst)
        {
            Pokaz(tekst, "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void InfoStandart(string tekst)
        {
            Pokaz(tekst, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult PytanieStandart(string tekst)
        {
            return Pokaz(tekst, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Tekst błędu Sfery: opis komunikatu o numerze błędu z tabeli Sfera_Bledy z treścią błędu,
        /// a dla innych błędów ich treść. Z pokaz pokazuje go też jako błąd.
        /// </summary>
        public static string ErrorSfera(Exception ex, bool pokaz = true)
        {
            string tekst = ex.Message;
            COMException bladSfery = ex as COMException;
            if (bladSfery != null)
            {
                string opis = MsSqlU.ExeComToString("SELECT " + tu.esb.Opis + " FROM " + tu.ena.Sfera_Bledy + " WHERE " + tu.esb.Wiadomosc + " = @p0", bladSfery.ErrorCode);
                if (opis.Length > 0)
                    tekst = opis + " (" + ex.Message + ")";
            }
            if (pokaz)
                ErrorStandart(tekst);
            return tekst;
        }
    }
}
