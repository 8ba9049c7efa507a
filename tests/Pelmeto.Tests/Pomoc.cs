using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Pelmeto.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelmeto.Tests
{
    public static class Wejscie
    {
        public static void Main()
        {
        }
    }

    /// <summary>
    /// Podstawa testów: każda klasa testów ma własną bazę Subiekta GT, świeżo utworzoną z subiekt.sql
    /// (stubs/start-db.sh --fresh); program działa na niej jak po starcie. Komunikaty trafiają do
    /// Komunikaty (odpowiedź: Odpowiedz), logi do katalogu testu.
    /// </summary>
    public abstract class TestBazy : IDisposable
    {
        private static readonly HashSet<Type> przygotowane = new HashSet<Type>();

        protected static readonly string Repozytorium = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        protected readonly List<string> Komunikaty = new List<string>();

        protected DialogResult Odpowiedz = DialogResult.Yes;

        protected readonly string Katalog = Path.Combine(Path.GetTempPath(), "pelmeto-test-" + Guid.NewGuid().ToString("N"));

        protected string NazwaBazy { get { return "pelmeto_" + GetType().Name.ToLower(); } }

        /// <summary>
        /// Czy przed testem wykonać instalację programu (jak przy starcie).
        /// </summary>
        protected virtual bool Instaluj { get { return true; } }

        static TestBazy()
        {
            // Program zapisuje nazwę programu wejściowego procesu; tu jest nim ten zestaw testów.
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(TestBazy).Assembly.Location);
        }

        protected TestBazy()
        {
            if (przygotowane.Add(GetType()))
                StartDb("--fresh " + NazwaBazy);
            MsSqlU.Polacz("SqlServer", "Data Source=localhost,3307;Initial Catalog=" + NazwaBazy + ";User ID=pelmeto;Password=pelmeto");
            SferaU.subiekt = null;
            MsgU.Pokaz = (tekst, tytul, przyciski, ikona) =>
            {
                Komunikaty.Add(tekst);
                return przyciski == MessageBoxButtons.OK ? DialogResult.OK : Odpowiedz;
            };
            Directory.CreateDirectory(Katalog);
            LogiU.Katalog = Katalog;
            if (Instaluj)
            {
                ImportDatabaseHelper.UtworzTabele();
                // logi nie są otwierane
                MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsLogiNieOtwPliku = 1");
            }
        }

        public virtual void Dispose()
        {
            foreach (Form okno in Application.OpenForms.Cast<Form>().ToList())
                okno.Dispose();
            Directory.Delete(Katalog, true);
        }

        protected static void StartDb(string argumenty)
        {
            using (Process proces = Process.Start(new ProcessStartInfo("bash", Path.Combine(Repozytorium, "stubs/start-db.sh") + " " + argumenty) { UseShellExecute = false }))
            {
                proces.WaitForExit();
                Assert.Equal(0, proces.ExitCode);
            }
        }

        protected string Log(string nazwa)
        {
            return File.ReadAllText(Path.Combine(Katalog, nazwa));
        }

        /// <summary>
        /// Kopiuje plik danych testu (tests/Pelmeto.Tests/Dane) do katalogu testu.
        /// </summary>
        protected string Plik(string nazwa)
        {
            string sciezka = Path.Combine(Katalog, nazwa);
            File.Copy(Path.Combine(Repozytorium, "tests/Pelmeto.Tests/Dane", nazwa), sciezka);
            return sciezka;
        }

        protected string PlikTekstowy(string nazwa, string tresc, string kodowanie = "windows-1250")
        {
            string sciezka = Path.Combine(Katalog, nazwa);
            File.WriteAllText(sciezka, tresc, System.Text.Encoding.GetEncoding(kodowanie));
            return sciezka;
        }

        /// <summary>
        /// Gdy okno typu T pokaże się w pętli komunikatów wątku testu, wykonuje na nim dzialanie.
        /// </summary>
        protected static void GdyOkno<T>(Action<T> dzialanie, Func<T, bool> jakie = null) where T : Form
        {
            Timer zegar = new Timer { Interval = 50 };
            zegar.Tick += (s, e) =>
            {
                T okno = Application.OpenForms.OfType<T>().FirstOrDefault(o => o.Visible && (jakie == null || jakie(o)));
                if (okno != null)
                {
                    zegar.Stop();
                    zegar.Dispose();
                    dzialanie(okno);
                }
            };
            zegar.Start();
        }

        /// <summary>
        /// Wybiera plik w oknie otwierania pliku, gdy się pokaże.
        /// </summary>
        protected static void WybierzPlik(string sciezka)
        {
            GdyOkno<Form>(o =>
            {
                List<Control> kontrolki = new List<Control>();
                for (int i = 0; i < kontrolki.Count || i == 0; i++)
                    kontrolki.AddRange((i == 0 ? o : kontrolki[i - 1]).Controls.Cast<Control>());
                kontrolki.Last(k => k.GetType() == typeof(ComboBox)).Text = sciezka;
                kontrolki.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }, o => o.GetType().Name == "DialogForm");
        }

        /// <summary>
        /// Pokazuje okno modalnie, wykonuje na nim dzialanie i zamyka je przyciskiem OK; zwraca wynik.
        /// </summary>
        protected static DialogResult PokazIZatwierdz<T>(T okno, Action<T> dzialanie) where T : Form
        {
            GdyOkno<T>(o =>
            {
                dzialanie(o);
                Pole<Button>(o, "btnOk").PerformClick();
                // okno, które po OK zostało otwarte (błędy), zamyka się przez Anuluj
                Timer sprawdz = new Timer { Interval = 300 };
                sprawdz.Tick += (s, e) =>
                {
                    sprawdz.Dispose();
                    if (o.Visible)
                        o.DialogResult = DialogResult.Cancel;
                };
                sprawdz.Start();
            });
            return okno.ShowDialog();
        }

        /// <summary>
        /// Zapisuje szablon z polami (pole, kolumna 1, kolumna 2, tekst 1, wiersz) i zwraca jego id.
        /// </summary>
        protected static int Szablon(string nazwa, int typ, eTypSzabl typSzabl, int pierwszyWiersz, params (eTypPola typPola, object pole, int kolumna1, int kolumna2, string tekst1, int wiersz)[] pola)
        {
            MsSqlU.ExeCom("INSERT INTO Zzzqa_Imp_SzablImp (SiNazwa, SiTypImp, SiFirstRow, SiTypSzabl, SiTowarDodaj, SiTowarAktualizuj) VALUES (@p0, @p1, @p2, @p3, 1, 1)", nazwa, typ, pierwszyWiersz, (int)typSzabl);
            int id = MsSqlU.ExeComToInt("SELECT MAX(SiId) FROM Zzzqa_Imp_SzablImp");
            foreach (var p in pola)
                MsSqlU.ExeCom("INSERT INTO Zzzqa_Imp_SzablImpItem (SiiIdSzablonu, SiiIdPola, SiiTypPola, SiiCol1, SiiCol2, SiiText1, SiiRow1) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    id, (int)p.pole, (int)p.typPola, p.kolumna1, p.kolumna2, p.tekst1, p.wiersz);
            return id;
        }

        /// <summary>
        /// Główne okno programu, pokazane, z wybranym szablonem kartotek.
        /// </summary>
        protected static FrmMain OknoGlowne(int idSzablonu = 0)
        {
            Program.frmMain = new FrmMain();
            Program.frmMain.Show();
            Pole<DevExpress.XtraEditors.LookUpEdit>(Program.frmMain, "lookSzablon").EditValue = idSzablonu;
            return Program.frmMain;
        }

        protected static T Pole<T>(object obiekt, string nazwa)
        {
            for (Type typ = obiekt.GetType(); typ != null; typ = typ.BaseType)
            {
                FieldInfo pole = typ.GetField(nazwa, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (pole != null)
                    return (T)pole.GetValue(obiekt);
            }
            throw new ArgumentException(nazwa);
        }
    }
}
