// Plain stand-in for Subiekt GT's Sfera, the COM automation interface (namespace InsERT) of a host
// program that can't be had here. It stores its records in the Subiekt GT database through the
// SQL Server stand-in (stubs/SqlServer).
// This file: the product (Towar) with its prices, units, barcodes, features, components and pictures.
// Towar holds TwId, TwSymbol, TwNazwa, TwEAN and TwIdVatSp, TowarKod the extra barcodes, TwCena one
// row per product; everything else is in sfera_Dane.
using System;
using System.Linq;

namespace InsERT
{
    public class Towar : SferaRekord
    {
        internal Towar(Subiekt sub, TowarRodzajEnum rodzaj) : base(sub)
        {
            Cechy = new SferaKolekcja<TwCecha>(this, "Cechy", DodajCeche);
            Ceny = new SferaKolekcja<TwCena>(this, "Ceny", null);
            Miary = new TwJednostkiMiary(this);
            KodyKreskowe = new TwKodyKreskowe(this);
            Skladniki = new SferaKolekcja<TwSkladnik>(this, "Skladniki", DodajSkladnik);
            Zdjecia = new SferaKolekcja<TwZdjecie>(this, "Zdjecia", DodajZdjecie);
            Import = new TwImport(this);
            Wartosci["Rodzaj"] = (int)rodzaj;
            Wartosci["SprzedazVatId"] = Wartosci["ZakupVatId"] = sub.DomyslnyVat();
            Wartosci["VatZakJakPrzySp"] = true;
            Wartosci["JmPodstawowa"] = "szt.";
            for (int i = 1; i <= 10; i++)
            {
                TwCena c = Ceny.Nowy();
                c.Wartosci["Id"] = i;
                c.Wartosci["Netto"] = c.Wartosci["Brutto"] = c.Wartosci["Narzut"] = c.Wartosci["Marza"] = 0m;
            }
        }

        public object Rodzaj { get { return (TowarRodzajEnum)(int)Wart("Rodzaj", 1); } }

        public object Symbol
        {
            get { return Tekst("Symbol"); }
            set
            {
                string s = Konwersja.NaTekst(value).Trim();
                Blad.SprawdzSymbol(s, "towaru");
                Wartosci["Symbol"] = s;
            }
        }

        public object Nazwa { get { return Tekst("Nazwa"); } set { UstawTekst("Nazwa", value); } }
        public object Opis { get { return Tekst("Opis"); } set { UstawTekst("Opis", value); } }
        public object NazwaDlaUF { get { return Tekst("NazwaDlaUF"); } set { UstawTekst("NazwaDlaUF", value); } }
        public object PKWiU { get { return Tekst("PKWiU"); } set { UstawTekst("PKWiU", value); } }
        public object PLU { get { return Calkowita("PLU"); } set { UstawCalkowita("PLU", value); } }
        public object CenaOtwarta { get { return Flaga("CenaOtwarta"); } set { UstawFlage("CenaOtwarta", value); } }

        public object SprzedazVatId
        {
            get { return Ident("SprzedazVatId"); }
            set
            {
                UstawId("SprzedazVatId", value, "StawkaVat", "VatIdStawki");
                foreach (TwCena c in Ceny.Lista)
                    UstawCene(c, "Netto", c.Kwota("Netto"));
            }
        }

        public object ZakupVatId
        {
            get { return VatZakJakPrzySp ? SprzedazVatId : Ident("ZakupVatId"); }
            set { UstawId("ZakupVatId", value, "StawkaVat", "VatIdStawki"); }
        }

        public bool VatZakJakPrzySp { get { return Flaga("VatZakJakPrzySp"); } set { UstawFlage("VatZakJakPrzySp", value); } }

