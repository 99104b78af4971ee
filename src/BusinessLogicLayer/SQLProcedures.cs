using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>Runs stored procedures whose parameters come as parallel arrays of names, types and values.</summary>
public static class SQLProcedures
{
    /// <summary>
    /// Runs the procedure with the parameters named until the first empty name ("Id" becomes
    /// @Id); type "V" sends the value as varchar. Returns its first result set.
    /// </summary>
    public static DataTable SelectProcedureArr(string procedure, string[] names, string[] types, string[] values)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand cmd = new SqlCommand(procedure, con))
        {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            for (int i = 0; i < names.Length && !string.IsNullOrEmpty(names[i]); i++)
            {
                if (types[i] == "V")
                    cmd.Parameters.Add("@" + names[i], SqlDbType.VarChar, -1).Value = values[i];
                else
                    cmd.Parameters.AddWithValue("@" + names[i], values[i]);
            }
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }
    }
}
