using Npgsql;

namespace Site.Tests;

/// <summary>The site's PostgreSQL database (PG_PORT), read directly to see what a page stored.</summary>
public static class Database
{
    public static object Scalar(string sql, object value)
    {
        using var connection = new NpgsqlConnection("Host=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("PG_PORT") ?? "54329")
            + ";Username=backoffice;Password=backoffice;Database=backoffice");
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddWithValue(value);
        return command.ExecuteScalar();
    }
}