        public TwJednostkiMiary Miary { get; private set; }
        public bool SprzedazJmInna { get { return Flaga("SprzedazJmInna"); } set { UstawFlage("SprzedazJmInna", value); } }
        public object SprzedazJm { get { return Tekst("SprzedazJm"); } set { UstawTekst("SprzedazJm", value); } }
        public bool ZakupJmInna { get { return Flaga("ZakupJmInna"); } set { UstawFlage("ZakupJmInna", value); } }
        public object ZakupJm { get { return Tekst("ZakupJm"); } set { UstawTekst("ZakupJm", value); } }
        public object Objetosc { get { return Liczba("Objetosc"); } set { UstawLiczbe("Objetosc", value); } }
        public object Masa { get { return Liczba("Masa"); } set { UstawLiczbe("Masa", value); } }
        public object StanMin { get { return Liczba("StanMin"); } set { UstawLiczbe("StanMin", value); } }

        public object DostawcaId { get { return Ident("DostawcaId"); } set { UstawId("DostawcaId", value, "Kontrahenci", "Id"); } }
        public object SymbolUDostawcy { get { return Tekst("SymbolUDostawcy"); } set { UstawTekst("SymbolUDostawcy", value); } }
        public object CzasDostawy { get { return Calkowita("CzasDostawy"); } set { UstawCalkowita("CzasDostawy", value); } }
        public object ProducentId { get { return Ident("ProducentId"); } set { UstawId("ProducentId", value, "Kontrahenci", "Id"); } }
        public object GrupaId { get { return Ident("GrupaId"); } set { UstawId("GrupaId", value, "GrupyTw", "Id"); } }

        public object WWW { get { return Tekst("WWW"); } set { UstawTekst("WWW", value); } }
        public object Uwagi { get { return Tekst("Uwagi"); } set { UstawTekst("Uwagi", value); } }
        public object Pole1 { get { return Tekst("Pole1"); } set { UstawTekst("Pole1", value); } }
        public object Pole2 { get { return Tekst("Pole2"); } set { UstawTekst("Pole2", value); } }
        public object Pole3 { get { return Tekst("Pole3"); } set { UstawTekst("Pole3", value); } }
        public object Pole4 { get { return Tekst("Pole4"); } set { UstawTekst("Pole4", value); } }
        public object Pole5 { get { return Tekst("Pole5"); } set { UstawTekst("Pole5", value); } }
        public object Pole6 { get { return Tekst("Pole6"); } set { UstawTekst("Pole6", value); } }
        public object Pole7 { get { return Tekst("Pole7"); } set { UstawTekst("Pole7", value); } }
        public object Pole8 { get { return Tekst("Pole8"); } set { UstawTekst("Pole8", value); } }
        public object DoSklepuInternetowego { get { return Flaga("DoSklepuInternetowego"); } set { UstawFlage("DoSklepuInternetowego", value); } }
        public object DoSerwisuAukcyjnego { get { return Flaga("DoSerwisuAukcyjnego"); } set { UstawFlage("DoSerwisuAukcyjnego", value); } }
        public object IntrastatKodWgCN { get { return Tekst("IntrastatKodWgCN"); } set { UstawTekst("IntrastatKodWgCN", value); } }

        public object IntrastatKrajPochodzeniaId
        {
            get { return Ident("IntrastatKrajPochodzeniaId"); }
            set { UstawId("IntrastatKrajPochodzeniaId", value, "Panstwa", "Id"); }
        }

        public SferaKolekcja<TwCecha> Cechy { get; private set; }
        public SferaKolekcja<TwSkladnik> Skladniki { get; private set; }
        public SferaKolekcja<TwZdjecie> Zdjecia { get; private set; }
        public TwKodyKreskowe KodyKreskowe { get; private set; }
        public TwImport Import { get; private set; }

        #region Ceny

        /// <summary>The ten price levels (Id 1…10).</summary>
        public SferaKolekcja<TwCena> Ceny { get; private set; }

        /// <summary>Setting it keeps the net prices and recomputes markups and margins.</summary>
        public object CenaKartotekowa
        {
            get { return Liczba("CenaKartotekowa"); }
            set
            {
                UstawLiczbe("CenaKartotekowa", value);
                foreach (TwCena c in Ceny.Lista)
                    UstawCene(c, "Netto", c.Kwota("Netto"));
            }
        }

