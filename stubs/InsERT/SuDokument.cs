// Plain stand-in for Subiekt GT's Sfera, the COM automation interface (namespace InsERT) of a host
// program that can't be had here. It stores its records in the Subiekt GT database through the
// SQL Server stand-in (stubs/SqlServer).
// This file: the document (SuDokument) and its positions. DokTNag holds the id, type, full number,
// issue date, contractor and warehouse, DokTPoz the positions; everything else (remarks, original
// number, payments, …) is in sfera_Dane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InsERT
{
    public class SuDokument : SferaRekord
    {
        private static readonly Dictionary<int, string> prefiksy = new Dictionary<int, string>
        {
            { 1, "FZ" }, { 2, "FS" }, { 10, "PZ" }, { 11, "WZ" }, { 12, "PW" }, { 13, "RW" }, { 15, "ZD" }, { 16, "ZK" }
        };

        /// <summary>The number prefix of a document type, or null for an unknown type.</summary>
        internal static string Prefiks(int typ)
        {
            string prefiks;
            return prefiksy.TryGetValue(typ, out prefiks) ? prefiks : null;
        }

        internal SuDokument(Subiekt sub, int typ) : base(sub)
        {
            Pozycje = new SuPozycje(this);
            Wartosci["Typ"] = typ;
            if (typ > 0)
            {
                Wartosci["MagazynId"] = sub.MagazynId;
                Wartosci["DataWystawienia"] = DateTime.Today;
            }
        }

        internal int TypDok => (int)Wart("Typ", 0);

        /// <summary>FZ, PZ and ZD are purchases: their positions take the product's purchase unit and VAT.</summary>
        internal bool Zakup => TypDok == 1 || TypDok == 10 || TypDok == 15;

        public object Typ => TypDok;
        public SuPozycje Pozycje { get; }
        public object NumerPelny => Tekst();
        public object NumerOryginalny { get => Tekst(); set => UstawTekst(value); }
        public object Uwagi { get => Tekst(); set => UstawTekst(value); }
        public object KontrahentId { get => Ident(); set => UstawId(value, "Kontrahenci", "Id"); }
        public object MagazynId { get => Ident(); set => UstawId(value, "Magazyny", "Id"); }
        public object DataWystawienia { get => Data(); set => UstawDate(value); }
        public object DataOtrzymania { get => Data(); set => UstawDate(value); }
        public bool LiczonyOdCenBrutto { get => Flaga(); set => UstawFlage(value); }
        public bool LiczonyOdCenNetto { get => !LiczonyOdCenBrutto; set => LiczonyOdCenBrutto = !value; }
        public object PlatnoscGotowkaKwota { get => Liczba(); set => UstawLiczbe(value); }
        public object PlatnoscKredytKwota { get => Liczba(); set => UstawLiczbe(value); }
        public object PlatnoscKredytTermin { get => Data(); set => UstawDate(value); }
        public bool Rozliczony { get => Flaga(); set => UstawFlage(value); }

        /// <summary>The sum of the positions' gross values.</summary>
        public object KwotaDoZaplaty => Pozycje.Lista.Sum(p => p.WartoscBrutto);

        #region Zapis

        internal override string Obiekt => "Dokument";

        internal override string[] WTabelach
        {
            get => new[] { "Typ", "NumerPelny", "DataWystawienia", "KontrahentId", "MagazynId", "Pozycje" };
        }

        internal override void Sprawdz()
        {
            if (Prefiks(TypDok) == null)
                throw Blad.Nowy(Blad.NieznaneId, "Nieznany typ dokumentu: " + TypDok);
            if (KontrahentId is DBNull && TypDok != 12 && TypDok != 13)
                throw Blad.Pusta("kontrahent dokumentu " + Prefiks(TypDok));
            if (MagazynId is DBNull)
                throw Blad.Pusta("magazyn dokumentu");
            if (DataWystawienia is DBNull)
                throw Blad.Pusta("data wystawienia dokumentu");
            if (Pozycje.Liczba == 0)
                throw Blad.Pusta("dokument nie ma pozycji");
            if (Pozycje.Lista.Any(p => p.Kwota("IloscJm") == 0))
                throw Blad.Pusta("ilość na pozycji dokumentu");
        }

        internal override int NoweId() => NastepneId("DokTNag", "Id");

        /// <summary>The next number of the type in the year of issue: "FZ 1/2026", "FZ 2/2026", …</summary>
        private string NowyNumer()
        {
            string prefiks = Prefiks(TypDok), rok = "/" + ((DateTime)DataWystawienia).Year;
            int nr = 0;
            foreach (object[] w in Sub.Baza.Wiersze("SELECT Numer FROM DokTNag WHERE TypDok = @p0 AND Numer LIKE @p1", TypDok, prefiks + " %" + rok))
            {
                string numer = (string)w[0];
                int n;
                if (int.TryParse(numer.Substring(prefiks.Length + 1, numer.Length - prefiks.Length - 1 - rok.Length), out n))
                    nr = Math.Max(nr, n);
            }
            return prefiks + " " + (nr + 1) + rok;
        }

        internal override void ZapiszTabele(bool nowy)
        {
            if (nowy)
            {
                string numer = NowyNumer();
                Sub.Baza.Polecenie("INSERT INTO DokTNag (Id, TypDok, Numer, DataWyst, Kontrahent, MagId) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    id, TypDok, numer, DataWystawienia, KontrahentId, MagazynId);
                Wartosci["NumerPelny"] = numer;
            }
            else
            {
                Sub.Baza.Polecenie("UPDATE DokTNag SET DataWyst = @p1, Kontrahent = @p2, MagId = @p3 WHERE Id = @p0",
                    id, DataWystawienia, KontrahentId, MagazynId);
            }
            Sub.Baza.Polecenie("DELETE FROM DokTPoz WHERE IdDok = @p0", id);
            int lp = 0;
            foreach (SuPozycja p in Pozycje.Lista)
            {
                Sub.Baza.Polecenie("INSERT INTO DokTPoz (IdDok, Lp, IdTowaru, Ilosc, Jm, CenaNetto, CenaBrutto, WartNetto, WartBrutto, IdVat, Opis)"
                    + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    id, ++lp, p.TowarId, p.IloscJm, p.Jm, p.CenaNettoPrzedRabatem, p.CenaBruttoPrzedRabatem, p.WartoscNetto, p.WartoscBrutto, p.VatId, p.Opis);
            }
        }

        internal override void WczytajTabele()
        {
            object[] w = Sub.Baza.Wiersze("SELECT TypDok, Numer, DataWyst, Kontrahent, MagId FROM DokTNag WHERE Id = @p0", id).First();
            Wartosci["Typ"] = Convert.ToInt32(w[0]);
            UstawTekst(w[1], "NumerPelny");
            UstawDate(w[2], "DataWystawienia");
            Wartosci["KontrahentId"] = Konwersja.NaId(w[3]);
            Wartosci["MagazynId"] = Konwersja.NaId(w[4]);
            ((IKolekcja)Pozycje).Wyczysc();
            foreach (object[] p in Sub.Baza.Wiersze("SELECT IdTowaru, Ilosc, Jm, CenaNetto, CenaBrutto, IdVat, Opis FROM DokTPoz WHERE IdDok = @p0 ORDER BY Lp", id))
            {
                SuPozycja poz = Pozycje.Nowy();
                poz.Wartosci["TowarId"] = Konwersja.NaId(p[0]);
                poz.UstawLiczbe(p[1], "IloscJm");
                poz.UstawTekst(p[2], "Jm");
                poz.UstawLiczbe(p[3], "CenaNetto");
                poz.UstawLiczbe(p[4], "CenaBrutto");
                poz.Wartosci["VatId"] = Konwersja.NaId(p[5]);
                poz.UstawTekst(p[6], "Opis");
            }
        }

        #endregion
    }

    /// <summary>The positions; Dodaj takes a product id and the product's unit, VAT and card price.</summary>
    public class SuPozycje : SferaKolekcja<SuPozycja>
    {
        internal SuPozycje(SuDokument dokument) : base(dokument, "Pozycje", DodajPozycje) { }

        private static SuPozycja DodajPozycje(SuPozycja e, object towarId)
        {
            SuDokument dok = (SuDokument)e.Wlasciciel;
            e.UstawId(towarId, "Towar", "TwId", "TowarId");
            if (e.TowarId is DBNull)
                throw Blad.Pusta("towar pozycji");
            Towar t = dok.Sub.Towary.WczytajRekord(e.TowarId);
            string jm = dok.Zakup ? (t.ZakupJmInna ? t.TekstS("ZakupJm") : "") : (t.SprzedazJmInna ? t.TekstS("SprzedazJm") : "");
            e.Wartosci["Jm"] = jm.Length > 0 ? jm : t.TekstS("JmPodstawowa");
            e.Wartosci["VatId"] = dok.Zakup ? t.ZakupVatId : t.SprzedazVatId;
            e.Wartosci["IloscJm"] = 1m;
            e.Wartosci["Opis"] = string.Empty;
            e.UstawCene("Netto", t.CenaKartotekowa);
            return e;
        }
    }

    public class SuPozycja : SferaElement
    {
        private SuDokument Dokument => (SuDokument)Wlasciciel;
        private decimal Stawka => Sub.StawkaVat(VatId);

        public object TowarId => Ident();
        public object IloscJm { get => Liczba(); set => UstawLiczbe(value); }
        public object Jm { get => Tekst(); set => UstawTekst(value); }
        public object Opis { get => Tekst(); set => UstawTekst(value); }
        public object CenaNettoPrzedRabatem { get => Liczba("CenaNetto"); set => UstawCene("Netto", value); }
        public object CenaBruttoPrzedRabatem { get => Liczba("CenaBrutto"); set => UstawCene("Brutto", value); }

        /// <summary>Setting it keeps the price the document is counted from and recomputes the other.</summary>
        public object VatId
        {
            get => Ident();
            set
            {
                UstawId(value, "StawkaVat", "VatIdStawki");
                if (Dokument.LiczonyOdCenBrutto)
                    UstawCene("Brutto", Kwota("CenaBrutto"));
                else
                    UstawCene("Netto", Kwota("CenaNetto"));
            }
        }

        internal void UstawCene(string co, object wartosc)
        {
            decimal v = Konwersja.Zaokr(Konwersja.NaLiczbe(wartosc)), vat = Stawka;
            Wartosci["CenaNetto"] = co == "Netto" ? v : Konwersja.Zaokr(v * 100 / (100 + vat));
            Wartosci["CenaBrutto"] = co == "Brutto" ? v : Konwersja.Zaokr(v * (100 + vat) / 100);
        }

        internal decimal WartoscBrutto
        {
            get
            {
                decimal ilosc = Kwota("IloscJm");
                if (Dokument.LiczonyOdCenBrutto)
                    return Konwersja.Zaokr(ilosc * Kwota("CenaBrutto"));
                return Konwersja.Zaokr(Konwersja.Zaokr(ilosc * Kwota("CenaNetto")) * (100 + Stawka) / 100);
            }
        }

        internal decimal WartoscNetto
        {
            get
            {
                if (Dokument.LiczonyOdCenBrutto)
                    return Konwersja.Zaokr(WartoscBrutto * 100 / (100 + Stawka));
                return Konwersja.Zaokr(Kwota("IloscJm") * Kwota("CenaNetto"));
            }
        }
    }
}
