// Plain stand-in for Subiekt GT's Sfera, the COM automation interface (namespace InsERT) of a host
// program that can't be had here. It stores its records in the Subiekt GT database through the
// SQL Server stand-in (stubs/SqlServer).
// This file: the contractor (Kontrahent) with its phones, accounts, e-mails, employees and features.
// Kontrahenci holds the id, Adresy (TypAdresu 1) the symbol, name and NIP; everything else,
// correspondence and delivery addresses included, is in sfera_Dane.
using System;
using System.Linq;

namespace InsERT
{
    public class Kontrahent : SferaRekord
    {
        internal Kontrahent(Subiekt sub) : base(sub)
        {
            Telefony = new SferaKolekcja<KhTelefon>(this, "Telefony", (e, numer) => ZWartoscia(e, "Numer", numer));
            Rachunki = new SferaKolekcja<KhRachunek>(this, "Rachunki", (e, numer) => ZWartoscia(e, "Numer", numer));
            Emaile = new SferaKolekcja<KhEmail>(this, "Emaile", (e, email) => ZWartoscia(e, "Email", email));
            Pracownicy = new SferaKolekcja<KhPracownik>(this, "Pracownicy", (e, nazwisko) => ZWartoscia(e, "Nazwisko", nazwisko));
            Cechy = new SferaKolekcja<KhCecha>(this, "Cechy", (e, id) => DodajCeche(Cechy, e, id, "CechyKh"));
            Wartosci["Typ"] = (int)KontrahentTypEnum.gtaKontrahentTypNieokreslony;
        }

        private static T ZWartoscia<T>(T e, string nazwa, object wartosc) where T : SferaElement
        {
            e.UstawTekst(wartosc, nazwa);
            return e;
        }

        public object Symbol
        {
            get => Tekst();
            set
            {
                string s = Konwersja.NaTekst(value).Trim();
                Blad.SprawdzSymbol(s, "kontrahenta");
                Wartosci["Symbol"] = s;
            }
        }

        public bool Osoba { get => Flaga(); set => UstawFlage(value); }

        public object Typ
        {
            get => (KontrahentTypEnum)(int)Wart("Typ", 0);
            set
            {
                int typ = Konwersja.NaCalkowita(value);
                if (!Enum.IsDefined(typeof(KontrahentTypEnum), typ))
                    throw Blad.Nowy(Blad.NieznaneId, "Nieznany typ kontrahenta: " + value);
                Wartosci["Typ"] = typ;
            }
        }

        public object Nazwa { get => Tekst(); set => UstawTekst(value); }
        public object NazwaPelna { get => Tekst(); set => UstawTekst(value); }
        public object OsobaImie { get => Tekst(); set => UstawTekst(value); }
        public object OsobaNazwisko { get => Tekst(); set => UstawTekst(value); }
        public object NIP { get => Tekst(); set => UstawTekst(value); }
        public object WlascicielPesel { get => Tekst(); set => UstawTekst(value); }
        public object REGON { get => Tekst(); set => UstawTekst(value); }
        public object WWW { get => Tekst(); set => UstawTekst(value); }
        public object GaduGadu { get => Tekst(); set => UstawTekst(value); }
        public object Skype { get => Tekst(); set => UstawTekst(value); }
        public object Uwagi { get => Tekst(); set => UstawTekst(value); }
        public object Zdjecie { get => Tekst(); set => UstawTekst(value); }
        public object Pole1 { get => Tekst(); set => UstawTekst(value); }
        public object Pole2 { get => Tekst(); set => UstawTekst(value); }
        public object Pole3 { get => Tekst(); set => UstawTekst(value); }
        public object Pole4 { get => Tekst(); set => UstawTekst(value); }
        public object Pole5 { get => Tekst(); set => UstawTekst(value); }
        public object Pole6 { get => Tekst(); set => UstawTekst(value); }
        public object Pole7 { get => Tekst(); set => UstawTekst(value); }
        public object Pole8 { get => Tekst(); set => UstawTekst(value); }

        public object GrupaId { get => Ident(); set => UstawId(value, "GrupyKh", "Id"); }
        public object RegionId { get => Ident(); set => UstawId(value, "Regiony", "Id"); }

        public object RabatPrzySprzedazyId { get => Ident(); set => UstawId(value, "Rabaty", "Id"); }

        public object PoziomCenPrzySprzedazyId { get => Ident(); set => UstawId(value, "PoziomyCen", "Id"); }

        /// <summary>The main e-mail: the first of Emaile (an empty one removes it).</summary>
        public object Email
        {
            get => Emaile.Lista.Count > 0 ? Emaile.Lista[0].Email : string.Empty;
            set
            {
                string email = Konwersja.NaTekst(value).Trim();
                if (Emaile.Lista.Count > 0)
                {
                    if (email.Length > 0)
                        Emaile.Lista[0].Email = email;
                    else
                        Emaile.Lista[0].Usun();
                }
                else if (email.Length > 0)
                    Emaile.Dodaj(email);
            }
        }

        public SferaKolekcja<KhTelefon> Telefony { get; }
        public SferaKolekcja<KhRachunek> Rachunki { get; }
        public SferaKolekcja<KhEmail> Emaile { get; }
        public SferaKolekcja<KhPracownik> Pracownicy { get; }
        public SferaKolekcja<KhCecha> Cechy { get; }

        #region Adres główny

        public object Ulica { get => Tekst(); set => UstawTekst(value); }
        public object NrDomu { get => Tekst(); set => UstawTekst(value); }
        public object NrLokalu { get => Tekst(); set => UstawTekst(value); }
        public object KodPocztowy { get => Tekst(); set => UstawTekst(value); }
        public object Miejscowosc { get => Tekst(); set => UstawTekst(value); }
        public object Wojewodztwo { get => Ident(); set => UstawId(value, "Wojewodztwa", "Id"); }
        public object Panstwo { get => Ident(); set => UstawId(value, "Panstwa", "Id"); }

