/*
 * Drives the site over HTTP and holds only the last answer. Get and Post both go through Send,
 * which replaces Response, Bytes and Html, so Page, Label, Files and every form post work on
 * whatever was fetched last. Press and Click only build fields for Post, which lays them over the
 * page's hidden fields and posts back to the current Page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;

namespace rentals.Tests
{
    // Uses the site started by run.sh as a browser would: keeps the session cookie, and posts
    // each form back to its page with the hidden fields (__VIEWSTATE, __EVENTVALIDATION) it holds.
    public class Browser
    {
        /// <summary>
        /// One cookie container lives as long as the object and carries the session from sign-in to
        /// later requests; BaseAddress lets callers pass bare page names.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/")
        };

        public HttpResponseMessage Response { get; private set; }
        public byte[] Bytes { get; private set; }
        public string Html { get; private set; }
        /// <summary>
        /// Taken from the request behind the last response, so after a redirect it names the page
        /// reached: "/user.aspx" gives "user.aspx".
        /// </summary>
        public string Page => Response.RequestMessage.RequestUri.AbsolutePath.TrimStart('/');

        public void Get(string page)
        {
            Send(new HttpRequestMessage(HttpMethod.Get, page));
        }

        // Posts the current page's form with the given fields, and a file where one is given.
        public void Post(Dictionary<string, string> fields, string fileName = null, byte[] file = null)
        {
            var form = new Dictionary<string, string>();
            // Inputs must list type, name and value in that order; the given fields are written
            // after these, so they replace hidden values of the same name.
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            foreach (var field in fields)
            {
                form[field.Key] = field.Value;
            }
            HttpContent content = new FormUrlEncodedContent(form);
            if (file != null)
            {
                var multipart = new MultipartFormDataContent();
                foreach (var field in form)
                {
                    multipart.Add(new StringContent(field.Value), field.Key);
                }
                var part = new ByteArrayContent(file);
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"FileUpload1\"", FileName = "\"" + fileName + "\"" };
                part.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multipart.Add(part);
                content = multipart;
            }
            Send(new HttpRequestMessage(HttpMethod.Post, Page) { Content = content });
        }

        public void Press(string button, params string[] fields)
        {
            // The fields follow the button as name, value pairs: Press("b", "p1", "a") posts b=x
            // and p1=a.
            var form = new Dictionary<string, string> { [button] = "x" };
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            Post(form);
        }

        // Presses one of GridView1's link buttons (View, Download, Delete) in the row of a file,
        // through __EVENTTARGET as its postback script does.
        public void Click(string fileName, string link)
        {
            // The search starts at the file's own name cell, and the quotes in the rendered
            // __doPostBack call are HTML-encoded as &#39;.
            string row = Html.Substring(Html.IndexOf("<td>" + fileName + "</td>", StringComparison.Ordinal));
            string target = Regex.Match(row, @"__doPostBack\(&#39;(GridView1\$\w+\$" + link + ")&#39;").Groups[1].Value;
            Post(new Dictionary<string, string> { ["__EVENTTARGET"] = target, ["__EVENTARGUMENT"] = "" });
        }

        public string Label(string id)
        {
            Match m = Regex.Match(Html, "<span id=\"" + id + "\"[^>]*>(.*?)</span>");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public List<string> Files()
        {
            var files = new List<string>();
            foreach (Match m in Regex.Matches(Html, "<td>([^<]*)</td>"))
            {
                files.Add(m.Groups[1].Value);
            }
            return files;
        }

        void Send(HttpRequestMessage request)
        {
            // The answer is stored before the status check, so it stays readable after a failure
            // throws.
            Response = client.Send(request);
            Bytes = Response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            Html = System.Text.Encoding.UTF8.GetString(Bytes);
            Response.EnsureSuccessStatusCode();
        }
    }
}
