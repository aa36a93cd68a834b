/*
 * Pays for a booked train ticket and checks the mail sent to the booker. When port 587 is free,
 * the test listens there itself: Listen accepts connections and hands each one to Session, a
 * minimal SMTP server that upgrades to TLS on STARTTLS and records the envelope and data. Listen
 * returns the first mail whose envelope names the recipient. When the port is already taken,
 * FromMailbox polls a local mailbox file instead. Either way the wait is bounded to about 20
 * seconds.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace RenreTix.Tests
{
    // The paid train ticket is mailed to the booker through mail.ticketing.example:587 with STARTTLS
    // (stubs/Mail/setup points the name here and makes the certificate Mono trusts).
    public class TrainMailTests
    {
        /// <summary>
        /// Pfx is the certificate served on STARTTLS. Mbox is the mailbox read when another server
        /// holds the port.
        /// </summary>
        const string Pfx = "/var/lib/renretix-mail/mail.pfx", Mbox = "/var/mail/tiket";

        // Receives mail on 127.0.0.1:587 as the mail server would; returns the first message for `to`.
        static string Listen(TcpListener l, X509Certificate2 cert, string to)
        {
            // The loop never ends by itself; the test bounds it with mail.Wait(20000). A session
            // that fails with an I/O or TLS error is dropped, and the next connection is accepted.
            while (true)
                using (var c = l.AcceptTcpClient())
                    try
                    {
                        var mail = Session(c.GetStream(), cert);
                        // Mail for any other recipient is ignored, and listening goes on.
                        if (mail.Contains("RCPT TO:<" + to + ">")) return mail;
                    }
                    catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException) { }
        }

        // Just enough SMTP and STARTTLS for SmtpClient: returns the envelope lines, then the data.
        static string Session(Stream s, X509Certificate2 cert)
        {
            // A stalled client throws IOException after 20 s, which Listen catches.
            s.ReadTimeout = 20000;
            var r = new StreamReader(s);
            var w = new StreamWriter(s) { NewLine = "\r\n", AutoFlush = true };
            var mail = new StringBuilder();
            w.WriteLine("220 mail.ticketing.example ESMTP");
            for (string line; (line = r.ReadLine()) != null && line != "QUIT";)
            {
                var cmd = line.ToUpperInvariant();
                // STARTTLS is offered only on the plain stream. After the upgrade, EHLO gets a
                // one-line reply with no extensions.
                if (cmd.StartsWith("EHLO")) w.WriteLine(s is SslStream ? "250 mail.ticketing.example" : "250-mail.ticketing.example\r\n250 STARTTLS");
                else if (cmd == "STARTTLS")
                {
                    w.WriteLine("220 ready");
                    // The "220 ready" is sent in plain text before the handshake. The reader and
                    // writer are then rebuilt on the TLS stream, so later lines go through TLS.
                    var ssl = new SslStream(s);
                    ssl.AuthenticateAsServer(cert);
                    s = ssl;
                    r = new StreamReader(s);
                    w = new StreamWriter(s) { NewLine = "\r\n", AutoFlush = true };
                }
                else if (cmd == "DATA")
                {
                    w.WriteLine("354 go on");
                    while ((line = r.ReadLine()) != null && line != ".") mail.AppendLine(line);
                    w.WriteLine("250 queued");
                }
                else
                {
                    // Other commands, such as MAIL FROM and RCPT TO, are recorded, which lets
                    // Listen find the RCPT TO line for the recipient.
                    mail.AppendLine(line);
                    w.WriteLine("250 ok");
                }
            }
            return mail.ToString();
        }

        // Port 587 is held when ./start set up Postfix on this machine: then the message is read from its mailbox.
        static string FromMailbox(string to)
        {
            // Polls 100 times at 200 ms, about 20 s, for the recipient's header in the mailbox and
            // returns the mailbox from there on.
            for (int i = 0; i < 100; i++, Thread.Sleep(200))
            {
                var box = File.Exists(Mbox) ? File.ReadAllText(Mbox) : "";
                int at = box.IndexOf("X-Original-To: " + to + "\n");
                if (at >= 0) return box.Substring(at);
            }
            return "";
        }

        [Fact]
        public void Job6_PaidTicketIsMailedToTheBooker()
        {
            // Fails early with setup instructions if the certificate or the hosts entry is absent.
            Assert.True(File.Exists(Pfx) && File.ReadAllText("/etc/hosts").Contains("mail.ticketing.example"),
                "no mail.ticketing.example hosts entry or certificate: run `stubs/Mail/setup --cert` as root (.ci/run does)");
            var cert = new X509Certificate2(Pfx, "");
            // A random part in the address keeps mail left in the mailbox by earlier runs from
            // matching.
            var to = "budi." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            // If the port is in use, mail stays null and the message is read from the mailbox
            // instead.
            var l = new TcpListener(IPAddress.Loopback, 587);
            Task<string> mail = null;
            try
            {
                l.Start();
                mail = Task.Run(() => Listen(l, cert, to));
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse) { }
            try
            {
                using (var app = new AppSession())
                {
                    app.LogIn(balance: 1000000);
                    // Books a train a week ahead, saves one passenger, fills in the booker with
                    // the generated address and confirms.
                    app.Run("item gridView 2", "click txtTglKai", "date " + DateTime.Today.AddDays(7).ToString("yyyy-MM-dd"), "click ButtonCari",
                        "click LvJadwalKereta:0:pesanTiketKereta", "item lvpesankai 0", "type txtNamaPemesanKAI Penumpang 1", "type txtIDPemesanKAI 3201010101900001",
                        "click BtnSimpan", "type txtNamaPemesanKAI Budi Santoso", "type textNotelpPemesanKAI 081234567890", "type textEmailPemesanKAI " + to, "click btnkonfirmkai");
                    Assert.Contains("activity TiketActivity", app.Run("click BtnIssuedTicked", "type txtPIN 123456", "click btnProses"));
                    // Waits up to 20 s for the listener; a timeout yields "" and fails the next
                    // assertion.
                    var text = mail == null ? FromMailbox(to) : mail.Wait(20000) ? mail.Result : "";
                    Assert.True(text != "", "no mail for " + to + " within 20 s (is the certificate trusted? run stubs/Mail/setup --cert)");
                    Assert.Contains("To: " + to, text);
                    Assert.Contains("Subject: Tiket Pemesanan Kereta Api", text);
                    Assert.Contains("Hi Budi Santoso,", text);
                    Assert.Contains("Tiket Kereta.png", text);
                    Assert.Contains("iVBORw0KGgo", text);
                }
            }
            finally { l.Stop(); }
        }
    }
}
