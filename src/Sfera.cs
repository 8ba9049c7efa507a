/*
 * Imports contractor cards, goods cards and sales or warehouse documents into Subiekt through the
 * Sfera objects. The sources are a prepared DataTable, Excel files laid out by a stored template,
 * and tab-separated files with FH, FS and FP records. The background entry points read their
 * inputs from fixed positions in WorkerPasek.ListaObiektow, report progress at up to three levels
 * with Wus objects, and write a text log through LogiU at the end. Every field write goes through
 * SetDaneKontrahent, SetDaneTowar or SetDanePozycja, and GetDaneKontrahent reads the current value
 * so ImportExcel can show differences before overwriting. The grid path keeps state in the static
 * Ecash fields, so the .225 file must be loaded into the grid before ZapiszGridEurocash can use
 * listFH, listFS and rowTwParametr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using InsERT;
using System.IO;
using System.Net;
using DevExpress.XtraGrid.Views.Grid;
using ExcelDataReader;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>
    /// Holds only static members and inherits from SferaU. Code in this class reaches the shared
    /// Subiekt object both through the property below and directly through SferaU.subiekt.
    /// </summary>
    class Sfera : SferaU
    {
        /// <summary>
        /// Hides SferaU.Subiekt with a version that checks the licence first. Every read of this
        /// property runs the settings query again and may show an error dialog. Methods that use
        /// the property many times inside loops therefore run that query once per use.
        /// </summary>
        public static Subiekt Subiekt
        {
            get
            {
                if (SferaU.Subiekt != null)
                {
                    // The settings row is always read with UsId = 1. When that row is missing,
                    // dane is null, the licence check is skipped and the shared object is returned
                    // unchanged.
                    string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
                    DataRow dane = MsSqlU.ExeComToDataRow(sql);
                    if (dane != null)
                    {
                        // The NIP check runs only when UsLicKlucz holds a non-empty key. With an
                        // empty key, any NIP in the settings row is ignored.
                        if (dane[ColumnNames.us.UsLicKlucz.ToString()].ToString().Length > 0)
                        {
                            if (!SprawdzNipSubiekt(dane[ColumnNames.us.UsLicNip.ToString()].ToString()))
                            {
                                MsgU.ErrorStandart("NIP licencji nie jest zgodny z NIP'em podmiotu w Subiekcie GT");
                                // After the message the property returns null instead of the
                                // SferaU object. Every caller then gets no Subiekt object for that
                                // access, even though SferaU.Subiekt itself is still set.
                                return null;
                            }
                        }
                    }
                    return SferaU.Subiekt;
                }
                else
                    return null;
            }
        }

        #region Import kartotek do subiekta

        /// <summary>
        /// Background-worker body that writes one contractor or goods card per DataTable row.
        /// ListaObiektow[0] is the table, [1] the eTypKartoteki and [2] the eOpcjeImp option. Rows
        /// are processed independently, so an exception on one row is logged and the next row still
        /// runs. At the end a summary is written to ImportDanych.txt.
        /// </summary>
        public static void DodajKartoteki(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            WorkerPasek Worker = sender as WorkerPasek;

            DataTable tb = Worker.ListaObiektow[0] as DataTable;
            eTypKartoteki typImp = (eTypKartoteki)Worker.ListaObiektow[1];
            eOpcjeImp opImp = (eOpcjeImp)Worker.ListaObiektow[2];
            
            // gt is taken once here, but several lines below read the Subiekt property again, and
            // each of those reads repeats the licence query.
            Subiekt gt = Subiekt;

            // Only two values of this row are used here: UsCechyCzysc and UsLogiNieOtwPliku. Both
            // are cast straight to bool, so a missing row or a DBNull in either column throws out
            // of the whole method.
            string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
            DataRow dane = MsSqlU.ExeComToDataRow(sql);

            // iWierszeOk is not a count of good rows. It advances twice per row, once when the row
            // starts and once when it ends, and that double step drives both the row number in
            // opisW and the progress percentage.
            int iWierszeOk = 0, iWierszeErr = 0, iWszystkeWiersze = tb.Rows.Count, iKolumnyErr = 0, iKolumnyWsz = 0;

            StringBuilder sb = LogiU.Naglowek("Log importu do programu Insert GT");
            sb.AppendLine("Typ importu: " + Import.Get(typImp));
            sb.AppendLine("Wierszy do importu: " + iWszystkeWiersze);
            sb.AppendLine();

            foreach (DataRow row in tb.Rows)
            {

                Towar towar = null;
                Kontrahent kh = null;

                string symbol = string.Empty;
                string nazwa = string.Empty;

                switch (typImp)
                {
                    case eTypKartoteki.Kontrahenci:
                        symbol = row[Import.Get(eImpKontrahent.Symbol)].ToString();
                        nazwa = "Kontrahent ";
                        break;
                    case eTypKartoteki.Towary:
                        symbol = row[Import.Get(eImpTowary.Symbol)].ToString();
                        nazwa = "Towar ";
                        break;
                }

                // Worked trace of the row number: for row 1 the counter goes 0→1, and 1/2+1 = 1.
                // The end-of-row increment makes it 2, so row 2 starts at 3, and 3/2+1 = 2. Row k
                // always shows k. This holds only while each row increments the counter exactly
                // twice, on the success path or in the catch.
                string opisW = nazwa + ((++iWierszeOk) / 2 + 1) + " z " + iWszystkeWiersze + ": " + symbol;

                // isUwagi makes sure the row header (LogiU.cPocz + opisW) is written at most once
                // per row. The header appears only before the first message for that row, so rows
                // with nothing to report leave no trace in the log.
                bool isUwagi = true;
                try
                {
                    // The percentage is counter * 50 / total with integer division. With 4 rows,
                    // row 1 reports 1*50/4 = 12 at start and 2*50/4 = 25 at end. The end of the
                    // last row reaches 8*50/4 = 100.
                    Worker.ReportProgress((iWierszeOk * 50) / iWszystkeWiersze, new Wus(1, opisW));

                    // Cols counts the fields of this row that failed. iKolumnyWsz adds every
                    // column of the table, including Symbol and the companion columns that are
                    // skipped below, so the final "z" figure is rows × columns.
                    int Cols = 0, ColsA = tb.Columns.Count;
                    iKolumnyWsz += ColsA;
                    // DodajPelna decides whether the per-column update loop runs for this row. The
                    // switch below turns it off in two cases: an existing card with the Dodawanie
                    // option, and a missing card with the Aktual option.
                    bool DodajPelna = true;
                    switch (typImp)
                    {
                        case eTypKartoteki.Kontrahenci:
                            // Decision table: existing + Dodawanie → skip the row; existing + any
                            // other option → update the fields; missing + Aktual → skip; missing +
                            // any other option → create a minimal card, then update. Note that
                            // this existence check reads the Subiekt property rather than gt.
                            if (Subiekt.Kontrahenci.Istnieje(symbol))
                            {
                                if (opImp == eOpcjeImp.Dodawanie)
                                    DodajPelna = false;
                            }
                            else
                            {
                                if (opImp == eOpcjeImp.Aktual)
                                {
                                    DodajPelna = false;
                                }
                                else
                                {
                                    // A new contractor gets the symbol as Symbol, Nazwa and
                                    // OsobaNazwisko. It is saved at once so the column loop below
                                    // can load it again by symbol through Wczytaj.
                                    kh = Subiekt.Kontrahenci.Dodaj(string.Empty) as Kontrahent;
                                    kh.Symbol = symbol;
                                    kh.Nazwa = symbol;
                                    kh.OsobaNazwisko = symbol;
                                    kh.Zapisz();
                                    if (isUwagi)
                                    {
                                        sb.AppendLine(LogiU.cPocz + opisW);
                                        isUwagi = false;
                                    }
                                    sb.AppendLine("> Dodano kontrahenta o symbolu: " + kh.Symbol);

                                    // The object is closed and set to null right after saving. The
                                    // finally blocks further down close only non-null references,
                                    // so this prevents a second Zamknij on the same object.
                                    kh.Zamknij();
                                    kh = null;
                                }
                            }
                            break;
                        case eTypKartoteki.Towary:
                            if (gt.Towary.Istnieje(symbol))
                            {
                                if (opImp == eOpcjeImp.Dodawanie)
                                    DodajPelna = false;
                            }
                            else
                            {
                                if (opImp == eOpcjeImp.Aktual)
                                {
                                    DodajPelna = false;
                                }
                                else
                                {
                                    // The goods kind defaults to gtaTowarRodzajTowar. It is
                                    // replaced only when the Rodzaj column exists and
                                    // SferaU.GetEnum returns a real TowarRodzajEnum; any other
                                    // result keeps the default. The (string) cast expects a string
                                    // cell.
                                    TowarRodzajEnum towarTyp = TowarRodzajEnum.gtaTowarRodzajTowar;
                                    if (tb.Columns.Contains(Import.Get(eImpTowary.Rodzaj)))
                                    {
                                        object objectTyp = SferaU.GetEnum(typeof(TowarRodzajEnum), (string)row[Import.Get(eImpTowary.Rodzaj)]);
                                        if (objectTyp is TowarRodzajEnum)
                                            towarTyp = (TowarRodzajEnum)objectTyp;
                                    }

                                    // Towary.Dodaj receives the kind chosen above. Symbol doubles
                                    // as Nazwa so the card can be saved before the column loop
                                    // fills the real name.
                                    towar = Subiekt.Towary.Dodaj(towarTyp) as Towar;
                                    towar.Symbol = symbol;
                                    towar.Nazwa = symbol;
                                    towar.Zapisz();

                                    if (isUwagi)
                                    {
                                        sb.AppendLine(LogiU.cPocz + opisW);
                                        isUwagi = false;
                                    }
                                    sb.AppendLine("> Dodano towar o symbolu '" + towar.Symbol + "', rodzaj '" + SferaU.Get(towarTyp) + "'");

                                    towar.Zamknij();
                                    towar = null;
                                }
                            }
                            break;
                    }

                    if (DodajPelna)
                    {
                        // Feature clearing runs only when the UsCechyCzysc setting is true and at
                        // least one of the Cecha1–Cecha3 columns is present. Imported features
                        // then replace the old set instead of being added to it. Rows without
                        // feature columns keep their existing features.
                        if ((bool)dane[ColumnNames.us.UsCechyCzysc.ToString()])
                        {
                            try
                            {
                                switch (typImp)
                                {
                                    case eTypKartoteki.Kontrahenci:
                                        if (tb.Columns.Contains(Import.Get(eImpKontrahent.Cecha1)) || tb.Columns.Contains(Import.Get(eImpKontrahent.Cecha2)) || tb.Columns.Contains(Import.Get(eImpKontrahent.Cecha3)))
                                        {
                                            kh = gt.Kontrahenci.Wczytaj(symbol) as Kontrahent;
                                            // Every feature of the loaded card is removed with
                                            // Usun, and the card is saved before the feature
                                            // columns are processed. SetDaneKontrahent and
                                            // SetDaneTowar only ever add features, so this step is
                                            // the only place that removes them.
                                            foreach (KhCecha cecha in kh.Cechy)
                                            {
                                                cecha.Usun();
                                            }
                                            kh.Zapisz();
                                            if (isUwagi)
                                            {
                                                sb.AppendLine(LogiU.cPocz + opisW);
                                                isUwagi = false;
                                            }
                                            sb.AppendLine(LogiU.cLista + "Wyczyszczono cechy");
                                        }
                                        break;
                                    case eTypKartoteki.Towary:
                                        if (tb.Columns.Contains(Import.Get(eImpTowary.Cecha1)) || tb.Columns.Contains(Import.Get(eImpTowary.Cecha2)) || tb.Columns.Contains(Import.Get(eImpTowary.Cecha3)))
                                        {
                                            towar = gt.Towary.Wczytaj(symbol) as Towar;
                                            foreach (TwCecha cecha in towar.Cechy)
                                            {
                                                cecha.Usun();
                                            }
                                            towar.Zapisz();
                                            if (isUwagi)
                                            {
                                                sb.AppendLine(LogiU.cPocz + opisW);
                                                isUwagi = false;
                                            }
                                            sb.AppendLine(LogiU.cLista + "Wyczyszczono cechy");
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (isUwagi)
                                {
                                    sb.AppendLine(LogiU.cPocz + opisW);
                                    isUwagi = false;
                                }
                                sb.AppendLine(LogiU.cLista + "Czyszczenie cech  - błąd: " + MsgU.ErrorSfera(ex, false));
                            }
                            finally
                            {
                                // Closes whichever card the clearing step loaded, on both success
                                // and failure. This keeps the next step free to load the same card
                                // again.
                                if(towar != null)
                                {
                                    towar.Zamknij();
                                    towar = null;
                                }
                                if (kh != null)
                                {
                                    kh.Zamknij();
                                    kh = null;
                                }
                            }
                        }

                        // Each column is handled in its own load–set–save cycle: Wczytaj by
                        // symbol, one Set call, Zapisz, then Zamknij in the finally. A failing
                        // field therefore loses only itself, and earlier fields of the row stay
                        // saved.
                        foreach (DataColumn po in tb.Columns)
                        {
                            try
                            {
                                switch (typImp)
                                {
                                    case eTypKartoteki.Kontrahenci:
                                        // The column's AutoIncrementSeed is read back as the
                                        // eImpKontrahent field that the column feeds. A column
                                        // whose seed does not match an enum value handled by
                                        // SetDaneKontrahent changes nothing.
                                        eImpKontrahent importKh = (eImpKontrahent)po.AutoIncrementSeed;
                                        // Symbol is the lookup key, not a field to write.
                                        // BankNazwa, NazwaTelefonu and ImiePracownika are never
                                        // written on their own; they travel as value2 together
                                        // with BankNumer, Telefon and NazwiskoPracownika.
                                        if (importKh != eImpKontrahent.Symbol && importKh != eImpKontrahent.BankNazwa && importKh != eImpKontrahent.NazwaTelefonu && importKh != eImpKontrahent.ImiePracownika)
                                        {
                                            // value2 starts as an empty string because
                                            // SetDaneKontrahent casts dod_value to string for
                                            // Telefon and BankNumer. When the companion column is
                                            // absent, the name part stays empty and the defaults
                                            // "Telefon" or "Bank" are used.
                                            object value2 = string.Empty;
                                            if (importKh == eImpKontrahent.BankNumer)
                                            {
                                                if (tb.Columns.Contains(Import.Get(eImpKontrahent.BankNazwa)))
                                                    value2 = row[tb.Columns[Import.Get(eImpKontrahent.BankNazwa)]];
                                                else
                                                    value2 = string.Empty;
                                            }
                                            if (importKh == eImpKontrahent.Telefon)
                                            {
                                                if (tb.Columns.Contains(Import.Get(eImpKontrahent.NazwaTelefonu)))
                                                    value2 = row[tb.Columns[Import.Get(eImpKontrahent.NazwaTelefonu)]];
                                                else
                                                    value2 = string.Empty;
                                            }
                                            if (importKh == eImpKontrahent.NazwiskoPracownika)
                                            {
                                                if (tb.Columns.Contains(Import.Get(eImpKontrahent.ImiePracownika)))
                                                    value2 = row[tb.Columns[Import.Get(eImpKontrahent.ImiePracownika)]];
                                                else
                                                    value2 = string.Empty;
                                            }
                                            kh = gt.Kontrahenci.Wczytaj(symbol) as Kontrahent;
                                            SetDaneKontrahent(kh, importKh, row[po], value2, string.Empty, string.Empty, string.Empty, string.Empty);
                                            kh.Zapisz();
                                        }
                                        break;
                                    case eTypKartoteki.Towary:
                                        eImpTowary importT = (eImpTowary)po.AutoIncrementSeed;
                                        // JednMiaryDodatkPrzelicz is skipped because its value is
                                        // passed as the conversion factor together with
                                        // JednMiaryDodatkNazwa.
                                        if (importT != eImpTowary.Symbol && importT != eImpTowary.JednMiaryDodatkPrzelicz)
                                        {
                                            // A plain object is the placeholder for fields that
                                            // never read dod_value. Fields that do read it get a
                                            // real value in the branches below.
                                            object value2 = new object();
                                            // The extra unit needs a decimal conversion factor.
                                            // When the factor column is missing, 1.00M is used, so
                                            // the unit is added with factor 1. SetDaneTowar casts
                                            // this value straight to decimal.
                                            if (importT == eImpTowary.JednMiaryDodatkNazwa)
                                            {
                                                if (tb.Columns.Contains(Import.Get(eImpTowary.JednMiaryDodatkPrzelicz)))
                                                    value2 = row[tb.Columns[Import.Get(eImpTowary.JednMiaryDodatkPrzelicz)]];
                                                else
                                                    value2 = 1.00M;
                                            }
                                            // Component pairs: an odd enum value at or above
                                            // Skladnik1 is a component symbol, and the column for
                                            // value + 1 holds its quantity. For a hypothetical
                                            // value n, the quantity comes from the column of n+1.
                                            // That partner column must be in the table; otherwise
                                            // the lookup fails and the field is logged as an
                                            // error.
                                            if ((int)importT >= (int)eImpTowary.Skladnik1 && (int)importT % 2 == 1)
                                            {
                                                value2 = row[tb.Columns[Import.Get((eImpTowary)((int)importT + 1))]];
                                            }
                                            towar = gt.Towary.Wczytaj(symbol) as Towar;
                                            SetDaneTowar(ref towar, importT, row[po], value2);
                                            towar.Zapisz();
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A field error increments Cols and logs the caption, the error
                                // text and the raw cell value. The loop then moves on to the next
                                // column.
                                ++Cols;

                                if (isUwagi)
                                {
                                    sb.AppendLine(LogiU.cPocz + opisW);
                                    isUwagi = false;
                                }
                                sb.AppendLine(LogiU.cLista + "Pole " + po.Caption + " - błąd: " + MsgU.ErrorSfera(ex, false) + " (wartość pola: " + row[po] + ")");
                            }
                            finally
                            {
                                if (towar != null)
                                {
                                    towar.Zamknij();
                                    towar = null;
                                }
                                if (kh != null)
                                {
                                    kh.Zamknij();
                                    kh = null;
                                }
                            }
                        }
                    }

                    // A row with one or more failed fields counts as an error row. Its failed
                    // fields also add to iKolumnyErr, so the summary can show both numbers.
                    iKolumnyErr += Cols;
                    if (Cols > 0)
                        iWierszeErr++;

                    // This is the second of the two per-row increments; see the trace at the start
                    // of the row.
                    Worker.ReportProgress((++iWierszeOk * 50) / iWszystkeWiersze, new Wus(1, opisW));
                }
                catch (Exception ex)
                {
                    // An exception outside the field loop marks the whole row as failed. Examples
                    // are a missing Symbol column, a failed create, or a cast on the settings row.
                    ++iWierszeErr;
                    if (isUwagi)
                    {
                        sb.AppendLine(LogiU.cPocz + opisW);
                        isUwagi = false;
                    }
                    sb.AppendLine(LogiU.cLista + "Błąd: " + MsgU.ErrorSfera(ex, false));

                    // Unlike the other progress calls, this one passes a string instead of a Wus
                    // as the user state. The progress handler must accept both kinds of state.
                    Worker.ReportProgress((++iWierszeOk * 50) / iWszystkeWiersze, opisW + Environment.NewLine + "Błąd");
                }
            }

            sb.AppendLine();
            sb.AppendLine();
            // "Rows without errors" is the total minus error rows. This includes rows skipped by
            // DodajPelna, which changed nothing.
            if ((iWszystkeWiersze - iWierszeErr) > 0)
                sb.AppendLine("Zaimportowano bez błędów wierszy: " + (iWszystkeWiersze - iWierszeErr) + " z " + iWszystkeWiersze);
            if (iWierszeErr > 0)
                sb.AppendLine("Wystąpiły błędy podczas importu wierszy: " + iWierszeErr + " z " + iWszystkeWiersze + " (dla kolumn " + iKolumnyErr + " z " + iKolumnyWsz + ")");

            // UsLogiNieOtwPliku from the settings row is passed to UtworzPlik together with the
            // log text.
            LogiU.UtworzPlik("ImportDanych.txt", sb, (bool)dane[ColumnNames.us.UsLogiNieOtwPliku.ToString()]);
        }

        #endregion

        #region Import plików Excel

        /// <summary>
        /// Background-worker body that turns each Excel file into one document per warehouse.
        /// ListaObiektow holds the file paths, the template id and the issue date. The file's
        /// contractor is created or updated first, with a difference dialog on the UI thread, and
        /// goods are created or updated as their rows are reached. Every file is renamed with a #
        /// prefix afterwards, whether it imported or not.
        /// </summary>
        public static void ImportExcel(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            WorkerPasek Worker = sender as WorkerPasek;

            List<string> listaPlikow = (List<string>)Worker.ListaObiektow[0];
            int idSzablonu = (int)Worker.ListaObiektow[1];
            DateTime dataWyst = (DateTime)Worker.ListaObiektow[2];

            // The template row is read by SiId. A missing template makes daneSzablonu null, and
            // the cast on the next line then fails before any file is opened.
            string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiId + " = " + idSzablonu;
            DataRow daneSzablonu = MsSqlU.ExeComToDataRow(sql);

            // SiTypImp chooses the document type passed later to Dokumenty.Dodaj. Every file
            // imported with this template produces documents of that type.
            ImportEnums.TypDok typDok = (ImportEnums.TypDok)daneSzablonu[ColumnNames.si.SiTypImp.ToString()];

            StringBuilder sb = LogiU.Naglowek("Log eksportu danych z plików Excel do bazy Subiekta GT");
            sb.AppendLine("Nazwa szablonu: " + daneSzablonu[ColumnNames.si.SiNazwa.ToString()]);
            sb.AppendLine("Typ dokumentu: " + ImportEnums.Get(typDok));

            // iWierszInd advances twice per file, like the row counter in DodajKartoteki. "Plik k"
            // therefore shows k, and progress reaches 100 after the last file. iOk and iBladInd
            // count whole files.
            int iOk = 0, iWierszInd = 0, iBladInd = 0, listaPlikowCount = listaPlikow.Count;

            #region odczyt danych z tablic

            List<SzablItem> listKh = new List<SzablItem>();
            // Import.GetUstawineSzablItem fills each list with the template items of one eTypPola
            // kind: contractor cells, position columns and goods columns. The loops below process
            // these lists in order.
            Import.GetUstawineSzablItem(idSzablonu, listKh, null, eTypPola.DokKh);

            List<SzablItem> listPoz = new List<SzablItem>();
            Import.GetUstawineSzablItem(idSzablonu, listPoz, null, eTypPola.DokPoz);

            List<SzablItem> listTw = new List<SzablItem>();
            Import.GetUstawineSzablItem(idSzablonu, listTw, null, eTypPola.DokTw);

            // Document-level items are read as raw rows, not as SzablItem objects, and ordered by
            // SiiIdPola. Only Uwagi and NumerOryginalu are taken from them.
            sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_SzablImpItem + " WHERE " + ColumnNames.sii.SiiIdSzablonu + " = " + idSzablonu + " AND " + ColumnNames.sii.SiiTypPola + " = " + (int)eTypPola.DokDok + " ORDER BY " + ColumnNames.sii.SiiIdPola;
            DataTable tableWspolne = MsSqlU.ExeComToDataTable(sql);

            // Three items are required: the contractor symbol cell, the warehouse column and the
            // goods symbol column. A template without any one of them stops the import before any
            // file is touched.
            SzablItem siKontrahent = listKh.Find(x => x.Id == (int)eImpKontrahent.Symbol);
            SzablItem siMagazyn = listPoz.Find(x => x.Id == (int)eImpPozycja.SymbolMagazyn);
            SzablItem siTowar = listTw.Find(x => x.Id == (int)eImpTowary.Symbol);
            // A document-level item counts only when its SiiCol1 is above 0. An item stored with
            // column 0 leaves the notes or the original number empty.
            DataRow[] siUwagi = tableWspolne.Select(ColumnNames.sii.SiiIdPola + " = " + (int)eImpDokument.Uwagi + " AND " + ColumnNames.sii.SiiCol1 + " > 0");
            DataRow[] siNrOrygin = tableWspolne.Select(ColumnNames.sii.SiiIdPola + " = " + (int)eImpDokument.NumerOryginalu + " AND " + ColumnNames.sii.SiiCol1 + " > 0");

            #endregion

            // On a missing required item the user sees a warning and the method ends. No file is
            // read or renamed, and no log file is written, because the log is created only in the
            // else branch.
            if (siKontrahent == null)
            {
                MsgU.UwagaStandart("W szablonie nie zdefiniowano symbolu Kontrahenta");
            }
            else if (siTowar == null)
            {
                MsgU.UwagaStandart("W szablonie nie zdefiniowano symbolu towaru");
            }
            else if (siMagazyn == null)
            {
                MsgU.UwagaStandart("W szablonie nie zdefiniowano symbolu magazynu");
            }
            else
            {
                // SiFirstRow is a 1-based Excel row number. Rows above it, such as headers and the
                // contractor block, are never treated as positions.
                int firstRow = (int)daneSzablonu[ColumnNames.si.SiFirstRow.ToString()];

                foreach (string sciezkaDoPliku in listaPlikow)
                {
                    string opisWsk = "Plik " + ((++iWierszInd) / 2 + 1) + " z " + listaPlikowCount + ": " + sciezkaDoPliku;

                    #region zmienne
                    // These are declared outside the try so the finally can close them when an
                    // exception interrupts the file halfway.
                    Kontrahent dokKontrahent = null;
                    ExcelDataReader.IExcelDataReader excelReader = null;
                    FileStream stream = null;

                    // blad marks a file in which some warehouse, row or field failed while the
                    // rest was still imported. Such a file is counted in iBladInd, not iOk.
                    bool blad = false;
                    #endregion

                    try
                    {
                        #region zmienne
                        string symbolKontrahenta = string.Empty;
                        // The difference table has one row per contractor field whose Subiekt
                        // value and Excel value differ. colCheck defaults to true, so every
                        // difference is selected for overwriting unless the user unticks it in the
                        // dialog.
                        DataTable tableKontrahenci = new DataTable();
                        tableKontrahenci.Columns.Add("Pole", typeof(int));
                        tableKontrahenci.Columns.Add("Wartość z Subiekta", typeof(string));
                        tableKontrahenci.Columns.Add("Wartość z Excela", typeof(string));
                        tableKontrahenci.Columns.Add("colCheck", typeof(bool));
                        tableKontrahenci.Columns["colCheck"].Caption = "Nadpisz";
                        tableKontrahenci.Columns["colCheck"].DefaultValue = true;
                        #endregion

                        sb.AppendLine(LogiU.cPocz + opisWsk);

                        Worker.ReportProgress((iWierszInd * 50) / listaPlikowCount, new Wus(1, opisWsk));

                        #region sprawdzenie pliku

                        // A missing path fails this file only. The finally still runs, and the
                        // rename there is skipped because fileInfo.Exists is false.
                        if (!File.Exists(sciezkaDoPliku))
                            throw new Exception("Plik nie istnieje");

                        DataSet dataSetExcel = new DataSet();

                        // The extension alone picks the reader: .xlsx uses the OpenXml reader and
                        // .xls the binary reader. Any other extension leaves dataSetExcel with no
                        // tables, so Tables[0] below throws and the file is logged as failed.
                        if (sciezkaDoPliku.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                        {
                            stream = File.Open(sciezkaDoPliku, FileMode.Open, FileAccess.Read);
                            excelReader = ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream);
                            dataSetExcel = excelReader.AsDataSet();
                            // The whole workbook is already in dataSetExcel, so the reader and
                            // stream are closed at once. The finally closes the reader again only
                            // if IsClosed is false.
                            excelReader.Close();
                            stream.Close();
                        }
                        else if (sciezkaDoPliku.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                        {
                            stream = File.Open(sciezkaDoPliku, FileMode.Open, FileAccess.Read);
                            excelReader = ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(stream);
                            dataSetExcel = excelReader.AsDataSet();
                            excelReader.Close();
                            stream.Close();
                        }

                        // Only the first sheet is read. All Row1/Col1 and row-list positions below
                        // refer to that sheet.
                        DataTable tablePlik = dataSetExcel.Tables[0];
                        DataRowCollection rowsPlik = tablePlik.Rows;

                        // Template positions are 1-based and the DataRowCollection is 0-based,
                        // hence the − 1 on both axes. For Row1 = 2 and Col1 = 3 the value is read
                        // from rowsPlik[1][2].
                        symbolKontrahenta = rowsPlik[siKontrahent.Row1 - 1][siKontrahent.Col1 - 1].ToString();
                        // The contractor symbol must have 1 to 20 characters. Anything else fails
                        // the whole file before any contractor or document is touched, and the
                        // error names the cell through KomorkaExcel.
                        if (symbolKontrahenta.Length == 0)
                            throw new Exception("Nie można dodać kontrahenta o symbolu '' " + KomorkaExcel(siKontrahent.Row1, siKontrahent.Col1));
                        else if (symbolKontrahenta.Length > 20)
                            throw new Exception("Symbol kontrahenta nie może dłuższy niż 20 znaków '" + symbolKontrahenta + "' " + KomorkaExcel(siKontrahent.Row1, siKontrahent.Col1));


                        // Data rows are grouped by their trimmed warehouse cell, and each group
                        // becomes one document. For example, with firstRow 2, rows 2 and 4 holding
                        // "A" and row 3 holding "B" give {"A": [2, 4], "B": [3]}. Blank warehouse
                        // cells form their own group with key "".
                        Dictionary<string, List<int>> listMagDoPoz = new Dictionary<string, List<int>>();
                        // The loop runs to rowsPlik.Count inclusive because i is a 1-based Excel
                        // row number and the read uses i − 1.
                        for (int i = firstRow; i <= rowsPlik.Count; i++)
                        {
                            string nazwaMag = rowsPlik[i - 1][siMagazyn.Col1 - 1].ToString().Trim();
                            if (listMagDoPoz.ContainsKey(nazwaMag))
                            {
                                listMagDoPoz[nazwaMag].Add(i);
                            }
                            else
                            {
                                listMagDoPoz.Add(nazwaMag, new List<int>());
                                listMagDoPoz[nazwaMag].Add(i);
                            }
                        }

                        int indMag = 0, iloscMag = listMagDoPoz.Count;
                        #endregion
                            
                        #region odczyt danych z pliku xls i zapisanie kontrahenta

                        // Level-2 progress has iloscMag + 1 steps, and the contractor update is
                        // step 1. With 3 warehouses it shows 1*100/4 = 25. The warehouses then
                        // report 50, 75 and 100.
                        Worker.ReportProgress((indMag + 1) * 100 / (iloscMag + 1), new Wus(2, "Aktualizacja kontrahenta " + symbolKontrahenta));
                            
                        // A missing contractor is created with the symbol as Symbol, Nazwa and
                        // OsobaNazwisko, saved, closed and loaded again with Wczytaj. The
                        // comparison below then always works on a loaded card, new or old.
                        if (Subiekt.Kontrahenci.Istnieje(symbolKontrahenta))
                        {
                            dokKontrahent = Subiekt.Kontrahenci.Wczytaj(symbolKontrahenta) as Kontrahent;
                        }
                        else
                        {
                            dokKontrahent = Subiekt.Kontrahenci.Dodaj(string.Empty) as Kontrahent;
                            dokKontrahent.Symbol = symbolKontrahenta;
                            dokKontrahent.Nazwa = symbolKontrahenta;
                            dokKontrahent.OsobaNazwisko = symbolKontrahenta;
                            dokKontrahent.Zapisz();
                            sb.AppendLine("> Dodano kontrahenta o symbolu: " + dokKontrahent.Symbol);

                            dokKontrahent.Zamknij();
                            dokKontrahent = null;
                            dokKontrahent = Subiekt.Kontrahenci.Wczytaj(symbolKontrahenta) as Kontrahent;
                        }

                        // Notes and the original number come from single fixed cells and are
                        // trimmed. They apply to every document created from this file.
                        string uwagi = string.Empty, nrOrygin = string.Empty;
                        if (siUwagi.Length > 0)
                            uwagi = rowsPlik[(int)siUwagi[0][ColumnNames.sii.SiiRow1.ToString()] - 1][(int)siUwagi[0][ColumnNames.sii.SiiCol1.ToString()] - 1].ToString().Trim();
                        if (siNrOrygin.Length > 0)
                            nrOrygin = rowsPlik[(int)siNrOrygin[0][ColumnNames.sii.SiiRow1.ToString()] - 1][(int)siNrOrygin[0][ColumnNames.sii.SiiCol1.ToString()] - 1].ToString().Trim();

                        // Builds the difference table. For every template contractor field except
                        // Symbol, the Excel value is normalised and compared case-insensitively
                        // with what GetDaneKontrahent returns. A row is added only when the two
                        // differ.
                        foreach (SzablItem item in listKh)
                        {
                            eImpKontrahent pole = (eImpKontrahent)item.Id;

                            if (pole == eImpKontrahent.Symbol)
                                continue;

                            string valueExcel = rowsPlik[item.Row1 - 1][item.Col1 - 1].ToString().Trim();
                            string value2 = string.Empty;
                            if (pole == eImpKontrahent.Typ)
                            {
                                #region sprawdzanie typu zawierającego tylko 'Firma' lub 'Osoba'

                                // Any Typ text other than "osoba" or "firma" (ignoring case) is
                                // replaced with "Firma" before comparing. An empty or misspelled
                                // cell therefore proposes turning the contractor into a company.
                                if (!(valueExcel.ToLower().Equals("osoba") || valueExcel.ToLower().Equals("firma")))
                                    valueExcel = "Firma";

                                #endregion
                            }
                            else if (pole == eImpKontrahent.Rodzaj)
                            {
                                #region sprawdzanie enuma

                                // When the lower-cased text is not recognised as a
                                // KontrahentTypEnum, the comparison uses the text SferaU.Get gives
                                // for gtaKontrahentTypNieokreslony.
                                if (SferaU.GetEnum(typeof(KontrahentTypEnum), valueExcel.ToLower()) == null)
                                    valueExcel = SferaU.Get(KontrahentTypEnum.gtaKontrahentTypNieokreslony);

                                #endregion
                            }
                            else if (pole == eImpKontrahent.BankNazwa)
                            {
                                // The bank name is compared per account, so the account number is
                                // read from the BankNumer cell and passed as value2. Without a
                                // BankNumer item, value2 stays empty and GetDaneKontrahent finds
                                // no account.
                                SzablItem siBankNumer = listKh.Find(x => x.Id == (int)eImpKontrahent.BankNumer);
                                if (siBankNumer != null)
                                    value2 = rowsPlik[siBankNumer.Row1 - 1][siBankNumer.Col1 - 1].ToString().Trim();
                            }
                            else if (pole == eImpKontrahent.NazwaTelefonu)
                            {
                                SzablItem siTelefon = listKh.Find(x => x.Id == (int)eImpKontrahent.Telefon);
                                if (siTelefon != null)
                                    value2 = rowsPlik[siTelefon.Row1 - 1][siTelefon.Col1 - 1].ToString().Trim();
                            }

                            // GetDaneKontrahent returns the current Subiekt value, or, for
                            // list-type fields, the Excel value itself when it is already present.
                            // A match there means no difference row. The result is trimmed and
                            // compared without case.
                            string valueSubiekt = GetDaneKontrahent(dokKontrahent, pole, valueExcel, value2).ToString().Trim();

                            if (!valueExcel.ToLower().Equals(valueSubiekt.ToLower()))
                            {
                                DataRow row = tableKontrahenci.NewRow();
                                row["Pole"] = (int)pole;
                                row["Wartość z Subiekta"] = valueSubiekt;
                                row["Wartość z Excela"] = valueExcel;
                                tableKontrahenci.Rows.Add(row);
                            }
                        }

                        // Differences are shown in FrmRoznice on the UI thread. OK replaces the
                        // table with formRoznice.tableRoznice, which holds the user's ticks.
                        // Cancel sets the table to null, so no contractor field is changed but the
                        // documents are still created.
                        if (tableKontrahenci.Rows.Count > 0)
                        {
                            Action act =
                                new Action(() =>
                                {
                                    FrmRoznice formRoznice = new FrmRoznice(tableKontrahenci, symbolKontrahenta);
                                    if (formRoznice.ShowDialog() == DialogResult.OK)
                                        tableKontrahenci = formRoznice.tableRoznice;
                                    else
                                        tableKontrahenci = null;
                                });

                            // Control.Invoke runs the lambda on the thread of Program.frmMain and
                            // waits for it. The worker stays blocked until the dialog is closed,
                            // and the lambda's assignment to tableKontrahenci is visible
                            // afterwards.
                            Program.frmMain.Invoke(act);

                            if (tableKontrahenci != null)
                            {
                                // Only rows with colCheck ticked are written back to Subiekt.
                                DataRow[] rows = tableKontrahenci.Select("colCheck = 1");

                                if (rows.Length > 0)
                                {
                                    int i = 0, i2 = rows.Length;
                                    foreach (DataRow row in rows)
                                    {
                                        // Level-3 progress counts the selected fields. For 4
                                        // selected fields it shows 25, 50, 75 and 100.
                                        Worker.ReportProgress((++i) * 100 / i2, new Wus(3, "Pole " + i + " z " + i2 + ": " + Import.Get((eImpKontrahent)row["Pole"])));

                                        eImpKontrahent pole = (eImpKontrahent)row["Pole"];

                                        // A bank name or a phone name cannot be set on its own;
                                        // SetDaneKontrahent writes it only together with the
                                        // number. So the number is read from its cell again,
                                        // passed as the field value, and the name goes in as
                                        // dod_value.
                                        if (pole == eImpKontrahent.BankNazwa || pole == eImpKontrahent.NazwaTelefonu)
                                        {
                                            eImpKontrahent poleNumer = pole == eImpKontrahent.BankNazwa ? eImpKontrahent.BankNumer : eImpKontrahent.Telefon;
                                            SzablItem siNumer = listKh.Find(x => x.Id == (int)poleNumer);
                                            if (siNumer != null)
                                            {
                                                string numerValue = rowsPlik[siNumer.Row1 - 1][siNumer.Col1 - 1].ToString().Trim();
                                                SetDaneKontrahent(dokKontrahent, poleNumer, numerValue, (string)row["Wartość z Excela"], string.Empty, string.Empty, string.Empty, string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            SetDaneKontrahent(dokKontrahent, pole, (string)row["Wartość z Excela"], string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                                        }

                                        // Each selected field is saved, closed and loaded again
                                        // separately. A failure here throws to the file-level
                                        // catch, so fields written before it stay saved.
                                        dokKontrahent.Zapisz();
                                        sb.AppendLine(LogiU.cLista + "Zaktualizowano - " + Import.Get(pole) + ": " + row["Wartość z Excela"]);

                                        dokKontrahent.Zamknij();
                                        dokKontrahent = null;
                                        dokKontrahent = Subiekt.Kontrahenci.Wczytaj(symbolKontrahenta) as Kontrahent;
                                    }

                                    // Resets the level-3 bar after the field updates so the
                                    // document stage starts from an empty bar.
                                    Worker.ReportProgress(0, new Wus(3, string.Empty));
                                }
                            }
                        }

                        // Only the contractor id is kept. The card is closed before any document
                        // is created, and every document uses this id.
                        int idKontrahenta = (int)dokKontrahent.Identyfikator;
                        dokKontrahent.Zamknij();
                        dokKontrahent = null;
                        #endregion

                        SuDokument dokHan = null;

                        #region dokumenty dla magazynów
                        foreach (KeyValuePair<string, List<int>> keyPair in listMagDoPoz)
                        {
                            string nazwaMag = keyPair.Key;

                            try
                            {
                                // Continues the level-2 steps begun with the contractor. indMag is
                                // pre-incremented, so the first warehouse shows
                                // (1+1)*100/(iloscMag+1).
                                Worker.ReportProgress(((++indMag) + 1) * 100 / (iloscMag + 1), new Wus(2, "Magazyn " + indMag + " z " + iloscMag + ": " + nazwaMag));

                                // The warehouse cell may hold a name or a symbol. Only an id above
                                // 0 is used; otherwise the group fails with the cell of its first
                                // row.
                                int idMagazynu = gtU.tab.GetIdMagazynuByNazwaOrSymbol(nazwaMag);
                                if(idMagazynu > 0)
                                {
                                    #region tworzenie dokumentu

                                    // MagazynId is set on the shared Subiekt object before Dodaj
                                    // so the new document belongs to this warehouse. This method
                                    // does not restore it, so it keeps the last warehouse used
                                    // after the import.
                                    Subiekt.MagazynId = idMagazynu;

                                    dokHan = Subiekt.Dokumenty.Dodaj(typDok) as SuDokument;

                                    dokHan.KontrahentId = idKontrahenta;
                                    dokHan.Uwagi = uwagi;
                                    dokHan.DataWystawienia = dataWyst;
                                    if (nrOrygin.Length > 0)
                                        dokHan.NumerOryginalny = nrOrygin;

                                    #endregion

                                    // Level 3 now counts the rows of this warehouse group. A
                                    // failing row is logged and marks blad, and the next row still
                                    // runs.
                                    int indTowar = 0, iloscTowarow = keyPair.Value.Count;
                                    foreach (int iWiersz in keyPair.Value)
                                    {
                                        try
                                        {
                                            #region dodanie/edytowanie towaru

                                            string symbolTowaru = rowsPlik[iWiersz - 1][siTowar.Col1 - 1].ToString().Trim();

                                            Worker.ReportProgress((++indTowar) * 100 / iloscTowarow, new Wus(3, "Towar " + indTowar + " z " + iloscTowarow + ": " + symbolTowaru));

                                            // A goods symbol must have 1 to 20 characters. A
                                            // longer or empty one fails only this row.
                                            if (string.IsNullOrEmpty(symbolTowaru))
                                                throw new Exception("Pusty symbol towaru");
                                            else if (symbolTowaru.Length > 20)
                                                throw new Exception("Symbol towaru nie może być dłuższy niż 20 znaków '" + symbolTowaru + "'");

                                            // dodano keeps a card created here from being updated
                                            // a second time by the SiTowarAktualizuj branch. A new
                                            // card is filled once, from the template, right after
                                            // it is created.
                                            bool dodano = false;
                                            if (!Subiekt.Towary.Istnieje(symbolTowaru))
                                            {
                                                #region dodanie towaru gdy on nie istnieje

                                                // SiTowarDodaj decides whether missing goods are
                                                // created. When it is off, a missing symbol fails
                                                // the row with the cell position.
                                                if ((bool)daneSzablonu[ColumnNames.si.SiTowarDodaj.ToString()])
                                                {
                                                    TowarRodzajEnum towarTyp = TowarRodzajEnum.gtaTowarRodzajTowar;
                                                    SzablItem szItem = listTw.Find(x => x.Id == (int)eImpTowary.Rodzaj);
                                                    if (szItem != null)
                                                    {
                                                        // The goods kind comes from the template's Rodzaj
                                                        // column through Import.ValueFromTablePlik. An
                                                        // unrecognised kind keeps gtaTowarRodzajTowar.
                                                        object objectTyp = SferaU.GetEnum(typeof(TowarRodzajEnum), (string)Import.ValueFromTablePlik(szItem, tablePlik, eTypPola.DokTw, iWiersz));
                                                        if (objectTyp is TowarRodzajEnum)
                                                            towarTyp = (TowarRodzajEnum)objectTyp;
                                                    }

                                                    Towar dokTowar = Subiekt.Towary.Dodaj(towarTyp) as Towar;
                                                    dokTowar.Symbol = symbolTowaru;
                                                    dokTowar.Nazwa = symbolTowaru;
                                                    dokTowar.Zapisz();
                                                    dodano = true;
                                                    sb.AppendLine("> Dodano towar o symbolu '" + dokTowar.Symbol + "', rodzaj '" + SferaU.Get(towarTyp) + "'");
                                                    dokTowar.Zamknij();
                                                    dokTowar = null;

                                                    // The result of AktualizujTowar is ignored. Its
                                                    // field errors appear in the log but do not set
                                                    // blad, so a file can still count as good when goods
                                                    // fields failed.
                                                    AktualizujTowar(symbolTowaru, listTw, iWiersz, tablePlik, sb);
                                                }
                                                else
                                                    throw new Exception("Nie istnieje towar o symbolu '" + symbolTowaru + "' " + KomorkaExcel(iWiersz, siTowar.Col1));

                                                #endregion
                                            }

                                            if (!dodano)
                                            {
                                                if ((bool)daneSzablonu[ColumnNames.si.SiTowarAktualizuj.ToString()])
                                                {
                                                    AktualizujTowar(symbolTowaru, listTw, iWiersz, tablePlik, sb);
                                                }
                                            }

                                            #endregion

                                            // The position is added by the id that
                                            // GetIdTowaruBySymbolOrNazwa finds for the symbol. The
                                            // card created or updated above must therefore be
                                            // findable by that symbol or name.
                                            SuPozycja dokPoz = dokHan.Pozycje.Dodaj(gtU.tab.GetIdTowaruBySymbolOrNazwa(symbolTowaru)) as SuPozycja;
                                            foreach(SzablItem item in listPoz)
                                            {
                                                eImpPozycja pole = (eImpPozycja)item.Id;

                                                try
                                                {

                                                    // The warehouse column only groups the rows and is
                                                    // never written to the position.
                                                    if (pole == eImpPozycja.SymbolMagazyn)
                                                        continue;

                                                    string value = rowsPlik[iWiersz - 1][item.Col1 - 1].ToString().Trim();
                                                    // A quantity of 0 removes the position at once, and
                                                    // later fields of this row are skipped because
                                                    // dokPoz becomes null. Fields listed before Ilosc in
                                                    // listPoz were already written to the removed
                                                    // position.
                                                    if (pole == eImpPozycja.Ilosc)
                                                    {
                                                        if (kU.ObjectToDecimal(value) == 0)
                                                        {
                                                            dokPoz.Usun();
                                                            dokPoz = null;
                                                        }
                                                    }
                                                    if (dokPoz != null)
                                                        SetDanePozycja(dokHan, dokPoz, pole, value);
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A field error on a position is logged with its
                                                    // cell. The position stays on the document with the
                                                    // fields that did succeed.
                                                    sb.AppendLine(LogiU.cLista + "Towar " + symbolTowaru + ", pole " + Import.Get(pole) + ", komórka " + KomorkaExcel(iWiersz, item.Col1) + ": " + MsgU.ErrorSfera(ex, false));
                                                    blad = true;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            sb.AppendLine(LogiU.cLista + "Wiersz " + iWiersz + ": " + MsgU.ErrorSfera(ex, false));
                                            blad = true;
                                        }
                                    }

                                    // The document is saved only when it has positions. A document
                                    // with none is closed unsaved, and the exception thrown here
                                    // is logged as a warehouse error by the catch below.
                                    if (dokHan != null)
                                        if (dokHan.Pozycje.Liczba > 0)
                                        {
                                            dokHan.Zapisz();
                                            // The id is checked to be an int before the number is
                                            // logged; if it is not, the close below still runs.
                                            if (dokHan.Identyfikator is int)
                                                sb.AppendLine("> Utworzono dokument " + dokHan.NumerPelny + " na magazynie " + nazwaMag + ", liczba pozycji: " + dokHan.Pozycje.Liczba);

                                            dokHan.Zamknij();
                                            dokHan = null;
                                        }
                                        else
                                        {
                                            dokHan.Zamknij();
                                            dokHan = null;
                                            throw new Exception("Brak pozycji na dokumencie, dokument nie zapisano");
                                        }
                                }
                                else
                                {
                                    throw new Exception("Nie istnieje magazyn " + KomorkaExcel(keyPair.Value[0], siMagazyn.Col1));
                                }
                            }
                            catch (Exception ex)
                            {
                                sb.AppendLine(LogiU.cLista + "[Magazyn " + nazwaMag + "] " + MsgU.ErrorSfera(ex, false));
                                blad = true;
                            }
                        }
                        // A file counts as good only when no warehouse, row or field set blad.
                        if (!blad)
                            ++iOk;
                        else
                            ++iBladInd;
                        // Second per-file step of iWierszInd on the success path; the catch below
                        // makes the same step on failure.
                        Worker.ReportProgress((++iWierszInd * 50) / listaPlikowCount, new Wus(1, opisWsk));
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // File-level failures land here: a missing file, a wrong extension, a bad
                        // contractor symbol, or a contractor save error. Any documents already
                        // saved for earlier warehouses stay saved.
                        sb.AppendLine(LogiU.cLista + MsgU.ErrorSfera(ex, false));

                        Worker.ReportProgress((++iWierszInd * 50) / listaPlikowCount, new Wus(1, opisWsk + Environment.NewLine + "Błąd"));
                        ++iBladInd;
                    }
                    finally
                    {
                        if (dokKontrahent != null)
                            dokKontrahent.Zamknij();

                        if (excelReader != null && !excelReader.IsClosed)
                            excelReader.Close();

                        if (stream != null)
                            stream.Close();

                        // The file is renamed with a # prefix in its own folder on every path,
                        // success or failure; for example a.xlsx becomes #a.xlsx. If the new name
                        // already exists or the file is locked, MoveTo throws and only a log line
                        // is written.
                        try
                        {
                            FileInfo fileInfo = new FileInfo(sciezkaDoPliku);
                            if (fileInfo.Exists)
                                fileInfo.MoveTo(fileInfo.Directory + @"\#" + fileInfo.Name);
                        }
                        catch (Exception ex)
                        {
                            sb.AppendLine(LogiU.cLista + "Błąd przy próbie zmiany nazwy pliku: " + ex.Message);
                        }
                    }
                }

                sb.AppendLine();
                sb.AppendLine();
                if (iOk > 0)
                    sb.AppendLine("Zaimportowano bez błędów plików: " + iOk + " z " + listaPlikowCount);
                if (iBladInd > 0)
                    sb.AppendLine("Wystąpiły błędy podczas importu plików: " + iBladInd + " z " + listaPlikowCount);

                // Unlike the other two imports, no open-file flag is passed here, so UtworzPlik
                // runs with its defaults.
                LogiU.UtworzPlik("ImportExcelDoSubiekt.txt", sb);
            }
        }
        /// <summary>
        /// Writes the template goods fields of one Excel row to an existing card. Each field gets
        /// its own Wczytaj–set–Zapisz–Zamknij cycle, so one bad field does not block the rest.
        /// Every failure is logged with its cell. The method returns true when at least one field
        /// failed.
        /// </summary>
        private static bool AktualizujTowar(string symbol, List<SzablItem> listSzablItem, int iWiersz, DataTable tablePlik, StringBuilder sbLogi)
        {
            bool isError = false;
            foreach (SzablItem item in listSzablItem)
            {
                eImpTowary pole = (eImpTowary)item.Id;
                Towar towar = null;

                try
                {
                    // Symbol is the lookup key, and the conversion factor is consumed together
                    // with JednMiaryDodatkNazwa, so neither is written alone.
                    if (pole == eImpTowary.Symbol)
                        continue;
                    
                    if (pole == eImpTowary.JednMiaryDodatkPrzelicz)
                        continue;

                    object value = Import.ValueFromTablePlik(item, tablePlik, eTypPola.DokTw, iWiersz);

                    // Import.SprawdzWartoscTowaru checks the value before the card is loaded. A
                    // non-empty message becomes the error logged for this field.
                    string message = Import.SprawdzWartoscTowaru(pole, value);
                    if (message.Length > 0)
                        throw new Exception(message);

                    object value2 = new object();
                    // Because && binds tighter than ||, this is true for odd values at or above
                    // Skladnik1 (component symbols) and for JednMiaryDodatkNazwa. Both read their
                    // partner from the template item with Id + 1.
                    if ((int)pole >= (int)eImpTowary.Skladnik1 && (int)pole % 2 == 1 || pole == eImpTowary.JednMiaryDodatkNazwa)
                    {
                        // When the partner item is not in the template, the partner value defaults
                        // to 1.00M: a component quantity of 1, or a conversion factor of 1.
                        SzablItem item2 = listSzablItem.Find(x => x.Id == (int)pole + 1);
                        if (item2 != null)
                            value2 = Import.ValueFromTablePlik(item2, tablePlik, eTypPola.DokTw, iWiersz);
                        else
                            value2 = 1.00M;
                        
                        // The partner value is checked under the enum value pole + 1 before
                        // anything is written.
                        message = Import.SprawdzWartoscTowaru((eImpTowary)((int)pole + 1), value2);
                        if (message.Length > 0)
                            throw new Exception(message);
                    }
                    
                    // The card is loaded through SferaU.subiekt, not through the checked Subiekt
                    // property of this class.
                    towar = Pelmeto.Utils.SferaU.subiekt.Towary.Wczytaj(symbol) as Towar;
                    SetDaneTowar(ref towar, pole, value, value2);
                    towar.Zapisz();
                    towar.Zamknij();
                }
                catch (Exception ex)
                {
                    // If the exception came after Wczytaj, the card is still open and is closed
                    // here; earlier failures leave towar null.
                    if (towar != null)
                        towar.Zamknij();
                    sbLogi.AppendLine(LogiU.cLista + "Towar " + symbol + ", pole " + Import.Get(pole) + ", komórka " + KomorkaExcel(iWiersz, item.Col1) + ": " + MsgU.ErrorSfera(ex, false));
                    isError = true;
                }
            }

            return isError;
        }
        /// <summary>
        /// Applies one template column to a document position. Only string values are trimmed into
        /// val; every other type leaves val empty. Numeric fields are passed through
        /// kU.ObjectToDecimal instead.
        /// </summary>
        private static void SetDanePozycja(SuDokument suDok, SuPozycja suPoz, eImpPozycja pole, object value)
        {
            string val = string.Empty;

            if (value is string)
                val = ((string)value).Trim();

            switch (pole)
            {
                case eImpPozycja.SymbolMagazyn:
                    #region
                    // nie używane
                    #endregion
                    break;
                case eImpPozycja.SymbolPodatku:
                    #region
                    // A VAT id of 0 fails the field. A negative id neither fails nor sets
                    // anything, so the position keeps its current rate.
                    int id_stawki_vat = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(val);
                    if (id_stawki_vat == 0)
                        throw new Exception("Nie rozpoznano stawki VAT '" + val + "'");
                    if (id_stawki_vat > 0)
                        suPoz.VatId = id_stawki_vat;
                    #endregion

                    break;
                case eImpPozycja.Ilosc:
                    #region
                    suPoz.IloscJm = kU.ObjectToDecimal(value);
                    #endregion

                    break;
                case eImpPozycja.CenaBrutto:
                    #region
                    // LiczonyOdCenBrutto belongs to the whole document, not to the position, and
                    // is set again for every position that has a gross price. CenaNetto does the
                    // same with LiczonyOdCenNetto.
                    suDok.LiczonyOdCenBrutto = true;
                    suPoz.CenaBruttoPrzedRabatem = kU.ObjectToDecimal(value);
                    #endregion

                    break;
                case eImpPozycja.CenaNetto:
                    #region
                    suDok.LiczonyOdCenNetto = true;
                    suPoz.CenaNettoPrzedRabatem = kU.ObjectToDecimal(value);
                    #endregion

                    break;
                case eImpPozycja.Opis:
                    #region
                    suPoz.Opis = val;
                    #endregion

                    break;
            }
        }
        /// <summary>
        /// Builds a cell label for log messages: the column header text from
        /// glo.NaglowekKolumnyExcel followed by the row number, in square brackets. nrKolumny must
        /// hold a boxed int, or the cast throws.
        /// </summary>
        private static string KomorkaExcel(object nrWiersza, object nrKolumny)
        {
            return "[" + glo.NaglowekKolumnyExcel((int)nrKolumny) + nrWiersza + "]";
        }

        #endregion

        #region Import eurocash

        /// <summary>
        /// Lets the user pick a .225 file and shows its FP lines in the grid with current and
        /// proposed prices. It also fills Ecash.listFH, Ecash.listFS and Ecash.rowTwParametr, which
        /// ZapiszGridEurocash uses later. Parsing stops at the first bad line with a message, and
        /// the grid is then left empty.
        /// </summary>
        public static void WczytajPlikEurocash(GridPodstawowy grid, Subiekt subiekt)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "Dokument Eurocash (*.225)|*.225";
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                string sciezkaDoPliku = openFile.FileName;

                string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
                DataRow dane = MsSqlU.ExeComToDataRow(sql);

                // The grid is unbound and its columns cleared first, so a new file never shows
                // columns built for an earlier file.
                grid.DataSource = null;
                (grid.MainView as GridView).Columns.Clear();

                // The static header records are reset so that FH and FS from an earlier file
                // cannot be reused when this file lacks them.
                Ecash.listFH = null;
                Ecash.listFS = null;

                int indexWiersz = 0, indexBlad = 0;

                sql = "SELECT * FROM " + gtU.na.tw_Parametr + " WHERE " + gtU.twp.twp_Id + " = 1";
                // The goods-parameter row (twp_Id = 1) holds the names of the price levels and
                // their markups. The column building, the price reading and the proposal
                // calculation below all depend on it.
                Ecash.rowTwParametr = MsSqlU.ExeComToDataRow(sql);

                DataTable tableDane = new DataTable();
                // String columns are created for every EcKolumny value from Nazwa to KodKreskowy,
                // and decimal columns from JmDodPrzelicznik to Wartosc. This relies on those enum
                // values being contiguous and in that order.
                for (ImportEnums.EcKolumny ec = ImportEnums.EcKolumny.Nazwa; ec <= ImportEnums.EcKolumny.KodKreskowy; ++ec)
                {
                    DataColumn dc = tableDane.Columns.Add(ImportEnums.Get(ec), typeof(string));
                    dc.DefaultValue = string.Empty;
                }
                for (ImportEnums.EcKolumny ec = ImportEnums.EcKolumny.JmDodPrzelicznik; ec <= ImportEnums.EcKolumny.Wartosc; ++ec)
                {
                    DataColumn dc = tableDane.Columns.Add(ImportEnums.Get(ec), typeof(decimal));
                    dc.DefaultValue = 0;
                }
                // A row without a conversion factor defaults to 1, so an extra unit entered in the
                // grid converts one to one unless the user edits it.
                tableDane.Columns[ImportEnums.Get(ImportEnums.EcKolumny.JmDodPrzelicznik)].DefaultValue = 1;
                // Wartosc is an expression column, Ilosc × CenaKartProp, so editing either of them
                // in the grid updates it at once. It cannot be assigned directly.
                tableDane.Columns[ImportEnums.Get(ImportEnums.EcKolumny.Wartosc)].Expression = "[" + ImportEnums.Get(ImportEnums.EcKolumny.Ilosc) + "] * [" + ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp) + "]";
                // Each named price level (twp_NazwaCeny1 to twp_NazwaCeny10, skipped when blank)
                // gets two columns: the current gross price and the proposal. Names are trimmed
                // and lower-cased, so two levels with the same name would create a duplicate
                // column and throw.
                for (gtU.twp tt = gtU.twp.twp_NazwaCeny1; tt <= gtU.twp.twp_NazwaCeny10; ++tt)
                {
                    string cenaNazwa = Ecash.rowTwParametr[tt.ToString()].ToString().Trim().ToLower();
                    if (cenaNazwa.Length > 0)
                    {
                        DataColumn dc = tableDane.Columns.Add("Cena " + cenaNazwa, typeof(decimal));
                        dc.DefaultValue = 0;

                        dc = tableDane.Columns.Add("Cena " + cenaNazwa + " - propozycja", typeof(decimal));
                        dc.DefaultValue = 0;
                    }
                }

                // The file is read as Windows-1250 text, one record per line.
                using (StreamReader streamReader = new StreamReader(sciezkaDoPliku, Encoding.GetEncoding("Windows-1250")))
                {
                    string line = null;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        indexWiersz++;

                        try
                        {
                            // Fields are split with the quote and tab characters from Ecash. Field
                            // 0 is the record type, which is why every position constant starts at
                            // 1.
                            List<string> polaWiersza = FileHelperU.ParseLine(line, Ecash.ogranicznik, Ecash.separator, false);
                            if (polaWiersza.Count > 0)
                            {
                                // A small state machine: the first FH line is kept, then the first
                                // FS line after it, and only after both does it read FP lines.
                                // Lines of any other type, and FP lines before FH and FS, are
                                // ignored.
                                if (Ecash.listFH == null)
                                {
                                    if (polaWiersza[0] == "FH")
                                        Ecash.listFH = polaWiersza;
                                }
                                else if (Ecash.listFS == null)
                                {
                                    if (polaWiersza[0] == "FS")
                                        Ecash.listFS = polaWiersza;
                                }
                                else
                                {
                                    if (polaWiersza[0] == "FP")
                                    {
                                        DataRow row = tableDane.NewRow();
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.Symbol)] = polaWiersza[Ecash.fpSymbol];
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.Nazwa)] = polaWiersza[Ecash.fpNazwa];
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.Pkwiu)] = polaWiersza[Ecash.fpPkwiu];
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.Jm)] = polaWiersza[Ecash.fpJm];
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.KodKreskowy)] = polaWiersza[Ecash.fpKodKreskowy].Trim();
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)] = kU.ObjectToDecimal(polaWiersza[Ecash.fpCenaNetto]);
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.Ilosc)] = kU.ObjectToDecimal(polaWiersza[Ecash.fpIlosc]);
                                        row[ImportEnums.Get(ImportEnums.EcKolumny.SymbolVat)] = polaWiersza[Ecash.fpSymbolVat];

                                        // For goods that already exist, the current
                                        // CenaKartotekowa and the gross price of each named level
                                        // are copied into the row. For new goods these columns
                                        // keep their default of 0.
                                        if (subiekt.Towary.Istnieje(polaWiersza[Ecash.fpSymbol]))
                                        {
                                            Towar towar = subiekt.Towary.Wczytaj(row[ImportEnums.Get(ImportEnums.EcKolumny.Symbol)]) as Towar;
                                            row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKart)] = towar.CenaKartotekowa;

                                            for (gtU.twp tt = gtU.twp.twp_NazwaCeny1; tt <= gtU.twp.twp_NazwaCeny10; ++tt)
                                            {
                                                string cenaNazwa = Ecash.rowTwParametr[tt.ToString()].ToString().Trim().ToLower();
                                                if (cenaNazwa.Length > 0)
                                                {
                                                    // The level number is 1-based and matched against
                                                    // TwCena.Id; for example twp_NazwaCeny3 gives idCeny
                                                    // 3.
                                                    int idCeny = (int)tt - (int)gtU.twp.twp_NazwaCeny1 + 1;
                                                    foreach (TwCena tc in towar.Ceny)
                                                    {
                                                        if ((int)tc.Id == idCeny)
                                                        {
                                                            row["Cena " + cenaNazwa] = tc.Brutto;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            towar.Zamknij();
                                        }

                                        // The VAT symbol is resolved to an id and then to its
                                        // rate. An unknown symbol throws, which stops reading and
                                        // leaves the grid empty.
                                        int idSymbolu = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(polaWiersza[Ecash.fpSymbolVat].Trim().ToLower());
                                        if (idSymbolu == 0)
                                            throw new Exception("Nie rozpoznano stawki VAT '" + polaWiersza[Ecash.fpSymbolVat] + "'");

                                        sql = "SELECT " + gtU.vat.VatStawka + " FROM " + gtU.na.StawkaVat + " WHERE " + gtU.vat.VatIdStawki + " = " + idSymbolu;
                                        decimal vatWartosc = MsSqlU.ExeComToDecimal(sql);

                                        for (gtU.twp tt = gtU.twp.twp_NazwaCeny1; tt <= gtU.twp.twp_NazwaCeny10; ++tt)
                                        {
                                            string cenaNazwa = Ecash.rowTwParametr[tt.ToString()].ToString().Trim().ToLower();
                                            if (cenaNazwa.Length > 0)
                                            {
                                                // When the file's net price equals the current
                                                // CenaKartotekowa, the proposals repeat the current
                                                // gross prices. Otherwise each proposal is net × (1
                                                // + markup / 100) × (1 + VAT / 100). For example, a
                                                // net price of 10.00 with markup 20 and VAT 23 gives
                                                // 12.00, then 14.76.
                                                if ((decimal)row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKart)] == (decimal)row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)])
                                                {
                                                    row["Cena " + cenaNazwa + " - propozycja"] = row["Cena " + cenaNazwa];
                                                }
                                                else
                                                {
                                                    // Here the level index is 0-based, because it is an
                                                    // offset from TwpNarzut1; twp_NazwaCeny2 gives 1 and
                                                    // so reads TwpNarzut1 + 1. This assumes the markup
                                                    // fields follow in the same order as the price
                                                    // names.
                                                    int idCeny = (int)tt - (int)gtU.twp.twp_NazwaCeny1;
                                                    row["Cena " + cenaNazwa + " - propozycja"] = (decimal)row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)] + ((decimal)row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)] * (decimal)Ecash.rowTwParametr[((gtU.twp)((int)gtU.twp.TwpNarzut1 + idCeny)).ToString()] / 100);
                                                    row["Cena " + cenaNazwa + " - propozycja"] = (decimal)row["Cena " + cenaNazwa + " - propozycja"] + ((decimal)row["Cena " + cenaNazwa + " - propozycja"] * vatWartosc / 100);
                                                }
                                            }
                                        }

                                        tableDane.Rows.Add(row);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The first bad line is shown to the user and reading stops. indexBlad
                            // then keeps the grid from being bound.
                            MsgU.ErrorStandart(MsgU.ErrorSfera(ex, false) + Environment.NewLine + "Wiersz " + indexWiersz + ": " + line);
                            indexBlad++;
                            break;
                        }
                    }
                    // FH and FS are required only after a clean read. Their absence throws out of
                    // this method to its caller, because nothing here catches it.
                    if (indexBlad == 0)
                    {
                        if (Ecash.listFH == null)
                            throw new Exception("Brak wiersza FH");
                        if (Ecash.listFS == null)
                            throw new Exception("Brak wiersza FS");

                        grid.DataSource = tableDane;

                        GridView gridView = grid.MainView as GridView;
                        // One spin editor is shared by all numeric columns: two decimal places,
                        // minimum 0, step 0.01, null not allowed.
                        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositorySpin = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
                        repositorySpin.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        repositorySpin.Mask.UseMaskAsDisplayFormat = true;
                        repositorySpin.Mask.EditMask = "N2";
                        repositorySpin.MaxValue = decimal.MaxValue;
                        repositorySpin.MinValue = 0;
                        repositorySpin.Increment = 0.01M;
                        repositorySpin.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

                        for (gtU.twp tt = gtU.twp.twp_NazwaCeny1; tt <= gtU.twp.twp_NazwaCeny10; ++tt)
                        {
                            string cenaNazwa = Ecash.rowTwParametr[tt.ToString()].ToString().Trim().ToLower();
                            if (cenaNazwa.Length > 0)
                            {
                                // Current prices, CenaKart and Wartosc are read-only. The
                                // proposals, the file's net price, the quantity and the conversion
                                // factor stay editable and are what ZapiszGridEurocash saves.
                                gridView.Columns["Cena " + cenaNazwa].ColumnEdit = repositorySpin;
                                gridView.Columns["Cena " + cenaNazwa].OptionsColumn.AllowEdit = false;
                                gridView.Columns["Cena " + cenaNazwa + " - propozycja"].ColumnEdit = repositorySpin;
                            }
                        }
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.CenaKart)].ColumnEdit = repositorySpin;
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.CenaKart)].OptionsColumn.AllowEdit = false;

                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)].ColumnEdit = repositorySpin;
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.Ilosc)].ColumnEdit = repositorySpin;
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.Wartosc)].ColumnEdit = repositorySpin;
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.JmDodPrzelicznik)].ColumnEdit = repositorySpin;
                        gridView.Columns[ImportEnums.Get(ImportEnums.EcKolumny.Wartosc)].OptionsColumn.AllowEdit = false;
                    }
                }
            }
        }
        /// <summary>
        /// Saves the grid rows as one document created by DodajFZ in the given warehouse, using the
        /// FH and FS records kept in Ecash. Rows are processed in order, and the first failing row
        /// stops the loop so the document is not saved. Goods cards changed before that failure
        /// stay changed.
        /// </summary>
        public static void ZapiszGridEurocash(DataTable tablePozycje, int idMagazynu)
        {
            Subiekt Subiekt = Sfera.Subiekt;
            // The current warehouse id is kept and written back after the try/finally. Because
            // every exception is caught, the restore is reached on failure too.
            object idTmpMagazynu = Sfera.Subiekt.MagazynId;
            
            Subiekt.MagazynId = idMagazynu;

            string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
            DataRow dane = MsSqlU.ExeComToDataRow(sql);

            SuDokument dokument = null;

            try
            {
                dokument = Subiekt.SuDokumentyManager.DodajFZ();

                // The contractor is matched by the NIP from the FS record. A new one takes its
                // name, address and NIP from FS, and its symbol is the first 20 characters of the
                // name; a 25-character name is cut to 20, a shorter one is used whole.
                if (!Subiekt.KontrahenciManager.Istnieje(Ecash.listFS[Ecash.fsNip]))
                {
                    Kontrahent kontrahent = Subiekt.KontrahenciManager.DodajKontrahenta();
                    kontrahent.Nazwa = Ecash.listFS[Ecash.fsNazwa];
                    kontrahent.NIP = Ecash.listFS[Ecash.fsNip];
                    kontrahent.Ulica = Ecash.listFS[Ecash.fsUlica];
                    kontrahent.KodPocztowy = Ecash.listFS[Ecash.fsKodPt];
                    kontrahent.Miejscowosc = Ecash.listFS[Ecash.fsMiejsc];
                    kontrahent.Symbol = Ecash.listFS[Ecash.fsNazwa].Substring(0, Ecash.listFS[Ecash.fsNazwa].Length > 20 ? 20 : Ecash.listFS[Ecash.fsNazwa].Length);
                    kontrahent.Zapisz();
                    if (kontrahent.Identyfikator is int && (int)kontrahent.Identyfikator > 0)
                    {
                        MsgU.InfoStandart("Dodano kontrahenta '" + Ecash.listFS[Ecash.fsNazwa] + "', NIP: " + Ecash.listFS[Ecash.fsNip]);
                    }
                    dokument.KontrahentId = kontrahent.Identyfikator;
                    kontrahent.Zamknij();
                }
                else
                {
                    Kontrahent kontrahent = Subiekt.KontrahenciManager.WczytajKontrahenta(Ecash.listFS[Ecash.fsNip]);
                    dokument.KontrahentId = kontrahent.Identyfikator;
                    kontrahent.Zamknij();
                }

                // Both the issue date and the receipt date come from the same FH field.
                dokument.DataWystawienia = kU.StrToDateTime(Ecash.listFH[Ecash.fhData]);
                dokument.DataOtrzymania = kU.StrToDateTime(Ecash.listFH[Ecash.fhData]);
                // The original number is the trimmed FH number plus "/" and the two-digit month of
                // the issue date; for example "123" in March becomes "123/03".
                dokument.NumerOryginalny = Ecash.listFH[Ecash.fhNrOrygin].Trim() + "/" + ((DateTime)dokument.DataWystawienia).ToString("MM");

                #region pozycje

                int blad = 0, rowIndex = 0;
                foreach (DataRow row in tablePozycje.Rows)
                {
                    Towar towar = null;
                    rowIndex++;
                    try
                    {
                        string symbolVat = ((string)row[ImportEnums.Get(ImportEnums.EcKolumny.SymbolVat)]).Trim().ToLower();
                        string kodKreskowy = ((string)row[ImportEnums.Get(ImportEnums.EcKolumny.KodKreskowy)]).Trim();
                        string jmDod = ((string)row[ImportEnums.Get(ImportEnums.EcKolumny.JmDod)]).Trim();

                        // Goods are found first by EAN on the card and then among the extra
                        // barcodes. Only when both give 0 does idTowaru become the row's symbol.
                        // Istnieje and Wczytaj below therefore get either an int id or a symbol
                        // string.
                        sql = "SELECT " + gtU.tw.TwId + " FROM " + gtU.na.Towar + " WHERE " + gtU.tw.TwEAN + " = " + kU.s(kodKreskowy) + " ORDER BY " + gtU.tw.TwId; 
                        object idTowaru = MsSqlU.ExeComToInt(sql);

                        if ((int)idTowaru == 0)
                        {
                            sql = "SELECT " + gtU.kk.Kk_IdTwrKod + " FROM " + gtU.na.TowarKod + " WHERE " + gtU.kk.Kk_Kod + " = " + kU.s(kodKreskowy) + " ORDER BY " + gtU.kk.Kk_IdTwrKod;
                            idTowaru = MsSqlU.ExeComToInt(sql);
                        }

                        if ((int)idTowaru == 0)
                        {
                            idTowaru = row[ImportEnums.Get(ImportEnums.EcKolumny.Symbol)];
                        }

                        if (!Subiekt.Towary.Istnieje(idTowaru))
                        {
                            // A row whose name starts with "_", whose VAT is "zw" and whose PKWiU
                            // is "-" creates a packaging card; every other row creates a normal
                            // goods card.
                            if (((string)row[ImportEnums.Get(ImportEnums.EcKolumny.Nazwa)]).StartsWith("_") && symbolVat.Equals("zw") && ((string)row[ImportEnums.Get(ImportEnums.EcKolumny.Pkwiu)]).Trim().Equals("-"))
                                towar = Subiekt.TowaryManager.DodajOpakowanie();
                            else
                                towar = Subiekt.TowaryManager.DodajTowar();

                            towar.Symbol = row[ImportEnums.Get(ImportEnums.EcKolumny.Symbol)];
                            towar.Nazwa = row[ImportEnums.Get(ImportEnums.EcKolumny.Nazwa)];
                            towar.PKWiU = row[ImportEnums.Get(ImportEnums.EcKolumny.Pkwiu)];
                            towar.Miary.Podstawowa = row[ImportEnums.Get(ImportEnums.EcKolumny.Jm)];

                            // The extra unit is applied while the card is new, and again after it
                            // is loaded below. An empty unit name leaves the units unchanged.
                            SetDaneTowar(ref towar, eImpTowary.JednMiaryDodatkNazwa, jmDod, row[ImportEnums.Get(ImportEnums.EcKolumny.JmDodPrzelicznik)]);

                            towar.Zapisz();
                            towar.Zamknij();
                            towar = null;
                        }

                        // Every row, new or existing, updates the card: it takes the grid's
                        // symbol, has the document contractor set as both supplier and producer,
                        // and gets the extra unit.
                        towar = Subiekt.Towary.Wczytaj(idTowaru) as Towar;
                        towar.Symbol = row[ImportEnums.Get(ImportEnums.EcKolumny.Symbol)].ToString().Trim();
                        towar.DostawcaId = dokument.KontrahentId;
                        towar.ProducentId = dokument.KontrahentId;
                        SetDaneTowar(ref towar, eImpTowary.JednMiaryDodatkNazwa, row[ImportEnums.Get(ImportEnums.EcKolumny.JmDod)], row[ImportEnums.Get(ImportEnums.EcKolumny.JmDodPrzelicznik)]);

                        // An empty primary barcode takes the file's code. A different code is
                        // added as an extra barcode only if no existing barcode already equals it.
                        if (towar.KodyKreskowe.Podstawowy.ToString().Length == 0)
                            towar.KodyKreskowe.Podstawowy = kodKreskowy;
                        else
                        {
                            if (kodKreskowy != (string)towar.KodyKreskowe.Podstawowy)
                            {
                                bool dodaj = true;
                                foreach (TwKodKreskowy kk in towar.KodyKreskowe)
                                {
                                    if (kodKreskowy == (string)kk.Kod)
                                        dodaj = false;
                                }

                                if (dodaj)
                                    towar.KodyKreskowe.Dodaj(kodKreskowy);
                            }
                        }

                        // CenaKartotekowa is set from CenaKartProp, which is the file's net price
                        // as possibly edited in the grid. The position below uses the same value.
                        towar.CenaKartotekowa = row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)];

                        towar.Zapisz();

                        SuPozycja pozycja = dokument.Pozycje.Dodaj(towar.Identyfikator) as SuPozycja;
                        // The position uses the extra unit when one is given, otherwise the basic
                        // unit. IloscJm is the grid quantity in that unit.
                        pozycja.Jm = (jmDod.Length > 0) ? row[ImportEnums.Get(ImportEnums.EcKolumny.JmDod)] : row[ImportEnums.Get(ImportEnums.EcKolumny.Jm)];
                        pozycja.IloscJm = row[ImportEnums.Get(ImportEnums.EcKolumny.Ilosc)];
                        pozycja.CenaNettoPrzedRabatem = row[ImportEnums.Get(ImportEnums.EcKolumny.CenaKartProp)];

                        // An unknown VAT symbol fails the row and stops the save. A known rate is
                        // written to the card's sales VAT, and to the position for every id except
                        // 5, where the position keeps the rate it was given when added.
                        int id_stawki_vat = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(symbolVat);
                        if (id_stawki_vat > 0)
                        {
                            towar.SprzedazVatId = id_stawki_vat;
                            towar.Zapisz();

                            if (id_stawki_vat != 5)
                            {
                                pozycja.VatId = id_stawki_vat;
                            }
                        }
                        else
                            throw new Exception("Nie rozpoznano stawki VAT '" + symbolVat + "'");

                        // Each named price level of the card receives the proposal column as its
                        // gross price, matched by the 1-based level number as in the grid loader.
                        for (gtU.twp tt = gtU.twp.twp_NazwaCeny1; tt <= gtU.twp.twp_NazwaCeny10; ++tt)
                        {
                            string cenaNazwa = Ecash.rowTwParametr[tt.ToString()].ToString().Trim().ToLower();
                            if (cenaNazwa.Length > 0)
                            {
                                int idCeny = (int)tt - (int)gtU.twp.twp_NazwaCeny1 + 1;
                                foreach (TwCena tc in towar.Ceny)
                                {
                                    if ((int)tc.Id == idCeny)
                                    {
                                        tc.Brutto = row["Cena " + cenaNazwa + " - propozycja"];
                                        break;
                                    }
                                }
                            }
                        }

                        towar.Zapisz();
                        towar.Zamknij();
                        towar = null;
                    }
                    catch (Exception ex)
                    {
                        // The first failing row is reported with its number and ends the loop.
                        // blad then prevents saving, and the finally closes the unsaved document.
                        blad++;
                        MsgU.ErrorStandart("Wiersz nr " + rowIndex + Environment.NewLine + MsgU.ErrorSfera(ex, false));
                        break;
                    }
                    finally
                    {
                        if (towar != null)
                        {
                            towar.Zamknij();
                            towar = null;
                        }
                    }
                }

                #endregion

                if (blad == 0)
                {
                    if (dokument.Pozycje.Liczba == 0)
                        throw new Exception("Brak pozycji na fakturze - nie zapisano faktury");

                    // When the FH payment-days field is above 0, the amount due goes to credit
                    // with a due date that many days after the FH date; for example 14 gives 14
                    // days after it. Otherwise the whole amount is paid in cash and the document
                    // is marked settled.
                    int dni = kU.ObjectToInt(Ecash.listFH[Ecash.fhIloscDniPlatn]);
                    if (dni > 0)
                    {
                        dokument.PlatnoscKredytKwota = dokument.KwotaDoZaplaty;
                        dokument.PlatnoscKredytTermin = kU.StrToDateTime(Ecash.listFH[Ecash.fhData]).AddDays(dni);
                    }
                    else
                    {
                        dokument.PlatnoscGotowkaKwota = dokument.KwotaDoZaplaty;
                        dokument.Rozliczony = true;
                    }

                    dokument.Zapisz();

                    // Success requires an int id above 0 after saving; anything else is reported
                    // as an error through the catch.
                    if (dokument.Identyfikator is int && (int)dokument.Identyfikator > 0)
                    {
                        MsgU.InfoStandart("Utworzono fakturę nr '" + dokument.NumerPelny + "', liczba pozycji: " + dokument.Pozycje.Liczba);
                        dokument.Zamknij();
                        dokument = null;
                    }
                    else
                        throw new Exception("Nie utworzono faktury");
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorSfera(ex);
            }
            finally
            {
                if (dokument != null)
                {
                    dokument.Zamknij();
                    dokument = null;
                }
            }

            Subiekt.MagazynId = idTmpMagazynu;
        }
        /// <summary>
        /// Background-worker body that turns each file in ListaObiektow[0] straight into one
        /// document created by DodajFZ in warehouse ListaObiektow[1], without the grid step. A bad
        /// FP line is logged and skipped; a missing FH, FS or any position fails that file. The
        /// previous warehouse is restored and a summary log is written at the end.
        /// </summary>
        public static void ImportEurocash(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            WorkerPasek Worker = sender as WorkerPasek;

            List<string> listaPlikow = (List<string>)Worker.ListaObiektow[0];
            int idMagazynu = (int)Worker.ListaObiektow[1];

            // The warehouse is switched once for all files and restored after the loop.
            Subiekt Subiekt = Sfera.Subiekt;
            object idTmpMagazynu = Sfera.Subiekt.MagazynId;
            Subiekt.MagazynId = idMagazynu;

            string sql = "SELECT * FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
            DataRow dane = MsSqlU.ExeComToDataRow(sql);

            StringBuilder sb = LogiU.Naglowek("Log importu faktur z Eurocash");

            // These local positions and separators have the same values as the Ecash constants,
            // but only the locals are used in this method.
            char ogranicznik = '\"', separator = '\t';
            int fsNip = 1, fsNazwa = 2, fsUlica = 3, fsKodPt = 4, fsMiejsc = 5, fhData = 1, fhNrOrygin = 3, fhIloscDniPlatn = 5,
                fpSymbol = 1, fpNazwa = 2, fpJm = 3, fpIlosc = 4, fpCenaNetto = 5, fpSymbolVat = 6, fpPkwiu = 7, fpKodKreskowy = 9;
            int indPlik = 0, indErrorPlik = 0, indOkPlik = 0, listaPlikowCount = listaPlikow.Count;
            foreach (string sciezkaDoPliku in listaPlikow)
            {
                // indPlik advances twice per file, like the counters in the other imports, so
                // "Plik k" shows k.
                string opisWsk = "Plik " + ((++indPlik) / 2 + 1) + " z " + listaPlikowCount + ": " + sciezkaDoPliku;

                SuDokument dokument = null;

                try
                {
                    sb.AppendLine(LogiU.cPoczMain + opisWsk);

                    Worker.ReportProgress((indPlik * 50) / listaPlikowCount, new Wus(1, opisWsk));

                    #region sprawdzenie pliku

                    if (!File.Exists(sciezkaDoPliku))
                        throw new Exception("Plik nie istnieje");

                    #endregion

                    using (StreamReader streamReader = new StreamReader(sciezkaDoPliku, Encoding.GetEncoding("Windows-1250")))
                    {
                        string line = null;
                        // FH and FS are local to each file here, unlike the static Ecash fields
                        // used by the grid path.
                        List<string> listFH = null, listFS = null;
                        int indexWiersz = 0, indexBlad = 0;

                        while ((line = streamReader.ReadLine()) != null)
                        {
                            // isLog writes the line header ("Wiersz n: …") at most once per line,
                            // before the first message about that line.
                            bool isLog = false;
                            

                            indexWiersz++;

                            Towar towar = null;
                            try
                            {
                                List<string> polaWiersza = FileHelperU.ParseLine(line, ogranicznik, separator, false);
                                if (polaWiersza.Count > 0)
                                {
                                    if (listFH == null)
                                    {
                                        if (polaWiersza[0] == "FH")
                                            listFH = polaWiersza;
                                    }
                                    else if (listFS == null)
                                    {
                                        // The document is created as soon as FS is read, because
                                        // it needs the contractor. FP lines are accepted only
                                        // after that point.
                                        if (polaWiersza[0] == "FS")
                                        {
                                            listFS = polaWiersza;

                                            dokument = Subiekt.SuDokumentyManager.DodajFZ();

                                            if (!Subiekt.KontrahenciManager.Istnieje(listFS[fsNip]))
                                            {
                                                Kontrahent kontrahent = Subiekt.KontrahenciManager.DodajKontrahenta();
                                                kontrahent.Nazwa = listFS[fsNazwa];
                                                kontrahent.NIP = listFS[fsNip];
                                                kontrahent.Ulica = listFS[fsUlica];
                                                kontrahent.KodPocztowy = listFS[fsKodPt];
                                                kontrahent.Miejscowosc = listFS[fsMiejsc];
                                                kontrahent.Symbol = listFS[fsNazwa].Substring(0, listFS[fsNazwa].Length > 20 ? 20 : listFS[fsNazwa].Length);
                                                kontrahent.Zapisz();
                                                if (kontrahent.Identyfikator is int && (int)kontrahent.Identyfikator > 0)
                                                {
                                                    sb.AppendLine("Dodano kontrahenta '" + listFS[fsNazwa] + "', NIP: " + listFS[fsNip]);
                                                }
                                                dokument.KontrahentId = kontrahent.Identyfikator;
                                                kontrahent.Zamknij();
                                            }
                                            else
                                            {
                                                Kontrahent kontrahent = Subiekt.KontrahenciManager.WczytajKontrahenta(listFS[fsNip]);
                                                dokument.KontrahentId = kontrahent.Identyfikator;
                                                kontrahent.Zamknij();
                                            }

                                            dokument.DataWystawienia = kU.StrToDateTime(listFH[fhData]);
                                            dokument.DataOtrzymania = kU.StrToDateTime(listFH[fhData]);
                                            // The FH number is used as it stands; the grid path
                                            // adds "/MM" to it.
                                            dokument.NumerOryginalny = listFH[fhNrOrygin];
                                        }
                                    }
                                    else if (dokument != null)
                                    {
                                        if (polaWiersza[0] == "FP")
                                        {
                                            // Goods are matched here by symbol only, with no
                                            // barcode lookup. New cards follow the same packaging
                                            // rule as the grid path: name starting "_", VAT "zw",
                                            // PKWiU "-".
                                            if (!Subiekt.Towary.Istnieje(polaWiersza[fpSymbol]))
                                            {
                                                if (polaWiersza[fpNazwa].StartsWith("_") && polaWiersza[fpSymbolVat].Trim().ToLower().Equals("zw") && polaWiersza[fpPkwiu].Trim().Equals("-"))
                                                    towar = Subiekt.TowaryManager.DodajOpakowanie();
                                                else
                                                    towar = Subiekt.TowaryManager.DodajTowar();

                                                towar.Symbol = polaWiersza[fpSymbol];
                                                towar.Nazwa = polaWiersza[fpNazwa];
                                                towar.PKWiU = polaWiersza[fpPkwiu];
                                                towar.Miary.Podstawowa = polaWiersza[fpJm];
                                                towar.Zapisz();

                                                if (towar.Identyfikator is int && (int)towar.Identyfikator > 0)
                                                {
                                                    if (!isLog)
                                                    {
                                                        sb.AppendLine(LogiU.cPocz + "Wiersz " + indexWiersz + ": " + line);
                                                        isLog = true;
                                                    }
                                                    sb.AppendLine(LogiU.cLista + "Dodano towar '" + polaWiersza[fpNazwa] + "' o symbolu '" + polaWiersza[fpSymbol] + "'");
                                                }
                                                towar.Zamknij();
                                                towar = null;
                                            }

                                            // The card is loaded by symbol, and the document
                                            // contractor becomes its supplier and producer.
                                            towar = Subiekt.Towary.Wczytaj(polaWiersza[fpSymbol]) as Towar;
                                            towar.DostawcaId = dokument.KontrahentId;
                                            towar.ProducentId = dokument.KontrahentId;

                                            string kodKreskowy = polaWiersza[fpKodKreskowy].Trim();

                                            if (towar.KodyKreskowe.Podstawowy.ToString().Length == 0)
                                                towar.KodyKreskowe.Podstawowy = kodKreskowy;
                                            else
                                            {
                                                if (kodKreskowy != (string)towar.KodyKreskowe.Podstawowy)
                                                {
                                                    bool dodaj = true;
                                                    foreach (TwKodKreskowy kk in towar.KodyKreskowe)
                                                    {
                                                        if (kodKreskowy == (string)kk.Kod)
                                                            dodaj = false;
                                                    }

                                                    if (dodaj)
                                                        towar.KodyKreskowe.Dodaj(kodKreskowy);
                                                }
                                            }

                                            // The file's net price is used both as CenaKartotekowa
                                            // and as the position's net price before discount. The
                                            // price levels are not changed on this path.
                                            towar.CenaKartotekowa = kU.ObjectToDecimal(polaWiersza[fpCenaNetto]);
                                            towar.Zapisz();

                                            SuPozycja pozycja = dokument.Pozycje.Dodaj(towar.Identyfikator) as SuPozycja;
                                            pozycja.Jm = polaWiersza[fpJm];
                                            pozycja.IloscJm = kU.ObjectToDecimal(polaWiersza[fpIlosc]);
                                            pozycja.CenaNettoPrzedRabatem = kU.ObjectToDecimal(polaWiersza[fpCenaNetto]);

                                            int id_stawki_vat = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(polaWiersza[fpSymbolVat].Trim().ToLower());
                                            if (id_stawki_vat > 0)
                                            {
                                                towar.SprzedazVatId = id_stawki_vat;
                                                towar.Zapisz();

                                                // As in the grid path, the position receives the VAT
                                                // id unless it is 5.
                                                if (id_stawki_vat != 5)
                                                {
                                                    pozycja.VatId = id_stawki_vat;
                                                }
                                            }
                                            else
                                                throw new Exception("Nie rozpoznano stawki VAT '" + polaWiersza[fpSymbolVat] + "'");

                                            towar.Zamknij();
                                            towar = null;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A bad line is logged and counted, and reading goes on with the
                                // next line. A file with line errors can still produce a saved
                                // document.
                                ++indexBlad;
                                if (!isLog)
                                {
                                    sb.AppendLine(LogiU.cPocz + "Wiersz " + indexWiersz + ": " + line);
                                    isLog = true;
                                }
                                sb.AppendLine(LogiU.cLista + " ## BŁĄD ## " + MsgU.ErrorSfera(ex, false));
                            }
                            finally
                            {
                                if (towar != null)
                                {
                                    towar.Zamknij();
                                    towar = null;
                                }
                            }
                        }

                        // These checks run after the whole file is read. Any of them fails the
                        // file, and the finally closes the unsaved document.
                        if(listFH == null)
                            throw new Exception("Brak wiersza FH");
                        if (listFS == null)
                            throw new Exception("Brak wiersza FS");
                        if (dokument.Pozycje.Liczba == 0)
                            throw new Exception("Brak pozycji na fakturze - nie zapisano");

                        // The same payment-days rule as in the grid path: above 0 means credit
                        // with a due date, otherwise cash and settled.
                        int dni = kU.ObjectToInt(listFH[fhIloscDniPlatn]);
                        if (dni > 0)
                        {
                            dokument.PlatnoscKredytKwota = dokument.KwotaDoZaplaty;
                            dokument.PlatnoscKredytTermin = kU.StrToDateTime(listFH[fhData]).AddDays(dni);
                        }
                        else
                        {
                            dokument.PlatnoscGotowkaKwota = dokument.KwotaDoZaplaty;
                            dokument.Rozliczony = true;
                        }

                        dokument.Zapisz();

                        if (dokument.Identyfikator is int && (int)dokument.Identyfikator > 0)
                        {
                            sb.AppendLine(LogiU.cPocz + "Utworzono fakturę nr '" + dokument.NumerPelny + "', liczba pozycji: " + dokument.Pozycje.Liczba);

                            Worker.ReportProgress((++indPlik * 50) / listaPlikowCount, new Wus(1, opisWsk));

                            ++indOkPlik;
                            dokument.Zamknij();
                            dokument = null;

                            // A saved document whose file also had line errors is counted both as
                            // created and as failed, so the two summary numbers can add up to more
                            // than the number of files.
                            if (indexBlad > 0)
                                indErrorPlik++;
                        }
                        else
                            throw new Exception("Nie utoworzono faktury");
                    }
                }
                catch (Exception ex)
                {
                    sb.AppendLine(LogiU.cLista + " ## BŁĄD ## " + MsgU.ErrorSfera(ex, false));

                    Worker.ReportProgress((++indPlik * 50) / listaPlikowCount, new Wus(1, opisWsk + Environment.NewLine + "Błąd"));
                    indErrorPlik++;
                }
                finally
                {
                    if (dokument != null)
                    {
                        dokument.Zamknij();
                        dokument = null;
                    }
                }
            }

            // This restore runs after the loop. Per-file exceptions are caught inside the loop, so
            // it is reached even when every file fails.
            Subiekt.MagazynId = idTmpMagazynu;

            sb.AppendLine();
            sb.AppendLine();
            if (indOkPlik > 0)
                sb.AppendLine("Utworzono faktur: " + indOkPlik + " z " + listaPlikowCount);
            if (indErrorPlik > 0)
                sb.AppendLine("Wystąpiły błędy podczas wczytywania plików: " + indErrorPlik + " z " + listaPlikowCount);

            // UsLogiNieOtwPliku from the settings row is passed to UtworzPlik together with the
            // log text.
            LogiU.UtworzPlik("ImportFakturEurocash.txt", sb, (bool)dane[ColumnNames.us.UsLogiNieOtwPliku.ToString()]);
        }

        #endregion

        /// <summary>
        /// Writes one imported field to a loaded contractor without saving it; the caller saves.
        /// Only string values are trimmed into val, and other types leave val empty. GaduGadu and
        /// Fax use the raw value instead. dod_value is read only by Telefon and BankNumer and must
        /// then be a string.
        /// </summary>
        private static void SetDaneKontrahent(Kontrahent kontrahent, eImpKontrahent pole, object value, object dod_value, object dod_value2, object dod_value3, object dod_value4, object dod_value5)
        {
            string val = string.Empty;

            if (value is string)
                val = ((string)value).Trim();

            object valueEnum;
            int id;

            bool dodano;
            KhTelefon telefon;
            KhRachunek bank;

            switch (pole)
            {
                case eImpKontrahent.Symbol:
                    kontrahent.Symbol = val;
                    break;
                case eImpKontrahent.Typ:
                    // "osoba" or "o", in any case, makes the contractor a person; every other
                    // text, empty included, makes it a company.
                    if (val.ToLower().Equals("osoba") || val.ToLower().Equals("o"))
                        kontrahent.Osoba = true;
                    else
                        kontrahent.Osoba = false;
                    break;
                case eImpKontrahent.Rodzaj:
                    // A value that SferaU.GetEnum does not turn into a KontrahentTypEnum sets
                    // gtaKontrahentTypNieokreslony, so a bad cell changes the type rather than
                    // failing.
                    valueEnum = SferaU.GetEnum(typeof(KontrahentTypEnum), val);
                    if (valueEnum is KontrahentTypEnum)
                        kontrahent.Typ = valueEnum;
                    else
                        kontrahent.Typ = KontrahentTypEnum.gtaKontrahentTypNieokreslony;
                    break;
                case eImpKontrahent.Nazwa:
                    // An empty name is ignored and the old name stays. Nazwisko below follows the
                    // same rule, while most other text fields are overwritten even with an empty
                    // value.
                    if (val.Length > 0)
                        kontrahent.Nazwa = val;

                    break;
                case eImpKontrahent.Nazwisko:
                    if (val.Length > 0)
                        kontrahent.OsobaNazwisko = val;

                    break;
                case eImpKontrahent.Imie:
                    kontrahent.OsobaImie = val;

                    break;
                case eImpKontrahent.NazwaPelna:
                    kontrahent.NazwaPelna = val;
                    break;
                case eImpKontrahent.Nip:
                    kontrahent.NIP = val;

                    break;
                case eImpKontrahent.Pesel:
                    kontrahent.WlascicielPesel = val;
                    break;
                case eImpKontrahent.Regon:
                    kontrahent.REGON = val;
                    break;
                case eImpKontrahent.Ulica:
                    kontrahent.Ulica = val;
                    break;
                case eImpKontrahent.NrDomu:
                    kontrahent.NrDomu = val;
                    break;
                case eImpKontrahent.NrLokalu:
                    kontrahent.NrLokalu = val;
                    break;
                case eImpKontrahent.KodPocztowy:
                    kontrahent.KodPocztowy = val;
                    break;
                case eImpKontrahent.Miejscowosc:
                    kontrahent.Miejscowosc = val;
                    break;
                case eImpKontrahent.Wojewodztwo:
                    // Dictionary pattern, repeated for region, country, group, discount, price
                    // level and both extra addresses: empty or "(brak)" writes int.MinValue;
                    // otherwise the id is looked up by name, a missing entry (id 0) is inserted,
                    // and the id is set only when above 0.
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.Wojewodztwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdWojewodztwoByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertWojewodztwo(val);
                        if (id > 0)
                            kontrahent.Wojewodztwo = id;
                    }
                    break;
                case eImpKontrahent.Panstwo:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.Panstwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdPanstwo(val);
                        if (id == 0)
                            id = gtU.tab.InsertPanstwo(val);
                        if (id > 0)
                            kontrahent.Panstwo = id;
                    }
                    
                    break;
                case eImpKontrahent.Region:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.RegionId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdRegionByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertRegion(val);
                        if (id > 0)
                            kontrahent.RegionId = id;
                    }
                    
                    break;
                case eImpKontrahent.StronaWww:
                    kontrahent.WWW = val;
                    break;
                case eImpKontrahent.GaduGadu:
                    kontrahent.GaduGadu = value.ToString();
                    break;
                case eImpKontrahent.Skype:
                    kontrahent.Skype = val;
                    break;
                case eImpKontrahent.Email:
                    kontrahent.Email = val;
                    break;
                case eImpKontrahent.Telefon:
                    // Phones are matched by number. A match gets its name replaced only when
                    // dod_value is non-empty. No match adds a phone whose name is dod_value, or
                    // "Telefon" when that is empty. The flag dodano means "still to be added".
                    dodano = true;
                    foreach (KhTelefon t in kontrahent.Telefony)
                    {
                        if (t.Numer.Equals(val))
                        {
                            if (((string)dod_value).Trim().Length > 0)
                                t.Nazwa = dod_value;
                            dodano = false;
                        }
                    }
                    if (dodano)
                    {
                        telefon = kontrahent.Telefony.Dodaj(string.Empty) as KhTelefon;
                        telefon.Numer = val;
                        if (((string)dod_value).Trim().Length > 0)
                            telefon.Nazwa = dod_value;
                        else
                            telefon.Nazwa = "Telefon";
                    }

                    break;
                case eImpKontrahent.Fax:
                    // Only entries with Rodzaj true are compared here. A new entry takes the raw
                    // value as its number and is marked with Rodzaj true.
                    dodano = true;
                    foreach (KhTelefon t in kontrahent.Telefony)
                    {
                        if ((bool)t.Rodzaj)
                            if (t.Numer.Equals(val))
                                dodano = false;
                    }
                    if (dodano)
                    {
                        telefon = kontrahent.Telefony.Dodaj(string.Empty) as KhTelefon;
                        telefon.Numer = value;
                        telefon.Rodzaj = true;
                    }

                    break;
                case eImpKontrahent.BankNumer:
                    // An empty account number changes nothing. Otherwise the rule is the same as
                    // for phones, with "Bank" as the default bank name.
                    if (val.Length > 0)
                    {
                        dodano = true;
                        foreach (KhRachunek r in kontrahent.Rachunki)
                        {
                            if (r.Numer.Equals(val))
                            {
                                if (((string)dod_value).Trim().Length > 0)
                                    r.Bank = dod_value;
                                dodano = false;
                            }
                        }
                        if (dodano)
                        {
                            bank = kontrahent.Rachunki.Dodaj(string.Empty) as KhRachunek;
                            bank.Numer = val;
                            if (((string)dod_value).Trim().Length > 0)
                                bank.Bank = dod_value;
                            else
                                bank.Bank = "Bank";
                        }
                    }

                    break;
                case eImpKontrahent.Grupa:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.GrupaId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdGrupaKhByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertGrupaKh(val);
                        if (id > 0)
                            kontrahent.GrupaId = id;
                    }
                    break;
                case eImpKontrahent.Cecha1:
                case eImpKontrahent.Cecha2:
                case eImpKontrahent.Cecha3:
                    // The feature is looked up by name and inserted only when the name is
                    // non-empty. An empty cell therefore adds nothing, and a known feature is
                    // added to the contractor's list.
                    id = gtU.tab.GetIdCechaKhByNazwa(val);
                    if (id == 0)
                    {
                        if (val.Length > 0)
                            id = gtU.tab.InsertCechaKh(val);
                    }
                    if (id > 0)
                        kontrahent.Cechy.Dodaj(id);
                    break;
                #region Adres korespondencyjny

                case eImpKontrahent.AdrKorKodPocztowy:
                    // Setting any correspondence-address text field also switches
                    // CrmAdresKorespondencyjny on, even for an empty value. The dictionary fields
                    // of that address switch it on only when an id above 0 is found.
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmKodPocztowy = val;
                    break;
                case eImpKontrahent.AdrKorMiejscowosc:
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmMiejscowosc = val;
                    break;
                case eImpKontrahent.AdrKorNazwa:
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmNazwa = val;
                    break;
                case eImpKontrahent.AdrKorNrDomu:
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmNrDomu = val;
                    break;
                case eImpKontrahent.AdrKorNrLokalu:
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmNrLokalu = val;
                    break;
                case eImpKontrahent.AdrKorPanstwo:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.CrmPanstwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdPanstwo(val);
                        if (id == 0)
                            id = gtU.tab.InsertPanstwo(val);
                        if (id > 0)
                        {
                            kontrahent.CrmAdresKorespondencyjny = true;
                            kontrahent.CrmPanstwo = id;
                        }
                    }
                    break;
                case eImpKontrahent.AdrKorUlica:
                    kontrahent.CrmAdresKorespondencyjny = true;
                    kontrahent.CrmUlica = val;
                    break;
                case eImpKontrahent.AdrKorWojewodztwo:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.CrmWojewodztwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdWojewodztwoByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertWojewodztwo(val);
                        if (id > 0)
                        {
                            kontrahent.CrmAdresKorespondencyjny = true;
                            kontrahent.CrmWojewodztwo = id;
                        }
                    }
                    break;

                #endregion
                #region Adres dostawy

                // The delivery-address fields follow the same rule with AdresDostawy.
                case eImpKontrahent.AdrDostKodPocztowy:
                    kontrahent.AdresDostawy = true;
                    kontrahent.AdrDostKodPocztowy = val;
                    break;
                case eImpKontrahent.AdrDostMiejscowosc:
                    kontrahent.AdresDostawy = true;
                    kontrahent.AdrDostMiejscowosc = val;
                    break;
                case eImpKontrahent.AdrDostNazwa:
                    kontrahent.AdresDostawy = true;
                    kontrahent.AdrDostNazwa = val;
                    break;
                case eImpKontrahent.AdrDostNrDomu:
                    kontrahent.AdresDostawy = true;
                    kontrahent.AdrDostNrDomu = val;
                    break;
                case eImpKontrahent.AdrDostNrLokalu:
                    kontrahent.AdresDostawy = true;
                    kontrahent.AdrDostNrLokalu = val;
                    break;
                case eImpKontrahent.AdrDostPanstwo:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.AdrDostPanstwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdPanstwo(val);
                        if (id == 0)
                            id = gtU.tab.InsertPanstwo(val);
                        if (id > 0)
                        {
                            kontrahent.AdresDostawy = true;
                            kontrahent.AdrDostPanstwo = id;
                        }
                    }
                    break;
                case eImpKontrahent.AdrDostUlica:
                    kontrahent.AdrDostUlica = val;
                    kontrahent.AdresDostawy = true;
                    break;
                case eImpKontrahent.AdrDostWojewodztwo:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.AdrDostWojewodztwo = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdWojewodztwoByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertWojewodztwo(val);
                        if (id > 0)
                        {
                            kontrahent.AdresDostawy = true;
                            kontrahent.AdrDostWojewodztwo = id;
                        }
                    }
                    break;

                #endregion
                #region Pozostałe dane

                case eImpKontrahent.RabatPrzySrzed:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.RabatPrzySprzedazyId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdRabatByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertRabat(val);
                        if (id > 0)
                            kontrahent.RabatPrzySprzedazyId = id;
                    }

                    break;
                case eImpKontrahent.PoziomCenPrzySprzedazy:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        kontrahent.PoziomCenPrzySprzedazyId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdPoziomCenByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertPoziomCeny(val);
                        if(id > 0)
                            kontrahent.PoziomCenPrzySprzedazyId = id;
                    }

                    break;
                #endregion
                case eImpKontrahent.Uwagi:
                    kontrahent.Uwagi = val;
                    break;
                case eImpKontrahent.Zdjecie:
                    // The cell is treated as an image address and passed to PobierzZdjecie. A
                    // failed download throws and fails this field.
                    kontrahent.Zdjecie = PobierzZdjecie(val);
                    break;
                case eImpKontrahent.Pole1:
                    kontrahent.Pole1 = val;
                    break;
                case eImpKontrahent.Pole2:
                    kontrahent.Pole2 = val;
                    break;
                case eImpKontrahent.Pole3:
                    kontrahent.Pole3 = val;
                    break;
                case eImpKontrahent.Pole4:
                    kontrahent.Pole4 = val;
                    break;
                case eImpKontrahent.Pole5:
                    kontrahent.Pole5 = val;
                    break;
                case eImpKontrahent.Pole6:
                    kontrahent.Pole6 = val;
                    break;
                case eImpKontrahent.Pole7:
                    kontrahent.Pole7 = val;
                    break;
                case eImpKontrahent.Pole8:
                    kontrahent.Pole8 = val;
                    break;
            }
        }
        /// <summary>
        /// Returns the current Subiekt value of one contractor field, to be compared with the Excel
        /// value. For list-type fields it returns the Excel value itself when an equal entry
        /// exists, and "(brak)" otherwise. For example, an email already on the card returns the
        /// same text and shows no difference; a new one shows "(brak)" against the Excel text.
        /// </summary>
        private static object GetDaneKontrahent(Kontrahent kontrahent, eImpKontrahent pole, string value, string dod_value)
        {
            string val;

            int id;

            switch (pole)
            {
                case eImpKontrahent.Symbol:
                    return kontrahent.Symbol;
                // When the stored type already matches, the Excel text is returned as it is, so
                // case differences alone do not show up as changes.
                case eImpKontrahent.Typ:
                    if (kontrahent.Osoba)
                    {
                        if (value.ToLower().Equals("osoba"))
                            return value;
                        else
                            return "Osoba";
                    }
                    else
                    {
                        if (value.ToLower().Equals("firma"))
                            return value;
                        else
                            return "Firma";
                    }
                case eImpKontrahent.Rodzaj:
                    // The stored type is shown with the text SferaU.Get gives for it. When the
                    // lower-cased Excel text equals that text, the Excel value is returned and no
                    // difference is shown.
                    val = SferaU.Get((KontrahentTypEnum)kontrahent.Typ);
                    if (value.ToLower().Equals(val))
                        return value;
                    else
                        return val;
                case eImpKontrahent.Nazwa:
                    return kontrahent.Nazwa;
                case eImpKontrahent.Nazwisko:
                    return kontrahent.OsobaNazwisko;
                case eImpKontrahent.Imie:
                    return kontrahent.OsobaImie;
                case eImpKontrahent.NazwaPelna:
                    return kontrahent.NazwaPelna;
                case eImpKontrahent.Nip:
                    // When ValidacjaU.Nip gives an empty result for the Excel value, the stored
                    // NIP is returned and compared. Otherwise the Excel value itself is returned,
                    // so that NIP never shows a difference.
                    if (ValidacjaU.Nip(value).Length == 0)
                        return kontrahent.NIP;
                    else
                        return value;
                case eImpKontrahent.Pesel:
                    return kontrahent.WlascicielPesel;
                case eImpKontrahent.Regon:
                    return kontrahent.REGON;
                case eImpKontrahent.Ulica:
                    return kontrahent.Ulica;
                case eImpKontrahent.NrDomu:
                    return kontrahent.NrDomu;
                case eImpKontrahent.NrLokalu:
                    return kontrahent.NrLokalu;
                case eImpKontrahent.KodPocztowy:
                    return kontrahent.KodPocztowy;
                case eImpKontrahent.Miejscowosc:
                    return kontrahent.Miejscowosc;
                case eImpKontrahent.Wojewodztwo:
                    return gtU.tab.GetNazwaWojewodztwoById(kontrahent.Wojewodztwo);
                case eImpKontrahent.Region:
                    return gtU.tab.GetNazwaRegionuById(kontrahent.RegionId);
                case eImpKontrahent.Panstwo:
                    return gtU.tab.GetNazwaPanstwoById(kontrahent.Panstwo);
                case eImpKontrahent.StronaWww:
                    return kontrahent.WWW;
                case eImpKontrahent.GaduGadu:
                    return kontrahent.GaduGadu;
                case eImpKontrahent.Skype:
                    return kontrahent.Skype;
                case eImpKontrahent.Email:
                    foreach (KhEmail em in kontrahent.Emaile)
                    {
                        if (em.Email.ToString().Trim().Equals(value))
                            return value;
                    }
                    return "(brak)";
                case eImpKontrahent.Telefon:
                    foreach (KhTelefon tel in kontrahent.Telefony)
                    {
                        if (!(bool)tel.Rodzaj)
                            if (tel.Numer.ToString().Trim().Equals(value))
                                return value;
                    }
                    return "(brak)";
                // The phone name is found through dod_value, which holds the phone number from the
                // Telefon cell.
                case eImpKontrahent.NazwaTelefonu:
                    foreach (KhTelefon tel in kontrahent.Telefony)
                    {
                        if (tel.Numer.ToString().Trim().Equals(dod_value))
                            return tel.Nazwa;
                    }
                    return "(brak)";
                case eImpKontrahent.Fax:
                    foreach (KhTelefon tel in kontrahent.Telefony)
                    {
                        if ((bool)tel.Rodzaj)
                            if (tel.Numer.ToString().Trim().Equals(value))
                                return value;
                    }
                    return "(brak)";
                case eImpKontrahent.BankNumer:
                    foreach (KhRachunek rac in kontrahent.Rachunki)
                    {
                        if (rac.Numer.ToString().Trim().Equals(value))
                            return value;
                    }
                    return "(brak)";
                case eImpKontrahent.BankNazwa:
                    foreach (KhRachunek rac in kontrahent.Rachunki)
                    {
                        if (rac.Numer.ToString().Trim().Equals(dod_value))
                            return rac.Bank;
                    }
                    return "(brak)";
                case eImpKontrahent.Grupa:
                    return gtU.tab.GetNazwaGrupaKhById(kontrahent.GrupaId);
                case eImpKontrahent.Cecha1:
                case eImpKontrahent.Cecha2:
                case eImpKontrahent.Cecha3:
                    // The Excel feature name is resolved to an id, and the value counts as present
                    // only when the contractor already has a feature with that id.
                    id = gtU.tab.GetIdCechaKhByNazwa(value);
                    foreach (KhCecha cecha in kontrahent.Cechy)
                    {
                        if ((int)cecha.Id == id)
                            return value;
                    }
                    return "(brak)";
                case eImpKontrahent.AdrKorKodPocztowy:
                    return kontrahent.CrmKodPocztowy;
                case eImpKontrahent.AdrKorMiejscowosc:
                    return kontrahent.CrmMiejscowosc;
                case eImpKontrahent.AdrKorNazwa:
                    return kontrahent.CrmNazwa;
                case eImpKontrahent.AdrKorNrDomu:
                    return kontrahent.CrmNrDomu;
                case eImpKontrahent.AdrKorNrLokalu:
                    return kontrahent.CrmNrLokalu;
                case eImpKontrahent.AdrKorPanstwo:
                    return gtU.tab.GetNazwaPanstwoById(kontrahent.CrmPanstwo);
                case eImpKontrahent.AdrKorUlica:
                    return kontrahent.CrmUlica;
                case eImpKontrahent.AdrKorWojewodztwo:
                    return gtU.tab.GetNazwaWojewodztwoById(kontrahent.CrmWojewodztwo);
                case eImpKontrahent.AdrDostKodPocztowy:
                    return kontrahent.AdrDostKodPocztowy;
                case eImpKontrahent.AdrDostMiejscowosc:
                    return kontrahent.AdrDostMiejscowosc;
                case eImpKontrahent.AdrDostNazwa:
                    return kontrahent.AdrDostNazwa;
                case eImpKontrahent.AdrDostNrDomu:
                    return kontrahent.AdrDostNrDomu;
                case eImpKontrahent.AdrDostNrLokalu:
                    return kontrahent.AdrDostNrLokalu;
                case eImpKontrahent.AdrDostPanstwo:
                    return gtU.tab.GetNazwaPanstwoById(kontrahent.AdrDostPanstwo);
                case eImpKontrahent.AdrDostUlica:
                    return kontrahent.AdrDostUlica;
                case eImpKontrahent.AdrDostWojewodztwo:
                    return gtU.tab.GetNazwaWojewodztwoById(kontrahent.AdrDostWojewodztwo);
                case eImpKontrahent.RabatPrzySrzed:
                    return gtU.tab.GetNazwaRabatById(kontrahent.RabatPrzySprzedazyId);
                case eImpKontrahent.PoziomCenPrzySprzedazy:
                    return gtU.tab.GetNazwaPoziomCenById(kontrahent.PoziomCenPrzySprzedazyId);
                case eImpKontrahent.Uwagi:
                    return kontrahent.Uwagi;
                case eImpKontrahent.Zdjecie:
                    // An empty string is returned, so any non-empty image address always appears
                    // as a difference.
                    return string.Empty;
                case eImpKontrahent.Pole1:
                    return kontrahent.Pole1;
                case eImpKontrahent.Pole2:
                    return kontrahent.Pole2;
                case eImpKontrahent.Pole3:
                    return kontrahent.Pole3;
                case eImpKontrahent.Pole4:
                    return kontrahent.Pole4;
                case eImpKontrahent.Pole5:
                    return kontrahent.Pole5;
                case eImpKontrahent.Pole6:
                    return kontrahent.Pole6;
                case eImpKontrahent.Pole7:
                    return kontrahent.Pole7;
                case eImpKontrahent.Pole8:
                    return kontrahent.Pole8;
                // The employee fields are matched by first name passed in dod_value. An empty
                // dod_value matches only an employee with an empty first name.
                case eImpKontrahent.NazwiskoPracownika:
                    foreach (KhPracownik p in kontrahent.Pracownicy)
                    {
                        if (p.Imie.ToString().Trim().Equals(dod_value))
                            return p.Nazwisko;
                    }
                    return "(brak)";
                case eImpKontrahent.TelefonPracownika:
                    foreach (KhPracownik p in kontrahent.Pracownicy)
                    {
                        if (p.Imie.ToString().Trim().Equals(dod_value))
                            return p.Telefon;
                    }
                    return "(brak)";
                case eImpKontrahent.StanowiskoPracownika:
                    foreach (KhPracownik p in kontrahent.Pracownicy)
                    {
                        if (p.Imie.ToString().Trim().Equals(dod_value))
                            return p.Stanowisko;
                    }
                    return "(brak)";
                case eImpKontrahent.EmailPracownika:
                    foreach (KhPracownik p in kontrahent.Pracownicy)
                    {
                        if (p.Imie.ToString().Trim().Equals(dod_value))
                            return p.Email;
                    }
                    return "(brak)";
            }
            // Fields not listed above return an empty string. A non-empty Excel value for them
            // therefore always shows up as a difference.
            return string.Empty;
        }
        /// <summary>
        /// Writes one imported field to a loaded goods card without saving it; the caller saves.
        /// towar is passed by ref because the sales-unit and purchase-unit branches save, close and
        /// load the card again, and the caller must receive the new object. Several branches also
        /// create contractors, features or groups as a side effect.
        /// </summary>
        private static void SetDaneTowar(ref Towar towar, eImpTowary pole, object value, object dod_value)
        {
            string val = string.Empty;

            if (value is string)
                val = ((string)value).Trim();

            #region zmienne
            int id;
            decimal decimalDodValue;

            bool dodano;
            TwJm jm;

            int idc, part;

            int id_waluta;
            string sql;
            
            Kontrahent kontrahent;
            Towar towar2;
            #endregion
            switch (pole)
            {
                case eImpTowary.Symbol:
                    towar.Symbol = val;
                    break;
                case eImpTowary.Nazwa:
                    if (val.Length > 0)
                        towar.Nazwa = val;

                    break;
                case eImpTowary.Opis:
                    towar.Opis = val;

                    break;
                case eImpTowary.StawkaVatSprzedazy:
                    // A VAT id of 0 fails the field; a negative id is ignored. The purchase rate
                    // below follows the same rule.
                    id = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(val);
                    if (id == 0)
                        throw new Exception("Nie rozpoznano stawki VAT '" + val + "'");
                    if (id > 0)
                        towar.SprzedazVatId = id;

                    break;
                case eImpTowary.StawkaVatZakupu:
                    id = gtU.tab.GetIdStawkaVatByNazwaOrSymbol(val);
                    if (id == 0)
                        throw new Exception("Nie rozpoznano stawki VAT '" + val + "'");
                    if (id > 0)
                    {
                        // VatZakJakPrzySp is switched off so the separate purchase rate is
                        // actually used.
                        towar.VatZakJakPrzySp = false;
                        towar.ZakupVatId = id;
                    }

                    break;
                case eImpTowary.Pkwiu:
                    towar.PKWiU = val;
                    break;
                case eImpTowary.JednMiaryPodst:
                    if (val.Length > 0)
                        towar.Miary.Podstawowa = val;

                    break;
                case eImpTowary.JednMiaryDodatkNazwa:
                    // dod_value must be a boxed decimal, or the cast throws. The unit is applied
                    // only when both the name is non-empty and the factor is above 0. An existing
                    // unit with that code gets the new factor; otherwise the unit is added.
                    decimalDodValue = (decimal)dod_value;
                    if (val.Length > 0 && decimalDodValue > 0)
                    {
                        // The extra unit may not repeat the basic unit; this fails the field
                        // before any unit is changed.
                        if (towar.Miary.Podstawowa.Equals(val))
                            throw new Exception("Dodatkowa jednostka miary nie może być taką jak podstawowa");

                        dodano = true;
                        foreach (TwJm miar in towar.Miary)
                        {
                            if (miar.Kod.Equals(val))
                            {
                                miar.Przelicznik = decimalDodValue;
                                dodano = false;
                            }
                        }
                        if (dodano)
                        {
                            jm = (TwJm)towar.Miary.Dodaj(val);
                            jm.Przelicznik = decimalDodValue;
                        }
                    }

                    break;
                case eImpTowary.CenaKartotekowa:
                    towar.CenaKartotekowa = value;
                    break;
                case eImpTowary.Cena1Netto:
                case eImpTowary.Cena1Brutto:
                case eImpTowary.Cena1Narzut:
                case eImpTowary.Cena1Marza:
                case eImpTowary.Cena2Netto:
                case eImpTowary.Cena2Brutto:
                case eImpTowary.Cena2Narzut:
                case eImpTowary.Cena2Marza:
                case eImpTowary.Cena3Netto:
                case eImpTowary.Cena3Brutto:
                case eImpTowary.Cena3Narzut:
                case eImpTowary.Cena3Marza:
                case eImpTowary.Cena4Netto:
                case eImpTowary.Cena4Brutto:
                case eImpTowary.Cena4Narzut:
                case eImpTowary.Cena4Marza:
                case eImpTowary.Cena5Netto:
                case eImpTowary.Cena5Brutto:
                case eImpTowary.Cena5Narzut:
                case eImpTowary.Cena5Marza:
                case eImpTowary.Cena6Netto:
                case eImpTowary.Cena6Brutto:
                case eImpTowary.Cena6Narzut:
                case eImpTowary.Cena6Marza:
                case eImpTowary.Cena7Netto:
                case eImpTowary.Cena7Brutto:
                case eImpTowary.Cena7Narzut:
                case eImpTowary.Cena7Marza:
                case eImpTowary.Cena8Netto:
                case eImpTowary.Cena8Brutto:
                case eImpTowary.Cena8Narzut:
                case eImpTowary.Cena8Marza:
                case eImpTowary.Cena9Netto:
                case eImpTowary.Cena9Brutto:
                case eImpTowary.Cena9Narzut:
                case eImpTowary.Cena9Marza:
                case eImpTowary.Cena10Netto:
                case eImpTowary.Cena10Brutto:
                case eImpTowary.Cena10Narzut:
                case eImpTowary.Cena10Marza:
                    // The price-level number and the part are taken from the enum value. For a
                    // hypothetical value 232: 232 % 200 = 32, / 10 gives level 3, and 232 % 10 = 2
                    // selects Brutto. Parts 1 to 4 set Netto, Brutto, Narzut and Marza. A level
                    // with no TwCena of that Id changes nothing.
                    idc = ((int)pole % 200) / 10;
                    part = (int)pole % 10;
                    
                    foreach (TwCena c in towar.Ceny)
                    {
                        if ((int)c.Id == idc)
                        {
                            switch (part)
                            {
                                case 1:
                                    c.Netto = value;
                                    break;
                                case 2:
                                    c.Brutto = value;
                                    break;
                                case 3:
                                    c.Narzut = value;
                                    break;
                                case 4:
                                    c.Marza = value;
                                    break;
                            }
                            break;
                        }
                    }

                    break;
                case eImpTowary.CenaWWalucie:
                    towar.Import.CenaWalutowa = value;

                    break;
                case eImpTowary.Waluta:
                    // The currency must exist in the dictionary, checked by symbol; value must be
                    // a string for the cast.
                    id_waluta = gtU.tab.GetIdWalutyBySymbol((string)value);
                    if (id_waluta == 0)
                        throw new Exception("Brak w słowniku waluty '" + value + "'");

                    towar.Import.Waluta = value;

                    break;
                case eImpTowary.KursWaluty:
                    towar.Import.Kurs = value;

                    // Besides the card property, this runs an SQL UPDATE on every price row of the
                    // goods at once, before the caller's Zapisz. DataKursuWaluty below does the
                    // same and needs value to be a DateTime.
                    sql = "UPDATE " + gtU.na.TwCena +
                        " SET  " + gtU.tc.TcCenaWalutaTyp + " = " + kU.m(value) +
                        " WHERE " + gtU.tc.TcIdTowar + " = " + towar.Identyfikator;
                    MsSqlU.ExeCom(sql);

                    break;
                case eImpTowary.DataKursuWaluty:
                    sql = "UPDATE " + gtU.na.TwCena +
                        " SET  " + gtU.tc.TcCenaWalutaTypDni + " = " + kU.d((DateTime)value) +
                        " WHERE " + gtU.tc.TcIdTowar + " = " + towar.Identyfikator;
                    MsSqlU.ExeCom(sql);
                    break;
                case eImpTowary.PrzeniesSumeImportuDoCenyKart:
                    // The imported value is ignored here. CenaKartotekowa is copied from the
                    // card's own import sum.
                    towar.CenaKartotekowa = towar.Import.Suma;
                    break;
                case eImpTowary.PrzeliczCenyWgCenyKart:
                    towar.PrzeliczCenyWgCenyKartotekowej();

                    break;
                case eImpTowary.NazwaTowaru:
                    towar.NazwaDlaUF = val;
                    break;
                case eImpTowary.KodPLU:
                    towar.PLU = value;
                    break;
                case eImpTowary.KodKreskowyPodst:
                    towar.KodyKreskowe.Podstawowy = val;
                    break;
                case eImpTowary.OtwartaCenaWKasie:
                    towar.CenaOtwarta = value;
                    break;
                case eImpTowary.JednMiarySprzed:
                    if (val.Length > 0)
                    {
                        // The sales unit may not be the basic unit. A unit not yet on the card is
                        // added with factor 1. The card is then saved, closed and loaded again by
                        // its symbol through SferaU.subiekt before SprzedazJm is set, and the new
                        // object goes back to the caller through ref. JednMiaryZakup below follows
                        // the same steps.
                        if (towar.Miary.Podstawowa.Equals(val))
                            throw new Exception("J.m sprzedaży inna niż podstawowa nie może być taką jak podstawowa");

                        dodano = true;
                        foreach (TwJm miar in towar.Miary)
                        {
                            if (miar.Kod.Equals(val))
                            {
                                dodano = false;
                            }
                        }
                        if (dodano)
                        {
                            jm = (TwJm)towar.Miary.Dodaj(val);
                            jm.Przelicznik = 1.00M;
                            sql = (string)towar.Symbol;

                            towar.Zapisz();
                            towar.Zamknij();
                            towar = null;
                            towar = SferaU.subiekt.Towary.Wczytaj(sql) as Towar;                            
                        }
                        towar.SprzedazJmInna = true;
                        towar.SprzedazJm = val;
                    }

                    break;
                case eImpTowary.JednMiaryZakup:
                    if (val.Length > 0)
                    {
                        if (towar.Miary.Podstawowa.Equals(val))
                            throw new Exception("J.m zakupu inna niż podstawowa nie może być taką jak podstawowa");

                        dodano = true;
                        foreach (TwJm miar in towar.Miary)
                        {
                            if (miar.Kod.Equals(val))
                            {
                                dodano = false;
                            }
                        }
                        if (dodano)
                        {
                            jm = (TwJm)towar.Miary.Dodaj(val);
                            jm.Przelicznik = 1.00M;
                            sql = (string)towar.Symbol;

                            towar.Zapisz();
                            towar.Zamknij();
                            towar = null;
                            towar = SferaU.subiekt.Towary.Wczytaj(sql) as Towar;      
                        }
                        towar.ZakupJmInna = true;
                        towar.ZakupJm = val;
                    }

                    break;
                case eImpTowary.Objetosc:
                    towar.Objetosc = value;
                    break;
                case eImpTowary.Masa:
                    towar.Masa = value;
                    break;
                case eImpTowary.StanMin:
                    towar.StanMin = value;
                    break;
                case eImpTowary.DostawcaPodst:
                    // An empty value or "(brak)" clears the supplier. An unknown symbol creates a
                    // contractor with that text as Symbol, Nazwa and OsobaNazwisko, and its id
                    // becomes the supplier. Producent below follows the same rule.
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        towar.DostawcaId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdKhBySymbol(val);
                        if (id == 0)
                        {
                            kontrahent = Subiekt.Kontrahenci.Dodaj(string.Empty) as Kontrahent;
                            kontrahent.Symbol = val;
                            kontrahent.Nazwa = val;
                            kontrahent.OsobaNazwisko = val;
                            kontrahent.Zapisz();
                            id = (int)kontrahent.Identyfikator;
                            kontrahent.Zamknij();
                            kontrahent = null;
                        }
                        if (id > 0)
                            towar.DostawcaId = id;
                    }

                    break;
                case eImpTowary.SymbolDost:
                    towar.SymbolUDostawcy = val;
                    break;
                case eImpTowary.CzasDostawy:
                    towar.CzasDostawy = value;
                    break;
                case eImpTowary.Grupa:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        towar.GrupaId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdGrupaTwByNazwa(val);
                        if (id == 0)
                            id = gtU.tab.InsertGrupaTw(val);
                        if (id > 0)
                            towar.GrupaId = id;
                    }
                    break;
                case eImpTowary.Cecha1:
                case eImpTowary.Cecha2:
                case eImpTowary.Cecha3:
                    // Features follow the contractor rule: an unknown non-empty name is inserted
                    // and the id is added to the card.
                    id = gtU.tab.GetIdCechaTwByNazwa(val);
                    if (id == 0)
                    {
                        if (val.Length > 0)
                            id = gtU.tab.InsertCechaTw(val);
                    }
                    if (id > 0)
                        towar.Cechy.Dodaj(id);
                    break;
                case eImpTowary.AdresWww:
                    towar.WWW = val;
                    break;
                case eImpTowary.Uwagi:
                    towar.Uwagi = val;
                    break;
                case eImpTowary.Zdjecie:
                    // The downloaded image file is added to the card's pictures. A failed download
                    // throws and fails this field only.
                    towar.Zdjecia.Dodaj(PobierzZdjecie(val));

                    break;
                case eImpTowary.Pole1:
                    towar.Pole1 = val;
                    break;
                case eImpTowary.Pole2:
                    towar.Pole2 = val;
                    break;
                case eImpTowary.Pole3:
                    towar.Pole3 = val;
                    break;
                case eImpTowary.Pole4:
                    towar.Pole4 = val;
                    break;
                case eImpTowary.Pole5:
                    towar.Pole5 = val;
                    break;
                case eImpTowary.Pole6:
                    towar.Pole6 = val;
                    break;
                case eImpTowary.Pole7:
                    towar.Pole7 = val;
                    break;
                case eImpTowary.Pole8:
                    towar.Pole8 = val;
                    break;
                case eImpTowary.PozDoSklepuIntern:
                    towar.DoSklepuInternetowego = value;
                    break;
                case eImpTowary.PozDoSerwisuAukc:
                    towar.DoSerwisuAukcyjnego = value;
                    break;
                case eImpTowary.KodCn:
                    towar.IntrastatKodWgCN = value;

                    break;
                case eImpTowary.KodKrajuPochodzenia:
                    // The country of origin is never created here. An unknown code fails the
                    // field, while empty or "(brak)" clears it.
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        towar.IntrastatKrajPochodzeniaId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdKrajPochodzenia(val);
                        if (id > 0)
                        {
                            towar.IntrastatKrajPochodzeniaId = id;
                        }
                        else
                            throw new Exception("Brak w systemie kraju '" + val + "'");
                    }
                    break;
                case eImpTowary.Producent:
                    if (val.Length == 0 || val.ToLower().Equals("(brak)"))
                        towar.ProducentId = int.MinValue;
                    else
                    {
                        id = gtU.tab.GetIdKhBySymbol(val);
                        if (id == 0)
                        {
                            kontrahent = Subiekt.Kontrahenci.Dodaj(string.Empty) as Kontrahent;
                            kontrahent.Symbol = val;
                            kontrahent.Nazwa = val;
                            kontrahent.OsobaNazwisko = val;
                            kontrahent.Zapisz();
                            id = (int)kontrahent.Identyfikator;
                            kontrahent.Zamknij();
                            kontrahent = null;
                        }
                        if (id > 0)
                            towar.ProducentId = id;
                    }

                    break;
                case eImpTowary.Skladnik1:
                case eImpTowary.Skladnik2:
                case eImpTowary.Skladnik3:
                case eImpTowary.Skladnik4:
                case eImpTowary.Skladnik5:
                case eImpTowary.Skladnik6:
                case eImpTowary.Skladnik7:
                case eImpTowary.Skladnik8:
                case eImpTowary.Skladnik9:
                case eImpTowary.Skladnik10:
                case eImpTowary.Skladnik11:
                case eImpTowary.Skladnik12:
                case eImpTowary.Skladnik13:
                case eImpTowary.Skladnik14:
                case eImpTowary.Skladnik15:
                case eImpTowary.Skladnik16:
                case eImpTowary.Skladnik17:
                case eImpTowary.Skladnik18:
                case eImpTowary.Skladnik19:
                case eImpTowary.Skladnik20:
                case eImpTowary.Skladnik21:
                case eImpTowary.Skladnik22:
                case eImpTowary.Skladnik23:
                case eImpTowary.Skladnik24:
                case eImpTowary.Skladnik25:
                case eImpTowary.Skladnik26:
                case eImpTowary.Skladnik27:
                case eImpTowary.Skladnik28:
                case eImpTowary.Skladnik29:
                case eImpTowary.Skladnik30:
                case eImpTowary.Skladnik31:
                case eImpTowary.Skladnik32:
                case eImpTowary.Skladnik33:
                case eImpTowary.Skladnik34:
                case eImpTowary.Skladnik35:
                case eImpTowary.Skladnik36:
                case eImpTowary.Skladnik37:
                case eImpTowary.Skladnik38:
                case eImpTowary.Skladnik39:
                case eImpTowary.Skladnik40:
                    // Components are accepted only on a card of kind gtaTowarRodzajKomplet, and
                    // the component goods must already exist. An existing component gets the new
                    // quantity from dod_value; otherwise it is added with that quantity.
                    if ((int)towar.Rodzaj == (int)TowarRodzajEnum.gtaTowarRodzajKomplet)
                    {
                        if (Subiekt.Towary.Istnieje(val))
                        {
                            towar2 = Subiekt.Towary.Wczytaj(val) as Towar;
                            id = (int)towar2.Identyfikator;
                            towar2.Zamknij();
                            dodano = false;
                            foreach (TwSkladnik sk in towar.Skladniki)
                            {
                                if ((int)sk.TowarId == id)
                                {
                                    dodano = true;
                                    sk.Ilosc = dod_value;
                                }
                            }
                            if (!dodano)
                            {
                                TwSkladnik sk = towar.Skladniki.Dodaj(id) as TwSkladnik;
                                sk.Ilosc = dod_value;
                            }
                        }
                        else
                            throw new Exception("Nie dodano składnika '" + val + "' - brak towaru w kartotece");
                    }
                    else
                        throw new Exception("Towar nie jest kompletem");
                    break;
            }
        }
        /// <summary>
        /// Downloads the address with a 5-second timeout, decodes the response as an image, saves
        /// it as "img" in the user's Templates folder and returns that path. Every call writes to
        /// the same path, and any network or decoding error propagates to the calling field.
        /// </summary>
        private static string PobierzZdjecie(string url)
        {
            WebRequest request = WebRequest.Create(url);
            request.Timeout = 5000;
            WebResponse response = null;
            System.Drawing.Image image = null;
            if (request != null)
            {
                response = request.GetResponse();
                if (response != null)
                {
                    using (response)
                    using (image = System.Drawing.Image.FromStream(response.GetResponseStream()))
                    {
                        string sciezka = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\img";
                        image.Save(sciezka);
                        return sciezka;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Field positions and separators for the tab-separated FH, FS and FP records; position 0
        /// of every record is the record type. The static lists and rowTwParametr are filled by the
        /// method that loads the grid and read later by ZapiszGridEurocash, so they hold the last
        /// file that was loaded.
        /// </summary>
        public class Ecash
        {
            public const int fsNip = 1;
            public const int fsNazwa = 2;
            public const int fsUlica = 3;
            public const int fsKodPt = 4;
            public const int fsMiejsc = 5;
            public const int fhData = 1;
            public const int fhNrOrygin = 3;
            public const int fhIloscDniPlatn = 5;
            public const int fpSymbol = 1;
            public const int fpNazwa = 2;
            public const int fpJm = 3;
            public const int fpIlosc = 4;
            public const int fpCenaNetto = 5;
            public const int fpSymbolVat = 6;
            public const int fpPkwiu = 7;
            public const int fpKodKreskowy = 9;
            public const char ogranicznik = '"';
            public const char separator = '\t';

            /// <summary>
            /// listFH and listFS are reset to null before each grid load and set from the first FH
            /// and the first FS record. The save method indexes them without checking, so it
            /// depends on a completed load.
            /// </summary>
            public static List<string> listFH = null;
            public static List<string> listFS = null;
            public static DataRow rowTwParametr = null;
        }
    }
}
