/*
 * Creates and versions the import add-on's own SQL Server tables, stores DevExpress grid layouts
 * in one of them, and fills lookups, checked combos and grids from those tables and from the host
 * database's tables. UtworzTabele builds the schema only when the settings table is missing, seeds
 * its single row at version 1.0.0, and then runs the conversion chain. SprawdzWersje compares that
 * stored version with the assembly version and may run the chain from the stored minor number
 * onward. The grid loaders save the current layout before querying, attach repository editors,
 * best-fit the columns and then restore the stored layout. Every SQL statement is built by string
 * concatenation and run through MsSqlU, and most fillers catch exceptions, show the message
 * through MsgU and return false.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using Pelmeto.Utils;
using InsERT;

namespace Pelmeto
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls except the
    /// database rows they read and write, such as the remembered layouts and the settings row with
    /// id 1.
    /// </summary>
    class ImportDatabaseHelper
    {
        #region SaveRestoreGridLayout

        /// <summary>
        /// Serialises the view's layout into memory, Base64-encodes it and writes it into the
        /// grid-layout column of the remembered-view row whose view id equals the enum value cast
        /// to byte.
        /// </summary>
        public static void SaveGridLayout(eTabl tabl, GridView gw)
        {
            // nie ma wpisu w bazie wtedy SaveGridLayout i RestoreGridLayout nic nie robi
            MemoryStream msWyglad = new MemoryStream();
            gw.SaveLayoutToStream(msWyglad);
            // The stream position is at the end after saving; rewinding is needed, or Read would
            // copy nothing into the buffer.
            msWyglad.Seek(0, SeekOrigin.Begin);
            // The buffer is sized to the whole stream, and one Read call fills it because a
            // MemoryStream returns all the requested bytes it holds.
            byte[] bytes = new byte[msWyglad.Length];
            msWyglad.Read(bytes, 0, Convert.ToInt32(msWyglad.Length));
            // Base64 output contains only letters, digits, '+', '/' and '=', so the text can sit
            // between the single quotes of the SQL literal below without escaping.
            string wyglad = Convert.ToBase64String(bytes);
            string command = "UPDATE " + eTabl.Zzzqa_Imp_Pamietanie + " SET " + ColumnNames.pa.PaGrid1 + " = '" + wyglad + "' WHERE " + ColumnNames.pa.PaIdView + " = " + (byte)tabl;
            // The result of the UPDATE is not checked, so a failed write leaves the stored layout
            // unchanged without any message.
            MsSqlU.ExeCom(command);
        }

        /// <summary>
        /// Reverses SaveGridLayout by reading the Base64 text for the view id, decoding it and
        /// loading it into the view. Any exception from the query, the decoding or the restore is
        /// swallowed, so the view keeps whatever layout it already had.
        /// </summary>
        public static void RestoreGridLayout(eTabl tabl, GridView gw)
        {
            try
            {
                string command = "SELECT " + ColumnNames.pa.PaGrid1 + " FROM " + eTabl.Zzzqa_Imp_Pamietanie + " WHERE " + ColumnNames.pa.PaIdView + " = " + (byte)tabl;
                string wyglad = MsSqlU.ExeComToString(command);
                byte[] bytesWyglad = Convert.FromBase64String(wyglad);
                MemoryStream msWyglad = new MemoryStream();
                msWyglad.Write(bytesWyglad, 0, bytesWyglad.Length);
                // Writing leaves the position at the end of the stream, so it has to be rewound
                // before the layout is read back.
                msWyglad.Seek(0, SeekOrigin.Begin);
                gw.RestoreLayoutFromStream(msWyglad);
            }
            catch
            { }
        }
        #endregion
        #region UtworzTabele, SprawdzWersje

        /// <summary>
        /// Runs the whole first-time setup, but only when the settings table does not exist yet.
        /// When it does exist, the method does nothing, and later schema changes are left to
        /// SprawdzWersje.
        /// </summary>
        public static void UtworzTabele()
        {
            #region tabela Ustawień

            // OBJECT_ID yields NULL for an unknown name, and the check below treats the resulting
            // DBNull as "table missing".
            string command = "SELECT OBJECT_ID('" + eTabl.Zzzqa_Imp_Ustawienia + "')";
            object o = MsSqlU.ExeComToObject(command);

            if (o is DBNull)
            {
                // The IDENTITY column starts at 1 and steps by 1 by SQL Server default, so the
                // single row inserted below gets UsId 1, the id that every later read and version
                // update filters on.
                command = "CREATE TABLE " + eTabl.Zzzqa_Imp_Ustawienia + "("
                    + ColumnNames.us.UsId + " int IDENTITY NOT NULL, "
                    + ColumnNames.us.UsWersja + " varchar(20) NULL, "
                    + ColumnNames.us.UsKatalog + " varchar(255) NULL, "
                   
                    + ColumnNames.us.UsLicKlucz + " varchar(255) NULL, "
                    + ColumnNames.us.UsLicNr + " varchar(255) NULL, "
                    + ColumnNames.us.UsLicEmail + " varchar(100) NULL, "
                    + ColumnNames.us.UsLicKodPt + " varchar(10) NULL, "
                    + ColumnNames.us.UsLicMiejsc + " varchar(50) NULL, "
                    + ColumnNames.us.UsLicNazwa + " varchar(255) NULL, "
                    + ColumnNames.us.UsLicNip + " varchar(13) NULL, "
                    + ColumnNames.us.UsLicNrDomu + " varchar(15) NULL, "
                    + ColumnNames.us.UsLicNrLokalu + " varchar(15) NULL, "
                    + ColumnNames.us.UsLicTel + " varchar(15) NULL, "
                    + ColumnNames.us.UsLicUlica + " varchar(50) NULL, "
                    + ColumnNames.us.UsLicPoczta + " varchar(50) NULL, "

                    + ColumnNames.us.UsLogiNieOtwPliku + " bit NOT NULL DEFAULT 0, "
                    + ColumnNames.us.UsLogiTylkoBledy + " bit NOT NULL DEFAULT 0, CONSTRAINT pkImp" + ColumnNames.us.UsId + " PRIMARY KEY (" + ColumnNames.us.UsId + ") )";

                // All further steps, including the other tables and the conversion, run only if
                // this CREATE TABLE succeeded.
                if (MsSqlU.ExeCom(command))
                {
                    #region utworz

                    // The value is parsed from a hexadecimal literal; its decimal string, passed
                    // through ZaKoduj, becomes the stored UsLicNr, while UsLicKlucz starts empty.
                    int x = int.Parse("20F000", System.Globalization.NumberStyles.HexNumber);
                    // Seeds the settings row with version '1.0.0'. Konwersja(1, 0) at the end of
                    // this method then moves it to the latest version.
                    command = "INSERT INTO " + eTabl.Zzzqa_Imp_Ustawienia + "(" + ColumnNames.us.UsLicKlucz + ", " + ColumnNames.us.UsLicNr + ", " + ColumnNames.us.UsWersja + ") VALUES('', '" + x.ToString().ZaKoduj() + "', '1.0.0')";
                    MsSqlU.ExeCom(command);

                    // sprawdz czy zestawienie istnieje
                    command = "SELECT zst_Id FROM zst__Ewid WHERE zst_Opis = '" + Assembly.GetEntryAssembly().GetName().Name.ZaKoduj() + "'";
                    // Looks for an existing zst__Ewid row whose description equals the encoded
                    // entry-assembly name, so that a repeated setup does not add a second such
                    // row.
                    DataTable dt = MsSqlU.ExeComToDataTable(command);

                    if (dt.Rows.Count == 0)
                    {
                        // Reads the object id of the settings table created above; its text
                        // becomes the first part of the zst_Tresc value built below.
                        command = "SELECT OBJECT_ID('Zzzqa_Imp_Ustawienia')";
                        object o2 = MsSqlU.ExeComToObject(command);
                        // The new row's id is taken from gtU.idNext for that table and is not
                        // generated by the INSERT itself.
                        int n = gtU.idNext(gtU.na.Zestawienia);

                        // zst_Tresc is the object id text followed by the date thirty days after
                        // today as eight digits in yyyyMMdd form, and the whole string is passed
                        // through ZaKoduj before it is stored.
                        command = "INSERT INTO zst__Ewid(zst_Id, zst_Nazwa, zst_Opis, zst_Typ, zst_ProgFlagi, zst_User, zst_Tresc) VALUES ('" + n + "', 'Zestawienie własne', '" + Assembly.GetEntryAssembly().GetName().Name.ZaKoduj() + "', '99', '1', 'true', '" + (o2.ToString() + DateTime.Today.AddDays(30).ToString("yyyyMMdd")).ZaKoduj() + "')";
                        MsSqlU.ExeCom(command);
                    }

                    #endregion

                    #region tabela Pamietania

                    // Creates the table of remembered view settings, one row per view id.
                    // SaveGridLayout and RestoreGridLayout only UPDATE and SELECT rows here, so
                    // some other code has to insert a view's row first.
                    command = "CREATE TABLE " + eTabl.Zzzqa_Imp_Pamietanie + "("
                            + ColumnNames.pa.PaId + " int IDENTITY NOT NULL, "
                            + ColumnNames.pa.PaIdView + " int NOT NULL, "
                            + ColumnNames.pa.PaLook1 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaLook2 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaLook3 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaLook4 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaTxt1 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaTxt2 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaCheckedCombo1 + " varchar(8000) NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaCheckedCombo2 + " varchar(8000) NOT NULL DEFAULT '', "

                            + ColumnNames.pa.PaBool1 + " bit NOT NULL DEFAULT 0, "
                            + ColumnNames.pa.PaBool2 + " bit NOT NULL DEFAULT 0, "

                            + ColumnNames.pa.PaMoney1 + " money NOT NULL DEFAULT 0, "
                            + ColumnNames.pa.PaMoney2 + " money NOT NULL DEFAULT 0, "

                            + ColumnNames.pa.PaDate1 + " datetime NULL, "
                            + ColumnNames.pa.PaDate2 + " datetime NULL, "
                            + ColumnNames.pa.PaDate3 + " datetime NULL, "
                            + ColumnNames.pa.PaDate4 + " datetime NULL, "

                            + ColumnNames.pa.PaGrid1 + " text NOT NULL DEFAULT '', "
                            + ColumnNames.pa.PaGrid2 + " text NOT NULL DEFAULT '', CONSTRAINT pkImp" + ColumnNames.pa.PaId + " PRIMARY KEY (" + ColumnNames.pa.PaId + "))";

                    MsSqlU.ExeCom(command);

                    #endregion

                    #region tabela SzablonyImportu

                    // Creates the template table. Names start out unique on their own, SiFirstRow
                    // defaults to 1 and SiSeparator defaults to ';'; version 1.4 later widens the
                    // unique key to name plus template type.
                    command = "CREATE TABLE " + eTabl.Zzzqa_Imp_SzablImp + "("
                            + ColumnNames.si.SiId + " int IDENTITY NOT NULL, "
                            + ColumnNames.si.SiNazwa + " varchar(100) NOT NULL DEFAULT '', "
                            + ColumnNames.si.SiTypImp + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.si.SiFirstRow + " int NOT NULL DEFAULT 1, "
                            + ColumnNames.si.SiSeparator + " varchar(10) NOT NULL DEFAULT ';', "
                            + ColumnNames.si.SiOgranicznik + " varchar(10) NOT NULL DEFAULT '', CONSTRAINT pkImp"
                            + ColumnNames.si.SiId + " PRIMARY KEY (" + ColumnNames.si.SiId + "), CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImp + " UNIQUE (" + ColumnNames.si.SiNazwa + "))";

                    MsSqlU.ExeCom(command);
                    #endregion

                    #region tabela SzablonyImportuItem

                    // Creates one row per field mapping of a template: the pair of template and
                    // field is unique, and the foreign key makes the server refuse to delete a
                    // template while it still has item rows.
                    command = "CREATE TABLE " + eTabl.Zzzqa_Imp_SzablImpItem + "("
                            + ColumnNames.sii.SiiId + " int IDENTITY NOT NULL, "
                            + ColumnNames.sii.SiiIdSzablonu + " int NOT NULL, "
                            + ColumnNames.sii.SiiIdPola + " int NOT NULL, "
                            + ColumnNames.sii.SiiCol1 + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.sii.SiiCol2 + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.sii.SiiCol3 + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.sii.SiiRow1 + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.sii.SiiRow2 + " int NOT NULL DEFAULT 0, "
                            + ColumnNames.sii.SiiText1 + " varchar(255) NOT NULL DEFAULT '', "
                            + ColumnNames.sii.SiiText2 + " varchar(255) NOT NULL DEFAULT '', "
                            + ColumnNames.sii.SiiText3 + " varchar(255) NOT NULL DEFAULT '', CONSTRAINT pkImp" + ColumnNames.sii.SiiId + " PRIMARY KEY (" + ColumnNames.sii.SiiId + "), "
                            + "CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImpItem + " UNIQUE (" + ColumnNames.sii.SiiIdSzablonu + ", " + ColumnNames.sii.SiiIdPola + "), "
                            + "CONSTRAINT fk" + ColumnNames.sii.SiiIdSzablonu + " FOREIGN KEY (" + ColumnNames.sii.SiiIdSzablonu + ") REFERENCES " + eTabl.Zzzqa_Imp_SzablImp + " (" + ColumnNames.si.SiId + "))";

                    MsSqlU.ExeCom(command);
                    #endregion

                    #region tabela Błędy

                    // Unlike the other CREATE statements, this one is guarded by IF OBJECT_ID ...
                    // IS NULL, so it succeeds even if the error table is already there.
                    command = "IF OBJECT_ID('" + tu.ena.Sfera_Bledy + "') IS NULL CREATE TABLE " + tu.ena.Sfera_Bledy + "(" + tu.esb.Wiadomosc + " int NOT NULL, " + tu.esb.Ikona + " varchar(100) NULL, " + tu.esb.Nagłowek + " varchar(100) NULL, " + tu.esb.Opis + " varchar(500) NULL, CONSTRAINT pk" + tu.esb.Wiadomosc + " PRIMARY KEY (" + tu.esb.Wiadomosc + ") )";
                    MsSqlU.ExeCom(command);
                    // wczytaj błedy
                    MsSqlU.WczytajTabeleXml(new StringReader(Pelmeto.Properties.Resources.SferaBledy), tu.ena.Sfera_Bledy.ToString());
                    // Upgrades the freshly created 1.0 schema through every conversion step to
                    // 1.4.0. It must come after all the CREATE TABLE statements, because the
                    // ALTERs change those tables.
                    Konwersja(1, 0);

                    #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns true when the program may continue. That is the case when the database is not
        /// newer than the program and either only the build number differs or the user accepted the
        /// conversion. It returns false when the database is newer, when the version can't be read,
        /// when the user declines, or when an exception occurs.
        /// </summary>
        public static bool SprawdzWersje()
        {
            try
            {
                Version vProg = Assembly.GetExecutingAssembly().GetName().Version;
                // Version 1.0.0 is assumed when the settings table or its version column is
                // missing, so an empty schema compares as the oldest version.
                int major = 1, minor = 0, build = 0;
                // Checks through INFORMATION_SCHEMA that the version column exists before reading
                // it. This avoids an error on databases where the settings table was never
                // created.
                string command = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + eTabl.Zzzqa_Imp_Ustawienia + "' AND COLUMN_NAME = '" + ColumnNames.us.UsWersja + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                if (dt.Rows.Count > 0)
                {
                    // istnieje
                    command = "SELECT " + ColumnNames.us.UsWersja + " FROM " + eTabl.Zzzqa_Imp_Ustawienia + " WHERE " + ColumnNames.us.UsId + " = 1";
                    DataRow dr = MsSqlU.ExeComToDataRow(command);

                    // The separators are unescaped dots, so any single character between the digit
                    // runs matches. For example, '1.4.0' gives the groups 1, 4 and 0. An empty
                    // group makes int.Parse throw, and the outer catch turns that into an error
                    // message and false.
                    MatchCollection m = Regex.Matches(dr[ColumnNames.us.UsWersja.ToString()].ToString(), @"(?<major>[0-9]*).(?<minor>[0-9]*).(?<build>[0-9]*)");
                    if (m.Count > 0)
                    {
                        major = int.Parse(m[0].Groups["major"].Value);
                        minor = int.Parse(m[0].Groups["minor"].Value);
                        build = int.Parse(m[0].Groups["build"].Value);
                    }
                    else
                    {
                        MsgU.ErrorStandart("Błąd przy odczytywaniu numeru wersji programu z bazy danych");
                        return false;
                    }
                }

                // Compares the versions in order of major, minor and build, and refuses to run
                // when the database is ahead. Example: database 1.4.0 and program 1.3.5 gives a
                // minor of 4, which is more than 3, so the warning is shown and false is returned.
                if ((major > vProg.Major) ||
                    ((major == vProg.Major) && (minor > vProg.Minor)) ||
                    ((major == vProg.Major) && (minor == vProg.Minor) && (build > vProg.Build)))
                {
                    MsgU.UwagaStandart("Wersja programu jest starsza od wersji bazy danych - program zostanie zamknięty."
                        + Environment.NewLine + "Prosimy o zainstalowanie właściwej wersji programu." + Environment.NewLine + "Wersja programu: " + vProg.ToString(3)
                        + Environment.NewLine + "Wersja bazy danych: " + major + "." + minor + "." + build);
                    return false;
                }
                else
                {
                    // Only a newer major or minor number triggers a conversion. Example: database
                    // 1.4.0 and program 1.4.2 differ only in build, so the else branch returns
                    // true without touching the schema.
                    if ((vProg.Major > major) || (vProg.Major == major && vProg.Minor > minor))
                    {
                        // Two separate Yes answers are needed, the first confirming a backup and
                        // the second confirming the update; answering No to either one falls
                        // through to return false.
                        if (MsgU.PytanieStandart("Wersja programu jest nowsza od wersji bazy danych." + Environment.NewLine + "Baza danych zostanie zaktualizowana z wersji " + major + "." + minor + "." + build + " do " + vProg.ToString(3) + Environment.NewLine + "Czy wykonałeś już archiwizację bazy danych?") == DialogResult.Yes)
                        {
                            // rob konwersje
                            if (MsgU.PytanieStandart("Czy na pewno chcesz wykonać aktualizację bazy danych?") == DialogResult.Yes)
                            {
                                // The stored major and minor numbers choose the first step of the
                                // chain, and the method returns true right after it, because the
                                // ExeCom results inside the steps are not checked.
                                Konwersja(major, minor);
                                return true;
                            }
                        }
                    }
                    else
                        return true;
                }

                // Reached only when the program is newer by major or minor and the user did not
                // confirm both questions.
                return false;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        #region Konwersje wersji BD

        /// <summary>
        /// Chooses the first step for the stored version, and each step then calls the next one, so
        /// the chain always ends at 1.4.0. Example: a stored 1.2.x runs Konwersja_1_02_do_1_03 and
        /// then Konwersja_1_03_do_1_04. A major other than 1, or a minor above 3, runs nothing.
        /// </summary>
        private static void Konwersja(int major, int minor)
        {
            if (major == 1)
            {
                if (minor == 0)
                    Konwersja_1_00_do_1_01();
                else if (minor == 1)
                    Konwersja_1_01_do_1_02();
                else if (minor == 2)
                    Konwersja_1_02_do_1_03();
                else if (minor == 3)
                    Konwersja_1_03_do_1_04();
            }
        }

        /// <summary>
        /// Last step of the chain. Its ALTERs run in sequence, so the new field-type and
        /// template-type columns exist before the unique constraints that include them are
        /// recreated. At the end it stamps the version as 1.4.0, whatever the ALTERs gave.
        /// </summary>
        private static void Konwersja_1_03_do_1_04()
        {
            // Every existing item row gets the KartKh field type through the column default,
            // including rows that belong to document templates.
            string command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImpItem + " ADD " + ColumnNames.sii.SiiTypPola + " int NOT NULL DEFAULT " + (byte)eTypPola.KartKh;
            MsSqlU.ExeCom(command);

            // Then moves the items of templates whose import type is Dokumenty to DokKh, which the
            // subquery on SiTypImp identifies.
            command = "UPDATE " + eTabl.Zzzqa_Imp_SzablImpItem + " SET  " + ColumnNames.sii.SiiTypPola + " = " + (byte)eTypPola.DokKh + " WHERE "
                + ColumnNames.sii.SiiIdSzablonu + " IN (SELECT " + ColumnNames.si.SiId + " FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiTypImp + " = " + (byte)eTypKartoteki.Dokumenty + " )";
            MsSqlU.ExeCom(command);

            // Existing templates all get the Kartoteki template type through the default, and the
            // document templates are not reclassified here.
            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImp + " ADD " + ColumnNames.si.SiTypSzabl + " int NOT NULL DEFAULT " + (byte)eTypSzabl.Kartoteki;
            MsSqlU.ExeCom(command);

            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImp + " ADD " + ColumnNames.si.SiTowarDodaj + " bit NOT NULL DEFAULT 0, " + ColumnNames.si.SiTowarAktualizuj + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(command);

            // The old constraint is dropped before the new one is added because both use the same
            // name. Without the drop, the ADD CONSTRAINT below would fail on the duplicate name.
            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImp + " DROP CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImp;
            MsSqlU.ExeCom(command);

            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImpItem + " DROP CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImpItem;
            MsSqlU.ExeCom(command);

            // After this, two templates may share a name as long as their SiTypSzabl differs, for
            // example one for card files and one for documents.
            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImp + " ADD CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImp + " UNIQUE (" + ColumnNames.si.SiNazwa + ", " + ColumnNames.si.SiTypSzabl + ")";
            MsSqlU.ExeCom(command);

            command = "ALTER TABLE " + eTabl.Zzzqa_Imp_SzablImpItem + " ADD CONSTRAINT unique" + eTabl.Zzzqa_Imp_SzablImpItem + " UNIQUE (" + ColumnNames.sii.SiiIdSzablonu + ", " + ColumnNames.sii.SiiIdPola + ", " + ColumnNames.sii.SiiTypPola + ")";
            MsSqlU.ExeCom(command);

            command = "UPDATE " + eTabl.Zzzqa_Imp_Ustawienia + " SET " + ColumnNames.us.UsWersja + " = '1.4.0' WHERE " + ColumnNames.us.UsId + " = 1";
            MsSqlU.ExeCom(command);
        }

        /// <summary>
        /// Adds the warehouse-id column, stamps 1.3.0 and continues with the 1.3-to-1.4 step. The
        /// stamp is written before that step runs, so the stored version moves forward one step at
        /// a time.
        /// </summary>
        private static void Konwersja_1_02_do_1_03()
        {
            string command = "ALTER TABLE " + eTabl.Zzzqa_Imp_Ustawienia + " ADD " + ColumnNames.us.UsEcIdMagazyn + " int NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(command);

            command = "UPDATE " + eTabl.Zzzqa_Imp_Ustawienia + " SET " + ColumnNames.us.UsWersja + " = '1.3.0' WHERE " + ColumnNames.us.UsId + " = 1";
            MsSqlU.ExeCom(command);

            Konwersja_1_03_do_1_04();
        }

        /// <summary>
        /// Adds the flag column for clearing features, stamps 1.2.0 and hands over to the
        /// 1.2-to-1.3 step.
        /// </summary>
        private static void Konwersja_1_01_do_1_02()
        {
            string command = "ALTER TABLE " + eTabl.Zzzqa_Imp_Ustawienia + " ADD " + ColumnNames.us.UsCechyCzysc + " bit NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(command);

            command = "UPDATE " + eTabl.Zzzqa_Imp_Ustawienia + " SET " + ColumnNames.us.UsWersja + " = '1.2.0' WHERE " + ColumnNames.us.UsId + " = 1";
            MsSqlU.ExeCom(command);

            Konwersja_1_02_do_1_03();
        }

        /// <summary>
        /// First step of the chain. It adds three integer file-option columns in one ALTER, each
        /// with default 0, stamps 1.1.0 and calls the 1.1-to-1.2 step.
        /// </summary>
        private static void Konwersja_1_00_do_1_01()
        {
            string command = "ALTER TABLE " + eTabl.Zzzqa_Imp_Ustawienia + " ADD " + ColumnNames.us.UsPlikKodowanie + " int NOT NULL DEFAULT 0, "
                + ColumnNames.us.UsPlikOgranicznik + " int NOT NULL DEFAULT 0, "
                + ColumnNames.us.UsPlikSeparator + " int NOT NULL DEFAULT 0";
            MsSqlU.ExeCom(command);

            command = "UPDATE " + eTabl.Zzzqa_Imp_Ustawienia + " SET " + ColumnNames.us.UsWersja + " = '1.1.0' WHERE " + ColumnNames.us.UsId + " = 1";
            MsSqlU.ExeCom(command);

            Konwersja_1_01_do_1_02();
        }
        #endregion

        #endregion
        #region look, check combo edits
        /// <summary>
        /// Fills a warehouse lookup whose first row has Id 0 and shows the caller's text, and
        /// selects that row. It returns false after showing the message if the query or the binding
        /// throws.
        /// </summary>
        public static bool MagazynyToLookUp(LookUpEdit look, string zerowyWiersz)
        {
            try
            {
                DataTable dt = new DataTable();
                // The auto-increment column is added before the query fills the table, so each
                // loaded row gets a running number starting at 1. The column is never shown in the
                // lookup.
                DataColumn dc = new DataColumn("Nr");
                dc.AutoIncrement = true;
                dc.AutoIncrementSeed = 1;

                dt.Columns.Add(dc);

                // Column aliases are taken from gtU.Get, so the DataRow indexers below and the
                // lookup column names have to use the same gtU.Get calls to find the fields.
                string command = "SELECT " + gtU.mag.Id + " AS 'Id', " + gtU.mag.Symbol + " AS '" + gtU.Get(gtU.mag.Symbol) + "', " + gtU.mag.Nazwa + " AS '" + gtU.Get(gtU.mag.Nazwa) + "' FROM " + gtU.na.Magazyny + " ORDER BY '" + gtU.Get(gtU.mag.Nazwa) + "'";
                MsSqlU.ExeComToDataTable(command, dt);

                // The extra row has Id 0, an empty symbol and the caller's text as the name.
                // Inserting it at index 0 puts it above the sorted warehouses, so EditValue 0
                // below selects it.
                DataRow dr = dt.NewRow();
                dr["Id"] = 0;
                dr[gtU.Get(gtU.mag.Symbol)] = string.Empty;
                dr[gtU.Get(gtU.mag.Nazwa)] = zerowyWiersz;
                dt.Rows.InsertAt(dr, 0);

                // The data source is detached and the columns are cleared before rebinding, so
                // repeated calls replace the lookup's columns instead of adding to them.
                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = gtU.Get(gtU.mag.Nazwa);
                look.Properties.ValueMember = "Id";
                // dodajemy
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(gtU.Get(gtU.mag.Symbol), 50));
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(gtU.Get(gtU.mag.Nazwa), 150));
                // wybieramy zerowy
                look.EditValue = 0;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills a contractor lookup with symbol and name taken from each contractor's address of
        /// type 1, adds a first row with Id 0, and selects the row matching the stored value.
        /// </summary>
        public static bool KontrahenciToLookUp(LookUpEdit look, string zerowyWiersz, object editValueStr)
        {
            try
            {
                // kartoteki kontrahenta
                string command = "SELECT kh_Id AS 'Id', " + gtU.adr.Symbol + " AS '" + gtU.Get(gtU.adr.Symbol) + "', " + gtU.adr.Nazwa1 + " AS '" + gtU.Get(gtU.adr.Nazwa1) + "' FROM " + gtU.na.Kontrahenci + ", " + gtU.na.Adresy + " WHERE adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 ORDER BY '" + gtU.Get(gtU.adr.Symbol) + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(command);
                // pierwszy wiersz '' i Brak kontrahenta
                DataRow dr = dt.NewRow();
                dr["Id"] = 0;
                dr[gtU.Get(gtU.adr.Symbol)] = string.Empty;
                dr[gtU.Get(gtU.adr.Nazwa1)] = zerowyWiersz;
                dt.Rows.InsertAt(dr, 0);

                int editValue = 0;
                // A null editValueStr casts to a null string and TryParse leaves 0, which selects
                // the zero row. A non-string object makes the cast throw, and the catch reports
                // that.
                int.TryParse((string)editValueStr, out editValue);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = gtU.Get(gtU.adr.Nazwa1);
                look.Properties.ValueMember = "Id";
                // dodajemy
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(gtU.Get(gtU.adr.Symbol), 70));
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(gtU.Get(gtU.adr.Nazwa1), 130));
                // zaznaczamy na podstawie wartosci z bazy
                look.EditValue = editValue;
                // When the stored id matches no Id in the list, ItemIndex is negative, so the
                // first row, the zero row, is chosen instead.
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;

                look.Visible = true; 

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills a lookup with the templates of one template type. SiNazwa is selected twice: the
        /// 'Nazwa' copy is decorated with a type prefix for display, and the raw copy feeds the
        /// searchable column. 'Typ' starts empty and is filled in memory.
        /// </summary>
        public static bool SzablonyToLookUp(LookUpEdit look, eTypSzabl typSzabl, string zerowyWiersz, object editValueStr)
        {
            try
            {
                string command = "SELECT " + ColumnNames.si.SiId + " AS 'Id', " + ColumnNames.si.SiNazwa + " AS 'Nazwa', " + ColumnNames.si.SiNazwa + ", " + ColumnNames.si.SiTypImp + ", '' AS 'Typ', " + ColumnNames.si.SiFirstRow + " FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiTypSzabl + " = " + (int)typSzabl + " ORDER BY " + ColumnNames.si.SiNazwa;

                DataTable dt = MsSqlU.ExeComToDataTable(command);

                if (typSzabl == eTypSzabl.Kartoteki)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Card-file templates get their short type code in brackets before the
                        // name, so a template named "Ceny" shows as "[code] Ceny", and 'Typ' gets
                        // the full description from Import.Get.
                        dr["Nazwa"] = "[" + Import.GetSkrot((eTypKartoteki)dr[ColumnNames.si.SiTypImp.ToString()]) + "] " + dr["Nazwa"];
                        dr["Typ"] = Import.Get((eTypKartoteki)dr[ColumnNames.si.SiTypImp.ToString()]);
                    }
                }
                else
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Any other template type is read as ImportEnums.TypDok, so its short code
                        // and description come from ImportEnums.
                        dr["Nazwa"] = "[" + ImportEnums.GetSkrot((ImportEnums.TypDok)dr[ColumnNames.si.SiTypImp.ToString()]) + "] " + dr["Nazwa"];
                        dr["Typ"] = ImportEnums.Get((ImportEnums.TypDok)dr[ColumnNames.si.SiTypImp.ToString()]);
                    }
                }

                // A zero row is added only when the caller passes text for it. Otherwise the
                // ItemIndex fallback below selects the first template.
                if (zerowyWiersz.Length > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Id"] = 0;
                    dr["Nazwa"] = zerowyWiersz;
                    dt.Rows.InsertAt(dr, 0);
                }

                int editValue = 0;
                // ToString is called on editValueStr, so a null argument throws and ends up in the
                // catch, while a non-numeric string leaves 0.
                int.TryParse(editValueStr.ToString(), out editValue);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Typ", 50));
                // The second column is bound to the raw SiNazwa field with the caption "Nazwa".
                // AutoSearchColumnIndex 1 makes typing search that column, so matches use the
                // plain name and not the bracketed prefix.
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(ColumnNames.si.SiNazwa.ToString(), 150, "Nazwa"));
                look.Properties.AutoSearchColumnIndex = 1;
                look.EditValue = editValue;

                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;

                look.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the document templates into the grid; a typDok of 0 loads all document types, and
        /// any other value filters on SiTypImp. It returns false if the query fails or the column
        /// setup throws.
        /// </summary>
        public static bool SzabImpDokToGrid(GridPodstawowy grid, eTabl tabl, bool saveLayout, bool restoreLayout, int typDok)
        {
            // The layout of the grid as it is now is stored before the new query rebuilds its
            // columns, so the arrangement the user left is not lost.
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);

            string command = "SELECT " + ColumnNames.si.SiId + " AS '" + ColumnNames.Get(ColumnNames.si.SiId) + "', " + ColumnNames.si.SiNazwa + " AS '" + ColumnNames.Get(ColumnNames.si.SiNazwa) + "', "
                + ColumnNames.si.SiTypImp + " AS '" + ColumnNames.Get(ColumnNames.si.SiTypImp) + "' FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiTypSzabl + " = " + (int)eTypSzabl.Dokumenty + (typDok == 0 ? "" : " AND " + ColumnNames.si.SiTypImp + " = " + typDok) + " ORDER BY " + ColumnNames.si.SiNazwa;

            bool ret = MsSqlU.ExeComToGrid(command, grid, true);

            if (ret)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // przypisz itemy do comboboxa
                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // The image combo maps each stored SiTypImp number to its ImportEnums.Get
                    // description, so the grid shows names instead of numbers.
                    foreach (ImportEnums.TypDok typ in Enum.GetValues(typeof(ImportEnums.TypDok)))
                        ricombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ImportEnums.Get(typ), (int)typ, -1));

                    gw.Columns[ColumnNames.Get(ColumnNames.si.SiTypImp)].ColumnEdit = ricombo;

                    // Best-fit runs first, and the stored layout is restored afterwards so that
                    // saved widths and order win over the computed widths.
                    gw.BestFitColumns();
                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    grid.Select();
                    return ret;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Fills a user lookup whose display text is first name and surname joined by a space. It
        /// adds an optional zero row and selects the stored id, falling back to the first row.
        /// </summary>
        public static bool UzytkownicyToLookUp(LookUpEdit look, string zerowyWiersz, object editValueStr)
        {
            try
            {
                string command = "SELECT " + gtU.uz.Id + " AS 'Id', " + gtU.uz.Imie + " + ' ' + " + gtU.uz.Nazwisko + " AS 'Nazwa' FROM " + gtU.na.Uzytkownicy + " ORDER BY " + gtU.uz.Imie + ", " + gtU.uz.Nazwisko;
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                // pierwszy wiersz 
                if (zerowyWiersz.Length > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Id"] = 0;
                    dr["Nazwa"] = zerowyWiersz;
                    dt.Rows.InsertAt(dr, 0);
                }

                int editValue = 0;
                int.TryParse(editValueStr.ToString(), out editValue);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                // dodajemy
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nazwa", 130));
                // zaznaczamy na podstawie wartosci z bazy
                look.EditValue = editValue;
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;

                look.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads every user except Id 1 into the grid together with a constant 0 column,
        /// 'colUprawn', shown as a "Zmień" hyperlink for editing permissions.
        /// </summary>
        public static bool UzytkownicyToGrid(GridPodstawowy grid, bool saveLayout, bool restoreLayout, eTabl tabl)
        {
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);

            string command = "SELECT " + gtU.uz.Id + " AS 'Id', " + gtU.uz.Imie + " AS '" + gtU.Get(gtU.uz.Imie) + "', " + gtU.uz.Nazwisko + " AS '" + gtU.Get(gtU.uz.Nazwisko) + "', 0 AS  'colUprawn'"
                + " FROM " + gtU.na.Uzytkownicy + " WHERE " + gtU.uz.Id + " <> 1 ORDER BY " + gtU.uz.Imie + ", " + gtU.uz.Nazwisko;
            bool ret = MsSqlU.ExeComToGrid(command, grid, false);

            if (ret)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // The layout is restored before the hyperlink column is configured, so the
                    // caption, centring and fixed 150-pixel width set below override whatever the
                    // stored layout held for that column.
                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    // dodanie itemu do EditorRepository ! EditorRepository możemy dostać poprzez Container
                    DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit rihyper = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
                    grid.RepositoryItems.Add(rihyper);
                    gw.Columns["colUprawn"].ColumnEdit = rihyper;
                    
                    gw.Columns["colUprawn"].Caption = "Uprawnienia";
                    gw.Columns["colUprawn"].AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    rihyper.Caption = "Zmień";
                    gw.Columns["colUprawn"].OptionsColumn.FixedWidth = true;
                    gw.Columns["colUprawn"].Width = 150;

                    grid.Select();
                    return ret;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Binds contact groups to a checked combo by Id and then applies the stored edit value. No
        /// zero row is added, because an unchecked combo already means "none".
        /// </summary>
        public static bool GrupyKhToCheckCombo(CheckedComboBoxEdit checkCombo, Object editValue)
        {
            try
            {
                string command = "SELECT " + gtU.grk.Id + " AS 'Id', " + gtU.grk.Nazwa + " AS 'Nazwa' FROM " + gtU.na.GrupyKh + " ORDER BY " + gtU.grk.Nazwa;
                DataTable dt = MsSqlU.ExeComToDataTable(command);
                checkCombo.Properties.DataSource = dt;
                checkCombo.Properties.DisplayMember = "Nazwa";
                checkCombo.Properties.ValueMember = "Id";

                // An empty-text value is turned into null, so no item is checked, and
                // RefreshEditValue brings the check marks in line with the value just set.
                if (editValue != null)
                    if (editValue.ToString().Length == 0)
                        editValue = null;

                checkCombo.EditValue = editValue;
                checkCombo.RefreshEditValue();
                checkCombo.Visible = true;
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same as GrupyKhToCheckCombo but for contractor features: the empty-text value becomes
        /// null and the check marks are refreshed.
        /// </summary>
        public static bool CechyKhToCheckCombo(CheckedComboBoxEdit checkCombo, Object editValue)
        {
            try
            {
                string command = "SELECT " + gtU.ckh.Id + " AS 'Id', " + gtU.ckh.Nazwa + " AS 'Nazwa' FROM " + gtU.na.CechyKh + " ORDER BY " + gtU.ckh.Nazwa;
                DataTable dt = MsSqlU.ExeComToDataTable(command);
                checkCombo.Properties.DataSource = dt;
                checkCombo.Properties.DisplayMember = "Nazwa";
                checkCombo.Properties.ValueMember = "Id";

                if (editValue != null)
                    if (editValue.ToString().Length == 0)
                        editValue = null;

                checkCombo.EditValue = editValue;
                checkCombo.RefreshEditValue();
                checkCombo.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets up a repository lookup for grid cells with the flag descriptions of one flag group.
        /// NullText is empty, so a cell with no flag shows blank text instead of the editor's
        /// default.
        /// </summary>
        public static bool FlagiToRepLookUp(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit look, int idGrupy)
        {
            try
            {
                string command = "SELECT " + gtU.flg.Id + " AS 'Id', " + gtU.flg.Opis + " AS 'Nazwa' FROM " + gtU.na.FlagiOpisy + " WHERE " + gtU.flg.GrupaId + " = " + idGrupy + " ORDER BY " + gtU.flg.Opis;
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                // dodajemy
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nazwa", 200));
                look.NullText = string.Empty;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills a lookup with the flags of one group, with an optional zero row. A stored value
        /// that is missing or not in the list falls back to the first row.
        /// </summary>
        public static bool FlagiToLookUp(LookUpEdit look, string zerowyWiersz, Object editValue, int idGrupy)
        {
            try
            {
                string command = "SELECT " + gtU.flg.Id + " AS 'Id', " + gtU.flg.Opis + " AS 'Nazwa' FROM " + gtU.na.FlagiOpisy + " WHERE " + gtU.flg.GrupaId + " = " + idGrupy + " ORDER BY " + gtU.flg.Opis;
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                // pierwszy wiersz '' i Brak 
                if (zerowyWiersz.Length > 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["Id"] = 0;
                    dr["Nazwa"] = zerowyWiersz;
                    dt.Rows.InsertAt(dr, 0);
                }

                int wartosc = 0;
                int.TryParse(editValue.ToString(), out wartosc);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nazwa", 0));
                // zaznaczamy na podstawie wartosci z bazy
                look.EditValue = wartosc;
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;

                look.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills a lookup with contractor features. The zero row is always added here and shows
        /// ConstU.BrakCombo, so an unknown stored id selects it.
        /// </summary>
        public static bool CechyKhToLookUp(LookUpEdit look, Object editValue)
        {
            try
            {
                string command = "SELECT " + gtU.ckh.Id + " AS 'Id', " + gtU.ckh.Nazwa + " AS 'Nazwa' FROM " + gtU.na.CechyKh + " ORDER BY " + gtU.ckh.Nazwa;
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                // pierwszy wiersz '' i Brak 
                DataRow dr = dt.NewRow();
                dr["Id"] = 0;
                dr["Nazwa"] = ConstU.BrakCombo;
                dt.Rows.InsertAt(dr, 0);

                int wartosc = 0;
                int.TryParse(editValue.ToString(), out wartosc);

                look.Properties.DataSource = null;
                look.Properties.Columns.Clear();
                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nazwa", 0));
                // zaznaczamy na podstawie wartosci z bazy
                look.EditValue = wartosc;
                if (look.ItemIndex < 0)
                    look.ItemIndex = 0;

                look.Visible = true;

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets up a repository lookup for grid cells that maps a contractor id to the name from
        /// its address of type 1. No zero row is added, and only the name column is shown in the
        /// drop-down.
        /// </summary>
        public static bool KontrahenciToRepLookUp(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit look)
        {
            try
            {
                // kartoteki kontrahenta
                string command = "SELECT " + gtU.kh.Id + " AS 'Id', " + gtU.adr.Symbol + " AS '" + gtU.Get(gtU.adr.Symbol) + "', " + gtU.adr.Nazwa1 + " AS '" + gtU.Get(gtU.adr.Nazwa1) + "' FROM " + gtU.na.Kontrahenci + ", " + gtU.na.Adresy + " WHERE " + gtU.adr.IdObiektu + " = " + gtU.kh.Id + " AND " + gtU.adr.TypAdresu + " = 1 ORDER BY '" + gtU.Get(gtU.adr.Symbol) + "'";
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = gtU.Get(gtU.adr.Nazwa1);
                look.Properties.ValueMember = "Id";
                // dodajemy
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(gtU.Get(gtU.adr.Nazwa1), 130));

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets up a repository lookup for grid cells that maps a user id to "first name surname",
        /// with no zero row.
        /// </summary>
        public static bool UzytkownicyToRepLookUp(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit look)
        {
            try
            {
                string command = "SELECT " + gtU.uz.Id + " AS 'Id', " + gtU.uz.Imie + " + ' ' + " + gtU.uz.Nazwisko + " AS 'Nazwa' FROM " + gtU.na.Uzytkownicy + " ORDER BY " + gtU.uz.Imie + ", " + gtU.uz.Nazwisko;
                DataTable dt = MsSqlU.ExeComToDataTable(command);

                look.Properties.DataSource = dt;
                look.Properties.DisplayMember = "Nazwa";
                look.Properties.ValueMember = "Id";
                look.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Nazwa", 200));

                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }
        #endregion

        #region Zamowienia od klientow

        /// <summary>
        /// Loads ZK documents issued in the given period, with an optional payment-status filter
        /// when status is not 0 and an optional filter on the group-8 flag when idFlagi is not 0.
        /// Repository editors then show the flag, the status and the contractor by name.
        /// </summary>
        public static bool ZamowieniaOdKlientowToGrid(GridPodstawowy grid, bool saveLayout, bool restoreLayout, eTabl tabl, int status, int idFlagi, DateTime okresOd, DateTime okresDo)
        {
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);

            // The upper bound is "before the day after okresDo", so the whole last day is
            // included. Example: okresOd equal to okresDo returns that single day's documents,
            // whatever their time of day.
            string command = "SELECT " + gtU.dok.Id + " AS 'Id', " + gtU.dok.DataWyst + " AS '" + gtU.Get(gtU.dok.DataWyst) + "', " + gtU.dok.Numer + " AS '" + gtU.Get(gtU.dok.Numer) + "', "
                + gtU.dok.Kontrahent + " AS '" + gtU.Get(gtU.dok.Kontrahent) + "', " + gtU.dok.Platnosc + " AS '" + gtU.Get(gtU.dok.Platnosc) + "', "
                + "(SELECT " + gtU.flw.IdOpisu + " FROM " + gtU.na.FlagiWystapienia + " WHERE " + gtU.flw.GrupaId + " = 8 AND " + gtU.flw.IdObiektu + " = " + gtU.dok.Id + ") AS 'Flaga' FROM "
                + gtU.na.DokTNag + " WHERE (" + gtU.dok.TypDok + " = " + (int)ImportEnums.TypDok.ZK + ") AND (" + gtU.dok.DataWyst + " >= " + kU.d(okresOd) + ") AND (" + gtU.dok.DataWyst + " < " + kU.d(okresDo.AddDays(1)) + ")"
                + (status == 0 ? "" : " AND (" + gtU.dok.Platnosc + " = " + status + ")")
                + (idFlagi == 0 ? "" : " AND ((SELECT " + gtU.flw.IdOpisu + " FROM " + gtU.na.FlagiWystapienia + " WHERE " + gtU.flw.GrupaId + " = 8 AND " + gtU.flw.IdObiektu + " = " + gtU.dok.Id + ") = " + idFlagi + ")")                
                + " ORDER BY " + gtU.dok.DataWyst;

            bool ret = MsSqlU.ExeComToGrid(command, grid, false);

            if (ret)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;
                    // przypisz itemy do comboboxa
                    DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit rilook = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
                    // Uses flag group 8, the same group the 'Flaga' subquery reads, so the flag
                    // ids in the cells match the lookup's values.
                    FlagiToRepLookUp(rilook, 8);
                    gw.Columns["Flaga"].ColumnEdit = rilook;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // Each status value of gtU.eStatusZk becomes an item whose value is the number
                    // stored in the payment column and whose text comes from gtU.Get.
                    foreach (gtU.eStatusZk es in Enum.GetValues(typeof(gtU.eStatusZk)))
                        ricombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(gtU.Get(es), (int)es, -1));

                    gw.Columns[gtU.Get(gtU.dok.Platnosc)].ColumnEdit = ricombo;

                    DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit riclook = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
                    // Replaces the raw contractor id in the cell with the contractor's name
                    // through the repository lookup filled above.
                    KontrahenciToRepLookUp(riclook);
                    gw.Columns[gtU.Get(gtU.dok.Kontrahent)].ColumnEdit = riclook;

                    gw.BestFitColumns();

                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    grid.Select();
                    return ret;

                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }
        #endregion
        #region sql wszystkie rodzaje szablonów

        /// <summary>
        /// Card-file counterpart of SzabImpDokToGrid. It filters on the Kartoteki template type,
        /// optionally on typImp, and describes the import types through eTypKartoteki and
        /// Import.Get.
        /// </summary>
        public static bool SzabImpToGrid(GridPodstawowy grid, eTabl tabl, bool saveLayout, bool restoreLayout, int typImp)
        {
            if (saveLayout)
                SaveGridLayout(tabl, grid.MainView as GridView);

            string command = "SELECT " + ColumnNames.si.SiId + " AS 'Id', " + ColumnNames.si.SiNazwa + " AS '" + ColumnNames.Get(ColumnNames.si.SiNazwa) + "', "
                + ColumnNames.si.SiTypImp + " AS '" + ColumnNames.Get(ColumnNames.si.SiTypImp) + "' FROM " + eTabl.Zzzqa_Imp_SzablImp + " WHERE " + ColumnNames.si.SiTypSzabl + " = " + (int)eTypSzabl.Kartoteki + (typImp == 0 ? "" : " AND " + ColumnNames.si.SiTypImp + " = " + typImp) + " ORDER BY " + ColumnNames.si.SiNazwa;

            bool ret = MsSqlU.ExeComToGrid(command, grid, true);

            if (ret)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // przypisz itemy do comboboxa
                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    foreach (eTypKartoteki ev in Enum.GetValues(typeof(eTypKartoteki)))
                        ricombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Import.Get(ev), (int)ev, -1));

                    gw.Columns[ColumnNames.Get(ColumnNames.si.SiTypImp)].ColumnEdit = ricombo;

                    gw.BestFitColumns();
                    if (restoreLayout)
                        RestoreGridLayout(tabl, gw);

                    grid.Select();
                    return ret;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Builds a query that returns one row for every non-zero value of the field enum tied to
        /// typPola, each row joined with the template's saved item if there is one. Example: values
        /// 0, 1, 2 and 3 give "(SELECT 1 AS 'Nazwa pola' UNION SELECT 2 UNION SELECT 3) AS Pola".
        /// </summary>
        public static string CommandSzablImpItem(int idSzablonu, eTypPola typPola)
        {
            string sql = string.Empty;
            foreach (int ev in Enum.GetValues(Import.GetTypeEnum(typPola)))
            {
                // The zero value is left out, so it never appears as a mappable field row.
                if (ev != 0)
                {
                    if (sql.Length == 0)
                        sql = "(SELECT " + ev + " AS 'Nazwa pola'";
                    else
                        sql += " UNION SELECT " + ev;
                }
            }
            sql += ") AS Pola";
            // The template id and field type sit in the ON clause and not in WHERE, so fields
            // without a saved item still produce a row. ISNULL then fills those rows with '' for
            // texts, 0 for columns and 1 for the row number, the smallest value the spin editor
            // allows.
            return "SELECT " + ColumnNames.sii.SiiId + " AS 'Id', [Nazwa pola], ISNULL(" + ColumnNames.sii.SiiText1 + ", '') AS '" + ColumnNames.Get(ColumnNames.sii.SiiText1) + "', ISNULL(" + ColumnNames.sii.SiiCol1 + ", 0) AS '" + ColumnNames.Get(ColumnNames.sii.SiiCol1) + "', ISNULL(" + ColumnNames.sii.SiiText2 + ", '') AS '" + ColumnNames.Get(ColumnNames.sii.SiiText2)
                                        + "', ISNULL(" + ColumnNames.sii.SiiCol2 + ", 0) AS '" + ColumnNames.Get(ColumnNames.sii.SiiCol2) + "', ISNULL(" + ColumnNames.sii.SiiText3 + ", '') AS '" + ColumnNames.Get(ColumnNames.sii.SiiText3)
                                        + "', ISNULL(" + ColumnNames.sii.SiiRow1 + ", 1) AS '" + ColumnNames.Get(ColumnNames.sii.SiiRow1) + "' FROM " + sql 
                                        + " LEFT OUTER JOIN " + eTabl.Zzzqa_Imp_SzablImpItem + " ON " + ColumnNames.sii.SiiIdPola + " = [Nazwa pola] AND " + ColumnNames.sii.SiiIdSzablonu + " = " + idSzablonu + " AND " + ColumnNames.sii.SiiTypPola + " = " + (int)typPola + " ORDER BY 'Nazwa pola'";
        }

        /// <summary>
        /// Loads the field-mapping rows of one template and makes the mapping columns editable. It
        /// hides the columns that do not apply to the field type and, for goods fields, renames or
        /// removes the price fields according to the configured price names.
        /// </summary>
        public static bool SzabImpItemToGrid(DevExpress.XtraGrid.GridControl grid, int idSzablonu, eTypKartoteki typKartoteki, eTypPola typPola)
        {
            string command = CommandSzablImpItem(idSzablonu, typPola);

            bool ret = MsSqlU.ExeComToGrid(command, grid, false);

            if (ret)
            {
                try
                {
                    GridView gw = grid.MainView as GridView;

                    // przypisz itemy do comboboxa
                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
                    // The NieWybrano member is shown as a blank item with value 0, which matches
                    // the 0 that ISNULL gives to unmapped column numbers. Every other member is
                    // shown by its enum name.
                    foreach (eAbetka ev in Enum.GetValues(typeof(eAbetka)))
                        if (ev == eAbetka.NieWybrano)
                            ricombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(string.Empty, 0, -1));
                        else
                            ricombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ev.ToString(), (int)ev, -1));

                    ricombo.DropDownRows = 13;
                    // The same repository item is shared by both column-number columns, so a
                    // change to its items affects both.
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol1)].ColumnEdit = ricombo;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].ColumnEdit = ricombo;

                    DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ricombo2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();

                    // Unlike the query, this combo includes the zero value too, and each item's
                    // description comes from Import.Get for the field type.
                    foreach (int ev in Enum.GetValues(Import.GetTypeEnum(typPola)))
                        ricombo2.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Import.Get(ev, typPola), ev, -1));

                    gw.Columns["Nazwa pola"].ColumnEdit = ricombo2;

                    // The spin editor accepts only whole numbers from 1 up to Int32.MaxValue and
                    // refuses null, so a row number can't be cleared or set to zero.
                    DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riSpin = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
                    riSpin.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                    riSpin.Mask.UseMaskAsDisplayFormat = true;
                    riSpin.Mask.EditMask = "F0";
                    riSpin.MaxValue = Int32.MaxValue;
                    riSpin.MinValue = 1;
                    riSpin.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].ColumnEdit = riSpin;

                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol1)].OptionsColumn.AllowEdit = true;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].OptionsColumn.AllowEdit = true;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText1)].OptionsColumn.AllowEdit = true;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText2)].OptionsColumn.AllowEdit = true;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText3)].OptionsColumn.AllowEdit = true;
                    gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].OptionsColumn.AllowEdit = true;

                    if (typPola == eTypPola.KartKh || typPola == eTypPola.KartTw)
                    {
                        // ShowInCustomizationForm is set to false together with Visible, so the
                        // user can't bring the hidden column back through the grid's customization
                        // form.
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].OptionsColumn.ShowInCustomizationForm = false;
                    }

                    // For document-level fields, only the first column number and the row number
                    // stay visible.
                    if (typPola == eTypPola.DokKh || typPola == eTypPola.DokDok)
                    {
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText1)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText1)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText2)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText2)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText3)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText3)].OptionsColumn.ShowInCustomizationForm = false;
                    }

                    // For goods and line-item fields of documents, only the field name and the
                    // first column number stay visible.
                    if (typPola == eTypPola.DokTw || typPola == eTypPola.DokPoz)
                    {
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText1)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText1)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText2)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText2)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiCol2)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText3)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiText3)].OptionsColumn.ShowInCustomizationForm = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].Visible = false;
                        gw.Columns[ColumnNames.Get(ColumnNames.sii.SiiRow1)].OptionsColumn.ShowInCustomizationForm = false;
                    }

                    if (typPola == eTypPola.KartTw || typPola == eTypPola.DokTw)
                    {
                        // Price names are read from the settings row with id 1, one per field from
                        // twp_NazwaCeny1 to twp_NazwaCeny10.
                        command = "SELECT * FROM " + gtU.na.tw_Parametr + " WHERE " + gtU.twp.twp_Id + " = 1";
                        DataRow dr = MsSqlU.ExeComToDataRow(command);

                        // Walks the ten consecutive price-name members, so nr runs from 0 to 9.
                        for (gtU.twp ev = gtU.twp.twp_NazwaCeny1; ev <= gtU.twp.twp_NazwaCeny10; ev++)
                        {
                            string nazwa = ((string)dr[ev.ToString()]).Trim();

                            // The code relies on each price's four eImpTowary members sitting 10
                            // above those of the previous price. Example: twp_NazwaCeny3 gives nr
                            // 2, so its net price item is Cena1Netto + 20.
                            int nr = (int)ev - (int)gtU.twp.twp_NazwaCeny1;

                            if (nazwa.Length > 0)
                            {
                                // The combo items are looked up by their value, and their
                                // descriptions are rewritten to include the configured price name.
                                ricombo2.Items.GetItem((int)eImpTowary.Cena1Netto + nr * 10).Description = "Cena " + nazwa + " netto";
                                ricombo2.Items.GetItem((int)eImpTowary.Cena1Brutto + nr * 10).Description = "Cena " + nazwa + " brutto";
                                ricombo2.Items.GetItem((int)eImpTowary.Cena1Narzut + nr * 10).Description = "Cena " + nazwa + " narzut";
                                ricombo2.Items.GetItem((int)eImpTowary.Cena1Marza + nr * 10).Description = "Cena " + nazwa + " marża";
                            }
                            else
                            {
                                // A price without a name has its four field rows removed from the
                                // grid's table, so it cannot be mapped.
                                DataTable dt = grid.DataSource as DataTable;
                                DataRow[] drs = dt.Select("[Nazwa pola] = " + ((int)eImpTowary.Cena1Netto + nr * 10));
                                foreach (DataRow drr in drs)
                                    drr.Delete();
                                drs = dt.Select("[Nazwa pola] = " + ((int)eImpTowary.Cena1Brutto + nr * 10));
                                foreach (DataRow drr in drs)
                                    drr.Delete();
                                drs = dt.Select("[Nazwa pola] = " + ((int)eImpTowary.Cena1Marza + nr * 10));
                                foreach (DataRow drr in drs)
                                    drr.Delete();
                                drs = dt.Select("[Nazwa pola] = " + ((int)eImpTowary.Cena1Narzut + nr * 10));
                                foreach (DataRow drr in drs)
                                    drr.Delete();
                                // AcceptChanges removes the rows marked as deleted from the table
                                // for good. Without it, they would stay in the table in the
                                // Deleted state.
                                dt.AcceptChanges();
                            }
                        }
                    }

                    // Best-fit runs after the price rows are renamed or removed, so the widths fit
                    // the final content.
                    gw.BestFitColumns();
                    grid.Select();
                    return ret;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    return false;
                }
            }
            else
                return false;
        }
        #endregion

    }
}
