using System;

namespace Pelmeto
{
    /// <summary>
    /// Tables the import works with; members take implicit values, so inserting one shifts every
    /// later number.
    /// </summary>
    public enum eTabl
    {
        #region Enum

        /// <summary>
        /// Nieokreślona tablica - aby wymusić wybór pola
        /// </summary>
        NieWybrano,
        /// <summary>
        /// Members without a Zzzqa_ prefix are import tables, those with it are internal ones.
        /// </summary>
        Zest_Import,
        /// <summary>
        /// W definicjach szablonów pole DATE ma długoś 1 (zamiast 10) - cieniutko by się robiło grając jedynie tym polem
        /// </summary>
        Zzzqa_Imp_SzablImp,
        /// <summary>
        /// Import tables for documents are kept separate from those for records.
        /// </summary>
        Zest_ImportEurocash,
        Zest_ImportDok,
        Zest_SzablImpDok,
        /// <summary>
        /// Dodatkowe właściwości szablonów nie zapisywane bezpośrednio w bazie programy Sfera, ale wewnętrzne
        /// </summary>
        Zzzqa_Imp_Ustawienia,
        /// <summary>
        /// Tablica dodatkowa używana jedynie w celu zapamiętania aktualnego pliku importowego (tabela zawiera zero wierszy)
        /// </summary>
        Zzzqa_Imp_Pamietanie,
        /// <summary>
        /// Szablony importu tabel wewnętrznych
        /// </summary>
        Zzzqa_Imp_SzablImpItem,
        #endregion
    }
}
