// Stand-in for SQL Server (not Microsoft's server): rewrites the T-SQL that the project's SQL
// uses and PostgreSQL parses otherwise, outside string literals: [bracketed] names,
// CONVERT(type, value, style) and sp_executesql's @names. Functions and operators that
// PostgreSQL lacks (isnull, + on text, getdate, convert_style) are defined in tsql.sql.
using System.Text;
using System.Text.RegularExpressions;

static class Translator
{
    static readonly Regex Simple = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

    /// <summary>"[dbo].[Fetch_AccountName]" -> "Fetch_AccountName".</summary>
    public static string ProcedureName(string name)
    {
        // Only the last dotted part is kept, so schema and database prefixes are dropped, while
        // SQL Server resolves them.
        string last = name.Split('.').Last().Trim();
        return last.StartsWith("[") ? last.Substring(1, last.Length - 2) : last;
    }

    /// <summary>Rewrites <paramref name="sql"/>; <paramref name="parameters"/> maps @names to $numbers.</summary>
    public static string Translate(string sql, IDictionary<string, int> parameters)
    {
        var sb = new StringBuilder();
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int end = i + 1;
                while (end < sql.Length)
                {
                    if (sql[end++] != '\'') continue;
                    if (end < sql.Length && sql[end] == '\'') end++; else break;
                }
                sb.Append(sql, i, end - i);
                i = end;
            }
            else if (c == '[')
            {
                int end = sql.IndexOf(']', i);
                string name = sql.Substring(i + 1, end - i - 1);
                sb.Append(Simple.IsMatch(name) ? name : "\"" + name.Replace("\"", "\"\"") + "\"");
                i = end + 1;
            }
            else if (c == '@' && parameters != null && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
            {
                int end = i + 1;
                while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_')) end++;
                string name = sql.Substring(i + 1, end - i - 1);
                sb.Append(parameters.TryGetValue(name, out int number) ? "$" + number : sql.Substring(i, end - i));
                i = end;
            }
            else if (IsWordAt(sql, i, "convert") && Next(sql, i + 7) == '(')
            {
                var args = Arguments(sql, sql.IndexOf('(', i + 7), out int end);
                string type = Translate(args[0], parameters), value = Translate(args[1], parameters);
                sb.Append(args.Count == 3
                    ? "cast(convert_style(" + value + ", " + Translate(args[2], parameters) + ") as " + type + ")"
                    : "cast(" + value + " as " + type + ")");
                i = end;
            }
            else
            {
                sb.Append(c);
                i++;
            }
        }
        return sb.ToString();
    }

    static bool IsWordAt(string sql, int i, string word) =>
        string.Compare(sql, i, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
        && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_'))
        && (i + word.Length == sql.Length || !(char.IsLetterOrDigit(sql[i + word.Length]) || sql[i + word.Length] == '_'));

    static char Next(string sql, int i)
    {
        while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
        return i < sql.Length ? sql[i] : '\0';
    }

    /// <summary>The comma-separated arguments inside the parentheses that open at <paramref name="open"/>.</summary>
    static List<string> Arguments(string sql, int open, out int end)
    {
        var args = new List<string>();
        int depth = 0, start = open + 1;
        bool quoted = false;
        for (int i = open; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'') quoted = !quoted;
            if (quoted) continue;
            if (c == '(') depth++;
            else if (c == ')' && --depth == 0)
            {
                args.Add(sql.Substring(start, i - start).Trim());
                end = i + 1;
                return args;
            }
            else if (c == ',' && depth == 1)
            {
                args.Add(sql.Substring(start, i - start).Trim());
                start = i + 1;
            }
        }
        throw new FormatException("unbalanced parentheses");
    }
}
