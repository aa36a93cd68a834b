// Stand-in for the client library's request base: posts a request to the transaction server.
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

namespace Jos.Client
{
    public abstract partial class Transaction
    {
        public static string Url;
        /// <summary>Requests sent and not yet answered: the device does not count the app settled while one is.</summary>
        public static int InFlight;

        public string Send()
        {
            var body = new StringBuilder("_type=" + Uri.EscapeDataString(GetType().FullName));
            foreach (var p in GetType().GetProperties())
                body.Append('&').Append(p.Name).Append('=').Append(Uri.EscapeDataString(Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture) ?? ""));
            Interlocked.Increment(ref InFlight);
            try
            {
                using (var web = new WebClient { Encoding = Encoding.UTF8 })
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                    var env = Environment.GetEnvironmentVariable("TRANSACTION_URL");
                    return web.UploadString(string.IsNullOrEmpty(env) ? Url : env, body.ToString());
                }
            }
            finally { Interlocked.Decrement(ref InFlight); }
        }
    }
}
