namespace Pelmeto
{
    partial class FrmOpcje
        : Pelmeto.Utils.FrmStandart
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOpcje));
            this.pageSms = new DevExpress.XtraTab.XtraTabPage();
            this.lblSmsPoleod = new DevExpress.XtraEditors.LabelControl();
            this.txtSmsPoleod = new DevExpress.XtraEditors.TextEdit();
            this.txtSmsLogin = new DevExpress.XtraEditors.TextEdit();
            this.lblSmsAdres = new DevExpress.XtraEditors.LabelControl();
            this.lblSmsLogin = new DevExpress.XtraEditors.LabelControl();
            this.txtSmsHaslo = new DevExpress.XtraEditors.TextEdit();
            this.txtSmsAdres = new DevExpress.XtraEditors.TextEdit();
            this.lblSmsHaslo = new DevExpress.XtraEditors.LabelControl();
            this.pageEmail = new DevExpress.XtraTab.XtraTabPage();
            this.checkMailSsl = new DevExpress.XtraEditors.CheckEdit();
            this.checkMailBezKopii = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtMailCopyUkr = new DevExpress.XtraEditors.TextEdit();
            this.txtMailEmail = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.txtMailPort = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.txtMailFrom = new DevExpress.XtraEditors.TextEdit();
            this.txtMailPassword = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.txtMailUser = new DevExpress.XtraEditors.TextEdit();
            this.txtMailSmtp = new DevExpress.XtraEditors.TextEdit();
            this.tabOpcje = new DevExpress.XtraTab.XtraTabControl();
            this.pageInne = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lookCecha = new DevExpress.XtraEditors.LookUpEdit();
            this.checkNieNiesciag = new DevExpress.XtraEditors.CheckEdit();
            this.checkTray = new DevExpress.XtraEditors.CheckEdit();
            this.checkAutorun = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.label16 = new DevExpress.XtraEditors.LabelControl();
            this.calcOdsetki = new DevExpress.XtraEditors.CalcEdit();
            this.comboOdsetki = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinIloscWiadNaMin = new DevExpress.XtraEditors.SpinEdit();
            this.ValidatorEmail = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.ValidatorSms = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.checkLogiNieOtwierajPliku = new DevExpress.XtraEditors.CheckEdit();
            this.checkLogiTylkoBledy = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.comboOgranicznik = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.comboSeparator = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.comboKodowanie = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.checkCechyCzysc = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.lookMagGlowny = new DevExpress.XtraEditors.LookUpEdit();
            this.pageSms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsPoleod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsLogin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsHaslo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsAdres.Properties)).BeginInit();
            this.pageEmail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkMailSsl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMailBezKopii.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailCopyUkr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailSmtp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabOpcje)).BeginInit();
            this.tabOpcje.SuspendLayout();
            this.pageInne.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lookCecha.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNieNiesciag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTray.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutorun.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcOdsetki.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOdsetki.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinIloscWiadNaMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidatorEmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidatorSms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogiNieOtwierajPliku.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogiTylkoBledy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboOgranicznik.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSeparator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboKodowanie.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkCechyCzysc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lookMagGlowny.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(158, 341);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(241, 341);
            // 
            // pageSms
            // 
            this.pageSms.Controls.Add(this.lblSmsPoleod);
            this.pageSms.Controls.Add(this.txtSmsPoleod);
            this.pageSms.Controls.Add(this.txtSmsLogin);
            this.pageSms.Controls.Add(this.lblSmsAdres);
            this.pageSms.Controls.Add(this.lblSmsLogin);
            this.pageSms.Controls.Add(this.txtSmsHaslo);
            this.pageSms.Controls.Add(this.txtSmsAdres);
            this.pageSms.Controls.Add(this.lblSmsHaslo);
            this.pageSms.Name = "pageSms";
            this.pageSms.Size = new System.Drawing.Size(316, 296);
            this.pageSms.Text = "Bramka SMS";
            // 
            // lblSmsPoleod
            // 
            this.lblSmsPoleod.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSmsPoleod.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSmsPoleod.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSmsPoleod.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSmsPoleod.Location = new System.Drawing.Point(-16, 71);
            this.lblSmsPoleod.Name = "lblSmsPoleod";
            this.lblSmsPoleod.Size = new System.Drawing.Size(125, 13);
            this.lblSmsPoleod.TabIndex = 55;
            this.lblSmsPoleod.Text = "Pole od:";
            // 
            // txtSmsPoleod
            // 
            this.txtSmsPoleod.Location = new System.Drawing.Point(115, 68);
            this.txtSmsPoleod.Name = "txtSmsPoleod";
            this.txtSmsPoleod.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSmsPoleod.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSmsPoleod.Properties.Appearance.Options.UseFont = true;
            this.txtSmsPoleod.Properties.Appearance.Options.UseForeColor = true;
            this.txtSmsPoleod.Properties.MaxLength = 11;
            this.txtSmsPoleod.Size = new System.Drawing.Size(175, 20);
            this.txtSmsPoleod.TabIndex = 51;
            // 
            // txtSmsLogin
            // 
            this.txtSmsLogin.Location = new System.Drawing.Point(115, 18);
            this.txtSmsLogin.Name = "txtSmsLogin";
            this.txtSmsLogin.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSmsLogin.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSmsLogin.Properties.Appearance.Options.UseFont = true;
            this.txtSmsLogin.Properties.Appearance.Options.UseForeColor = true;
            this.txtSmsLogin.Size = new System.Drawing.Size(175, 20);
            this.txtSmsLogin.TabIndex = 48;
            // 
            // lblSmsAdres
            // 
            this.lblSmsAdres.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSmsAdres.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSmsAdres.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSmsAdres.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSmsAdres.Location = new System.Drawing.Point(-10, 96);
            this.lblSmsAdres.Name = "lblSmsAdres";
            this.lblSmsAdres.Size = new System.Drawing.Size(119, 13);
            this.lblSmsAdres.TabIndex = 53;
            this.lblSmsAdres.Text = "UsSmsAdres";
            this.lblSmsAdres.Visible = false;
            // 
            // lblSmsLogin
            // 
            this.lblSmsLogin.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSmsLogin.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSmsLogin.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSmsLogin.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSmsLogin.Location = new System.Drawing.Point(-9, 21);
            this.lblSmsLogin.Name = "lblSmsLogin";
            this.lblSmsLogin.Size = new System.Drawing.Size(118, 13);
            this.lblSmsLogin.TabIndex = 50;
            this.lblSmsLogin.Text = "Użytkownik:";
            // 
            // txtSmsHaslo
            // 
            this.txtSmsHaslo.Location = new System.Drawing.Point(115, 43);
            this.txtSmsHaslo.Name = "txtSmsHaslo";
            this.txtSmsHaslo.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSmsHaslo.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSmsHaslo.Properties.Appearance.Options.UseFont = true;
            this.txtSmsHaslo.Properties.Appearance.Options.UseForeColor = true;
            this.txtSmsHaslo.Properties.UseSystemPasswordChar = true;
            this.txtSmsHaslo.Size = new System.Drawing.Size(175, 20);
            this.txtSmsHaslo.TabIndex = 49;
            // 
            // txtSmsAdres
            // 
            this.txtSmsAdres.Location = new System.Drawing.Point(115, 93);
            this.txtSmsAdres.Name = "txtSmsAdres";
            this.txtSmsAdres.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSmsAdres.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSmsAdres.Properties.Appearance.Options.UseFont = true;
            this.txtSmsAdres.Properties.Appearance.Options.UseForeColor = true;
            this.txtSmsAdres.Size = new System.Drawing.Size(175, 20);
            this.txtSmsAdres.TabIndex = 54;
            this.txtSmsAdres.Visible = false;
            // 
            // lblSmsHaslo
            // 
            this.lblSmsHaslo.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSmsHaslo.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSmsHaslo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSmsHaslo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSmsHaslo.Location = new System.Drawing.Point(-10, 46);
            this.lblSmsHaslo.Name = "lblSmsHaslo";
            this.lblSmsHaslo.Size = new System.Drawing.Size(119, 13);
            this.lblSmsHaslo.TabIndex = 52;
            this.lblSmsHaslo.Text = "Hasło:";
            // 
            // pageEmail
            // 
            this.pageEmail.Controls.Add(this.checkMailSsl);
            this.pageEmail.Controls.Add(this.checkMailBezKopii);
            this.pageEmail.Controls.Add(this.labelControl1);
            this.pageEmail.Controls.Add(this.txtMailCopyUkr);
            this.pageEmail.Controls.Add(this.txtMailEmail);
            this.pageEmail.Controls.Add(this.label2);
            this.pageEmail.Controls.Add(this.label6);
            this.pageEmail.Controls.Add(this.txtMailPort);
            this.pageEmail.Controls.Add(this.label3);
            this.pageEmail.Controls.Add(this.txtMailFrom);
            this.pageEmail.Controls.Add(this.txtMailPassword);
            this.pageEmail.Controls.Add(this.label5);
            this.pageEmail.Controls.Add(this.label4);
            this.pageEmail.Controls.Add(this.label1);
            this.pageEmail.Controls.Add(this.txtMailUser);
            this.pageEmail.Controls.Add(this.txtMailSmtp);
            this.pageEmail.Name = "pageEmail";
            this.pageEmail.Size = new System.Drawing.Size(316, 296);
            this.pageEmail.Text = "E-mail";
            // 
            // checkMailSsl
            // 
            this.checkMailSsl.Location = new System.Drawing.Point(164, 68);
            this.checkMailSsl.Name = "checkMailSsl";
            this.checkMailSsl.Properties.Caption = "Używaj SSL";
            this.checkMailSsl.Size = new System.Drawing.Size(86, 19);
            this.checkMailSsl.TabIndex = 710;
            // 
            // checkMailBezKopii
            // 
            this.checkMailBezKopii.Location = new System.Drawing.Point(113, 193);
            this.checkMailBezKopii.Name = "checkMailBezKopii";
            this.checkMailBezKopii.Properties.Caption = "Nie wysyłaj kopii ukrytej";
            this.checkMailBezKopii.Size = new System.Drawing.Size(177, 19);
            this.checkMailBezKopii.TabIndex = 709;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelControl1.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new System.Drawing.Point(15, 167);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(95, 21);
            this.labelControl1.TabIndex = 708;
            this.labelControl1.Text = "E-mail kopii ukrytej:";
            // 
            // txtMailCopyUkr
            // 
            this.txtMailCopyUkr.Location = new System.Drawing.Point(115, 168);
            this.txtMailCopyUkr.Name = "txtMailCopyUkr";
            this.txtMailCopyUkr.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailCopyUkr.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailCopyUkr.Properties.Appearance.Options.UseFont = true;
            this.txtMailCopyUkr.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailCopyUkr.Properties.MaxLength = 100;
            this.txtMailCopyUkr.Size = new System.Drawing.Size(175, 20);
            this.txtMailCopyUkr.TabIndex = 707;
            // 
            // txtMailEmail
            // 
            this.txtMailEmail.Location = new System.Drawing.Point(115, 18);
            this.txtMailEmail.Name = "txtMailEmail";
            this.txtMailEmail.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailEmail.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailEmail.Properties.Appearance.Options.UseFont = true;
            this.txtMailEmail.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailEmail.Properties.MaxLength = 100;
            this.txtMailEmail.Size = new System.Drawing.Size(175, 20);
            this.txtMailEmail.TabIndex = 524;
            // 
            // label2
            // 
            this.label2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label2.Location = new System.Drawing.Point(52, 96);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 530;
            this.label2.Text = "Użytkownik:";
            // 
            // label6
            // 
            this.label6.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label6.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label6.Location = new System.Drawing.Point(79, 21);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 13);
            this.label6.TabIndex = 535;
            this.label6.Text = "E-mail:";
            // 
            // txtMailPort
            // 
            this.txtMailPort.EditValue = "587";
            this.txtMailPort.Location = new System.Drawing.Point(115, 68);
            this.txtMailPort.Name = "txtMailPort";
            this.txtMailPort.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailPort.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailPort.Properties.Appearance.Options.UseFont = true;
            this.txtMailPort.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailPort.Properties.MaxLength = 5;
            this.txtMailPort.Size = new System.Drawing.Size(43, 20);
            this.txtMailPort.TabIndex = 526;
            // 
            // label3
            // 
            this.label3.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label3.Location = new System.Drawing.Point(78, 121);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 13);
            this.label3.TabIndex = 531;
            this.label3.Text = "Hasło:";
            // 
            // txtMailFrom
            // 
            this.txtMailFrom.Location = new System.Drawing.Point(115, 143);
            this.txtMailFrom.Name = "txtMailFrom";
            this.txtMailFrom.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailFrom.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailFrom.Properties.Appearance.Options.UseFont = true;
            this.txtMailFrom.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailFrom.Size = new System.Drawing.Size(175, 20);
            this.txtMailFrom.TabIndex = 533;
            // 
            // txtMailPassword
            // 
            this.txtMailPassword.Location = new System.Drawing.Point(115, 118);
            this.txtMailPassword.Name = "txtMailPassword";
            this.txtMailPassword.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailPassword.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailPassword.Properties.Appearance.Options.UseFont = true;
            this.txtMailPassword.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailPassword.Properties.MaxLength = 100;
            this.txtMailPassword.Properties.UseSystemPasswordChar = true;
            this.txtMailPassword.Size = new System.Drawing.Size(175, 20);
            this.txtMailPassword.TabIndex = 528;
            // 
            // label5
            // 
            this.label5.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label5.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label5.Location = new System.Drawing.Point(15, 146);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 534;
            this.label5.Text = "Nazwa wyświetlana:";
            // 
            // label4
            // 
            this.label4.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label4.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label4.Location = new System.Drawing.Point(88, 71);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(22, 13);
            this.label4.TabIndex = 532;
            this.label4.Text = "Port:";
            // 
            // label1
            // 
            this.label1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label1.Location = new System.Drawing.Point(41, 46);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 529;
            this.label1.Text = "Serwer SMTP:";
            // 
            // txtMailUser
            // 
            this.txtMailUser.Location = new System.Drawing.Point(115, 93);
            this.txtMailUser.Name = "txtMailUser";
            this.txtMailUser.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailUser.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailUser.Properties.Appearance.Options.UseFont = true;
            this.txtMailUser.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailUser.Properties.MaxLength = 100;
            this.txtMailUser.Size = new System.Drawing.Size(175, 20);
            this.txtMailUser.TabIndex = 527;
            // 
            // txtMailSmtp
            // 
            this.txtMailSmtp.Location = new System.Drawing.Point(115, 43);
            this.txtMailSmtp.Name = "txtMailSmtp";
            this.txtMailSmtp.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtMailSmtp.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMailSmtp.Properties.Appearance.Options.UseFont = true;
            this.txtMailSmtp.Properties.Appearance.Options.UseForeColor = true;
            this.txtMailSmtp.Properties.MaxLength = 100;
            this.txtMailSmtp.Size = new System.Drawing.Size(175, 20);
            this.txtMailSmtp.TabIndex = 525;
            // 
            // tabOpcje
            // 
            this.tabOpcje.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tabOpcje.Location = new System.Drawing.Point(14, 341);
            this.tabOpcje.Name = "tabOpcje";
            this.tabOpcje.SelectedTabPage = this.pageEmail;
            this.helpProvider1.SetShowHelp(this.tabOpcje, false);
            this.tabOpcje.Size = new System.Drawing.Size(322, 324);
            this.tabOpcje.TabIndex = 745;
            this.tabOpcje.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageEmail,
            this.pageSms,
            this.pageInne});
            this.tabOpcje.Visible = false;
            this.tabOpcje.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabOpcje_SelectedPageChanged);
            // 
            // pageInne
            // 
            this.pageInne.Controls.Add(this.labelControl4);
            this.pageInne.Controls.Add(this.lookCecha);
            this.pageInne.Controls.Add(this.checkNieNiesciag);
            this.pageInne.Controls.Add(this.checkTray);
            this.pageInne.Controls.Add(this.checkAutorun);
            this.pageInne.Controls.Add(this.labelControl3);
            this.pageInne.Controls.Add(this.labelControl2);
            this.pageInne.Controls.Add(this.label16);
            this.pageInne.Controls.Add(this.calcOdsetki);
            this.pageInne.Controls.Add(this.comboOdsetki);
            this.pageInne.Controls.Add(this.spinIloscWiadNaMin);
            this.pageInne.Name = "pageInne";
            this.pageInne.Size = new System.Drawing.Size(316, 296);
            this.pageInne.Text = "Inne";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 236);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(242, 13);
            this.labelControl4.TabIndex = 759;
            this.labelControl4.Text = "Nie generuj wiadomości dla kontrahentów z cechą:";
            // 
            // lookCecha
            // 
            this.lookCecha.Location = new System.Drawing.Point(12, 255);
            this.lookCecha.Name = "lookCecha";
            this.lookCecha.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this.lookCecha.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.lookCecha.Properties.NullText = "(nie wybrano)";
            this.lookCecha.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.lookCecha.Properties.ShowFooter = false;
            this.lookCecha.Properties.ShowHeader = false;
            this.lookCecha.Size = new System.Drawing.Size(242, 20);
            this.lookCecha.TabIndex = 758;
            // 
            // checkNieNiesciag
            // 
            this.checkNieNiesciag.Location = new System.Drawing.Point(10, 209);
            this.checkNieNiesciag.Name = "checkNieNiesciag";
            this.checkNieNiesciag.Properties.Caption = "Nie generuj wiadomości dla rozrachunków nieściągalnych";
            this.checkNieNiesciag.Size = new System.Drawing.Size(294, 19);
            this.checkNieNiesciag.TabIndex = 757;
            // 
            // checkTray
            // 
            this.checkTray.Location = new System.Drawing.Point(10, 134);
            this.checkTray.Name = "checkTray";
            this.checkTray.Properties.Caption = "Ikona programu w zasobniku systemowym (trayu)";
            this.checkTray.Size = new System.Drawing.Size(277, 19);
            this.checkTray.TabIndex = 755;
            // 
            // checkAutorun
            // 
            this.checkAutorun.Location = new System.Drawing.Point(10, 109);
            this.checkAutorun.Name = "checkAutorun";
            this.checkAutorun.Properties.Caption = "Uruchamiaj razem z Windowsem";
            this.checkAutorun.Size = new System.Drawing.Size(277, 19);
            this.checkAutorun.TabIndex = 754;
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelControl3.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl3.Location = new System.Drawing.Point(12, 17);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(204, 21);
            this.labelControl3.TabIndex = 712;
            this.labelControl3.Text = "Liczba wysyłanych wiadomości na minutę:";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl2.Location = new System.Drawing.Point(81, 49);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(107, 13);
            this.labelControl2.TabIndex = 526;
            this.labelControl2.Text = "Odsetki umowne:";
            // 
            // label16
            // 
            this.label16.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label16.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label16.Location = new System.Drawing.Point(76, 76);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(112, 13);
            this.label16.TabIndex = 525;
            this.label16.Text = "Sposób naliczania:";
            // 
            // calcOdsetki
            // 
            this.calcOdsetki.Location = new System.Drawing.Point(194, 45);
            this.calcOdsetki.Name = "calcOdsetki";
            this.calcOdsetki.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.calcOdsetki.Properties.Mask.EditMask = "p";
            this.calcOdsetki.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.calcOdsetki.Properties.MaxLength = 100;
            this.calcOdsetki.Size = new System.Drawing.Size(93, 20);
            this.calcOdsetki.TabIndex = 524;
            // 
            // comboOdsetki
            // 
            this.comboOdsetki.Location = new System.Drawing.Point(194, 73);
            this.comboOdsetki.Name = "comboOdsetki";
            this.comboOdsetki.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboOdsetki.Properties.Items.AddRange(new object[] {
            "Dziennie",
            "Rocznie"});
            this.comboOdsetki.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboOdsetki.Size = new System.Drawing.Size(93, 20);
            this.comboOdsetki.TabIndex = 523;
            // 
            // spinIloscWiadNaMin
            // 
            this.spinIloscWiadNaMin.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinIloscWiadNaMin.Location = new System.Drawing.Point(221, 18);
            this.spinIloscWiadNaMin.Name = "spinIloscWiadNaMin";
            this.spinIloscWiadNaMin.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.spinIloscWiadNaMin.Properties.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.spinIloscWiadNaMin.Properties.Appearance.Options.UseFont = true;
            this.spinIloscWiadNaMin.Properties.Appearance.Options.UseForeColor = true;
            this.spinIloscWiadNaMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinIloscWiadNaMin.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.spinIloscWiadNaMin.Properties.Mask.EditMask = "d";
            this.spinIloscWiadNaMin.Properties.MaxLength = 100;
            this.spinIloscWiadNaMin.Properties.MaxValue = new decimal(new int[] {
            120000,
            0,
            0,
            0});
            this.spinIloscWiadNaMin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinIloscWiadNaMin.Size = new System.Drawing.Size(66, 20);
            this.spinIloscWiadNaMin.TabIndex = 711;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "QWindykacja.chm";
            // 
            // checkLogiNieOtwierajPliku
            // 
            this.checkLogiNieOtwierajPliku.Location = new System.Drawing.Point(8, 28);
            this.checkLogiNieOtwierajPliku.Name = "checkLogiNieOtwierajPliku";
            this.checkLogiNieOtwierajPliku.Properties.Caption = "Nie otwieraj pliku logów po akcji";
            this.checkLogiNieOtwierajPliku.Size = new System.Drawing.Size(179, 19);
            this.checkLogiNieOtwierajPliku.TabIndex = 758;
            // 
            // checkLogiTylkoBledy
            // 
            this.checkLogiTylkoBledy.Location = new System.Drawing.Point(193, 28);
            this.checkLogiTylkoBledy.Name = "checkLogiTylkoBledy";
            this.checkLogiTylkoBledy.Properties.Caption = "Zapisuj do logów tylko błędy";
            this.checkLogiTylkoBledy.Size = new System.Drawing.Size(277, 19);
            this.checkLogiTylkoBledy.TabIndex = 757;
            this.checkLogiTylkoBledy.Visible = false;
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.checkLogiNieOtwierajPliku);
            this.groupControl1.Controls.Add(this.checkLogiTylkoBledy);
            this.groupControl1.Location = new System.Drawing.Point(12, 12);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(305, 61);
            this.groupControl1.TabIndex = 759;
            this.groupControl1.Text = " Logi ";
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl2.Controls.Add(this.labelControl7);
            this.groupControl2.Controls.Add(this.comboOgranicznik);
            this.groupControl2.Controls.Add(this.labelControl6);
            this.groupControl2.Controls.Add(this.comboSeparator);
            this.groupControl2.Controls.Add(this.labelControl5);
            this.groupControl2.Controls.Add(this.comboKodowanie);
            this.groupControl2.Location = new System.Drawing.Point(12, 79);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(305, 113);
            this.groupControl2.TabIndex = 760;
            this.groupControl2.Text = " Wczytywanie plików tekstowych ";
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl7.Location = new System.Drawing.Point(10, 85);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(102, 13);
            this.labelControl7.TabIndex = 804;
            this.labelControl7.Text = "Ogranicznik pola:";
            // 
            // comboOgranicznik
            // 
            this.comboOgranicznik.Location = new System.Drawing.Point(118, 82);
            this.comboOgranicznik.Name = "comboOgranicznik";
            this.comboOgranicznik.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.comboOgranicznik.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.comboOgranicznik.Properties.DropDownRows = 13;
            this.comboOgranicznik.Properties.NullText = "(nie wybrano)";
            this.comboOgranicznik.Size = new System.Drawing.Size(168, 20);
            this.comboOgranicznik.TabIndex = 805;
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl6.Location = new System.Drawing.Point(10, 59);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(102, 13);
            this.labelControl6.TabIndex = 802;
            this.labelControl6.Text = "Separator:";
            // 
            // comboSeparator
            // 
            this.comboSeparator.Location = new System.Drawing.Point(118, 56);
            this.comboSeparator.Name = "comboSeparator";
            this.comboSeparator.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.comboSeparator.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.comboSeparator.Properties.DropDownRows = 13;
            this.comboSeparator.Properties.NullText = "(nie wybrano)";
            this.comboSeparator.Size = new System.Drawing.Size(168, 20);
            this.comboSeparator.TabIndex = 803;
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl5.Location = new System.Drawing.Point(10, 33);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(102, 13);
            this.labelControl5.TabIndex = 800;
            this.labelControl5.Text = "Kodowanie znaków:";
            // 
            // comboKodowanie
            // 
            this.comboKodowanie.Location = new System.Drawing.Point(118, 30);
            this.comboKodowanie.Name = "comboKodowanie";
            this.comboKodowanie.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.comboKodowanie.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.comboKodowanie.Properties.DropDownRows = 13;
            this.comboKodowanie.Properties.NullText = "(nie wybrano)";
            this.comboKodowanie.Size = new System.Drawing.Size(168, 20);
            this.comboKodowanie.TabIndex = 801;
            // 
            // groupControl3
            // 
            this.groupControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl3.Controls.Add(this.checkCechyCzysc);
            this.groupControl3.Location = new System.Drawing.Point(12, 198);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(305, 61);
            this.groupControl3.TabIndex = 761;
            this.groupControl3.Text = " Inne ";
            // 
            // checkCechyCzysc
            // 
            this.checkCechyCzysc.Location = new System.Drawing.Point(8, 28);
            this.checkCechyCzysc.Name = "checkCechyCzysc";
            this.checkCechyCzysc.Properties.Caption = "Czyszczenie cech przed rozpoczęciem importu";
            this.checkCechyCzysc.Size = new System.Drawing.Size(245, 19);
            this.checkCechyCzysc.TabIndex = 758;
            // 
            // groupControl4
            // 
            this.groupControl4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl4.Controls.Add(this.labelControl8);
            this.groupControl4.Controls.Add(this.lookMagGlowny);
            this.groupControl4.Location = new System.Drawing.Point(12, 265);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(305, 61);
            this.groupControl4.TabIndex = 762;
            this.groupControl4.Text = " EuroCash ";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelControl8.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl8.Location = new System.Drawing.Point(-98, 29);
            this.labelControl8.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(159, 18);
            this.labelControl8.TabIndex = 822;
            this.labelControl8.Text = "Magazyn:";
            // 
            // lookMagGlowny
            // 
            this.lookMagGlowny.Location = new System.Drawing.Point(74, 28);
            this.lookMagGlowny.Name = "lookMagGlowny";
            this.lookMagGlowny.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this.lookMagGlowny.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.lookMagGlowny.Properties.NullText = "(nie wybrano)";
            this.lookMagGlowny.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.lookMagGlowny.Properties.ShowFooter = false;
            this.lookMagGlowny.Properties.ShowHeader = false;
            this.lookMagGlowny.Size = new System.Drawing.Size(210, 20);
            this.lookMagGlowny.TabIndex = 821;
            // 
            // FrmOpcje
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 377);
            this.Controls.Add(this.groupControl3);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl4);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.tabOpcje);
            this.helpProvider1.SetHelpKeyword(this, "e_mail.htm");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmOpcje";
            this.helpProvider1.SetShowHelp(this, true);
            this.ShowIcon = true;
            this.Text = "Opcje";
            this.Load += new System.EventHandler(this.FrmUstawienia_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmUstawienia_FormClosing);
            this.Controls.SetChildIndex(this.tabOpcje, 0);
            this.Controls.SetChildIndex(this.groupControl1, 0);
            this.Controls.SetChildIndex(this.groupControl4, 0);
            this.Controls.SetChildIndex(this.groupControl2, 0);
            this.Controls.SetChildIndex(this.groupControl3, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.pageSms.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsPoleod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsLogin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsHaslo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmsAdres.Properties)).EndInit();
            this.pageEmail.ResumeLayout(false);
            this.pageEmail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkMailSsl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkMailBezKopii.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailCopyUkr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailSmtp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabOpcje)).EndInit();
            this.tabOpcje.ResumeLayout(false);
            this.pageInne.ResumeLayout(false);
            this.pageInne.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lookCecha.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNieNiesciag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkTray.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutorun.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcOdsetki.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOdsetki.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinIloscWiadNaMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidatorEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValidatorSms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogiNieOtwierajPliku.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogiTylkoBledy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboOgranicznik.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSeparator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboKodowanie.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkCechyCzysc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lookMagGlowny.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        
        private System.ComponentModel.IContainer components = null;

        private Microsoft.Win32.RegistryKey rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
        private string registryName = string.Empty;

        private DevExpress.XtraTab.XtraTabPage pageSms;
        private DevExpress.XtraTab.XtraTabPage pageEmail;
        private DevExpress.XtraTab.XtraTabControl tabOpcje;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtMailCopyUkr;
        private DevExpress.XtraEditors.TextEdit txtMailEmail;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.TextEdit txtMailPort;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit txtMailFrom;
        private DevExpress.XtraEditors.TextEdit txtMailPassword;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.TextEdit txtMailUser;
        private DevExpress.XtraEditors.TextEdit txtMailSmtp;
        private DevExpress.XtraEditors.LabelControl lblSmsPoleod;
        private DevExpress.XtraEditors.TextEdit txtSmsPoleod;
        private DevExpress.XtraEditors.TextEdit txtSmsLogin;
        private DevExpress.XtraEditors.LabelControl lblSmsAdres;
        private DevExpress.XtraEditors.LabelControl lblSmsLogin;
        private DevExpress.XtraEditors.TextEdit txtSmsHaslo;
        private DevExpress.XtraEditors.TextEdit txtSmsAdres;
        private DevExpress.XtraEditors.LabelControl lblSmsHaslo;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider ValidatorEmail;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider ValidatorSms;
        private DevExpress.XtraTab.XtraTabPage pageInne;
        public DevExpress.XtraEditors.LabelControl labelControl2;
        public DevExpress.XtraEditors.LabelControl label16;
        private DevExpress.XtraEditors.CalcEdit calcOdsetki;
        private DevExpress.XtraEditors.ComboBoxEdit comboOdsetki;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinIloscWiadNaMin;
        private DevExpress.XtraEditors.CheckEdit checkMailBezKopii;
        private DevExpress.XtraEditors.CheckEdit checkAutorun;
        private DevExpress.XtraEditors.CheckEdit checkTray;
        private DevExpress.XtraEditors.CheckEdit checkMailSsl;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private DevExpress.XtraEditors.CheckEdit checkNieNiesciag;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        public DevExpress.XtraEditors.LookUpEdit lookCecha;
        private DevExpress.XtraEditors.CheckEdit checkLogiNieOtwierajPliku;
        private DevExpress.XtraEditors.CheckEdit checkLogiTylkoBledy;

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        public DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.ImageComboBoxEdit comboOgranicznik;
        public DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ImageComboBoxEdit comboSeparator;
        public DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ImageComboBoxEdit comboKodowanie;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.CheckEdit checkCechyCzysc;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        public DevExpress.XtraEditors.LookUpEdit lookMagGlowny;
    }
}
