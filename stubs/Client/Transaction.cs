// Stand-in for the client library's request base: posts a request to the transaction server.
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace Jos.Client
{
    public abstract partial class Transaction
    {
        public static string Url;

        public string Send()
        {
            var body = new StringBuilder("_type=" + Uri.EscapeDataString(GetType().FullName));
            foreach (var p in GetType().GetProperties())
                body.Append('&').Append(p.Name).Append('=').Append(Uri.EscapeDataString(Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture) ?? ""));
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                var env = Environment.GetEnvironmentVariable("TRANSACTION_URL");
                return web.UploadString(string.IsNullOrEmpty(env) ? Url : env, body.ToString());
            }
        }
    }
}
