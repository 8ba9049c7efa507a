// Stand-in for SQL Server (the database of Subiekt GT): an ADO.NET provider that rewrites the
// T-SQL the program sends into MariaDB's dialect and hands it on to MySqlConnector.
// This file: the rewriting. String literals, [bracketed] and "quoted" names and comments are
// masked first, so nothing inside them is touched. The session runs with
// sql_mode MSSQL,NO_BACKSLASH_ESCAPES, so [names], AS 'alias', ORDER BY 'x' and '' inside
// literals already mean what they mean in SQL Server.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public static class TSql
    {
        private const char Z = '\u0001';   // a masked piece is Z + its number + Z
        private const RegexOptions O = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private const RegexOptions OS = O | RegexOptions.Singleline;

        private static readonly Regex Maska = new Regex(Z + @"(\d+)" + Z);
        private static readonly Regex Isnull = new Regex(@"\bISNULL\s*\(", O);
        private static readonly Regex ScopeIdentity = new Regex(@"\bSCOPE_IDENTITY\s*\(\s*\)", O);
        private static readonly Regex InfoSchema = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*COLUMNS\b", O);
        private static readonly Regex IfObjectId = new Regex(@"^\s*IF\s+OBJECT_ID\s*\(\s*" + Z + @"\d+" + Z + @"\s*\)\s+IS\s+NULL\s+CREATE\s+TABLE\b", O);
        private static readonly Regex CreateTable = new Regex(@"^(\s*CREATE\s+TABLE\s+(?:IF\s+NOT\s+EXISTS\s+)?[^\s(]+\s*)\((.*)\)(\s*)$", OS);
        private static readonly Regex AlterAdd = new Regex(@"^(\s*ALTER\s+TABLE\s+[^\s(]+\s+)ADD\s+(.*)$", OS);
        private static readonly Regex ForeignKey = new Regex(@"^(?:CONSTRAINT\s+\S+\s+)?FOREIGN\s+KEY\s*(\([^)]*\))", O);
        private static readonly Regex Ograniczenie = new Regex(@"^(?:CONSTRAINT|PRIMARY|UNIQUE|INDEX|KEY|CHECK|FOREIGN)\b", O);
        private static readonly Regex Kolumna = new Regex(@"^(\S+)\s+(\w+)(\s*\(\s*(\w+)\s*(?:,\s*\d+\s*)?\))?(.*)$", OS);
        private static readonly Regex IdentityKolumny = new Regex(@"\bIDENTITY\b(?:\s*\(\s*\d+\s*,\s*\d+\s*\))?", O);

        /// <summary>The T-SQL text rewritten into MariaDB's dialect.</summary>
        public static string Przepisz(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            List<string> kawalki = new List<string>();
            List<string> polecenia = Podziel(Zamaskuj(sql, kawalki), ';');
            for (int i = 0; i < polecenia.Count; i++)
                polecenia[i] = Polecenie(polecenia[i], kawalki);
            return Maska.Replace(string.Join(";", polecenia), m => kawalki[int.Parse(m.Groups[1].Value)]);
        }

        private static string Polecenie(string p, List<string> k)
        {
            p = Isnull.Replace(p, "IFNULL(");
            p = ScopeIdentity.Replace(p, "LAST_INSERT_ID()");
            // INFORMATION_SCHEMA views are per database in SQL Server
            p = InfoSchema.Replace(p, "(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = DATABASE()) AS COLUMNS");
            p = IfObjectId.Replace(p, "CREATE TABLE IF NOT EXISTS");

            Match c = CreateTable.Match(p);
            if (c.Success)
                return c.Groups[1].Value + "(" + string.Join(", ", Definicje(c.Groups[2].Value)) + ")" + c.Groups[3].Value;
            c = AlterAdd.Match(p);
            if (c.Success)
                return c.Groups[1].Value + "ADD " + string.Join(", ADD ", Definicje(c.Groups[2].Value));
            return p;
        }

        /// <summary>Column and constraint definitions of CREATE TABLE / ALTER TABLE ADD.</summary>
        private static List<string> Definicje(string lista)
        {
            List<string> wynik = new List<string>();
            foreach (string czesc in Podziel(lista, ','))
            {
                string d = czesc.Trim();
                Match fk = ForeignKey.Match(d);
                if (fk.Success)
                {
                    // an index of its own, so that dropping a unique key the FK could borrow works
                    wynik.Add("INDEX " + fk.Groups[1].Value);
                    wynik.Add(d);
                    continue;
                }
                if (Ograniczenie.IsMatch(d))
                {
                    wynik.Add(d);
                    continue;
                }
                Match k = Kolumna.Match(d);
                if (!k.Success)
                {
                    wynik.Add(d);
                    continue;
                }
                wynik.Add(k.Groups[1].Value + " " + Typ(k.Groups[2].Value, k.Groups[4].Value, k.Groups[3].Value)
                    + IdentityKolumny.Replace(k.Groups[5].Value, "AUTO_INCREMENT"));
            }
            return wynik;
        }

        private static string Typ(string nazwa, string argument, string nawias)
        {
            int dlugosc;
            int.TryParse(argument, out dlugosc);
            switch (nazwa.ToLowerInvariant())
            {
                case "bit": return "TINYINT(1)";                 // MySqlConnector: System.Boolean
                case "money": return "DECIMAL(19,4)";
                case "varchar": return dlugosc > 2000 ? "TEXT" : nazwa + nawias;   // row size limit
                default: return nazwa + nawias;
            }
        }

        /// <summary>Splits at sep outside parentheses (literals are masked already).</summary>
        private static List<string> Podziel(string s, char sep)
        {
            List<string> wynik = new List<string>();
            int glebokosc = 0, poczatek = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') glebokosc++;
                else if (s[i] == ')') glebokosc--;
                else if (s[i] == sep && glebokosc == 0)
                {
                    wynik.Add(s.Substring(poczatek, i - poczatek));
                    poczatek = i + 1;
                }
            }
            wynik.Add(s.Substring(poczatek));
            return wynik;
        }

        /// <summary>Replaces '...', [...], "..." and comments by numbered marks kept in kawalki.</summary>
        private static string Zamaskuj(string s, List<string> kawalki)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                char nastepny = i + 1 < s.Length ? s[i + 1] : '\0';
                int koniec = -1;
                if (c == '\'' || c == '"' || c == '[')
                {
                    char zamkniecie = c == '[' ? ']' : c;
                    int j = i + 1;
                    while (j < s.Length)
                    {
                        if (s[j] == zamkniecie)
                        {
                            if (j + 1 < s.Length && s[j + 1] == zamkniecie)
                            {
                                j += 2;   // '' (or ]] / "") inside: the piece goes on
                                continue;
                            }
                            break;
                        }
                        j++;
                    }
                    koniec = Math.Min(j + 1, s.Length);
                }
                else if (c == '-' && nastepny == '-')
                {
                    int j = s.IndexOf('\n', i);
                    koniec = j < 0 ? s.Length : j;
                }
                else if (c == '/' && nastepny == '*')
                {
                    int j = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    koniec = j < 0 ? s.Length : j + 2;
                }
                if (koniec < 0)
                {
                    sb.Append(c);
                    i++;
                    continue;
                }
                sb.Append(Z).Append(kawalki.Count).Append(Z);
                kawalki.Add(s.Substring(i, koniec - i));
                i = koniec;
            }
            return sb.ToString();
        }
    }
}