        #endregion

        #region Adres korespondencyjny

        public bool CrmAdresKorespondencyjny { get => Flaga(); set => UstawFlage(value); }
        public object CrmNazwa { get => Tekst(); set => UstawTekst(value); }
        public object CrmUlica { get => Tekst(); set => UstawTekst(value); }
        public object CrmNrDomu { get => Tekst(); set => UstawTekst(value); }
        public object CrmNrLokalu { get => Tekst(); set => UstawTekst(value); }
        public object CrmKodPocztowy { get => Tekst(); set => UstawTekst(value); }
        public object CrmMiejscowosc { get => Tekst(); set => UstawTekst(value); }
        public object CrmWojewodztwo { get => Ident(); set => UstawId(value, "Wojewodztwa", "Id"); }
        public object CrmPanstwo { get => Ident(); set => UstawId(value, "Panstwa", "Id"); }

        #endregion

        #region Adres dostawy

        public bool AdresDostawy { get => Flaga(); set => UstawFlage(value); }
        public object AdrDostNazwa { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostUlica { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostNrDomu { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostNrLokalu { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostKodPocztowy { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostMiejscowosc { get => Tekst(); set => UstawTekst(value); }
        public object AdrDostWojewodztwo { get => Ident(); set => UstawId(value, "Wojewodztwa", "Id"); }
        public object AdrDostPanstwo { get => Ident(); set => UstawId(value, "Panstwa", "Id"); }

        #endregion

        #region Zapis

        internal override string Obiekt => "Kontrahent";

        internal override string[] WTabelach => new[] { "Symbol", "Nazwa", "NIP" };

        internal override void Sprawdz()
        {
            string symbol = TekstS("Symbol");
            Blad.SprawdzSymbol(symbol, "kontrahenta");
            if (TekstS("Nazwa").Trim().Length == 0 && Osoba)
                Wartosci["Nazwa"] = (TekstS("OsobaImie") + " " + TekstS("OsobaNazwisko")).Trim();
            if (TekstS("Nazwa").Trim().Length == 0)
                throw Blad.Pusta("nazwa kontrahenta '" + symbol + "'");
            if (Sub.Baza.Liczba("SELECT COUNT(*) FROM Adresy WHERE TypAdresu = 1 AND Symbol = @p0 AND IdObiektu <> @p1", symbol, id) > 0)
                throw Blad.Nowy(Blad.SymbolZajety, "Symbol '" + symbol + "' ma już inny kontrahent");
            if (Telefony.Lista.Any(t => t.TekstS("Numer").Trim().Length == 0))
                throw Blad.Pusta("numer telefonu kontrahenta '" + symbol + "'");
            if (Rachunki.Lista.Any(r => r.TekstS("Numer").Trim().Length == 0))
                throw Blad.Pusta("numer rachunku kontrahenta '" + symbol + "'");
            if (Emaile.Lista.Any(e => e.TekstS("Email").Trim().Length == 0))
                throw Blad.Pusta("adres e-mail kontrahenta '" + symbol + "'");
        }

        internal override int NoweId() => NastepneId("Kontrahenci", "Id");

        internal override void ZapiszTabele(bool nowy)
        {
            if (nowy)
                Sub.Baza.Polecenie("INSERT INTO Kontrahenci (Id) VALUES (@p0)", id);
            object[] p = { id, Symbol, Nazwa, NIP };
            if (Sub.Baza.Liczba("SELECT COUNT(*) FROM Adresy WHERE IdObiektu = @p0 AND TypAdresu = 1", id) > 0)
                Sub.Baza.Polecenie("UPDATE Adresy SET Symbol = @p1, Nazwa1 = @p2, NIP = @p3 WHERE IdObiektu = @p0 AND TypAdresu = 1", p);
            else
                Sub.Baza.Polecenie("INSERT INTO Adresy (IdObiektu, TypAdresu, Symbol, Nazwa1, NIP) VALUES (@p0, 1, @p1, @p2, @p3)", p);
        }

        internal override void WczytajTabele()
        {
            object[] w = Sub.Baza.Wiersze("SELECT Symbol, Nazwa1, NIP FROM Adresy WHERE IdObiektu = @p0 AND TypAdresu = 1", id).FirstOrDefault();
            if (w == null)
                return;
            UstawTekst(w[0], "Symbol");
            UstawTekst(w[1], "Nazwa");
            UstawTekst(w[2], "NIP");
        }

        #endregion
    }

    public class KhTelefon : SferaElement
    {
        public object Numer { get => Tekst(); set => UstawTekst(value); }
        public object Nazwa { get => Tekst(); set => UstawTekst(value); }

        /// <summary>True for a fax.</summary>
        public object Rodzaj { get => Flaga(); set => UstawFlage(value); }
    }

    public class KhRachunek : SferaElement
    {
        public object Numer { get => Tekst(); set => UstawTekst(value); }
        public object Bank { get => Tekst(); set => UstawTekst(value); }
    }

    public class KhEmail : SferaElement
    {
        public object Email { get => Tekst(); set => UstawTekst(value); }
    }

    public class KhPracownik : SferaElement
    {
        public object Imie { get => Tekst(); set => UstawTekst(value); }
        public object Nazwisko { get => Tekst(); set => UstawTekst(value); }
        public object Stanowisko { get => Tekst(); set => UstawTekst(value); }
        public object Telefon { get => Tekst(); set => UstawTekst(value); }
        public object Email { get => Tekst(); set => UstawTekst(value); }
    }

    public class KhCecha : SferaElement
    {
        public object Id => Ident();
    }
}
