/*
 * Tests the template editor FrmAddSzablonImportu in add, edit and copy modes. Ustaw fills rows of
 * its field grid, PokazIZatwierdz shows and confirms the dialog, and Mapowania reads back what was
 * saved in Zzzqa_Imp_SzablImpItem. An invalid name or mapping must keep the dialog open, mark the
 * offending grid rows with column errors and save nothing.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class SzablonyTests : TestBazy
    {
        /// <summary>
        /// Ustawia w gridzie pól szablonu kolumny i tekst pola.
        /// </summary>
        internal static DataRow Ustaw(FrmAddSzablonImportu okno, object pole, int kolumna1, string tekst1 = "", int kolumna2 = 0)
        {
            // Rows are found by the int value of the field enum in 'Nazwa pola', and indexing [0]
            // throws if no row has it. Kolumna 2 is reset to 0 unless given. The row is returned
            // so callers can inspect its errors later.
            DataTable pola = Pole<GridPodstawowy>(okno, "gridKontrahent").DataSource as DataTable;
            DataRow wiersz = pola.Select("[Nazwa pola] = " + (int)pole)[0];
            wiersz["Kolumna 1"] = kolumna1;
            wiersz["Kolumna 2"] = kolumna2;
            wiersz["Tekst 1"] = tekst1;
            return wiersz;
        }

        private static string Mapowania(int idSzablonu)
        {
            // Lists only fields that have a column or a text, ordered by field id, each as
            // 'id,column,text' joined by '; '. For example, Symbol on column 1 gives '1,1,'.
            DataTable pola = MsSqlU.ExeComToDataTable("SELECT SiiIdPola, SiiCol1, SiiText1 FROM Zzzqa_Imp_SzablImpItem WHERE SiiIdSzablonu = @p0 AND (SiiCol1 > 0 OR SiiText1 <> '') ORDER BY SiiIdPola", idSzablonu);
            return string.Join("; ", pola.Rows.Cast<DataRow>().Select(w => string.Join(",", w.ItemArray)));
        }

        [Fact]
        public void DodanySzablonMaMapowaniaEdycjaJePokazujeAPowielenieKopiuje()
        {
            Assert.Equal(DialogResult.OK, PokazIZatwierdz(new FrmAddSzablonImportu(eAction.Dodaj, 0), o =>
            {
                o.txtNazwa.Text = "Towary A";
                Ustaw(o, eImpTowary.Symbol, 1);
                Ustaw(o, eImpTowary.Nazwa, 2, "Produkt ");
                Ustaw(o, eImpTowary.Opis, 3);
            }));
            int id = MsSqlU.ExeComToInt("SELECT SiId FROM Zzzqa_Imp_SzablImp WHERE SiNazwa = 'Towary A'");
            // Field ids 1, 30 and 35 are the int values of Symbol, Nazwa and Opis. The trailing
            // space of 'Produkt ' is stored exactly as typed.
            Assert.Equal("1,1,; 30,2,Produkt ; 35,3,", Mapowania(id));

            using (FrmAddSzablonImportu okno = new FrmAddSzablonImportu(eAction.Edytuj, id))
            {
                okno.Show();
                // Editing keeps the card type fixed by making its combo read-only.
                Assert.Equal((int)eTypKartoteki.Towary, Pole<ImageComboBoxEdit>(okno, "comboTyp").EditValue);
                Assert.True(Pole<ImageComboBoxEdit>(okno, "comboTyp").Properties.ReadOnly);
                DataTable pola = Pole<GridPodstawowy>(okno, "gridKontrahent").DataSource as DataTable;
                Assert.Equal("Produkt ", pola.Select("[Nazwa pola] = 30")[0]["Tekst 1"]);

                // "Wyczyść zaznaczone" czyści zaznaczony wiersz (Opis)
                DataGridView tabela = Pole<GridPodstawowy>(okno, "gridKontrahent").Controls.OfType<DataGridView>().First();
                // edytować można tylko sześć kolumn mapowania, nie "Id" ani "Nazwa pola"
                Assert.Equal(new[] { "Id", "Nazwa pola" }, tabela.Columns.Cast<DataGridViewColumn>().Where(k => k.ReadOnly).Select(k => k.Name));
                Assert.Equal(6, tabela.Columns.Cast<DataGridViewColumn>().Count(k => !k.ReadOnly));
                // Only the Opis row (field 35) is selected before the private link handler is
                // invoked through reflection with a null sender and null arguments.
                tabela.ClearSelection();
                tabela.Rows.Cast<DataGridViewRow>().First(w => ((DataRowView)w.DataBoundItem)["Nazwa pola"].Equals(35)).Selected = true;
                okno.GetType().GetMethod("llblWyczyscZaznaczone_OpenLink", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(okno, new object[] { null, null });
                // The handler clears the selected row, so Kolumna 1 of Opis drops to 0.
                Assert.Equal(0, pola.Select("[Nazwa pola] = 35")[0]["Kolumna 1"]);
            }

            // The edit dialog above was closed without confirming, so the original still maps Opis
            // to column 3. Copy mode saves those mappings under a new id with the new name, and
            // both must match.
            Assert.Equal(DialogResult.OK, PokazIZatwierdz(new FrmAddSzablonImportu(eAction.Powiel, id), o => o.txtNazwa.Text = "Towary B"));
            int idKopii = MsSqlU.ExeComToInt("SELECT SiId FROM Zzzqa_Imp_SzablImp WHERE SiNazwa = 'Towary B'");
            Assert.NotEqual(id, idKopii);
            Assert.Equal(Mapowania(id), Mapowania(idKopii));
        }

        [Fact]
        public void NazwaKrotkaLubZajetaIBledneMapowaniaZostawiajaOknoOtwarte()
        {
            MsSqlU.ExeCom("INSERT INTO Zzzqa_Imp_SzablImp (SiNazwa, SiTypImp) VALUES ('Zajęta', 1)");
            // 'A' is rejected as too short and 'Zajęta' as already taken, so each attempt ends
            // with Cancel.
            foreach (string nazwa in new[] { "A", "Zajęta" })
                Assert.Equal(DialogResult.Cancel, PokazIZatwierdz(new FrmAddSzablonImportu(eAction.Dodaj, 0), o =>
                {
                    o.txtNazwa.Text = nazwa;
                    Ustaw(o, eImpTowary.Symbol, 1);
                }));

            // The rows are captured inside the lambda so their column errors can be checked after
            // the dialog closes.
            DataRow symbol = null, netto = null, brutto = null, ilosc = null;
            Assert.Equal(DialogResult.Cancel, PokazIZatwierdz(new FrmAddSzablonImportu(eAction.Dodaj, 0), o =>
            {
                o.txtNazwa.Text = "Towary C";
                // The text 'T' without a column does not count as setting the symbol.
                symbol = Ustaw(o, eImpTowary.Symbol, 0, "T");
                netto = Ustaw(o, eImpTowary.Cena1Netto, 2);
                // Setting both the net and gross price marks both rows with the same error.
                brutto = Ustaw(o, eImpTowary.Cena1Brutto, 3);
                Ustaw(o, eImpTowary.Skladnik1, 4);
                // Component 1 mapped to column 4 without a quantity column puts the error on the
                // quantity row.
                ilosc = Ustaw(o, eImpTowary.IloscSkladnika1, 0);
            }));
            Assert.Equal("Nie ustawiono symbolu", symbol.GetColumnError("Nazwa pola"));
            Assert.Equal("Można ustawić tylko jedną z cen: netto, brutto, narzut lub marża", netto.GetColumnError("Nazwa pola"));
            Assert.Equal(netto.GetColumnError("Nazwa pola"), brutto.GetColumnError("Nazwa pola"));
            Assert.Equal("Nie jest ustawiona ilość składnika", ilosc.GetColumnError("Nazwa pola"));
            // Only the 'Zajęta' row inserted at the start exists, so none of the rejected dialogs
            // saved a template.
            Assert.Equal(1, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM Zzzqa_Imp_SzablImp"));
        }
    }
}
