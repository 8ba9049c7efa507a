/*
 * Dialog that adds, edits or copies an import template: a name, a record type and a first-row
 * number in one table, plus the item rows shown in gridKontrahent. Edit and copy need the
 * constructor taking an action and an id, because Load reads akcja and idRekordu to pick the
 * title, load the stored row and build the duplicate-name rule. Choosing a type reloads the grid
 * through ImportDatabaseHelper. Closing with OK validates the name and the grid, writes the
 * template row, and only after that write succeeds saves the grid rows under the template id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Pelmeto.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;


namespace Pelmeto
{
    /// <summary>
    /// Saving happens only when the form closes with DialogResult.OK; any other close discards the
    /// edits.
    /// </summary>
    public class FrmAddSzablonImportu : FrmStandart
    {
        /// <summary>
        /// okreslenie sprawdzania reguł dla podanych nazw
        /// </summary>
        internal class VrOgraniczenieNazwa : ValidationRule
        {
            /// <summary>
            /// Id of the template being edited; a row with this id is left out of the duplicate
            /// search, so a template never clashes with its own name.
            /// </summary>
            private int idRekordu = 0;
            /// <summary>
            /// Kept apart from ErrorText because Validate overwrites ErrorText with the short-name
            /// message.
            /// </summary>
            private string tekstBledu;
            /// <summary>
            /// Only templates of this type are searched; the form passes no type, so Kartoteki is
            /// used.
            /// </summary>
            private eTypSzabl typSzabl;

            public VrOgraniczenieNazwa(string text, int IdRekordu, eTypSzabl TypSzabl = eTypSzabl.Kartoteki)
            {
                base.ErrorText = text;
                tekstBledu = text;
                idRekordu = IdRekordu;
                typSzabl = TypSzabl;
            }

            /// <summary>
            /// Passes when the trimmed name has at least 2 characters and no other template of the
            /// same type has the same name.
            /// </summary>
            public override bool Validate(Control control, object value)
            {
                string nazwaDoSprawdzenia = control.Text.Trim(); // zabezpieczenie przed pustymi znakami

                if (nazwaDoSprawdzenia.Length >= 2)
                {// nazwa musi mieć co najmniej 2 znaki
                    // Restores the duplicate message, since an earlier too-short check may have
                    // replaced ErrorText.
                    base.ErrorText = tekstBledu;
                    // Example: editing id 5 named "Ceny" finds no row, because id 5 is excluded;
                    // another "Ceny" of the same type gives one row and the check fails.
                    string zapytanie = "SELECT " + ColumnNames.si.SiId + " FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiNazwa + " = " + SqlValues.s(control.Text) + " AND " + ColumnNames.si.SiTypSzabl + " = " + (int)typSzabl + " AND " + ColumnNames.si.SiId + " <> " + idRekordu;
                    DataTable daneTmp = MsSqlU.ExeComToDataTable(zapytanie);
                    return (daneTmp.Rows.Count == 0);

                }
                else
                {
                    base.ErrorText = "Nazwa nie moze być krótsza niż 2 symbole";
                    return false;// jeśli jest krótsza niż dwa znaki to zwraca błąd
                }
            }
        }

        eAction akcja = eAction.Dodaj; // domyslna wartosc akcji dla formularza
        int idRekordu = 0; // dla akcji edycji przekazanie niepustej wartosci

        /// <summary>
        /// Main view of the grid, kept for reading the selected rows in
        /// llblWyczyscZaznaczone_OpenLink.
        /// </summary>
        GridView viewPozycje = null;


        public FrmAddSzablonImportu()
        {
            InitializeComponent();

            viewPozycje = gridKontrahent.MainView as GridView;
            viewPozycje.OptionsView.ShowGroupPanel = false;
            viewPozycje.OptionsView.ShowFooter = false;
            viewPozycje.ColumnPanelRowHeight = 30;
            viewPozycje.FooterPanelHeight = 20;
            // Row multi-select lets the clear link act on several rows at once.
            viewPozycje.OptionsSelection.MultiSelect = true;
            viewPozycje.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;           
        }

        /// <summary>
        /// this() runs first, so the grid view is set up before the action and id are stored for
        /// Load.
        /// </summary>
        public FrmAddSzablonImportu(eAction funk, int id)
            : this()
        {
            akcja = funk;
            idRekordu = id;
        }


        /// <summary>
        /// określ zestaw regół sprawdzania
        /// </summary>
        void UstawienieRegulSprawdzania()
        {
            // Edit excludes its own id; add and copy pass 0, so a copy must get a name different
            // from its source template.
            Validator.SetValidationRule(txtNazwa, new VrOgraniczenieNazwa("Już istnieje szablon o danej nazwie", (akcja == eAction.Edytuj) ? idRekordu : 0));           
        }

        private void FrmAddParametryImportu_Load(object sender, EventArgs e)
        {
            // Called here and not in the constructor, because the excluded id depends on akcja and
            // idRekordu, which the second constructor sets after this() returns.
            UstawienieRegulSprawdzania();
            // Wszystkie and Dokumenty are not offered as record template types. The combo sorts its
            // items itself, so adding order does not matter.
            foreach (eTypKartoteki eTypTmp in Enum.GetValues(typeof(eTypKartoteki)))
                if(eTypTmp != eTypKartoteki.Wszystkie && eTypTmp != eTypKartoteki.Dokumenty)
                comboTyp.Properties.Items.Add(new ImageComboBoxItem(Import.Get(eTypTmp), (int)eTypTmp, -1));

            // The title is the table's display name followed by the action word.
            this.Text = ImportEnums.Get(eTabl.Zzzqa_Imp_SzablImp) + " - ";
            switch (akcja)
            {
                case eAction.Dodaj: this.Text += "Dodaj";
                    this.Icon = global::Pelmeto.Properties.Resources.dodaj;                  
                    // Setting the type changes the selection, so comboTyp_SelectedIndexChanged
                    // fills the grid.
                    comboTyp.EditValue = (int)eTypKartoteki.Towary; // wartość domyślna
                    break;
                case eAction.Edytuj:
                case eAction.Powiel: 
                    if (akcja == eAction.Edytuj)
                    {
                        this.Text += "Edytuj";
                        this.Icon = global::Pelmeto.Properties.Resources.edytuj; 
                    }
                    else
                    {
                        this.Text += "Powiel";
                        this.Icon = global::Pelmeto.Properties.Resources.powiel; 
                    }

                    comboTyp.Properties.ReadOnly = true; // nie mozna edytować podstawowego rodzaju zbioru

                    string kwerenda = "SELECT * FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiId + " = " + idRekordu;
                    DataRow daneWiersza = MsSqlU.ExeComToDataRow(kwerenda);
                    //umieszczenie danych z wiersza
                    txtNazwa.Text = (string)daneWiersza[ColumnNames.si.SiNazwa.ToString()];

                    // idRekordu still holds the stored id here, so the type change loads the
                    // stored template's items into the grid.
                    comboTyp.EditValue = daneWiersza[ColumnNames.si.SiTypImp.ToString()];

                    spinPierwszyWiersz.EditValue = daneWiersza[ColumnNames.si.SiFirstRow.ToString()];
                    break;
            }

            if (akcja == eAction.Powiel)
            {
                // Runs after the grid was filled from the source template; the rows then stay in
                // the grid but no longer carry the source rows' ids.
                DataTable dataTable = gridKontrahent.DataSource as DataTable; 

                foreach (DataRow dataRowTmp in dataTable.Rows)
                {
                    dataRowTmp["Id"] = 0;
                }
            }

        }

        /// <summary>
        /// zapis szablonu przy zamykaniu okna
        /// </summary>
        private void FrmAddParametryImportu_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (DialogResult == System.Windows.Forms.DialogResult.OK)// jeśli okno zostało zatwierdzone
                {
                    bool validDxProvider = Validator.Validate(); // pokazuje informacje o błędach dodawania w wierszu
                    // Both checks run before they are combined, so name errors and grid errors are
                    // shown in the same pass.
                    bool validGrid = Import.SprawdzGridDaneGrid(gridKontrahent, (eTypPola)comboTyp.EditValue);

                    e.Cancel = ((!validDxProvider) || (!validGrid));

                    if (!e.Cancel)
                    {// sprawdzanie walidacji
                        string zapytanie = "";
                        bool wykonano = false;

                        switch (akcja)
                        {
                            case eAction.Dodaj:
                            case eAction.Powiel:
                            #region dodaj/powtórz

                            // Copy inserts like add: the copy becomes a new template row, never an
                            // update of its source.
                            zapytanie = "INSERT INTO " + eTabl.Zzzqa_Imp_SzablImp
                               + "(" + ColumnNames.si.SiNazwa + ", " + ColumnNames.si.SiTypImp + ", " + ColumnNames.si.SiFirstRow 
                               + ") VALUES(" + SqlValues.s(txtNazwa.Text)
                               + ", " + SqlValues.i(comboTyp.EditValue)
                               + ", " + SqlValues.i(spinPierwszyWiersz.Value) 
                               + "); SELECT SCOPE_IDENTITY()";

                            // the new template's id comes from its own INSERT, in the same batch
                            idRekordu = MsSqlU.ExeComToInt(zapytanie);
                            wykonano = true;
                            break;

                            #endregion
                            case eAction.Edytuj:
                            #region edytuj

                            // Updates only the row with the edited id; name, type and first row
                            // are written from the controls.
                            zapytanie = "UPDATE " + eTabl.Zzzqa_Imp_SzablImp + " SET "
                                + ColumnNames.si.SiNazwa + " = " + SqlValues.s(txtNazwa.Text) + ", "
                                + ColumnNames.si.SiTypImp + " = " + SqlValues.i(comboTyp.EditValue) + ", "
                                + ColumnNames.si.SiFirstRow + " = " + SqlValues.i(spinPierwszyWiersz.Value) 
                                + " WHERE "
                                + ColumnNames.si.SiId + " = " + idRekordu;

                            // The returned success flag decides both whether the form may close
                            // and whether the grid rows are saved.
                            wykonano = MsSqlU.ExeCom(zapytanie);
                            break;

                            #endregion
                        }

                        // zablokowanie zamkniecia okna w chwili błędu zapytania sql
                        e.Cancel = !wykonano;
                        if (wykonano)
                        {
                            // udany zapis głównego rekordu odnonsi sie dia wierszy szczegółowych
                            Import.ZapiszGrid(gridKontrahent, idRekordu, (eTypPola)comboTyp.EditValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from SQL or from saving the grid, keeps the form open so the user
                // can retry or cancel.
                MsgU.ErrorStandart(ex.Message);
                // zablokowanie zamkniecia okna w chwili błędu zapytania sql
                e.Cancel = true;
            }
        }

        /// <summary>
        /// hiperlink dodanie nowej pozycji
        /// </summary>
        private void llblDodajRobocizna_OpenLink(object sender, OpenLinkEventArgs e)
        {
            try
            {
                gridKontrahent.ViewAddRow();
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the grid for the current template id and the chosen type; in edit and copy the
        /// combo is read-only, so only code changes it there.
        /// </summary>
        private void comboTyp_SelectedIndexChanged(object sender, EventArgs e)
        {          
            ImportDatabaseHelper.SzabImpItemToGrid(gridKontrahent, idRekordu, (eTypKartoteki)comboTyp.EditValue, (eTypPola)comboTyp.EditValue);          
        }

        private void llblWyczyscZaznaczone_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            try
            {               
                // Handles of the selected rows, for example 0 and 2 when the first and third rows
                // are selected.
                int[] zaznZakresy = viewPozycje.GetSelectedRows(); 

                for (int i = 0; i < zaznZakresy.Length; i++)
                {
                    // Each handle is mapped to its underlying DataRow, so changes go straight into
                    // the grid's data table.
                    DataRow wiersz = (viewPozycje.GetRow(zaznZakresy[i]) as DataRowView).Row;

                    // The rows stay in the grid; only their two column numbers are reset to 0 and
                    // their three texts are emptied.
                    wiersz[ColumnNames.Get(ColumnNames.sii.SiiCol1)] = 0;
                    wiersz[ColumnNames.Get(ColumnNames.sii.SiiCol2)] = 0;
                    wiersz[ColumnNames.Get(ColumnNames.sii.SiiText1)] = string.Empty;
                    wiersz[ColumnNames.Get(ColumnNames.sii.SiiText2)] = string.Empty;
                    wiersz[ColumnNames.Get(ColumnNames.sii.SiiText3)] = string.Empty;                   
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }      
        #region forma

        /// <summary>
        /// Release the native and managed resources used by this instance.
        /// Reconstruction of instance is impossible without call to constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // free managed resources
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // free native resources if there are any.
            base.Dispose(disposing);
        }

        #endregion

        #region Metody generowane przez kreatora formularzy Windows

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtNazwa = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.Validator = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboTyp = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.gridKontrahent = new Pelmeto.Utils.GridPodstawowy();
            this.spinPierwszyWiersz = new DevExpress.XtraEditors.SpinEdit();
            this.lblIlosc = new DevExpress.XtraEditors.LabelControl();
            this.llblWyczyscZaznaczone = new DevExpress.XtraEditors.HyperLinkEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNazwa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTyp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridKontrahent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPierwszyWiersz.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.llblWyczyscZaznaczone.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(413, 326);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(496, 326);
            // 
            // txtNazwa
            // 
            this.txtNazwa.Location = new System.Drawing.Point(56, 12);
            this.txtNazwa.Name = "txtNazwa";
            this.txtNazwa.Properties.Mask.EditMask = "[^']+";
            this.txtNazwa.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtNazwa.Properties.MaxLength = 100;
            this.txtNazwa.Size = new System.Drawing.Size(400, 20);
            this.txtNazwa.TabIndex = 551;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new System.Drawing.Point(-52, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(102, 13);
            this.labelControl1.TabIndex = 550;
            this.labelControl1.Text = "Nazwa:";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl4.Location = new System.Drawing.Point(-38, 41);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(88, 13);
            this.labelControl4.TabIndex = 798;
            this.labelControl4.Text = "Typ:";
            // 
            // comboTyp
            // 
            this.comboTyp.Location = new System.Drawing.Point(56, 38);
            this.comboTyp.Name = "comboTyp";
            this.comboTyp.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboTyp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboTyp.Properties.DropDownRows = 13;
            this.comboTyp.Properties.NullText = "(nie wybrano)";
            this.comboTyp.Properties.Sorted = true;
            this.comboTyp.Size = new System.Drawing.Size(210, 20);
            this.comboTyp.TabIndex = 799;
            this.comboTyp.SelectedIndexChanged += new System.EventHandler(this.comboTyp_SelectedIndexChanged);
            // 
            // gridKontrahent
            // 
            this.gridKontrahent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridKontrahent.Location = new System.Drawing.Point(12, 88);
            this.gridKontrahent.MeniWidok = false;
            this.gridKontrahent.Name = "gridKontrahent";
            this.gridKontrahent.NumberDirectAsc = true;
            this.gridKontrahent.Size = new System.Drawing.Size(560, 231);
            this.gridKontrahent.TabIndex = 764;
            // 
            // spinPierwszyWiersz
            // 
            this.spinPierwszyWiersz.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinPierwszyWiersz.Location = new System.Drawing.Point(368, 38);
            this.spinPierwszyWiersz.Name = "spinPierwszyWiersz";
            this.spinPierwszyWiersz.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinPierwszyWiersz.Properties.Mask.EditMask = "d";
            this.spinPierwszyWiersz.Properties.MaxValue = new decimal(new int[] {
            32000,
            0,
            0,
            0});
            this.spinPierwszyWiersz.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinPierwszyWiersz.Size = new System.Drawing.Size(88, 20);
            this.spinPierwszyWiersz.TabIndex = 801;
            this.spinPierwszyWiersz.Tag = true;
            // 
            // lblIlosc
            // 
            this.lblIlosc.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblIlosc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblIlosc.Location = new System.Drawing.Point(272, 41);
            this.lblIlosc.Name = "lblIlosc";
            this.lblIlosc.Size = new System.Drawing.Size(90, 13);
            this.lblIlosc.TabIndex = 800;
            this.lblIlosc.Text = "Pierwszy wiersz:";
            // 
            // llblWyczyscZaznaczone
            // 
            this.llblWyczyscZaznaczone.EditValue = "Wyczyść zaznaczone";
            this.llblWyczyscZaznaczone.Location = new System.Drawing.Point(12, 64);
            this.llblWyczyscZaznaczone.Name = "llblWyczyscZaznaczone";
            this.llblWyczyscZaznaczone.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.llblWyczyscZaznaczone.Properties.Appearance.Options.UseBackColor = true;
            this.llblWyczyscZaznaczone.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.llblWyczyscZaznaczone.Size = new System.Drawing.Size(107, 18);
            this.llblWyczyscZaznaczone.TabIndex = 802;
            this.llblWyczyscZaznaczone.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.llblWyczyscZaznaczone_OpenLink);
            // 
            // FrmAddSzablonImportu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.llblWyczyscZaznaczone);
            this.Controls.Add(this.spinPierwszyWiersz);
            this.Controls.Add(this.lblIlosc);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.comboTyp);
            this.Controls.Add(this.gridKontrahent);
            this.Controls.Add(this.txtNazwa);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "FrmAddSzablonImportu";
            this.ShowIcon = true;
            this.Text = "FrmAddParametryImportu";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmAddParametryImportu_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAddParametryImportu_FormClosing);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.labelControl1, 0);
            this.Controls.SetChildIndex(this.txtNazwa, 0);
            this.Controls.SetChildIndex(this.gridKontrahent, 0);
            this.Controls.SetChildIndex(this.comboTyp, 0);
            this.Controls.SetChildIndex(this.labelControl4, 0);
            this.Controls.SetChildIndex(this.lblIlosc, 0);
            this.Controls.SetChildIndex(this.spinPierwszyWiersz, 0);
            this.Controls.SetChildIndex(this.llblWyczyscZaznaczone, 0);
            ((System.ComponentModel.ISupportInitialize)(this.txtNazwa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTyp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridKontrahent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPierwszyWiersz.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.llblWyczyscZaznaczone.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Its mask rejects apostrophes and it holds at most 100 characters; the text goes into the
        /// name queries.
        /// </summary>
        public TextEdit txtNazwa;
        public LabelControl labelControl1;
        /// <summary>
        /// Holds the duplicate-name rule set in Load; FormClosing calls its Validate.
        /// </summary>
        private DXValidationProvider Validator;
        public LabelControl labelControl4;
        /// <summary>
        /// Item values are the integer values of eTypKartoteki; the selection drives grid loading
        /// and is saved as the template type.
        /// </summary>
        private ImageComboBoxEdit comboTyp;
        /// <summary>
        /// Its rows are the template items, saved by Import.ZapiszGrid after the template row is
        /// written.
        /// </summary>
        private GridPodstawowy gridKontrahent;
        /// <summary>
        /// Limited to 1 to 32000 in the designer; saved as the template's first row.
        /// </summary>
        private SpinEdit spinPierwszyWiersz;
        public LabelControl lblIlosc;
        private HyperLinkEdit llblWyczyscZaznaczone;

        #endregion
    }
}
