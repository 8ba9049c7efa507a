/*
 * Describes Subiekt GT tables and columns as enums whose member names are used verbatim as SQL
 * names, with Get overloads giving display captions for some of them. idNext hands out per-table
 * ids from the ins_ident counter table. The nested tab class builds SELECT and INSERT text from
 * the enum names, passes the values as @p0 and @p1 parameters through MsSqlU, and draws new ids
 * from idNext. Renaming an enum member therefore changes the SQL and the ins_ident counter key.
 */
using System;
using System.Data;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Tabele i kolumny bazy Subiekta GT. Nazwa elementu jest nazwą tabeli lub kolumny w SQL.
    /// </summary>
    public class gtU
    {
        #region Tabele i kolumny

        /// <summary>
        /// ToString of a member is both the table name in FROM/INSERT and the ido_Nazwa key of its
        /// counter, e.g. na.Towar gives "Towar".
        /// </summary>
        public enum na
        {
            Magazyny, StawkaVat, tw_Parametr, Towar, TowarKod, TwCena, Kontrahenci, Adresy, DokTNag,
            Uzytkownicy, CechyKh, CechyTw, GrupyKh, GrupyTw, FlagiOpisy, FlagiWystapienia, Zestawienia,
            Panstwa, Wojewodztwa, Regiony, Rabaty, PoziomyCen, Waluty
        }

        /// <summary>
        /// Kolumny tabel słownikowych (cechy, grupy, państwa, województwa, regiony, rabaty, poziomy cen, waluty)
        /// </summary>
        public enum sl { Id, Nazwa, Symbol }

        public enum mag { Id, Symbol, Nazwa }

        public enum vat { VatIdStawki, Symbol, Stawka, VatStawka }

        /// <summary>
        /// Nazwy poziomów cen i ich narzuty następują po sobie (1 do 10).
        /// </summary>
        public enum twp
        {
            twp_Id,
            /// <summary>
            /// Declaration order fixes the values: twp_NazwaCeny1..10 are 1..10 and TwpNarzut1..10
            /// are 11..20. So price level n's name column is member n and its markup column is
            /// member n+10.
            /// </summary>
            twp_NazwaCeny1, twp_NazwaCeny2, twp_NazwaCeny3, twp_NazwaCeny4, twp_NazwaCeny5,
            twp_NazwaCeny6, twp_NazwaCeny7, twp_NazwaCeny8, twp_NazwaCeny9, twp_NazwaCeny10,
            TwpNarzut1, TwpNarzut2, TwpNarzut3, TwpNarzut4, TwpNarzut5,
            TwpNarzut6, TwpNarzut7, TwpNarzut8, TwpNarzut9, TwpNarzut10
        }

        public enum tw { TwId, TwSymbol, TwNazwa, TwEAN }

        public enum kk { Kk_IdTwrKod, Kk_Kod }

        public enum tc { TcIdTowar, TcCenaWalutaTyp, TcCenaWalutaTypDni }

        public enum kh { Id }

        /// <summary>
        /// TypAdresu is matched against 1 in GetIdKhBySymbol to pick a contractor's address row.
        /// </summary>
        public enum adr { IdObiektu, TypAdresu, Symbol, Nazwa1 }

        public enum dok { Id, TypDok, Numer, DataWyst, Kontrahent, Platnosc }

        public enum uz { Id, Imie, Nazwisko }

        public enum ckh { Id, Nazwa }

        public enum grk { Id, Nazwa }

        public enum flg { Id, Opis, GrupaId }

        public enum flw { IdOpisu, GrupaId, IdObiektu }

        /// <summary>
        /// Values are explicit (1–3). Get(eStatusZk) returns empty text for any other value, such
        /// as 0.
        /// </summary>
        public enum eStatusZk { Nowe = 1, WRealizacji = 2, Zrealizowane = 3 }

        #endregion

        #region Get

        /// <summary>
        /// Only Symbol and Nazwa get captions. Id falls through to its member name, "Id".
        /// </summary>
        public static string Get(mag item)
        {
            switch (item)
            {
                case mag.Symbol: return "Symbol";
                case mag.Nazwa: return "Nazwa";
                default: return item.ToString();
            }
        }

        /// <summary>
        /// Nazwa1 is captioned "Nazwa". IdObiektu and TypAdresu return their member names.
        /// </summary>
        public static string Get(adr item)
        {
            switch (item)
            {
                case adr.Symbol: return "Symbol";
                case adr.Nazwa1: return "Nazwa";
                default: return item.ToString();
            }
        }

        /// <summary>
        /// Imie gets the Polish diacritic in its caption, "Imię". Id returns "Id".
        /// </summary>
        public static string Get(uz item)
        {
            switch (item)
            {
                case uz.Imie: return "Imię";
                case uz.Nazwisko: return "Nazwisko";
                default: return item.ToString();
            }
        }

        /// <summary>
        /// Platnosc is captioned "Status". Id and TypDok return their member names.
        /// </summary>
        public static string Get(dok item)
        {
            switch (item)
            {
                case dok.DataWyst: return "Data wystawienia";
                case dok.Numer: return "Numer";
                case dok.Kontrahent: return "Kontrahent";
                case dok.Platnosc: return "Status";
                default: return item.ToString();
            }
        }

        public static string Get(eStatusZk item)
        {
            switch (item)
            {
                case eStatusZk.Nowe: return "Nowe";
                case eStatusZk.WRealizacji: return "W realizacji";
                case eStatusZk.Zrealizowane: return "Zrealizowane";
                default: return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Kolejny identyfikator dla tabeli, z licznika identyfikatorów bazy (tabela ins_ident).
        /// </summary>
        public static int idNext(na tabela)
        {
            // The counter row is keyed by the enum member's name.
            object nazwa = tabela.ToString();
            // On the table's first use a row is created at 0, so the first id handed out is 1.
            if (MsSqlU.ExeComToInt("SELECT COUNT(*) FROM ins_ident WHERE ido_Nazwa = @p0", nazwa) == 0)
                MsSqlU.ExeCom("INSERT INTO ins_ident (ido_Nazwa, ido_Wartosc) VALUES (@p0, 0)", nazwa);
            // The increment runs before the read, so a stored 41 becomes 42 and 42 is returned.
            // These are four separate commands.
            MsSqlU.ExeCom("UPDATE ins_ident SET ido_Wartosc = ido_Wartosc + 1 WHERE ido_Nazwa = @p0", nazwa);
            return MsSqlU.ExeComToInt("SELECT ido_Wartosc FROM ins_ident WHERE ido_Nazwa = @p0", nazwa);
        }

        /// <summary>
        /// Wyszukiwanie i dopisywanie pozycji słowników Subiekta GT. Nieznaleziona pozycja daje 0.
        /// </summary>
        public class tab
        {
            private static int GetId(na tabela, string kolumnaId, string warunek, params object[] wartosci)
            {
                return MsSqlU.ExeComToInt("SELECT " + kolumnaId + " FROM " + tabela + " WHERE " + warunek, wartosci);
            }

            private static int GetIdByNazwa(na tabela, string nazwa)
            {
                // For example, Panstwa and "Polska" give SELECT Id FROM Panstwa WHERE Nazwa = @p0.
                return GetId(tabela, sl.Id.ToString(), sl.Nazwa + " = @p0", nazwa);
            }

            private static string GetNazwaById(na tabela, object id)
            {
                // Reads the Nazwa column by Id, with the id bound as @p0. The text comes back from
                // MsSqlU.ExeComToString.
                return MsSqlU.ExeComToString("SELECT " + sl.Nazwa + " FROM " + tabela + " WHERE " + sl.Id + " = @p0", id);
            }

            /// <summary>
            /// The id is taken from idNext before the INSERT runs, so the counter has advanced even
            /// when ExeCom returns false and this returns 0.
            /// </summary>
            private static int Insert(na tabela, string nazwa)
            {
                int id = idNext(tabela);
                return MsSqlU.ExeCom("INSERT INTO " + tabela + " (" + sl.Id + ", " + sl.Nazwa + ") VALUES (@p0, @p1)", id, nazwa) ? id : 0;
            }

            public static int GetIdKhBySymbol(string symbol)
            {
                // A contractor is found through its Adresy row whose TypAdresu is 1, and the
                // result is that row's IdObiektu.
                return GetId(na.Adresy, adr.IdObiektu.ToString(), adr.Symbol + " = @p0 AND " + adr.TypAdresu + " = 1", symbol);
            }

            public static int GetIdTowaruBySymbolOrNazwa(string symbol)
            {
                // The single @p0 is compared with both the symbol and the name, so one text can
                // match either column.
                return GetId(na.Towar, tw.TwId.ToString(), tw.TwSymbol + " = @p0 OR " + tw.TwNazwa + " = @p0", symbol);
            }

            public static int GetIdMagazynuByNazwaOrSymbol(string nazwa)
            {
                return GetId(na.Magazyny, mag.Id.ToString(), mag.Symbol + " = @p0 OR " + mag.Nazwa + " = @p0", nazwa);
            }

            public static int GetIdStawkaVatByNazwaOrSymbol(string nazwa)
            {
                // The text is compared with the Symbol column or with the Stawka column.
                return GetId(na.StawkaVat, vat.VatIdStawki.ToString(), vat.Symbol + " = @p0 OR " + vat.Stawka + " = @p0", nazwa);
            }

            public static int GetIdWalutyBySymbol(string symbol)
            {
                // Currencies are matched by the Symbol column only.
                return GetId(na.Waluty, sl.Id.ToString(), sl.Symbol + " = @p0", symbol);
            }

            public static int GetIdKrajPochodzenia(string kraj)
            {
                // A country matches by either Symbol or Nazwa, unlike GetIdPanstwo below, which
                // matches Nazwa only.
                return GetId(na.Panstwa, sl.Id.ToString(), sl.Symbol + " = @p0 OR " + sl.Nazwa + " = @p0", kraj);
            }

            /// <summary>
            /// Every dictionary gets the same find-by-name and insert pair over its own na table
            /// and the sl columns. GrupyTw, CechyKh and CechyTw have no name-by-id reader.
            /// </summary>
            public static int GetIdPanstwo(string nazwa) { return GetIdByNazwa(na.Panstwa, nazwa); }
            public static int InsertPanstwo(string nazwa) { return Insert(na.Panstwa, nazwa); }
            public static string GetNazwaPanstwoById(object id) { return GetNazwaById(na.Panstwa, id); }

            public static int GetIdWojewodztwoByNazwa(string nazwa) { return GetIdByNazwa(na.Wojewodztwa, nazwa); }
            public static int InsertWojewodztwo(string nazwa) { return Insert(na.Wojewodztwa, nazwa); }
            public static string GetNazwaWojewodztwoById(object id) { return GetNazwaById(na.Wojewodztwa, id); }

            public static int GetIdRegionByNazwa(string nazwa) { return GetIdByNazwa(na.Regiony, nazwa); }
            public static int InsertRegion(string nazwa) { return Insert(na.Regiony, nazwa); }
            public static string GetNazwaRegionuById(object id) { return GetNazwaById(na.Regiony, id); }

            public static int GetIdGrupaKhByNazwa(string nazwa) { return GetIdByNazwa(na.GrupyKh, nazwa); }
            public static int InsertGrupaKh(string nazwa) { return Insert(na.GrupyKh, nazwa); }
            public static string GetNazwaGrupaKhById(object id) { return GetNazwaById(na.GrupyKh, id); }

            public static int GetIdGrupaTwByNazwa(string nazwa) { return GetIdByNazwa(na.GrupyTw, nazwa); }
            public static int InsertGrupaTw(string nazwa) { return Insert(na.GrupyTw, nazwa); }

            public static int GetIdCechaKhByNazwa(string nazwa) { return GetIdByNazwa(na.CechyKh, nazwa); }
            public static int InsertCechaKh(string nazwa) { return Insert(na.CechyKh, nazwa); }

            public static int GetIdCechaTwByNazwa(string nazwa) { return GetIdByNazwa(na.CechyTw, nazwa); }
            public static int InsertCechaTw(string nazwa) { return Insert(na.CechyTw, nazwa); }

            public static int GetIdRabatByNazwa(string nazwa) { return GetIdByNazwa(na.Rabaty, nazwa); }
            public static int InsertRabat(string nazwa) { return Insert(na.Rabaty, nazwa); }
            public static string GetNazwaRabatById(object id) { return GetNazwaById(na.Rabaty, id); }

            public static int GetIdPoziomCenByNazwa(string nazwa) { return GetIdByNazwa(na.PoziomyCen, nazwa); }
            public static int InsertPoziomCeny(string nazwa) { return Insert(na.PoziomyCen, nazwa); }
            public static string GetNazwaPoziomCenById(object id) { return GetNazwaById(na.PoziomyCen, id); }
        }
    }
}
