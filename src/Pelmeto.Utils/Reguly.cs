/*
 * Three validation rules for the DevExpress error provider. Each one reads the control's Text
 * rather than the value it is passed, and reports a failure by returning false with ErrorText as
 * the message.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Pole nie może być puste.
    /// </summary>
    public class VrNiePuste : ValidationRule
    {
        public VrNiePuste()
        {
            ErrorText = "Pole nie może być puste";
        }

        /// <summary>
        /// Whitespace counts as empty, because the text is trimmed first: "  " trims to length 0
        /// and fails.
        /// </summary>
        public override bool Validate(Control control, object value)
        {
            return control.Text.Trim().Length > 0;
        }
    }

    /// <summary>
    /// Pole z adresem e-mail.
    /// </summary>
    public class VrEmail : ValidationRule
    {
        private bool mozeBycPusty;

        public VrEmail(bool mozeBycPusty)
        {
            this.mozeBycPusty = mozeBycPusty;
        }

        public override bool Validate(Control control, object value)
        {
            // ErrorText is rewritten on every call because the message comes from
            // ValidacjaU.Email. An empty result means the address passed.
            ErrorText = ValidacjaU.Email(control.Text, mozeBycPusty);
            return ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Pole z liczbą całkowitą.
    /// </summary>
    public class VrLiczbaInt : ValidationRule
    {
        public VrLiczbaInt()
        {
            ErrorText = "Wartość musi być liczbą całkowitą";
        }

        public override bool Validate(Control control, object value)
        {
            int liczba;
            // Surrounding spaces are trimmed first. " 12 " passes, while "12.5" and "" fail.
            return int.TryParse(control.Text.Trim(), out liczba);
        }
    }
}
