using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using InsERT;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Połączenie z Subiektem GT przez Sferę i polskie nazwy jej wartości.
    /// </summary>
    public class SferaU
    {
        public static Subiekt subiekt;

        /// <summary>
        /// Subiekt GT uruchomiony raz, na bazie i serwerze z ustawień połączenia programu; null, gdy
        /// nie udało się go uruchomić.
        /// </summary>
        public static Subiekt Subiekt
        {
            get
            {
                if (subiekt == null)
                {
                    try
                    {
                        SqlConnectionStringBuilder baza = new SqlConnectionStringBuilder(MsSqlU.ConnectionString);
                        GT gt = new GT();
                        gt.Produkt = ProduktEnum.gtaProduktSubiekt;
                        gt.Serwer = baza.DataSource;
                        gt.Baza = baza.InitialCatalog;
                        gt.Autentykacja = AutentykacjaEnum.gtaAutentykacjaMieszana;
                        gt.Uzytkownik = baza.UserID;
                        gt.UzytkownikHaslo = baza.Password;
                        gt.Operator = "Szef";
                        gt.OperatorHaslo = string.Empty;
                        subiekt = gt.Uruchom((int)UruchomDopasujEnum.gtaUruchomDopasuj, (int)UruchomEnum.gtaUruchomWTle) as Subiekt;
                    }
                    catch (Exception ex)
                    {
                        MsgU.ErrorSfera(ex);
                    }
                }
                return subiekt;
            }
        }

        /// <summary>
        /// Nazwy wartości: pierwsza jest nazwą wartości, kolejne też ją oznaczają.
        /// </summary>
        private static readonly Dictionary<object, string[]> nazwy = new Dictionary<object, string[]>
        {
            { TowarRodzajEnum.gtaTowarRodzajTowar, new[] { "Towar", "T" } },
            { TowarRodzajEnum.gtaTowarRodzajUsluga, new[] { "Usługa", "U" } },
            { TowarRodzajEnum.gtaTowarRodzajOpakowanieZwrotne, new[] { "Opakowanie", "O" } },
            { TowarRodzajEnum.gtaTowarRodzajKomplet, new[] { "Komplet", "K" } },
            { KontrahentTypEnum.gtaKontrahentTypDostOdb, new[] { "dostawca/odbiorca", "D/O" } },
            { KontrahentTypEnum.gtaKontrahentTypDostawca, new[] { "dostawca", "D" } },
            { KontrahentTypEnum.gtaKontrahentTypOdbiorca, new[] { "odbiorca", "O" } },
            { KontrahentTypEnum.gtaKontrahentTypNieokreslony, new[] { "(nieokreślony)" } },
        };

        public static string Get(object wartosc)
        {
            string[] nazwyWartosci;
            return nazwy.TryGetValue(wartosc, out nazwyWartosci) ? nazwyWartosci[0] : wartosc.ToString();
        }

        /// <summary>
        /// Wartość typu typEnum o podanej nazwie (bez względu na wielkość liter) albo null.
        /// </summary>
        public static object GetEnum(Type typEnum, string nazwa)
        {
            return nazwy.Where(n => n.Key.GetType() == typEnum && n.Value.Any(x => x.Equals(nazwa.Trim(), StringComparison.OrdinalIgnoreCase)))
                .Select(n => n.Key).FirstOrDefault();
        }

        /// <summary>
        /// Czy NIP licencji jest NIP-em podmiotu bazy Subiekta GT (porównywane same cyfry).
        /// </summary>
        public static bool SprawdzNipSubiekt(string nip)
        {
            string nipPodmiotu = MsSqlU.ExeComToString("SELECT NIP FROM Podmiot");
            return Regex.Replace(nip, @"\D", "") == Regex.Replace(nipPodmiotu, @"\D", "");
        }
    }
}
