/*
 * Program entry point. It tests the database connection, prepares the import tables and checks
 * their version, requires a Sfera session, and then runs FrmMain.
 */
using System;
using System.Windows.Forms;
using Pelmeto.Utils;

namespace Pelmeto
{
    static class Program
    {
        /// <summary>
        /// Główne okno programu; prace w tle pokazują przez nie swoje okna.
        /// </summary>
        public static FrmMain frmMain;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // A trivial query serves as the connection test. Any exception ends the program
                // with a message before any window opens.
                MsSqlU.ExeComToObject("SELECT 1");
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart("Brak połączenia z bazą danych Subiekta GT" + Environment.NewLine + ex.Message);
                return;
            }
            ImportDatabaseHelper.UtworzTabele();
            if (!ImportDatabaseHelper.SprawdzWersje())
                return;
            // The program ends without any message shown here.
            if (Sfera.Subiekt == null)
                return;
            // FrmMain is stored in the static field before Application.Run, so that later code can
            // reach the main window through Program.frmMain.
            frmMain = new FrmMain();
            Application.Run(frmMain);
        }
    }
}
