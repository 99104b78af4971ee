/*
 * Runs a stored procedure on the default connection and returns its first result set, with
 * parameters given as parallel name, type and value arrays.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public static class SQLProcedures
{
    public static DataTable SelectProcedureArr(string procedure, string[] names, string[] types, string[] values)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand cmd = new SqlCommand(procedure, con))
        {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            // Stops at the first null or empty name, so spare slots at the end are skipped; types
            // and values need an entry for each name used.
            for (int i = 0; i < names.Length && !string.IsNullOrEmpty(names[i]); i++)
            {
                if (types[i] == "V")
                {
                    // Type "V" sends varchar(max); any other code lets AddWithValue infer the type
                    // from the value.
                    cmd.Parameters.Add("@" + names[i], SqlDbType.VarChar, -1).Value = values[i];
                }
                else
                {
                    cmd.Parameters.AddWithValue("@" + names[i], values[i]);
                }
            }
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }
    }
}
