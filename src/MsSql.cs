/*
 * Exposes Utils.MsSqlU as Pelmeto.MsSql, adding only an empty constructor that runs the base
 * parameterless constructor.
 */
using System.Data.SqlClient;

namespace Pelmeto
{
    public class MsSql : Utils.MsSqlU
    {
        public MsSql()
        {

        }
    }

}
