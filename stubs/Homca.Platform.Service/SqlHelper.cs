// Stand-in for SqlHelper of the vendor's Homca.Platform.Service library (not served by any registry):
// runs a query or stored procedure on SQL Server through System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Homca.Platform.Service
{
    public class SqlHelper
    {
        private readonly string connectionString;

        public SqlHelper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataTableCollection GetDatatables(string sql, SqlParameter[] parameters, bool isStoredProcedure)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.CommandType = isStoredProcedure ? CommandType.StoredProcedure : CommandType.Text;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                DataSet ds = new DataSet();
                new SqlDataAdapter(cmd).Fill(ds);
                return ds.Tables;
            }
        }
    }
}
