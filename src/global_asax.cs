namespace ASP
{
    /// <summary>
    /// The site's application class. It is declared in code, not in a Global.asax file, since the
    /// host would generate a class of this very name from such a file.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
