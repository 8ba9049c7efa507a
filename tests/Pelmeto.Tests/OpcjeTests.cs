/*
 * Checks that the options dialog writes its settings to the Zzzqa_Imp_Ustawienia row with UsId 1
 * only when confirmed. Zmien changes every checked control. Cancel must leave the row untouched,
 * OK must store each value, and a freshly opened dialog must show the stored values again.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class OpcjeTests : TestBazy
    {
        /// <summary>
        /// Puts a value into each option control the test checks later, including warehouse id 2,
        /// which exists only after the insert in the test.
        /// </summary>
        private static void Zmien(FrmOpcje okno)
        {
            Pole<CheckEdit>(okno, "checkLogiTylkoBledy").Checked = true;
            Pole<CheckEdit>(okno, "checkLogiNieOtwierajPliku").Checked = false;
            Pole<CheckEdit>(okno, "checkCechyCzysc").Checked = true;
            Pole<ImageComboBoxEdit>(okno, "comboKodowanie").EditValue = (int)ImportEnums.ePlikKodowanie.Utf8;
            Pole<ImageComboBoxEdit>(okno, "comboSeparator").EditValue = (int)ImportEnums.ePlikSeparator.Tabulator;
            Pole<ImageComboBoxEdit>(okno, "comboOgranicznik").EditValue = (int)ImportEnums.ePlikOgranicznik.Cudzyslow;
            Pole<LookUpEdit>(okno, "lookMagGlowny").EditValue = 2;
        }

        [Fact]
        public void OkZapisujeZmianyAnulujNie()
        {
            // Adds a second warehouse so the warehouse lookup has id 2 to select and then show by
            // name.
            MsSqlU.ExeCom("INSERT INTO Magazyny VALUES (2, 'EC', 'Magazyn Eurocash')");
            // GdyOkno runs the action once the dialog is shown, so the modal ShowDialog below
            // returns after the Cancel click.
            GdyOkno<FrmOpcje>(o => { Zmien(o); Pole<Button>(o, "btnCancel").PerformClick(); });
            Assert.Equal(DialogResult.Cancel, new FrmOpcje().ShowDialog());
            // Cancel left the clearing flag false even though Zmien had checked it.
            Assert.False((bool)MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Imp_Ustawienia WHERE UsId = 1")["UsCechyCzysc"]);

            Assert.Equal(DialogResult.OK, PokazIZatwierdz(new FrmOpcje(), Zmien));
            DataRow ustawienia = MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Imp_Ustawienia WHERE UsId = 1");
            Assert.True((bool)ustawienia["UsLogiTylkoBledy"]);
            Assert.False((bool)ustawienia["UsLogiNieOtwPliku"]);
            Assert.True((bool)ustawienia["UsCechyCzysc"]);
            Assert.Equal((int)ImportEnums.ePlikKodowanie.Utf8, ustawienia["UsPlikKodowanie"]);
            Assert.Equal((int)ImportEnums.ePlikSeparator.Tabulator, ustawienia["UsPlikSeparator"]);
            Assert.Equal((int)ImportEnums.ePlikOgranicznik.Cudzyslow, ustawienia["UsPlikOgranicznik"]);
            Assert.Equal(2, ustawienia["UsEcIdMagazyn"]);

            // A new dialog loads the saved row, so its controls show the stored values, with the
            // encoding and warehouse rendered as display text.
            using (FrmOpcje okno = new FrmOpcje())
            {
                okno.Show();
                Assert.True(Pole<CheckEdit>(okno, "checkCechyCzysc").Checked);
                Assert.Equal("utf-8", Pole<ImageComboBoxEdit>(okno, "comboKodowanie").Text);
                Assert.Equal("Magazyn Eurocash", Pole<LookUpEdit>(okno, "lookMagGlowny").Text);
            }
        }
    }
}
