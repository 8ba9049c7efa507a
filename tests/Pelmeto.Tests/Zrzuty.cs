using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace Pelmeto.Tests
{
    public class ZrzutyTests : TestBazy
    {
        static void Zrzut(string nazwa) { Process.Start("import", "-window root /tmp/" + nazwa + ".png").WaitForExit(); }

        [Fact]
        public void Zrzuty()
        {
            MsSqlU_Dane();
            GdyOkno<FrmOpcje>(o => { Application.DoEvents(); Zrzut("opcje"); o.Close(); });
            new FrmOpcje().ShowDialog();
            GdyOkno<FrmAddSzablonImportu>(o => { o.txtNazwa.Text = "x"; Application.DoEvents(); Zrzut("szablon"); o.Close(); });
            new FrmAddSzablonImportu(eAction.Dodaj, 0).ShowDialog();
            GdyOkno<FrmAddSzablonImportuDok>(o => { Application.DoEvents(); Zrzut("szablondok"); o.Close(); });
            new FrmAddSzablonImportuDok(eAction.Dodaj, 0).ShowDialog();
            var m = new FrmMain(); Program.frmMain = m;
            GdyOkno<FrmMain>(o => { Application.DoEvents(); Zrzut("main"); o.Close(); });
            m.ShowDialog();
        }
        static void MsSqlU_Dane() { Pelmeto.Utils.MsSqlU.ExeCom("INSERT INTO Zzzqa_Imp_SzablImp (SiNazwa, SiTypImp) VALUES ('Kontrahenci z Excela', 1), ('Towary z Excela', 2)"); }
    }
}
