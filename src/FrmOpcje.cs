/*
 * Shows the import options and saves them back to the database. On load it fills the three
 * file-format combos from their enums and the warehouse lookup, then copies the settings row with
 * id 1 into the editors. When the dialog closes with OK, it writes all the editor values back in
 * one UPDATE. The constructor also attaches validation rules to the mail and SMS editors created
 * by the designer part of the class.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pelmeto.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using System.Data.SqlClient;

namespace Pelmeto
{
    public partial class FrmOpcje
        : FrmStandart
    {
        public FrmOpcje()
        {
            // Must come before UstawienieRegulSprawdzania, because the rules take the editors it
            // creates; the hidden-copy rule would otherwise hold a null checkbox and throw in
            // Validate.
            InitializeComponent();

            UstawienieRegulSprawdzania();


        }

        private void UstawienieRegulSprawdzania()
        {
            VrNiePuste vrNiePuste = new VrNiePuste();
            VrEmail vrEmail = new VrEmail(false);
            VrLiczbaInt vrLiczbaInt = new VrLiczbaInt();
            VrEmailCopiiUkrytej vrEmailCopiiUkrytej = new VrEmailCopiiUkrytej(false, checkMailBezKopii);

            ValidatorEmail.SetValidationRule(txtMailEmail, vrNiePuste);
            ValidatorEmail.SetValidationRule(txtMailSmtp, vrNiePuste);
            ValidatorEmail.SetValidationRule(txtMailUser, vrNiePuste);
            ValidatorEmail.SetValidationRule(txtMailPassword, vrNiePuste);
            ValidatorEmail.SetValidationRule(txtMailPort, vrNiePuste);
            ValidatorEmail.SetValidationRule(txtMailCopyUkr, vrEmailCopiiUkrytej);
            ValidatorSms.SetValidationRule(txtSmsLogin, vrNiePuste);
            ValidatorSms.SetValidationRule(txtSmsHaslo, vrNiePuste);

            // The provider keeps one rule per control, so these calls give txtMailEmail the
            // address check and txtMailPort the integer check in place of the non-empty rule set
            // above.
            ValidatorEmail.SetValidationRule(txtMailEmail, vrEmail);
            ValidatorEmail.SetValidationRule(txtMailCopyUkr, vrEmailCopiiUkrytej);
            ValidatorEmail.SetValidationRule(txtMailPort, vrLiczbaInt);
        }

        private void FrmUstawienia_Load(object sender, EventArgs e)
        {
            ImportDatabaseHelper.MagazynyToLookUp(lookMagGlowny, ConstU.NieWybrCombo);
            // Each item shows the text from ImportEnums.Get, stores the enum's int as its value
            // and uses image index -1, so no image. The stored integer columns match these values
            // directly.
            foreach (ImportEnums.ePlikKodowanie it in Enum.GetValues(typeof(ImportEnums.ePlikKodowanie)))
                comboKodowanie.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ImportEnums.Get(it), (int)it, -1));
            foreach (ImportEnums.ePlikSeparator it in Enum.GetValues(typeof(ImportEnums.ePlikSeparator)))
                comboSeparator.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ImportEnums.Get(it), (int)it, -1));
            foreach (ImportEnums.ePlikOgranicznik it in Enum.GetValues(typeof(ImportEnums.ePlikOgranicznik)))
                comboOgranicznik.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ImportEnums.Get(it), (int)it, -1));

            // The combos are filled before this read, so the EditValue set below finds a matching
            // item to display.
            string query = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
            DataRow dataRow = MsSqlU.ExeComToDataRow(query);

            // A direct cast: a DBNull in these bit columns throws InvalidCastException and stops
            // the load.
            checkLogiTylkoBledy.Checked = (bool)dataRow[ColumnNames.us.UsLogiTylkoBledy.ToString()];
            checkLogiNieOtwierajPliku.Checked = (bool)dataRow[ColumnNames.us.UsLogiNieOtwPliku.ToString()];
            checkCechyCzysc.Checked = (bool)dataRow[ColumnNames.us.UsCechyCzysc.ToString()];
            comboKodowanie.EditValue = dataRow[ColumnNames.us.UsPlikKodowanie.ToString()];
            comboSeparator.EditValue = dataRow[ColumnNames.us.UsPlikSeparator.ToString()];
            comboOgranicznik.EditValue = dataRow[ColumnNames.us.UsPlikOgranicznik.ToString()];
            lookMagGlowny.EditValue = dataRow[ColumnNames.us.UsEcIdMagazyn.ToString()];
        }

        #region Walidator email

        /// <summary>
        /// A warning-level rule for the hidden-copy address that is tied to the "no hidden copy"
        /// checkbox passed in.
        /// </summary>
        public class VrEmailCopiiUkrytej
            : ValidationRule
        {
            private bool mozeBycPusty;
            private DevExpress.XtraEditors.CheckEdit _checkEdit = null;

            public VrEmailCopiiUkrytej(bool MozeBycPusty, DevExpress.XtraEditors.CheckEdit checkEdit)
            {
                base.ErrorType = ErrorType.Warning;
                mozeBycPusty = MozeBycPusty;
                _checkEdit = checkEdit;
            }

            public override bool Validate(Control control, object value)
            {
                // With the checkbox ticked the text is not checked, so an empty or malformed
                // address passes.
                if (_checkEdit.Checked == true)
                    return true;

                // ValidacjaU.Email returns an error message, or an empty string when the address
                // is accepted. That message becomes the text shown by the provider.
                base.ErrorText = ValidacjaU.Email(control.Text, mozeBycPusty);
                if (base.ErrorText.Length > 0)
                    return false;
                return true;
            }
        }
        #endregion

        #region Zapis ustawień

        private void FrmUstawienia_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Skips the write if an earlier handler has already cancelled the close.
                    if (e.Cancel == false)
                    {
                        // The statement has no WHERE, so it sets every row of the table, while
                        // Load reads only the row with UsId 1. A null EditValue concatenates as
                        // nothing and leaves an empty value after "=".
                        string query = "UPDATE " + eTabl.Zzzqa_Imp_Ustawienia + " SET " +
                            ColumnNames.us.UsLogiTylkoBledy + " = " + kU.b(checkLogiTylkoBledy.Checked) + ", " +
                            ColumnNames.us.UsLogiNieOtwPliku + " = " + kU.b(checkLogiNieOtwierajPliku.Checked) + ", " +
                            ColumnNames.us.UsCechyCzysc + " = " + kU.b(checkCechyCzysc.Checked) + ", " +
                            ColumnNames.us.UsPlikKodowanie + " = " + comboKodowanie.EditValue + ", " +
                            ColumnNames.us.UsPlikOgranicznik + " = " + comboOgranicznik.EditValue + ", " +
                            ColumnNames.us.UsPlikSeparator + " = " + comboSeparator.EditValue + ", " +
                            ColumnNames.us.UsEcIdMagazyn + " = " + lookMagGlowny.EditValue + ""
                            ;
                        MsSqlU.ExeCom(query);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only shown to the user; e.Cancel stays false, so the form still
                    // closes without the settings being saved.
                    MsgU.ErrorStandart(ex.Message);
                }
            }
        } 
        #endregion

        private void tabOpcje_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
        }
    }
}
