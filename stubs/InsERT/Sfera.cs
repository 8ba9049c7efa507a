// Plain stand-in for Subiekt GT's Sfera, the COM automation interface (namespace InsERT) of a host
// program that can't be had here. It stores its records in the Subiekt GT database through the
// SQL Server stand-in (stubs/SqlServer).
// This file: the start (GT), the running Subiekt with its collections and managers, and the enums.
using System;
using System.Collections.Generic;

namespace InsERT
{
    public enum ProduktEnum { gtaProduktSubiekt = 1 }

    public enum AutentykacjaEnum { gtaAutentykacjaMieszana = 2 }

    public enum UruchomDopasujEnum { gtaUruchomDopasuj = 1 }

    public enum UruchomEnum { gtaUruchomWTle = 4 }

    public enum TowarRodzajEnum
    {
        gtaTowarRodzajTowar = 1,
        gtaTowarRodzajUsluga = 2,
        gtaTowarRodzajOpakowanieZwrotne = 4,
        gtaTowarRodzajKomplet = 8
    }

    public enum KontrahentTypEnum
    {
        gtaKontrahentTypNieokreslony = 0,
        gtaKontrahentTypDostawca = 1,
        gtaKontrahentTypOdbiorca = 2,
        gtaKontrahentTypDostOdb = 3
    }

    /// <summary>Document types; the numbers are DokTNag.TypDok.</summary>
    public enum SubiektDokumentEnum
    {
        gtaSubiektDokumentFZ = 1,
        gtaSubiektDokumentFS = 2,
        gtaSubiektDokumentPZ = 10,
        gtaSubiektDokumentWZ = 11,
        gtaSubiektDokumentPW = 12,
        gtaSubiektDokumentRW = 13,
        gtaSubiektDokumentZD = 15,
        gtaSubiektDokumentZK = 16
    }

    /// <summary>Starts Subiekt GT on the database named by Serwer ("host,port"), Baza and the SQL user.</summary>
    public class GT
    {
        public object Produkt { get; set; }
        public string Serwer { get; set; }
        public string Baza { get; set; }
        public object Autentykacja { get; set; }
        public string Uzytkownik { get; set; }
        public string UzytkownikHaslo { get; set; }
        public string Operator { get; set; }
        public string OperatorHaslo { get; set; }

        /// <summary>A Subiekt on the database; the operator is not signed in (no sign-in services here).</summary>
        public object Uruchom(int dopasuj, int tryb)
        {
            // The dopasuj and tryb arguments, Produkt and Autentykacja are never read. The stub
            // opens no window and always logs in with Uzytkownik and UzytkownikHaslo, whereas
            // Sfera uses these settings to choose how Subiekt starts and how it logs in.
            if (string.IsNullOrWhiteSpace(Serwer) || string.IsNullOrWhiteSpace(Baza))
                throw Blad.Pusta("serwer i baza Subiekta GT");
            string polaczenie = "Data Source=" + Serwer + ";Initial Catalog=" + Baza + ";User ID=" + Uzytkownik
                + ";Password=" + UzytkownikHaslo;
            return new Subiekt(new SqlBaza(polaczenie));
        }
    }

    public class Subiekt
    {
        internal readonly SqlBaza Baza;
        private object magazynId = DBNull.Value;

        internal Subiekt(SqlBaza baza)
        {
            Baza = baza;
            baza.Liczba("SELECT COUNT(*) FROM Magazyny");   // the database answers
            Towary = new Towary(this);
            Kontrahenci = new Kontrahenci(this);
            Dokumenty = new SuDokumenty(this);
            TowaryManager = new TowaryManager(this);
            KontrahenciManager = new KontrahenciManager(this);
            SuDokumentyManager = new SuDokumentyManager(this);
        }

        public Towary Towary { get; }
        public Kontrahenci Kontrahenci { get; }
        public SuDokumenty Dokumenty { get; }
        public TowaryManager TowaryManager { get; }
        public KontrahenciManager KontrahenciManager { get; }
        public SuDokumentyManager SuDokumentyManager { get; }

        /// <summary>The warehouse new documents are made in; the first warehouse unless set.</summary>
        public object MagazynId
        {
            get => magazynId is DBNull ? Baza.Id("SELECT MIN(Id) FROM Magazyny") : magazynId;
            set
            {
                object id = Konwersja.NaId(value);
                if (id is int && !Baza.Istnieje("Magazyny", "Id", id))
                    throw Blad.Nowy(Blad.NieznaneId, "Nieznany identyfikator magazynu: " + id);
                magazynId = id;
            }
        }

        /// <summary>The rate (percent) of a VAT id; 0 for none.</summary>
        internal decimal StawkaVat(object vatId) => Konwersja.NaLiczbe(Baza.Wartosc("SELECT VatStawka FROM StawkaVat WHERE VatIdStawki = @p0", vatId));

        internal object DomyslnyVat() => Baza.Id("SELECT MIN(VatIdStawki) FROM StawkaVat");
    }

    /// <summary>
    /// Finding records: an int (or other number) is an id, a string a symbol (or for documents the
    /// full number).
    /// </summary>
    public abstract class SferaRekordy<T> where T : SferaRekord
    {
        internal readonly Subiekt Sub;

        internal SferaRekordy(Subiekt sub)
        {
            Sub = sub;
        }

        internal abstract string Nazwa { get; }
        internal abstract int IdPoSymbolu(string symbol);
        internal abstract bool IstniejeId(int id);
        internal abstract T Pusty();

        internal int Znajdz(object klucz)
        {
            if (klucz == null || klucz is DBNull)
                return 0;
            if (klucz is string)
                return ((string)klucz).Trim().Length == 0 ? 0 : IdPoSymbolu(((string)klucz).Trim());
            int id = Konwersja.NaCalkowita(klucz);
            return id > 0 && IstniejeId(id) ? id : 0;
        }