        /// <summary>Keeps each level's markup and recomputes its prices and margin from the card price.</summary>
        public void PrzeliczCenyWgCenyKartotekowej()
        {
            foreach (TwCena c in Ceny.Lista)
                UstawCene(c, "Narzut", c.Kwota("Narzut"));
        }

        /// <summary>Sets one value of a price level (Netto, Brutto, Narzut, Marza) and recomputes the others.</summary>
        internal void UstawCene(TwCena c, string co, object wartosc)
        {
            decimal v = Konwersja.Zaokr(Konwersja.NaLiczbe(wartosc)), kart = Kwota("CenaKartotekowa"), vat = Sub.StawkaVat(SprzedazVatId), netto;
            switch (co)
            {
                case "Brutto":
                    netto = Konwersja.Zaokr(v * 100 / (100 + vat));
                    break;
                case "Narzut":
                    netto = Konwersja.Zaokr(kart * (100 + v) / 100);
                    break;
                case "Marza":
                    if (v >= 100)
                        throw Blad.Nowy(Blad.Niedozwolone, "Operacja niedozwolona: marża musi być mniejsza niż 100%");
                    netto = Konwersja.Zaokr(kart * 100 / (100 - v));
                    break;
                default:
                    netto = v;
                    break;
            }
            bool sa = kart != 0 && netto != 0;
            c.Wartosci["Netto"] = netto;
            c.Wartosci["Brutto"] = co == "Brutto" ? v : Konwersja.Zaokr(netto * (100 + vat) / 100);
            c.Wartosci["Narzut"] = co == "Narzut" ? v : sa ? Konwersja.Zaokr((netto - kart) * 100 / kart) : 0m;
            c.Wartosci["Marza"] = co == "Marza" ? v : sa ? Konwersja.Zaokr((netto - kart) * 100 / netto) : 0m;
        }

        #endregion

        private TwCecha DodajCeche(TwCecha e, object id)
        {
            e.UstawId("Id", id, "CechyTw", "Id");
            if (e.Ident("Id") is DBNull)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: cecha towaru");
            return Cechy.Lista.FirstOrDefault(c => c.Ident("Id").Equals(e.Ident("Id"))) ?? e;
        }

        private TwSkladnik DodajSkladnik(TwSkladnik e, object towarId)
        {
            if ((int)Wart("Rodzaj", 1) != (int)TowarRodzajEnum.gtaTowarRodzajKomplet)
                throw Blad.Nowy(Blad.Niedozwolone, "Operacja niedozwolona: składniki ma tylko komplet, a towar '" + Symbol + "' nim nie jest");
            e.UstawId("TowarId", towarId, "Towar", "TwId");
            if (e.Ident("TowarId") is DBNull || id > 0 && e.Ident("TowarId").Equals(id))
                throw Blad.Nowy(Blad.Niedozwolone, "Operacja niedozwolona: składnikiem kompletu musi być inny towar");
            e.Wartosci["Ilosc"] = 1m;
            return e;
        }

        private TwZdjecie DodajZdjecie(TwZdjecie e, object plik)
        {
            if (Konwersja.NaTekst(plik).Trim().Length == 0)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: plik zdjęcia");
            e.UstawTekst("Plik", plik);
            return e;
        }

        #region Zapis

        internal override string Obiekt { get { return "Towar"; } }

        internal override string[] WTabelach { get { return new[] { "Symbol", "Nazwa", "KodKreskowy", "SprzedazVatId", "KodyKreskowe" }; } }

        internal override void Sprawdz()
        {
            string symbol = TekstS("Symbol");
            Blad.SprawdzSymbol(symbol, "towaru");
            if (TekstS("Nazwa").Trim().Length == 0)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: nazwa towaru '" + symbol + "'");
            if (Sub.Baza.Liczba("SELECT COUNT(*) FROM Towar WHERE TwSymbol = @p0 AND TwId <> @p1", symbol, id) > 0)
                throw Blad.Nowy(Blad.SymbolZajety, "Symbol '" + symbol + "' ma już inny towar");
        }

