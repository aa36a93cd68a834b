// Stand-in for the transaction server: HTTP front, request dispatch, state file and console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace RenreTix.Server
{
    // Marks a request handler `string X(Fields f)` (key = request's full type name)
    // or a console command `string X(string[] args)` (key = command word).
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class OnAttribute : Attribute { public string Key; public OnAttribute(string key) { Key = key; } }

    // The posted fields; a missing field reads as "".
    public class Fields : Dictionary<string, string>
    {
        public new string this[string k] { get => TryGetValue(k, out var v) ? v ?? "" : ""; set => base[k] = value; }
    }

    // Other files add handlers and commands with [On], and first-start data with a method `void SeedX()`.
    public partial class TransactionServer
    {
        public State S;
        public int Port { get; private set; }
        public string File { get; private set; }
        public TextWriter Out = Console.Out;
        static readonly XmlSerializer xml = new XmlSerializer(typeof(State));
        readonly Random rnd = new Random();
        readonly object gate = new object();
        readonly Dictionary<string, Func<Fields, string>> handlers = new Dictionary<string, Func<Fields, string>>();
        readonly Dictionary<string, Func<string[], string>> commands = new Dictionary<string, Func<string[], string>>();
        HttpListener http;
        string saved;

        /// <summary>A data file shipped beside the server (tests shadow-copy assemblies, so not beside Assembly.Location).</summary>
        static string DataFile(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public static void Main(string[] args)
        {
            var s = new TransactionServer();
            s.Start(args.Length > 0 ? int.Parse(args[0]) : 13000, args.Length > 1 ? args[1] : "server-data");
            Console.WriteLine("server on http://127.0.0.1:" + s.Port + "/, state " + s.File);
            for (string line; (line = Console.ReadLine()) != null;)
                if (line.Trim() != "") Console.WriteLine(s.Command(line));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port, string dataDir)
        {
            var methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var m in methods)
                foreach (OnAttribute on in m.GetCustomAttributes(typeof(OnAttribute), false))
                    if (m.GetParameters()[0].ParameterType == typeof(Fields))
                        handlers.Add(on.Key, (Func<Fields, string>)Delegate.CreateDelegate(typeof(Func<Fields, string>), this, m));
                    else
                        commands.Add(on.Key, (Func<string[], string>)Delegate.CreateDelegate(typeof(Func<string[], string>), this, m));
            Directory.CreateDirectory(dataDir);
            File = Path.Combine(dataDir, "state.xml");
            if (System.IO.File.Exists(File))
                S = (State)xml.Deserialize(new StringReader(System.IO.File.ReadAllText(File)));
            else
            {
                S = new State();
                foreach (var m in methods.Where(m => m.Name.StartsWith("Seed") && m.GetParameters().Length == 0)) m.Invoke(this, null);
            }
            Save();
            if (port == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); port = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
            Port = port;
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop() { http?.Close(); http = null; }

        void Loop()
        {
            var h = http;
            while (true)
            {
                HttpListenerContext c;
                try { c = h.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (c.Request.HttpMethod == "GET") { HotelImage(c); return; }
                    string body;
                    using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                    var b = Encoding.UTF8.GetBytes(Handle(body));
                    c.Response.ContentType = "text/plain; charset=utf-8";
                    c.Response.ContentLength64 = b.Length;
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                });
            }
        }

        // One posted request: `_type=<full class name>&Prop=value&...`; returns the reply.
        public string Handle(string body)
        {
            var f = new Fields();
            foreach (var p in body.Split('&'))
            {
                int i = p.IndexOf('=');
                if (i > 0) f[p.Substring(0, i)] = Uri.UnescapeDataString(p.Substring(i + 1).Replace('+', ' '));
            }
            lock (gate)
            {
                try
                {
                    if (!handlers.TryGetValue(f["_type"], out var h)) return "GAGAL\\" + Say("Permintaan tidak dikenal: " + f["_type"]);
                    return h(f);
                }
                catch (Exception e) { return "GAGAL\\" + Say(f["_type"] + ": " + e.Message); }
                finally { Save(); }
            }
        }

        // One console line; returns what to print.
        public string Command(string line)
        {
            var a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            lock (gate)
            {
                try
                {
                    if (a.Length == 0 || !commands.TryGetValue(a[0], out var c)) return "commands: " + string.Join(", ", commands.Keys);
                    return c(a);
                }
                catch (Exception e) { return e.Message; }
                finally { Save(); }
            }
        }

        void Save()
        {
            var w = new StringWriter();
            xml.Serialize(w, S);
            if (w.ToString() == saved) return;
            System.IO.File.WriteAllText(File + ".tmp", saved = w.ToString());
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
            System.IO.File.Move(File + ".tmp", File);
        }

        // Prints an outside event (SMS, WhatsApp...) and returns the text.
        public string Say(string text) { lock (Out) Out.WriteLine(text); return text; }

        public int Next() => ++S.Seq;
        public string Random(string chars, int n) => new string(Enumerable.Range(0, n).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
        public static string Now(string format) => DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
        public static string Bare(string hp) => hp.Split('-')[0].Trim();
        public static string Clean(string s) => (s ?? "").Replace('\\', '/').Replace('|', '/');

        // A registered agent by agent code or phone number (a scanned "CODE@..." too), or null.
        public Agent Find(string who)
        {
            who = Bare(who.Split('@')[0]);
            return S.Agents.FirstOrDefault(a => a.KodeAgen != "" && (a.KodeAgen.Equals(who, StringComparison.OrdinalIgnoreCase) || a.NoHp == who));
        }

        public void AddMutasi(Agent a, string jenis, string line) => S.Mutasi.Add(new Mutasi { KodeAgen = a.KodeAgen, Jenis = jenis, Tgl = Now("yyyy-MM-dd"), Line = line });

        // Queues a notification; for a transaction, trx is set and text reads "A#B#C#D" (shown "Transaksi D A").
        public void Notify(Agent a, string text, string trx = "") => S.Pesan.Add(new Pesan { Id = Next(), KodeAgen = a.KodeAgen, Text = Clean(text), Trx = trx });
    }
}
