/*
 * Runs the web dashboard as a separate bash process and drives it over HTTP for end-to-end tests.
 * Dashboard lays out a server folder through StandIn.Create and copies the site into a fresh temp
 * folder. It can fill web.config's server element with that folder's name, then picks a free
 * loopback port, launches start.sh and polls until styles.css loads. Browser keeps cookies plus
 * the last page and URL, so Post can replay a WebForms postback of the page fetched just before.
 * Restart reuses the same site, port and temp folder, so anything saved in the site survives it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The dashboard started with start.sh on a copy of the site, against a stand-in server laid
    /// out from tests/data.
    /// </summary>
    public class Dashboard : IDisposable
    {
        /// <summary>
        /// Four levels up from the test output folder: the root that holds start.sh, the site
        /// source and tests/data.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        private Process _process;

        /// <summary>
        /// A new folder per instance. It holds the site copy and start.log, and is passed as
        /// TMPDIR; Log reads Automaton/TFE.log from here.
        /// </summary>
        private string _temp = Path.Combine(Path.GetTempPath(), "dashboard" + Guid.NewGuid().ToString("N"));

        private string _folder;

        private string _url;

        private int _port;

        public Dashboard() : this(true)
        {
        }

        /// <summary>
        /// Passing false leaves web.config's server name empty, so the site starts with no server,
        /// as WizardTests needs.
        /// </summary>
        internal Dashboard(bool configured)
        {
            _folder = StandIn.Create("", "Alpha/Nightly", "Beta/Main", "Gamma/Ci");
            // Overwrite is on, so the data from tests/data replaces any server.xml already in the
            // folder.
            File.Copy(Path.Combine(Root, "tests/data/server.xml"), Path.Combine(_folder, "server.xml"), true);
            // A source file with a tab, CRLF, < and && lets the tests check how the source page
            // escapes text.
            File.WriteAllText(Path.Combine(_folder, "$/Alpha/App.cs"), "class App\r\n{\r\n\tbool a = 1 < 2 && true;\r\n}");

            Copy(Path.Combine(Root, "AutomatonWebDashboard/src"), Site);
            if (configured)
            {
                // Plain text replacement: it only works if web.config holds exactly name=""
                // userName="" and domain="". Otherwise the file is written back unchanged and the
                // site starts unconfigured. The server name becomes the folder's name.
                string config = File.ReadAllText(WebConfig).Replace("<server name=\"\" userName=\"\"", String.Format("<server name=\"{0}\" userName=\"builder\"", Path.GetFileName(_folder)));
                File.WriteAllText(WebConfig, config.Replace("domain=\"\"", "domain=\"CORP\""));
            }

            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // dashboard can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _url = "http://127.0.0.1:" + _port + "/";
            Start();
        }

        /// <summary>
        /// Stops the dashboard and starts it again on the same site.
        /// </summary>
        public void Restart()
        {
            // Dispose only stops the process and leaves the temp folder, so the restarted
            // dashboard reads the web.config saved before.
            Dispose();
            Start();
        }

        private void Start()
        {
            // exec replaces the bash shell with start.sh, so _process's id is the script's own and
            // Dispose's TERM reaches it. The log redirect needs the temp folder, which Copy has
            // already created.
            ProcessStartInfo start = new ProcessStartInfo("bash", String.Format("-c 'exec \"{0}/start.sh\" {1} \"{2}\" >> \"{3}/start.log\" 2>&1'", Root, _port, Site, _temp));
            start.UseShellExecute = false;
            start.EnvironmentVariables["TMPDIR"] = _temp;
            _process = Process.Start(start);

            // Up to 120 tries 500 ms apart, about a minute. If the site never answers, Start still
            // returns and the first test request fails instead.
            for (int i = 0; i < 120 && !IsUp(); i++)
                Thread.Sleep(500);
        }

        public string Folder
        {
            get { return _folder; }
        }

        public string Site
        {
            get { return Path.Combine(_temp, "site"); }
        }

        public string WebConfig
        {
            get { return Path.Combine(Site, "web.config"); }
        }

        public string Log
        {
            get
            {
                string log = Path.Combine(_temp, "Automaton/TFE.log");
                return File.Exists(log) ? File.ReadAllText(log) : "";
            }
        }

        public string ServerXml
        {
            get { return File.ReadAllText(Path.Combine(_folder, "server.xml")); }
        }

        public Browser Open()
        {
            return new Browser(_url);
        }

        /// <summary>
        /// Posts an event to Service.asmx as the server's SOAP notification does.
        /// </summary>
        public void Notify(string eventXml)
        {
            // The event XML is HTML-encoded so it travels as text inside eventXml rather than as
            // nested elements.
            string envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Notify xmlns=\"http://schemas.microsoft.com/TeamFoundation/2005/06/Services/Notification/03\"><eventXml>" + WebUtility.HtmlEncode(eventXml) + "</eventXml></Notify></soap:Body></soap:Envelope>";
            using (WebClient client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // The SOAP 1.1 action header value carries its own quotes.
                client.Headers["SOAPAction"] = "\"http://schemas.microsoft.com/TeamFoundation/2005/06/Services/Notification/03/Notify\"";
                client.UploadString(_url + "Service.asmx", envelope);
            }
        }

        private bool IsUp()
        {
            try
            {
                // Any failure counts as not up, including a refused connection or an error status.
                Open().Get("styles.css");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Copy(string from, string to)
        {
            // Files are copied without overwrite; the target sits in a temp folder that did not
            // exist before.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public void Dispose()
        {
            // Sends SIGTERM through the kill command and waits for kill to finish, then gives the
            // dashboard up to ten seconds to exit.
            Process.Start("kill", "-TERM " + _process.Id).WaitForExit();
            _process.WaitForExit(10000);
        }
    }

    /// <summary>
    /// Gets pages and posts their forms back, keeping cookies, as a browser does.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// One container for all requests keeps the session cookie, so settings like the profile
        /// culture carry over between pages.
        /// </summary>
        private CookieContainer _cookies = new CookieContainer();

        private string _baseUrl;

        /// <summary>
        /// Final URL of the last response after redirects; Post sends its form here.
        /// </summary>
        private string _url;

        /// <summary>
        /// Body of the last response; Post reads its hidden fields and control names from it.
        /// </summary>
        private string _page;

        public Browser(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public string Get(string path)
        {
            return Send(_baseUrl + path, null);
        }

        /// <summary>
        /// Posts the last page's form back with its hidden fields and the given controls' values,
        /// as pairs of control id and value; the pair "__EVENTTARGET", id clicks a link button.
        /// </summary>
        public string Post(params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // The pattern expects hidden inputs written in the order type, name, id, value. Values
            // are HTML-decoded because the form posts them raw.
            foreach (Match hidden in Regex.Matches(_page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            for (int i = 0; i < fields.Length; i += 2)
            {
                // The given id is matched as the end of a __doPostBack target in the page, where
                // the quotes appear as &#39;. It is used as a regex, which is why callers escape $
                // as \$.
                if (fields[i] == "__EVENTTARGET")
                    form[fields[i]] = Regex.Match(_page, "__doPostBack\\(&#39;([^&]*" + fields[i + 1] + ")&#39;").Groups[1].Value;
                else
                    form[Regex.Match(_page, "name=\"([^\"]*\\$" + fields[i] + ")\"").Groups[1].Value] = fields[i + 1];
            }

            // Each pair is URL-encoded and joined with &, and a trailing & is left at the end.
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
                body.AppendFormat("{0}={1}&", WebUtility.UrlEncode(field.Key), WebUtility.UrlEncode(field.Value));
            return Send(_url, body.ToString());
        }

        private string Send(string url, string form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = _cookies;
            // Two minutes, longer than the default, for pages that start or stop builds.
            request.Timeout = 120000;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(form);
            }

            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    // ResponseUri follows redirects, so later posts go to the page actually shown.
                    _url = response.ResponseUri.ToString();
                    return _page = reader.ReadToEnd();
                }
            }
            catch (WebException x) when (x.Response != null)
            {
                throw new WebException(new StreamReader(x.Response.GetResponseStream()).ReadToEnd(), x);
            }
        }
    }
}