        internal override int NoweId()
        {
            return NastepneId("Towar", "TwId");
        }

        internal override void ZapiszTabele(bool nowy)
        {
            object[] p = { id, Symbol, Nazwa, KodyKreskowe.Podstawowy, SprzedazVatId };
            if (nowy)
                Sub.Baza.Polecenie("INSERT INTO Towar (TwId, TwSymbol, TwNazwa, TwEAN, TwIdVatSp) VALUES (@p0, @p1, @p2, @p3, @p4)", p);
            else
                Sub.Baza.Polecenie("UPDATE Towar SET TwSymbol = @p1, TwNazwa = @p2, TwEAN = @p3, TwIdVatSp = @p4 WHERE TwId = @p0", p);
            if (!Sub.Baza.Istnieje("TwCena", "TcIdTowar", id))
                Sub.Baza.Polecenie("INSERT INTO TwCena (TcIdTowar) VALUES (@p0)", id);
            Sub.Baza.Polecenie("DELETE FROM TowarKod WHERE Kk_IdTwrKod = @p0", id);
            foreach (TwKodKreskowy k in KodyKreskowe.Lista)
                Sub.Baza.Polecenie("INSERT INTO TowarKod (Kk_IdTwrKod, Kk_Kod) VALUES (@p0, @p1)", id, k.Kod);
        }

        internal override void WczytajTabele()
        {
            object[] w = Sub.Baza.Wiersze("SELECT TwSymbol, TwNazwa, TwEAN, TwIdVatSp FROM Towar WHERE TwId = @p0", id).First();
            UstawTekst("Symbol", w[0]);
            UstawTekst("Nazwa", w[1]);
            UstawTekst("KodKreskowy", w[2]);
            Wartosci["SprzedazVatId"] = Konwersja.NaId(w[3]);
            ((IKolekcja)KodyKreskowe).Wyczysc();
            foreach (object[] k in Sub.Baza.Wiersze("SELECT Kk_Kod FROM TowarKod WHERE Kk_IdTwrKod = @p0 ORDER BY Kk_Id", id))
                KodyKreskowe.Nowy().UstawTekst("Kod", k[0]);
        }

        #endregion
    }

    /// <summary>A price level: setting one value recomputes the others from the card price and the sales VAT.</summary>
    public class TwCena : SferaElement
    {
        private Towar Towar { get { return (Towar)Wlasciciel; } }

        public object Id { get { return Wart("Id", 0); } }
        public object Netto { get { return Liczba("Netto"); } set { Towar.UstawCene(this, "Netto", value); } }
        public object Brutto { get { return Liczba("Brutto"); } set { Towar.UstawCene(this, "Brutto", value); } }
        public object Narzut { get { return Liczba("Narzut"); } set { Towar.UstawCene(this, "Narzut", value); } }
        public object Marza { get { return Liczba("Marza"); } set { Towar.UstawCene(this, "Marza", value); } }
    }

    public class TwJm : SferaElement
    {
        public object Kod { get { return Tekst("Kod"); } }

        public object Przelicznik
        {
            get { return Liczba("Przelicznik"); }
            set
            {
                if (Konwersja.NaLiczbe(value) <= 0)
                    throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: przelicznik jednostki '" + Kod + "' musi być większy od zera");
                UstawLiczbe("Przelicznik", value);
            }
        }
    }

    public class TwKodKreskowy : SferaElement
    {
        public object Kod { get { return Tekst("Kod"); } }
    }

    public class TwSkladnik : SferaElement
    {
        public object TowarId { get { return Ident("TowarId"); } }
        public object Ilosc { get { return Liczba("Ilosc"); } set { UstawLiczbe("Ilosc", value); } }
    }

    public class TwCecha : SferaElement
    {
        public object Id { get { return Ident("Id"); } }
    }

    public class TwZdjecie : SferaElement
    {
        public object Plik { get { return Tekst("Plik"); } }
    }

