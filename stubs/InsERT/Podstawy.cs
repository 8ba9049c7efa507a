// Plain stand-in for Subiekt GT's Sfera, the COM automation interface (namespace InsERT) of a host
// program that can't be had here. It stores its records in the Subiekt GT database through the
// SQL Server stand-in (stubs/SqlServer).
// This file: the shared plumbing. Every Sfera object keeps its values by name; a record (product,
// contractor, document) writes the values that the program's own queries read into the Subiekt
// tables, and all its other values, serialized as XML, into the one table sfera_Dane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace InsERT
{
    /// <summary>Errors of the stand-in: COMException with one code per kind.</summary>
    internal static class Blad
    {
        internal const int NieZnaleziono = 1001, SymbolZaDlugi = 1002, SymbolZajety = 1003,
            NieznaneId = 1004, PustaWartosc = 1005, Niedozwolone = 1006;

        internal static COMException Nowy(int kod, string tekst) => new COMException(tekst, kod);
        internal static COMException Pusta(string co) => Nowy(PustaWartosc, "Wymagana wartość jest pusta: " + co);
        internal static COMException Niedozwolona(string co) => Nowy(Niedozwolone, "Operacja niedozwolona: " + co);

        internal static void SprawdzSymbol(string symbol, string czego)
        {
            if (symbol.Trim().Length == 0)
                throw Pusta("symbol " + czego);
            if (symbol.Length > 20)
                throw Nowy(SymbolZaDlugi, "Symbol " + czego + " jest za długi (najwyżej 20 znaków): '" + symbol + "'");
        }
    }

    /// <summary>Conversions of the values set on Sfera objects, as a COM property would coerce them.</summary>
    internal static class Konwersja
    {
        internal static string NaTekst(object v) => v == null || v is DBNull ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);

        internal static decimal NaLiczbe(object v)
        {
            if (v == null || v is DBNull)
                return 0m;
            if (v is string)
            {
                string s = ((string)v).Trim().Replace(" ", "").Replace(',', '.');
                decimal d;
                if (s.Length == 0)
                    return 0m;
                if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                    return d;
                throw new InvalidCastException("Nieprawidłowa liczba: '" + v + "'");
            }
            return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
        }

        internal static int NaCalkowita(object v) => (int)Math.Round(NaLiczbe(v), MidpointRounding.AwayFromZero);

        internal static bool NaFlage(object v)
        {
            if (v is bool)
                return (bool)v;
            string s = NaTekst(v).Trim().ToLowerInvariant();
            if (s == "tak" || s == "t" || s == "true" || s == "prawda")
                return true;
            if (s == "nie" || s == "n" || s == "false" || s == "fałsz" || s.Length == 0)
                return false;
            return NaLiczbe(v) != 0;
        }

        /// <summary>A date, or DBNull for an empty value.</summary>
        internal static object NaDate(object v)
        {
            if (v is DateTime)
                return v;
            string s = NaTekst(v).Trim();
            if (s.Length == 0)
                return DBNull.Value;
            DateTime d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            throw new InvalidCastException("Nieprawidłowa data: '" + v + "'");
        }

        /// <summary>An id, or DBNull for null, DBNull and int.MinValue (the way to clear an id).</summary>
        internal static object NaId(object v)
        {
            if (v == null || v is DBNull || (v is string && ((string)v).Trim().Length == 0))
                return DBNull.Value;
            int id = NaCalkowita(v);
            return id == int.MinValue ? (object)DBNull.Value : id;
        }

        internal static decimal Zaokr(decimal v) => Math.Round(v, 2, MidpointRounding.AwayFromZero);

        internal static string Cyfry(object v) => new string(NaTekst(v).Where(char.IsDigit).ToArray());
    }

    /// <summary>The Subiekt GT database, reached through the SQL Server stand-in; @p0-style parameters.</summary>
    internal sealed class SqlBaza
    {
        private readonly string polaczenie;

        internal SqlBaza(string polaczenie)
        {
            this.polaczenie = polaczenie;
        }

        private T Wykonaj<T>(string sql, object[] p, Func<DbCommand, T> co)
        {
            using (DbConnection c = new SqlServer.SqlServerConnection(polaczenie))
            {
                c.Open();
                using (DbCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    for (int i = 0; i < p.Length; i++)
                    {
                        DbParameter par = cmd.CreateParameter();
                        par.ParameterName = "@p" + i;
                        par.Value = p[i] ?? DBNull.Value;
                        cmd.Parameters.Add(par);
                    }
                    return co(cmd);
                }
            }
        }

        internal int Polecenie(string sql, params object[] p) => Wykonaj(sql, p, cmd => cmd.ExecuteNonQuery());

        internal List<object[]> Wiersze(string sql, params object[] p)
        {
            return Wykonaj(sql, p, cmd =>
            {
                List<object[]> wiersze = new List<object[]>();
                using (DbDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        object[] w = new object[r.FieldCount];
                        r.GetValues(w);
                        wiersze.Add(w);
                    }
                }
                return wiersze;
            });
        }

        /// <summary>The first column of the first row, or null.</summary>
        internal object Wartosc(string sql, params object[] p)
        {
            object v = Wykonaj(sql, p, cmd => cmd.ExecuteScalar());
            return v is DBNull ? null : v;
        }

        internal int Liczba(string sql, params object[] p)
        {
            object v = Wartosc(sql, p);
            return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        /// <summary>An id from the first column of the first row, or DBNull.</summary>
        internal object Id(string sql, params object[] p) => Konwersja.NaId(Wartosc(sql, p));

        internal bool Istnieje(string tabela, string kolumna, object id) => Liczba("SELECT COUNT(*) FROM " + tabela + " WHERE " + kolumna + " = @p0", id) > 0;
    }

    internal interface IKolekcja
    {
        IEnumerable<SferaObiekt> Elementy { get; }
        SferaObiekt Nowy();
        void Wyczysc();
        void Usun(SferaElement e);
    }

    /// <summary>A Sfera object: its values by name, with the conversions of its properties.</summary>
    public abstract class SferaObiekt
    {
        internal readonly Dictionary<string, object> Wartosci = new Dictionary<string, object>();
        internal readonly Dictionary<string, IKolekcja> Kolekcje = new Dictionary<string, IKolekcja>();

        internal abstract Subiekt Sub { get; }

        internal object Wart(string n, object domyslna)
        {
            object v;
            return Wartosci.TryGetValue(n, out v) ? v : domyslna;
        }

        internal object Tekst([CallerMemberName] string n = null) => Wart(n, string.Empty);
        internal string TekstS(string n) => (string)Wart(n, string.Empty);
        internal void UstawTekst(object v, [CallerMemberName] string n = null) => Wartosci[n] = Konwersja.NaTekst(v);
        internal object Liczba([CallerMemberName] string n = null) => Wart(n, 0m);
        internal decimal Kwota(string n) => (decimal)Wart(n, 0m);
        internal void UstawLiczbe(object v, [CallerMemberName] string n = null) => Wartosci[n] = Konwersja.NaLiczbe(v);
        internal object Calkowita([CallerMemberName] string n = null) => Wart(n, 0);
        internal void UstawCalkowita(object v, [CallerMemberName] string n = null) => Wartosci[n] = Konwersja.NaCalkowita(v);
        internal bool Flaga([CallerMemberName] string n = null) => (bool)Wart(n, false);
        internal void UstawFlage(object v, [CallerMemberName] string n = null) => Wartosci[n] = Konwersja.NaFlage(v);
        internal object Data([CallerMemberName] string n = null) => Wart(n, DBNull.Value);
        internal void UstawDate(object v, [CallerMemberName] string n = null) => Wartosci[n] = Konwersja.NaDate(v);
        internal object Ident([CallerMemberName] string n = null) => Wart(n, DBNull.Value);

        /// <summary>Sets an id that must name a row of tabela (int.MinValue clears it).</summary>
        internal void UstawId(object v, string tabela, string kolumna, [CallerMemberName] string n = null)
        {
            object id = Konwersja.NaId(v);
            if (id is int && !Sub.Baza.Istnieje(tabela, kolumna, id))
                throw Blad.Nowy(Blad.NieznaneId, "Nieznany identyfikator " + n + " = " + id + " (brak w " + tabela + ")");
            Wartosci[n] = id;
        }

        internal XElement DoXml(string nazwa, ICollection<string> pomin)
        {
            XElement x = new XElement(nazwa);
            foreach (KeyValuePair<string, object> w in Wartosci.Where(w => !pomin.Contains(w.Key)))
            {
                object v = w.Value;
                string typ = v is decimal ? "d" : v is int ? "i" : v is bool ? "b" : v is DateTime ? "t" : v is DBNull || v == null ? "n" : "s";
                string tekst = v is DateTime ? ((DateTime)v).ToString("o", CultureInfo.InvariantCulture) : Konwersja.NaTekst(v);
                x.Add(new XElement("w", new XAttribute("n", w.Key), new XAttribute("t", typ), tekst));
            }
            foreach (KeyValuePair<string, IKolekcja> k in Kolekcje.Where(k => !pomin.Contains(k.Key)))
                x.Add(new XElement("k", new XAttribute("n", k.Key), k.Value.Elementy.Select(e => e.DoXml("e", new string[0]))));
            return x;
        }

        internal void ZXml(XElement x)
        {
            foreach (XElement w in x.Elements("w"))
            {
                string s = w.Value, typ = (string)w.Attribute("t");
                Wartosci[(string)w.Attribute("n")] = typ == "d" ? decimal.Parse(s, CultureInfo.InvariantCulture)
                    : typ == "i" ? int.Parse(s, CultureInfo.InvariantCulture)
                    : typ == "b" ? bool.Parse(s)
                    : typ == "t" ? DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : typ == "n" ? DBNull.Value : (object)s;
            }
            foreach (XElement k in x.Elements("k"))
            {
                IKolekcja kolekcja;
                if (!Kolekcje.TryGetValue((string)k.Attribute("n"), out kolekcja))
                    continue;
                kolekcja.Wyczysc();
                foreach (XElement e in k.Elements("e"))
                    kolekcja.Nowy().ZXml(e);
            }
        }
    }

    /// <summary>
    /// A record of Subiekt GT. Zapisz checks it, gives a new record its id, writes the Subiekt tables
    /// and the rest of the values into sfera_Dane; a loaded record takes sfera_Dane first and the
    /// Subiekt tables over it.
    /// </summary>
    public abstract class SferaRekord : SferaObiekt
    {
        private readonly Subiekt sub;
        internal int id;

        internal SferaRekord(Subiekt sub)
        {
            this.sub = sub;
        }

        internal override Subiekt Sub => sub;

        /// <summary>Name of the record kind in sfera_Dane.</summary>
        internal abstract string Obiekt { get; }

        /// <summary>Values and collections held in the Subiekt tables, not in sfera_Dane.</summary>
        internal abstract string[] WTabelach { get; }

        internal abstract void Sprawdz();
        internal abstract int NoweId();
        internal abstract void ZapiszTabele(bool nowy);
        internal abstract void WczytajTabele();

        public object Identyfikator => id > 0 ? (object)id : DBNull.Value;

        public void Zapisz()
        {
            Sprawdz();
            bool nowy = id <= 0;
            if (nowy)
                id = NoweId();
            try
            {
                ZapiszTabele(nowy);
                string dane = DoXml("Dane", WTabelach).ToString(SaveOptions.DisableFormatting);
                Sub.Baza.Polecenie("DELETE FROM sfera_Dane WHERE Obiekt = @p0 AND Id = @p1", Obiekt, id);
                Sub.Baza.Polecenie("INSERT INTO sfera_Dane (Obiekt, Id, Dane) VALUES (@p0, @p1, @p2)", Obiekt, id, dane);
            }
            catch
            {
                if (nowy)
                    id = 0;
                throw;
            }
        }

        public void Zamknij()
        {
        }

        internal void Wczytaj(int id)
        {
            this.id = id;
            object dane = Sub.Baza.Wartosc("SELECT Dane FROM sfera_Dane WHERE Obiekt = @p0 AND Id = @p1", Obiekt, id);
            if (dane != null)
                ZXml(XElement.Parse((string)dane));
            WczytajTabele();
        }

        /// <summary>A feature (an id of its dictionary table) added once: a second Dodaj gives the one there.</summary>
        internal static T DodajCeche<T>(SferaKolekcja<T> cechy, T e, object id, string tabela) where T : SferaElement, new()
        {
            e.UstawId(id, tabela, "Id", "Id");
            if (e.Ident("Id") is DBNull)
                throw Blad.Pusta("cecha");
            return cechy.Lista.FirstOrDefault(c => c.Ident("Id").Equals(e.Ident("Id"))) ?? e;
        }

        internal int NastepneId(string tabela, string kolumna) => Sub.Baza.Liczba("SELECT MAX(" + kolumna + ") FROM " + tabela) + 1;
    }

    /// <summary>An element of a record's collection (a price, unit, phone, position …).</summary>
    public abstract class SferaElement : SferaObiekt
    {
        internal SferaRekord Wlasciciel;
        internal IKolekcja Kolekcja;

        internal override Subiekt Sub => Wlasciciel.Sub;

        public void Usun()
        {
            if (Kolekcja != null)
                Kolekcja.Usun(this);
        }
    }

    /// <summary>
    /// A collection of a record. Dodaj hands the new element and its argument to the record, which
    /// fills it in or refuses it (it may also give back an element already there); a collection
    /// without that is fixed (the ten prices). Enumerating goes over a copy, so Usun may be called in
    /// a foreach.
    /// </summary>
    public class SferaKolekcja<T> : IEnumerable, IKolekcja where T : SferaElement, new()
    {
        internal readonly List<T> Lista = new List<T>();
        internal readonly SferaRekord Wlasciciel;
        private readonly Func<T, object, T> dodaj;

        internal SferaKolekcja(SferaRekord wlasciciel, string nazwa, Func<T, object, T> dodaj)
        {
            Wlasciciel = wlasciciel;
            this.dodaj = dodaj;
            wlasciciel.Kolekcje[nazwa] = this;
        }

        public int Liczba => Lista.Count;

        public object Dodaj(object wartosc)
        {
            if (dodaj == null)
                throw Blad.Niedozwolona("do tej kolekcji nie można dodawać");
            T e = new T { Wlasciciel = Wlasciciel, Kolekcja = this };
            T wynik = dodaj(e, wartosc);
            if (wynik == e)
                Lista.Add(e);
            return wynik;
        }

        public IEnumerator GetEnumerator() => Lista.ToArray().GetEnumerator();

        internal T Nowy()
        {
            T e = new T { Wlasciciel = Wlasciciel, Kolekcja = this };
            Lista.Add(e);
            return e;
        }

        IEnumerable<SferaObiekt> IKolekcja.Elementy => Lista;
        SferaObiekt IKolekcja.Nowy() => Nowy();
        void IKolekcja.Wyczysc() { Lista.Clear(); }

        void IKolekcja.Usun(SferaElement e)
        {
            if (dodaj == null)
                throw Blad.Niedozwolona("z tej kolekcji nie można usuwać");
            Lista.Remove((T)e);
            e.Kolekcja = null;
        }
    }
}
