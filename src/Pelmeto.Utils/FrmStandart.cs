/*
 * Builds the base dialog: two protected buttons that end a modal ShowDialog with OK or Cancel, and
 * a fixed, unsizable window that stays off the taskbar and is centred on its owner. No Location is
 * set for the buttons here.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Okno dialogowe z przyciskami OK i Anuluj, z którego wychodzą formularze programu.
    /// </summary>
    public class FrmStandart : Form
    {
        protected Button btnOk;
        protected Button btnCancel;

        public FrmStandart()
        {
            btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // Enter and Esc trigger these buttons, so either key closes the dialog with that
            // button's DialogResult.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
