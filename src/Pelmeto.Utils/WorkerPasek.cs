/*
 * Runs a BackgroundWorker job under a modal dialog with three captioned progress bars. The DoWork
 * handler takes its input from ListaObiektow and reports progress with a Wus as userState, which
 * says which bar to move and what caption to show. Uruchom builds the dialog and starts the work
 * only once the dialog is shown. It keeps the dialog from closing until the worker is idle, then
 * shows any error from the work after the dialog has gone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Stan kroku pracy: numer paska (1 - główny, 2 i 3 - szczegółowe) i opis.
    /// </summary>
    public class Wus
    {
        public int Krok { get; private set; }

        public string Opis { get; private set; }

        public Wus(int krok, string opis)
        {
            Krok = krok;
            Opis = opis;
        }
    }

    /// <summary>
    /// Praca w tle z oknem pokazującym postęp jej kroków. Dane dla pracy są w ListaObiektow.
    /// </summary>
    public class WorkerPasek : BackgroundWorker
    {
        /// <summary>
        /// The caller fills this before Uruchom for the DoWork handler. The class itself never
        /// reads it.
        /// </summary>
        public List<object> ListaObiektow { get; private set; }

        public WorkerPasek()
        {
            ListaObiektow = new List<object>();
            // Needed because BackgroundWorker.ReportProgress throws InvalidOperationException when
            // WorkerReportsProgress is false.
            WorkerReportsProgress = true;
        }

        /// <summary>
        /// Uruchamia pracę i czeka na jej koniec, pokazując okno postępu. Błąd pracy pokazuje.
        /// </summary>
        public void Uruchom(string tytul)
        {
            // Holds e.Error out of the completion handler, so the message is shown only after the
            // dialog is disposed.
            Exception blad = null;
            using (Form okno = new Form { Text = tytul, Size = new Size(520, 230), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ControlBox = false, ShowInTaskbar = false })
            {
                ProgressBar[] paski = new ProgressBar[3];
                Label[] opisy = new Label[3];
                for (int i = 0; i < 3; i++)
                {
                    // Rows are 62 px apart: labels sit at y 8, 70 and 132, and each bar sits 32 px
                    // below its label.
                    opisy[i] = new Label { Location = new Point(12, 8 + i * 62), Size = new Size(480, 30) };
                    paski[i] = new ProgressBar { Location = new Point(12, 40 + i * 62), Size = new Size(480, 18) };
                    okno.Controls.Add(opisy[i]);
                    okno.Controls.Add(paski[i]);
                }
                ProgressChangedEventHandler postep = (s, e) =>
                {
                    // A userState that is not a Wus, such as a plain string, becomes the caption
                    // of the first bar. A null userState gives an empty caption.
                    Wus stan = e.UserState as Wus ?? new Wus(1, Convert.ToString(e.UserState));
                    // Krok is clamped to 1..3 and made zero-based, so Krok 5 moves the third bar
                    // (index 2) and Krok 0 moves the first.
                    int i = Math.Min(Math.Max(stan.Krok, 1), 3) - 1;
                    // Clamped because ProgressBar.Value throws outside its default 0–100 range. A
                    // report of 150 shows as 100.
                    paski[i].Value = Math.Min(Math.Max(e.ProgressPercentage, 0), 100);
                    opisy[i].Text = stan.Opis;
                };
                // By the time RunWorkerCompleted is raised, IsBusy is already false, so the
                // FormClosing guard lets this Close through.
                RunWorkerCompletedEventHandler koniec = (s, e) =>
                {
                    blad = e.Error;
                    okno.Close();
                };
                ProgressChanged += postep;
                RunWorkerCompleted += koniec;
                // Starting in Shown means the dialog exists before progress arrives. Calling
                // RunWorkerAsync from the UI thread makes ProgressChanged and RunWorkerCompleted
                // run on that thread.
                okno.Shown += (s, e) => RunWorkerAsync();
                // Refuses every close, including Alt+F4, while the work runs. The dialog closes
                // only from the completion handler.
                okno.FormClosing += (s, e) => e.Cancel = IsBusy;
                okno.ShowDialog();
                // Detached so that a later Uruchom on the same worker does not update this
                // dialog's disposed bars.
                ProgressChanged -= postep;
                RunWorkerCompleted -= koniec;
            }
            if (blad != null)
                MsgU.ErrorStandart(blad.Message);
        }
    }
}