    /// <summary>The units: the basic one (Podstawowa) and the extra ones with their conversion rates.</summary>
    public class TwJednostkiMiary : SferaKolekcja<TwJm>
    {
        internal TwJednostkiMiary(Towar towar) : base(towar, "Miary", DodajJm) { }

        public object Podstawowa
        {
            get { return Wlasciciel.Tekst("JmPodstawowa"); }
            set
            {
                string jm = Konwersja.NaTekst(value).Trim();
                if (jm.Length == 0)
                    throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: podstawowa jednostka miary");
                if (Lista.Any(m => m.TekstS("Kod") == jm))
                    throw Blad.Nowy(Blad.SymbolZajety, "Jednostka '" + jm + "' jest już dodatkową jednostką towaru");
                Wlasciciel.Wartosci["JmPodstawowa"] = jm;
            }
        }

        private static TwJm DodajJm(TwJm e, object kod)
        {
            string jm = Konwersja.NaTekst(kod).Trim();
            TwJednostkiMiary miary = (TwJednostkiMiary)e.Kolekcja;
            if (jm.Length == 0)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: jednostka miary");
            if (jm == (string)miary.Podstawowa || miary.Lista.Any(m => m.TekstS("Kod") == jm))
                throw Blad.Nowy(Blad.SymbolZajety, "Jednostka '" + jm + "' jest już jednostką towaru");
            e.Wartosci["Kod"] = jm;
            e.Wartosci["Przelicznik"] = 1m;
            return e;
        }
    }

    /// <summary>The barcodes: the main one (Podstawowy, in Towar.TwEAN) and the extra ones (in TowarKod).</summary>
    public class TwKodyKreskowe : SferaKolekcja<TwKodKreskowy>
    {
        internal TwKodyKreskowe(Towar towar) : base(towar, "KodyKreskowe", DodajKod) { }

        public object Podstawowy
        {
            get { return Wlasciciel.Tekst("KodKreskowy"); }
            set { Wlasciciel.Wartosci["KodKreskowy"] = Sprawdz(value); }
        }

        private static string Sprawdz(object kod)
        {
            string k = Konwersja.NaTekst(kod).Trim();
            if (k.Length > 20)
                throw Blad.Nowy(Blad.SymbolZaDlugi, "Kod kreskowy jest za długi (najwyżej 20 znaków): '" + k + "'");
            return k;
        }

        private static TwKodKreskowy DodajKod(TwKodKreskowy e, object kod)
        {
            string k = Sprawdz(kod);
            TwKodyKreskowe kody = (TwKodyKreskowe)e.Kolekcja;
            if (k.Length == 0)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: kod kreskowy");
            if (k == (string)kody.Podstawowy || kody.Lista.Any(x => x.TekstS("Kod") == k))
                throw Blad.Nowy(Blad.SymbolZajety, "Kod kreskowy '" + k + "' jest już kodem towaru");
            e.Wartosci["Kod"] = k;
            return e;
        }
    }

    /// <summary>The import price: a price in a currency of Waluty and its rate; Suma = CenaWalutowa × Kurs.</summary>
    public class TwImport
    {
        private readonly Towar towar;

        internal TwImport(Towar towar)
        {
            this.towar = towar;
        }

        public object CenaWalutowa { get { return towar.Liczba("ImportCenaWalutowa"); } set { towar.UstawLiczbe("ImportCenaWalutowa", value); } }
        public object Kurs { get { return towar.Liczba("ImportKurs"); } set { towar.UstawLiczbe("ImportKurs", value); } }
        public object Suma { get { return Konwersja.Zaokr(towar.Kwota("ImportCenaWalutowa") * towar.Kwota("ImportKurs")); } }

        public object Waluta
        {
            get { return towar.Tekst("ImportWaluta"); }
            set
            {
                string symbol = Konwersja.NaTekst(value).Trim();
                if (symbol.Length > 0 && !towar.Sub.Baza.Istnieje("Waluty", "Symbol", symbol))
                    throw Blad.Nowy(Blad.NieznaneId, "Nieznana waluta: '" + symbol + "'");
                towar.Wartosci["ImportWaluta"] = symbol;
            }
        }
    }
}