        public bool Istnieje(object klucz) => Znajdz(klucz) > 0;

        public object Wczytaj(object klucz) => WczytajRekord(klucz);

        internal T WczytajRekord(object klucz)
        {
            int id = Znajdz(klucz);
            if (id == 0)
                throw Blad.Nowy(Blad.NieZnaleziono, "Nie znaleziono: " + Nazwa + " '" + Konwersja.NaTekst(klucz) + "'");
            T rekord = Pusty();
            rekord.Wczytaj(id);
            return rekord;
        }
    }

    public class Towary : SferaRekordy<Towar>
    {
        internal Towary(Subiekt sub) : base(sub) { }

        internal override string Nazwa => "towar";
        internal override int IdPoSymbolu(string s) => Sub.Baza.Liczba("SELECT TwId FROM Towar WHERE TwSymbol = @p0", s);
        internal override bool IstniejeId(int id) => Sub.Baza.Istnieje("Towar", "TwId", id);
        internal override Towar Pusty() => new Towar(Sub, TowarRodzajEnum.gtaTowarRodzajTowar);

        /// <summary>A new product of the kind given (TowarRodzajEnum or its number).</summary>
        public object Dodaj(object rodzaj)
        {
            int r = rodzaj == null || rodzaj is DBNull ? 1 : Konwersja.NaCalkowita(rodzaj);
            if (!Enum.IsDefined(typeof(TowarRodzajEnum), r))
                throw Blad.Nowy(Blad.NieznaneId, "Nieznany rodzaj towaru: " + rodzaj);
            return new Towar(Sub, (TowarRodzajEnum)r);
        }
    }

    public class Kontrahenci : SferaRekordy<Kontrahent>
    {
        internal Kontrahenci(Subiekt sub) : base(sub) { }

        internal override string Nazwa => "kontrahent";
        internal override int IdPoSymbolu(string s) => Sub.Baza.Liczba("SELECT IdObiektu FROM Adresy WHERE TypAdresu = 1 AND Symbol = @p0", s);
        internal override bool IstniejeId(int id) => Sub.Baza.Istnieje("Kontrahenci", "Id", id);
        internal override Kontrahent Pusty() => new Kontrahent(Sub);

        /// <summary>
        /// The szablon argument is ignored, so every new contractor starts from the defaults set in
        /// the Kontrahent constructor, whereas Sfera fills the new contractor from the template it
        /// names.
        /// </summary>
        public object Dodaj(object szablon) => new Kontrahent(Sub);
    }

    public class SuDokumenty : SferaRekordy<SuDokument>
    {
        internal SuDokumenty(Subiekt sub) : base(sub) { }

        internal override string Nazwa => "dokument";
        internal override int IdPoSymbolu(string s) => Sub.Baza.Liczba("SELECT Id FROM DokTNag WHERE Numer = @p0", s);
        internal override bool IstniejeId(int id) => Sub.Baza.Istnieje("DokTNag", "Id", id);
        internal override SuDokument Pusty() => new SuDokument(Sub, 0);

        /// <summary>A new document of the type given (SubiektDokumentEnum, the program's enum or the number).</summary>
        public object Dodaj(object typ)
        {
            int t = Konwersja.NaCalkowita(typ);
            if (SuDokument.Prefiks(t) == null)
                throw Blad.Nowy(Blad.NieznaneId, "Nieznany typ dokumentu: " + typ);
            return new SuDokument(Sub, t);
        }
    }

    public class TowaryManager
    {
        private readonly Subiekt sub;

        internal TowaryManager(Subiekt sub)
        {
            this.sub = sub;
        }

        public Towar DodajTowar() => new Towar(sub, TowarRodzajEnum.gtaTowarRodzajTowar);
        public Towar DodajOpakowanie() => new Towar(sub, TowarRodzajEnum.gtaTowarRodzajOpakowanieZwrotne);
    }

    /// <summary>Contractors by NIP: only the digits are compared.</summary>
    public class KontrahenciManager
    {
        private readonly Subiekt sub;

        internal KontrahenciManager(Subiekt sub)
        {
            this.sub = sub;
        }

        private int IdPoNip(object nip)
        {
            string cyfry = Konwersja.Cyfry(nip);
            if (cyfry.Length == 0)
                return 0;
            foreach (object[] w in sub.Baza.Wiersze("SELECT IdObiektu, NIP FROM Adresy WHERE TypAdresu = 1 ORDER BY IdObiektu"))
            {
                if (Konwersja.Cyfry(w[1]) == cyfry)
                    return Convert.ToInt32(w[0]);
            }
            return 0;
        }

        public bool Istnieje(object nip) => IdPoNip(nip) > 0;

        public Kontrahent WczytajKontrahenta(object nip)
        {
            int id = IdPoNip(nip);
            if (id == 0)
                throw Blad.Nowy(Blad.NieZnaleziono, "Nie znaleziono: kontrahent o NIP '" + Konwersja.NaTekst(nip) + "'");
            return sub.Kontrahenci.WczytajRekord(id);
        }

        public Kontrahent DodajKontrahenta() => new Kontrahent(sub);
    }

    public class SuDokumentyManager
    {
        private readonly Subiekt sub;

        internal SuDokumentyManager(Subiekt sub)
        {
            this.sub = sub;
        }

        /// <summary>
        /// Only an FZ can be started through this manager. Sfera's manager has a method for each
        /// document type, such as DodajFS, and here those types are made through Dokumenty.Dodaj
        /// with the type number.
        /// </summary>
        public SuDokument DodajFZ() => new SuDokument(sub, (int)SubiektDokumentEnum.gtaSubiektDokumentFZ);
    }
}
