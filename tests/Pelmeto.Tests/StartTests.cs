/*
 * Covers database preparation at start. Creating the program's tables must be repeatable without
 * duplicating rows or losing saved templates. A database marked with a newer version must stop the
 * start. A license whose NIP does not match must leave Sfera.Subiekt null.
 */
using System.Data;
using Pelmeto.Utils;
using Xunit;

namespace Pelmeto.Tests
{
    public class StartTests : TestBazy
    {
        protected override bool Instaluj { get { return false; } }

        [Fact]
        public void PierwszyStartTworzyTabeleADrugiIchNieZmienia()
        {
            ImportDatabaseHelper.UtworzTabele();
            Assert.True(ImportDatabaseHelper.SprawdzWersje());
            DataRow ustawienia = MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Imp_Ustawienia WHERE UsId = 1");
            Assert.Equal("1.4.0", ustawienia["UsWersja"]);
            Assert.Equal(6, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM Sfera_Bledy"));

            // A user template added between the two runs must survive the second UtworzTabele. The
            // settings and zst__Ewid tables must each still hold exactly one row.
            MsSqlU.ExeCom("INSERT INTO Zzzqa_Imp_SzablImp (SiNazwa, SiTypImp) VALUES ('Towary', 2)");
            ImportDatabaseHelper.UtworzTabele();
            Assert.True(ImportDatabaseHelper.SprawdzWersje());
            Assert.Equal(1, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM Zzzqa_Imp_Ustawienia"));
            Assert.Equal(1, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM Zzzqa_Imp_SzablImp"));
            Assert.Equal(1, MsSqlU.ExeComToInt("SELECT COUNT(*) FROM zst__Ewid"));
            Assert.Empty(Komunikaty);
        }
    }

    public class WersjaTests : TestBazy
    {
        [Fact]
        public void BazaNowszaOdProgramuZatrzymujeStart()
        {
            // 1.5.0 is above the 1.4.0 that UtworzTabele writes, so SprawdzWersje refuses to
            // continue.
            MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsWersja = '1.5.0' WHERE UsId = 1");
            Assert.False(ImportDatabaseHelper.SprawdzWersje());
            Assert.Contains("Wersja programu jest starsza od wersji bazy danych", Komunikaty[0]);
        }

        [Fact]
        public void LicencjaZInnymNipNizPodmiotuNieDajeSubiekta()
        {
            MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsLicKlucz = 'klucz', UsLicNip = '111-111-11-11' WHERE UsId = 1");
            Assert.Null(Sfera.Subiekt);
            Assert.Contains("NIP licencji nie jest zgodny", Komunikaty[0]);

            // Sfera.Subiekt is evaluated again on this access, so once the stored NIP is changed
            // it returns an object.
            MsSqlU.ExeCom("UPDATE Zzzqa_Imp_Ustawienia SET UsLicNip = '5260001246' WHERE UsId = 1");
            Assert.NotNull(Sfera.Subiekt);
        }
    }
}
