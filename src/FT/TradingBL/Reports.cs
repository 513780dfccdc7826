using System.Data;
using Npgsql;

namespace FT.TradingBL
{
    /// <summary>
    /// Reads the reports' data from the transaction database.
    /// </summary>
    public static class Reports
    {
        /// <summary>
        /// The smart order routing log of one user, its columns named as the report shows them.
        /// </summary>
        public static DataTable GetSORLogBook(string conString, string userCode)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(conString))
            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM sor_log WHERE \"UserCode\" = @UserCode ORDER BY \"SORID\"", con))
            {
                cmd.Parameters.AddWithValue("UserCode", userCode);
                con.Open();
                DataTable dtbl = new DataTable("SORLogBook");
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    dtbl.Load(reader);
                }
                dtbl.Columns.Remove("UserCode");
                return dtbl;
            }
        }
    }
}
