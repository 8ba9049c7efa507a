/*
 * Internal classes that give Pelmeto its own names for the Pelmeto.Utils types MsgU, gtU, ConstU
 * and kU; only Const adds members, the attachment constants.
 */
using System.Windows.Forms;
using Pelmeto.Utils;

namespace Pelmeto
{
    internal class Msg : MsgU
    {
        public Msg()
        {
        }
    }

    internal class GeneralTools : gtU
    {
        public GeneralTools()
        {
        }
    }

    internal class Const : ConstU
    {
        #region Załączniki

        public const string ZalaczSep = "<";

        public const string ZalaczKreska = "_";

        public const string ZalaczRozsz = "*.pdf;*.doc;*.rtf;*.xls";

        public const string ZalaczBrakPliku = "# BRAK PLIKU # - ";

        /// <summary>
        /// Matches each text between two "&lt;" separators: "&lt;a.pdf&lt;b.doc&lt;" yields "a.pdf"
        /// and "b.doc".
        /// </summary>
        public const string PatternZalacznikiFromDatabase = "(?<=<)[^<]{1,}(?=<)";

        #endregion

        public Const()
        {
        }
    }

    internal class SqlValues : kU
    {
        public SqlValues()
        {
        }
    }
}
