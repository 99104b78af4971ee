using System.Net;
using System.Text.RegularExpressions;

namespace Site.Tests;

/// <summary>A page as the browser received it: its address, status, HTML and form fields.</summary>
public sealed class WebPage
{
    public Uri Url { get; init; }
    public HttpStatusCode Status { get; init; }
    public string Html { get; init; }
    public byte[] Body { get; init; }
    public string ContentType { get; init; }

    /// <summary>
    /// The values the form would post: hidden and text inputs, checked boxes and radio buttons,
    /// each list's selected option (or its first).
    /// </summary>
    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
        {
            string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type") ?? "text";
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            if (type is "checkbox" or "radio" && !Regex.IsMatch(input.Value, @"\schecked\b", RegexOptions.IgnoreCase)) continue;
            fields[name] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? (type is "checkbox" or "radio" ? "on" : ""));
        }
        foreach (Match select in Regex.Matches(Html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
            var chosen = options.FirstOrDefault(o => Regex.IsMatch(o.Value, @"\sselected\b", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
            if (chosen != null) fields[Attribute(select.Groups[1].Value, "name")] = WebUtility.HtmlDecode(Attribute(chosen.Value, "value"));
        }
        return fields;
    }

    /// <summary>The text of the element with this id, tags removed.</summary>
    public string Text(string id)
    {
        var m = Regex.Match(Html, "<(\\w+)[^>]*\\sid=\"" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
        return m.Success ? WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", "")).Trim() : null;
    }

    /// <summary>
    /// The fields after <paramref name="call"/> ran on them with the script in the page's head, as in
    /// the browser: document.getElementById(id).value is the field of that name.
    /// </summary>
    public Dictionary<string, string> Run(string call)
    {
        var fields = Fields();
        var engine = new Jint.Engine()
            .SetValue("getField", new Func<string, string>(id => fields.GetValueOrDefault(id)))
            .SetValue("setField", new Action<string, string>((id, value) => fields[id] = value));
        engine.Execute("var window = {}, document = { getElementById: function (id) { return { get value() { return getField(id); }, set value(v) { setField(id, v); } }; } };");
        engine.Execute(Regex.Match(Html, "<head>.*?<script type=\"text/javascript\">(.*?)</script>", RegexOptions.Singleline).Groups[1].Value);
        engine.Execute(call);
        return fields;
    }

    static string Attribute(string tag, string name)
    {
        var m = Regex.Match(tag, @"\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : null;
    }
}

/// <summary>
/// Drives the running site as a browser would: keeps cookies, follows redirects, posts a page back
/// with its own fields and the values a user changed, and makes client callbacks.
/// </summary>
public sealed class Browser : IDisposable
{
    public static readonly Uri Site = new(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = Site, Timeout = TimeSpan.FromMinutes(2) };

    public WebPage Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    /// <summary>Posts the page back; <paramref name="changes"/> are what the user typed or chose (a null value removes a field).</summary>
    public WebPage PostBack(WebPage page, IDictionary<string, string> changes = null, string eventTarget = "", string eventArgument = "")
    {
        var fields = page.Fields();
        fields["__EVENTTARGET"] = eventTarget;
        fields["__EVENTARGUMENT"] = eventArgument;
        foreach (var change in changes ?? new Dictionary<string, string>())
        {
            if (change.Value == null) fields.Remove(change.Key); else fields[change.Key] = change.Value;
        }
        return Send(new HttpRequestMessage(HttpMethod.Post, page.Url) { Content = new FormUrlEncodedContent(fields) });
    }

    /// <summary>Posts the page back as a form with a file: its fields, the changes, and the file under <paramref name="field"/>.</summary>
    public WebPage Upload(WebPage page, IDictionary<string, string> changes, string field, string fileName, byte[] content)
    {
        var form = new MultipartFormDataContent();
        foreach (var f in page.Fields().Concat(changes)) form.Add(new StringContent(f.Value), f.Key);
        form.Add(new ByteArrayContent(content), field, fileName);
        return Send(new HttpRequestMessage(HttpMethod.Post, page.Url) { Content = form });
    }

    /// <summary>A client callback (ICallbackEventHandler) of the page: the server's answer.</summary>
    public string Callback(WebPage page, string target, string argument)
    {
        var fields = page.Fields();
        fields["__CALLBACKID"] = target;
        fields["__CALLBACKPARAM"] = argument;
        return Send(new HttpRequestMessage(HttpMethod.Post, page.Url) { Content = new FormUrlEncodedContent(fields) }).Html;
    }

    /// <summary>Calls a page method with its arguments as JSON, as a page's script does: the server's answer.</summary>
    public string PageMethod(string path, object arguments) =>
        Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = System.Net.Http.Json.JsonContent.Create(arguments) }).Html;

    /// <summary>Signs in on the sign-in page and returns the page it answers with.</summary>
    public WebPage SignIn(string user, string password)
    {
        var login = Get("Login.aspx");
        return PostBack(login, new Dictionary<string, string> { ["txtUserId"] = user, ["txtPassword"] = password, ["btnLogin"] = "Sign in" });
    }

    WebPage Send(HttpRequestMessage request)
    {
        using var response = http.Send(request);
        var body = response.Content.ReadAsByteArrayAsync().Result;
        return new WebPage
        {
            Url = response.RequestMessage.RequestUri,
            Status = response.StatusCode,
            Html = System.Text.Encoding.UTF8.GetString(body),
            Body = body,
            ContentType = response.Content.Headers.ContentType?.MediaType
        };
    }

    public void Dispose() => http.Dispose();
}
