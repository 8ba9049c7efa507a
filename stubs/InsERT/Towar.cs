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
            Cechy = new SferaKolekcja<TwCecha>(this, "Cechy", (e, id) => DodajCeche(Cechy, e, id, "CechyTw"));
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

        public object Rodzaj => (TowarRodzajEnum)(int)Wart("Rodzaj", 1);

        public object Symbol
        {
            get => Tekst();
            set
            {
                string s = Konwersja.NaTekst(value).Trim();
                Blad.SprawdzSymbol(s, "towaru");
                Wartosci["Symbol"] = s;
            }
        }

        public object Nazwa { get => Tekst(); set => UstawTekst(value); }
        public object Opis { get => Tekst(); set => UstawTekst(value); }
        public object NazwaDlaUF { get => Tekst(); set => UstawTekst(value); }
        public object PKWiU { get => Tekst(); set => UstawTekst(value); }
        public object PLU { get => Calkowita(); set => UstawCalkowita(value); }
        public object CenaOtwarta { get => Flaga(); set => UstawFlage(value); }

        public object SprzedazVatId
        {
            get => Ident();
            set
            {
                UstawId(value, "StawkaVat", "VatIdStawki");
                foreach (TwCena c in Ceny.Lista)
                    UstawCene(c, "Netto", c.Kwota("Netto"));
            }
        }

        public object ZakupVatId
        {
            get => VatZakJakPrzySp ? SprzedazVatId : Ident();
            set => UstawId(value, "StawkaVat", "VatIdStawki");
        }

        public bool VatZakJakPrzySp { get => Flaga(); set => UstawFlage(value); }

        public TwJednostkiMiary Miary { get; }
        public bool SprzedazJmInna { get => Flaga(); set => UstawFlage(value); }
        public object SprzedazJm { get => Tekst(); set => UstawTekst(value); }
        public bool ZakupJmInna { get => Flaga(); set => UstawFlage(value); }
        public object ZakupJm { get => Tekst(); set => UstawTekst(value); }
        public object Objetosc { get => Liczba(); set => UstawLiczbe(value); }
        public object Masa { get => Liczba(); set => UstawLiczbe(value); }
        public object StanMin { get => Liczba(); set => UstawLiczbe(value); }

        public object DostawcaId { get => Ident(); set => UstawId(value, "Kontrahenci", "Id"); }
        public object SymbolUDostawcy { get => Tekst(); set => UstawTekst(value); }
        public object CzasDostawy { get => Calkowita(); set => UstawCalkowita(value); }
        public object ProducentId { get => Ident(); set => UstawId(value, "Kontrahenci", "Id"); }
        public object GrupaId { get => Ident(); set => UstawId(value, "GrupyTw", "Id"); }

        public object WWW { get => Tekst(); set => UstawTekst(value); }
        public object Uwagi { get => Tekst(); set => UstawTekst(value); }
        public object Pole1 { get => Tekst(); set => UstawTekst(value); }
        public object Pole2 { get => Tekst(); set => UstawTekst(value); }
        public object Pole3 { get => Tekst(); set => UstawTekst(value); }
        public object Pole4 { get => Tekst(); set => UstawTekst(value); }
        public object Pole5 { get => Tekst(); set => UstawTekst(value); }
        public object Pole6 { get => Tekst(); set => UstawTekst(value); }
        public object Pole7 { get => Tekst(); set => UstawTekst(value); }
        public object Pole8 { get => Tekst(); set => UstawTekst(value); }
        public object DoSklepuInternetowego { get => Flaga(); set => UstawFlage(value); }
        public object DoSerwisuAukcyjnego { get => Flaga(); set => UstawFlage(value); }
        public object IntrastatKodWgCN { get => Tekst(); set => UstawTekst(value); }

        public object IntrastatKrajPochodzeniaId { get => Ident(); set => UstawId(value, "Panstwa", "Id"); }

        public SferaKolekcja<TwCecha> Cechy { get; }
        public SferaKolekcja<TwSkladnik> Skladniki { get; }
        public SferaKolekcja<TwZdjecie> Zdjecia { get; }
        public TwKodyKreskowe KodyKreskowe { get; }
        public TwImport Import { get; }

        #region Ceny

        /// <summary>The ten price levels (Id 1…10).</summary>
        public SferaKolekcja<TwCena> Ceny { get; }

        /// <summary>
        /// Setting it leaves the price levels as they are; PrzeliczCenyWgCenyKartotekowej then applies
        /// each level's markup to the new card price.
        /// </summary>
        public object CenaKartotekowa { get => Liczba(); set => UstawLiczbe(value); }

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
                        throw Blad.Niedozwolona("marża musi być mniejsza niż 100%");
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

        private TwSkladnik DodajSkladnik(TwSkladnik e, object towarId)
        {
            if ((int)Wart("Rodzaj", 1) != (int)TowarRodzajEnum.gtaTowarRodzajKomplet)
                throw Blad.Niedozwolona("składniki ma tylko komplet, a towar '" + Symbol + "' nim nie jest");
            e.UstawId(towarId, "Towar", "TwId", "TowarId");
            if (e.Ident("TowarId") is DBNull || id > 0 && e.Ident("TowarId").Equals(id))
                throw Blad.Niedozwolona("składnikiem kompletu musi być inny towar");
            e.Wartosci["Ilosc"] = 1m;
            return e;
        }

        private TwZdjecie DodajZdjecie(TwZdjecie e, object plik)
        {
            if (Konwersja.NaTekst(plik).Trim().Length == 0)
                throw Blad.Pusta("plik zdjęcia");
            e.UstawTekst(plik, "Plik");
            return e;
        }

        #region Zapis

        internal override string Obiekt => "Towar";

        internal override string[] WTabelach => new[] { "Symbol", "Nazwa", "KodKreskowy", "SprzedazVatId", "KodyKreskowe" };

        internal override void Sprawdz()
        {
            string symbol = TekstS("Symbol");
            Blad.SprawdzSymbol(symbol, "towaru");
            if (TekstS("Nazwa").Trim().Length == 0)
                throw Blad.Pusta("nazwa towaru '" + symbol + "'");
            if (Sub.Baza.Liczba("SELECT COUNT(*) FROM Towar WHERE TwSymbol = @p0 AND TwId <> @p1", symbol, id) > 0)
                throw Blad.Nowy(Blad.SymbolZajety, "Symbol '" + symbol + "' ma już inny towar");
        }

        internal override int NoweId() => NastepneId("Towar", "TwId");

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
            UstawTekst(w[0], "Symbol");
            UstawTekst(w[1], "Nazwa");
            UstawTekst(w[2], "KodKreskowy");
            Wartosci["SprzedazVatId"] = Konwersja.NaId(w[3]);
            ((IKolekcja)KodyKreskowe).Wyczysc();
            foreach (object[] k in Sub.Baza.Wiersze("SELECT Kk_Kod FROM TowarKod WHERE Kk_IdTwrKod = @p0 ORDER BY Kk_Id", id))
                KodyKreskowe.Nowy().UstawTekst(k[0], "Kod");
        }

        #endregion
    }

    /// <summary>A price level: setting one value recomputes the others from the card price and the sales VAT.</summary>
    public class TwCena : SferaElement
    {
        private Towar Towar => (Towar)Wlasciciel;

        public object Id => Wart("Id", 0);
        public object Netto { get => Liczba(); set => Towar.UstawCene(this, "Netto", value); }
        public object Brutto { get => Liczba(); set => Towar.UstawCene(this, "Brutto", value); }
        public object Narzut { get => Liczba(); set => Towar.UstawCene(this, "Narzut", value); }
        public object Marza { get => Liczba(); set => Towar.UstawCene(this, "Marza", value); }
    }

    public class TwJm : SferaElement
    {
        public object Kod => Tekst();

        public object Przelicznik
        {
            get => Liczba();
            set
            {
                if (Konwersja.NaLiczbe(value) <= 0)
                    throw Blad.Pusta("przelicznik jednostki '" + Kod + "' musi być większy od zera");
                UstawLiczbe(value);
            }
        }
    }

    public class TwKodKreskowy : SferaElement
    {
        public object Kod => Tekst();
    }

    public class TwSkladnik : SferaElement
    {
        public object TowarId => Ident();
        public object Ilosc { get => Liczba(); set => UstawLiczbe(value); }
    }

    public class TwCecha : SferaElement
    {
        public object Id => Ident();
    }

    public class TwZdjecie : SferaElement
    {
        public object Plik => Tekst();
    }

    /// <summary>The units: the basic one (Podstawowa) and the extra ones with their conversion rates.</summary>
    public class TwJednostkiMiary : SferaKolekcja<TwJm>
    {
        internal TwJednostkiMiary(Towar towar) : base(towar, "Miary", DodajJm) { }

        public object Podstawowa
        {
            get => Wlasciciel.Tekst("JmPodstawowa");
            set
            {
                string jm = Konwersja.NaTekst(value).Trim();
                if (jm.Length == 0)
                    throw Blad.Pusta("podstawowa jednostka miary");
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
                throw Blad.Pusta("jednostka miary");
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
            get => Wlasciciel.Tekst("KodKreskowy");
            set => Wlasciciel.Wartosci["KodKreskowy"] = Sprawdz(value);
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
                throw Blad.Pusta("kod kreskowy");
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

        public object CenaWalutowa { get => towar.Liczba("ImportCenaWalutowa"); set => towar.UstawLiczbe(value, "ImportCenaWalutowa"); }
        public object Kurs { get => towar.Liczba("ImportKurs"); set => towar.UstawLiczbe(value, "ImportKurs"); }
        public object Suma => Konwersja.Zaokr(towar.Kwota("ImportCenaWalutowa") * towar.Kwota("ImportKurs"));

        public object Waluta
        {
            get => towar.Tekst("ImportWaluta");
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
