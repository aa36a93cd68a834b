using System;
using System.IO;
using RenreTix.Device;
using RenreTix.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenreTix.Tests
{
    /// <summary>The server stand-in on a free port with its own state folder, and a fresh phone pointed at it.</summary>
    public class AppSession : IDisposable
    {
        public readonly TransactionServer Server = new TransactionServer();
        public readonly StringWriter ServerOut = new StringWriter();
        public static readonly string Data = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        public Phone Phone;

        public AppSession()
        {
            var state = Path.Combine(Path.GetTempPath(), "renretix-tests", "server-" + Guid.NewGuid().ToString("N"));
            Server.Out = ServerOut;
            Server.Start(0, state);
            Environment.SetEnvironmentVariable("TRANSACTION_URL", "http://127.0.0.1:" + Server.Port + "/");
            Phone = Phone.Open(Data, true);
        }

        /// <summary>Runs each command on the phone; returns what the last one printed.</summary>
        public string Run(params string[] commands)
        {
            string shown = null;
            foreach (var c in commands) shown = Phone.Run(c);
            return shown;
        }

        public void Restart() => Phone = Phone.Open(Data, false);

        /// <summary>An agent's balance on the server.</summary>
        public long Saldo(string hp = "081234567890") => Server.Find(hp).Saldo;

        /// <summary>Replaces the server's reply to one request type with change(request, reply).</summary>
        public void Rewrite(string type, Func<Fields, string, string> change)
        {
            var handlers = (System.Collections.Generic.Dictionary<string, Func<Fields, string>>)typeof(TransactionServer)
                .GetField("handlers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Server);
            var real = handlers[type];
            handlers[type] = f => change(f, real(f));
        }

        /// <summary>The latest OTP code the server "sent".</summary>
        public string Otp() => System.Text.RegularExpressions.Regex.Match(ServerOut.ToString(), @"kode OTP (\d+)", System.Text.RegularExpressions.RegexOptions.RightToLeft).Groups[1].Value;

        /// <summary>A new member as a user makes one: OTP, activation, registration, log in; then MainActivity.</summary>
        public string LogIn(string hp = "081234567890", string pin = "123456", int balance = 0)
        {
            Run("tab viewpager 2", "click txtRegister", "type txtHp " + hp, "click lnSms");
            Run("type OTP " + Otp(), "click submit", "click btnDaftarDKM", "type txtNama Budi", "type txtAlamat Jl Mawar 1",
                "type txtPIN " + pin, "type txtKonfirmPIN " + pin, "click btnRegis", "click OK");
            if (balance > 0) Server.Command("credit " + hp + " " + balance);
            return Run("type txtPIN " + pin, "click btnLogIn");
        }

        public void Dispose() => Server.Stop();
    }
}
