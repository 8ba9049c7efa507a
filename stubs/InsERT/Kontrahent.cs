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
            Cechy = new SferaKolekcja<KhCecha>(this, "Cechy", DodajCeche);
            Wartosci["Typ"] = (int)KontrahentTypEnum.gtaKontrahentTypNieokreslony;
        }

        private static T ZWartoscia<T>(T e, string nazwa, object wartosc) where T : SferaElement
        {
            e.UstawTekst(nazwa, wartosc);
            return e;
        }

        private KhCecha DodajCeche(KhCecha e, object id)
        {
            e.UstawId("Id", id, "CechyKh", "Id");
            if (e.Ident("Id") is DBNull)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: cecha kontrahenta");
            return Cechy.Lista.FirstOrDefault(c => c.Ident("Id").Equals(e.Ident("Id"))) ?? e;
        }

        public object Symbol
        {
            get { return Tekst("Symbol"); }
            set
            {
                string s = Konwersja.NaTekst(value).Trim();
                Blad.SprawdzSymbol(s, "kontrahenta");
                Wartosci["Symbol"] = s;
            }
        }

        public bool Osoba { get { return Flaga("Osoba"); } set { UstawFlage("Osoba", value); } }

        public object Typ
        {
            get { return (KontrahentTypEnum)(int)Wart("Typ", 0); }
            set
            {
                int typ = Konwersja.NaCalkowita(value);
                if (!Enum.IsDefined(typeof(KontrahentTypEnum), typ))
                    throw Blad.Nowy(Blad.NieznaneId, "Nieznany typ kontrahenta: " + value);
                Wartosci["Typ"] = typ;
            }
        }

        public object Nazwa { get { return Tekst("Nazwa"); } set { UstawTekst("Nazwa", value); } }
        public object NazwaPelna { get { return Tekst("NazwaPelna"); } set { UstawTekst("NazwaPelna", value); } }
        public object OsobaImie { get { return Tekst("OsobaImie"); } set { UstawTekst("OsobaImie", value); } }
        public object OsobaNazwisko { get { return Tekst("OsobaNazwisko"); } set { UstawTekst("OsobaNazwisko", value); } }
        public object NIP { get { return Tekst("NIP"); } set { UstawTekst("NIP", value); } }
        public object WlascicielPesel { get { return Tekst("WlascicielPesel"); } set { UstawTekst("WlascicielPesel", value); } }
        public object REGON { get { return Tekst("REGON"); } set { UstawTekst("REGON", value); } }
        public object WWW { get { return Tekst("WWW"); } set { UstawTekst("WWW", value); } }
        public object GaduGadu { get { return Tekst("GaduGadu"); } set { UstawTekst("GaduGadu", value); } }
        public object Skype { get { return Tekst("Skype"); } set { UstawTekst("Skype", value); } }
        public object Uwagi { get { return Tekst("Uwagi"); } set { UstawTekst("Uwagi", value); } }
        public object Zdjecie { get { return Tekst("Zdjecie"); } set { UstawTekst("Zdjecie", value); } }
        public object Pole1 { get { return Tekst("Pole1"); } set { UstawTekst("Pole1", value); } }
        public object Pole2 { get { return Tekst("Pole2"); } set { UstawTekst("Pole2", value); } }
        public object Pole3 { get { return Tekst("Pole3"); } set { UstawTekst("Pole3", value); } }
        public object Pole4 { get { return Tekst("Pole4"); } set { UstawTekst("Pole4", value); } }
        public object Pole5 { get { return Tekst("Pole5"); } set { UstawTekst("Pole5", value); } }
        public object Pole6 { get { return Tekst("Pole6"); } set { UstawTekst("Pole6", value); } }
        public object Pole7 { get { return Tekst("Pole7"); } set { UstawTekst("Pole7", value); } }
        public object Pole8 { get { return Tekst("Pole8"); } set { UstawTekst("Pole8", value); } }

        public object GrupaId { get { return Ident("GrupaId"); } set { UstawId("GrupaId", value, "GrupyKh", "Id"); } }
        public object RegionId { get { return Ident("RegionId"); } set { UstawId("RegionId", value, "Regiony", "Id"); } }

        public object RabatPrzySprzedazyId
        {
            get { return Ident("RabatPrzySprzedazyId"); }
            set { UstawId("RabatPrzySprzedazyId", value, "Rabaty", "Id"); }
        }

        public object PoziomCenPrzySprzedazyId
        {
            get { return Ident("PoziomCenPrzySprzedazyId"); }
            set { UstawId("PoziomCenPrzySprzedazyId", value, "PoziomyCen", "Id"); }
        }

        /// <summary>The main e-mail: the first of Emaile (an empty one removes it).</summary>
        public object Email
        {
            get { return Emaile.Lista.Count > 0 ? Emaile.Lista[0].Email : string.Empty; }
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

        public SferaKolekcja<KhTelefon> Telefony { get; private set; }
        public SferaKolekcja<KhRachunek> Rachunki { get; private set; }
        public SferaKolekcja<KhEmail> Emaile { get; private set; }
        public SferaKolekcja<KhPracownik> Pracownicy { get; private set; }
        public SferaKolekcja<KhCecha> Cechy { get; private set; }

        #region Adres główny

        public object Ulica { get { return Tekst("Ulica"); } set { UstawTekst("Ulica", value); } }
        public object NrDomu { get { return Tekst("NrDomu"); } set { UstawTekst("NrDomu", value); } }
        public object NrLokalu { get { return Tekst("NrLokalu"); } set { UstawTekst("NrLokalu", value); } }
        public object KodPocztowy { get { return Tekst("KodPocztowy"); } set { UstawTekst("KodPocztowy", value); } }
        public object Miejscowosc { get { return Tekst("Miejscowosc"); } set { UstawTekst("Miejscowosc", value); } }
        public object Wojewodztwo { get { return Ident("Wojewodztwo"); } set { UstawId("Wojewodztwo", value, "Wojewodztwa", "Id"); } }
        public object Panstwo { get { return Ident("Panstwo"); } set { UstawId("Panstwo", value, "Panstwa", "Id"); } }

        #endregion

        #region Adres korespondencyjny

        public bool CrmAdresKorespondencyjny { get { return Flaga("CrmAdresKorespondencyjny"); } set { UstawFlage("CrmAdresKorespondencyjny", value); } }
        public object CrmNazwa { get { return Tekst("CrmNazwa"); } set { UstawTekst("CrmNazwa", value); } }
        public object CrmUlica { get { return Tekst("CrmUlica"); } set { UstawTekst("CrmUlica", value); } }
        public object CrmNrDomu { get { return Tekst("CrmNrDomu"); } set { UstawTekst("CrmNrDomu", value); } }
        public object CrmNrLokalu { get { return Tekst("CrmNrLokalu"); } set { UstawTekst("CrmNrLokalu", value); } }
        public object CrmKodPocztowy { get { return Tekst("CrmKodPocztowy"); } set { UstawTekst("CrmKodPocztowy", value); } }
        public object CrmMiejscowosc { get { return Tekst("CrmMiejscowosc"); } set { UstawTekst("CrmMiejscowosc", value); } }
        public object CrmWojewodztwo { get { return Ident("CrmWojewodztwo"); } set { UstawId("CrmWojewodztwo", value, "Wojewodztwa", "Id"); } }
        public object CrmPanstwo { get { return Ident("CrmPanstwo"); } set { UstawId("CrmPanstwo", value, "Panstwa", "Id"); } }

        #endregion

        #region Adres dostawy

        public bool AdresDostawy { get { return Flaga("AdresDostawy"); } set { UstawFlage("AdresDostawy", value); } }
        public object AdrDostNazwa { get { return Tekst("AdrDostNazwa"); } set { UstawTekst("AdrDostNazwa", value); } }
        public object AdrDostUlica { get { return Tekst("AdrDostUlica"); } set { UstawTekst("AdrDostUlica", value); } }
        public object AdrDostNrDomu { get { return Tekst("AdrDostNrDomu"); } set { UstawTekst("AdrDostNrDomu", value); } }
        public object AdrDostNrLokalu { get { return Tekst("AdrDostNrLokalu"); } set { UstawTekst("AdrDostNrLokalu", value); } }
        public object AdrDostKodPocztowy { get { return Tekst("AdrDostKodPocztowy"); } set { UstawTekst("AdrDostKodPocztowy", value); } }
        public object AdrDostMiejscowosc { get { return Tekst("AdrDostMiejscowosc"); } set { UstawTekst("AdrDostMiejscowosc", value); } }
        public object AdrDostWojewodztwo { get { return Ident("AdrDostWojewodztwo"); } set { UstawId("AdrDostWojewodztwo", value, "Wojewodztwa", "Id"); } }
        public object AdrDostPanstwo { get { return Ident("AdrDostPanstwo"); } set { UstawId("AdrDostPanstwo", value, "Panstwa", "Id"); } }

        #endregion

        #region Zapis

        internal override string Obiekt { get { return "Kontrahent"; } }

        internal override string[] WTabelach { get { return new[] { "Symbol", "Nazwa", "NIP" }; } }

        internal override void Sprawdz()
        {
            string symbol = TekstS("Symbol");
            Blad.SprawdzSymbol(symbol, "kontrahenta");
            if (TekstS("Nazwa").Trim().Length == 0 && Osoba)
                Wartosci["Nazwa"] = (TekstS("OsobaImie") + " " + TekstS("OsobaNazwisko")).Trim();
            if (TekstS("Nazwa").Trim().Length == 0)
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: nazwa kontrahenta '" + symbol + "'");
            if (Sub.Baza.Liczba("SELECT COUNT(*) FROM Adresy WHERE TypAdresu = 1 AND Symbol = @p0 AND IdObiektu <> @p1", symbol, id) > 0)
                throw Blad.Nowy(Blad.SymbolZajety, "Symbol '" + symbol + "' ma już inny kontrahent");
            if (Telefony.Lista.Any(t => t.TekstS("Numer").Trim().Length == 0))
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: numer telefonu kontrahenta '" + symbol + "'");
            if (Rachunki.Lista.Any(r => r.TekstS("Numer").Trim().Length == 0))
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: numer rachunku kontrahenta '" + symbol + "'");
            if (Emaile.Lista.Any(e => e.TekstS("Email").Trim().Length == 0))
                throw Blad.Nowy(Blad.PustaWartosc, "Wymagana wartość jest pusta: adres e-mail kontrahenta '" + symbol + "'");
        }

        internal override int NoweId()
        {
            return NastepneId("Kontrahenci", "Id");
        }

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
            UstawTekst("Symbol", w[0]);
            UstawTekst("Nazwa", w[1]);
            UstawTekst("NIP", w[2]);
        }

        #endregion
    }

    public class KhTelefon : SferaElement
    {
        public object Numer { get { return Tekst("Numer"); } set { UstawTekst("Numer", value); } }
        public object Nazwa { get { return Tekst("Nazwa"); } set { UstawTekst("Nazwa", value); } }

        /// <summary>True for a fax.</summary>
        public object Rodzaj { get { return Flaga("Rodzaj"); } set { UstawFlage("Rodzaj", value); } }
    }

    public class KhRachunek : SferaElement
    {
        public object Numer { get { return Tekst("Numer"); } set { UstawTekst("Numer", value); } }
        public object Bank { get { return Tekst("Bank"); } set { UstawTekst("Bank", value); } }
    }

    public class KhEmail : SferaElement
    {
        public object Email { get { return Tekst("Email"); } set { UstawTekst("Email", value); } }
    }

    public class KhPracownik : SferaElement
    {
        public object Imie { get { return Tekst("Imie"); } set { UstawTekst("Imie", value); } }
        public object Nazwisko { get { return Tekst("Nazwisko"); } set { UstawTekst("Nazwisko", value); } }
        public object Stanowisko { get { return Tekst("Stanowisko"); } set { UstawTekst("Stanowisko", value); } }
        public object Telefon { get { return Tekst("Telefon"); } set { UstawTekst("Telefon", value); } }
        public object Email { get { return Tekst("Email"); } set { UstawTekst("Email", value); } }
    }

    public class KhCecha : SferaElement
    {
        public object Id { get { return Ident("Id"); } }
    }
}
