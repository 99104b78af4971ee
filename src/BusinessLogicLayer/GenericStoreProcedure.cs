/*
 * Runs a stored procedure on the default connection with each entry turned into a typed input
 * parameter, and returns every result set as a table of one data set. PrepareExecuteSpContent
 * builds the matching exec statement as text from the same entries.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Runs a stored procedure whose parameters come as "name|dbtype|size|value|paramtype" entries,
/// such as "Companyid|Char|10|COR0000001|None".
/// </summary>
public class GenericStoreProcedure
{
    public enum ParamDBType { Char }

    public enum ParamType { None }

    private static SqlParameter ToParameter(string entry)
    {
        string[] parts = entry.Split('|');
        // The second field must spell a SqlDbType member in the same case or Enum.Parse throws;
        // "Char|10" gives a char(10) parameter holding the fourth field as a string.
        SqlParameter parameter = new SqlParameter("@" + parts[0], (SqlDbType)Enum.Parse(typeof(SqlDbType), parts[1]), int.Parse(parts[2]));
        parameter.Value = parts[3];
        parameter.Direction = ParameterDirection.Input;
        return parameter;
    }

    public string PrepareExecuteSpContent(string[] parameters, string procedure)
    {
        string text = "exec " + procedure;
        for (int i = 0; i < parameters.Length; i++)
        {
            string[] parts = parameters[i].Split('|');
            // Values are quoted with inner quotes doubled: entries "a|Char|1|x|None" and
            // "b|Char|1|O'N|None" on "p" give "exec p @a='x',@b='O''N'".
            text += (i == 0 ? " @" : ",@") + parts[0] + "='" + parts[3].Replace("'", "''") + "'";
        }
        return text;
    }

    public DataSet Procedure_DataSet(string[] parameters, string procedure)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand cmd = new SqlCommand(procedure, con))
        {
            cmd.CommandType = CommandType.StoredProcedure;
            // A timeout of 0 lets the procedure run with no time limit.
            cmd.CommandTimeout = 0;
            foreach (string entry in parameters)
            {
                cmd.Parameters.Add(ToParameter(entry));
            }
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }
    }
}
