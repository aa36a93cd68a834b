/*
 * End-to-end tests of the account flows, each opening a fresh AppSession so that every test gets
 * its own server state folder and a new phone. Steps are UI commands sent through Run, and
 * assertions check the text printed by the last command of each batch. A dialog must be dismissed
 * with "click OK" before the next step can act on the screen beneath it. The server is read and
 * changed directly through Server.S, Server.Command and Server.Handle. Restart reopens the phone
 * on the same data folder, so what the app remembers between starts is tested there.
 */
using System;
using RenreTix.Server;
using Xunit;

namespace RenreTix.Tests
{
    // The agent's account: OTP, activation, registration, log in, home, profile, PIN, web login,
    // support and help, background messages, and the log in's error words.
    public class AccountTests
    {
        /// <summary>
        /// The number every test registers. It equals the default of AppSession.LogIn and Saldo, so
        /// Agen and the "credit" and "msg" commands reach the agent LogIn created.
        /// </summary>
        const string Hp = "081234567890";

        /// <summary>
        /// Returns the server's agent for Hp. Tests assign its Poin and Pin and then expect the app
        /// to see those values, so the object handed back is the one the server uses.
        /// </summary>
        static Agent Agen(AppSession app) => app.Server.Find(Hp);

        [Fact]
        public void OtpIsRequestedBySmsAndWhatsAppAndOnlyTheLatestCodeActivates()
        {
            using (var app = new AppSession())
            {
                app.Run("tab viewpager 2", "click txtRegister");
                // A nine-digit number is refused before any code is sent. The full twelve-digit
                // number below gets through to the OTP screen.
                Assert.Contains("\"No Handphone Tidak Valid\"", app.Run("type txtHp 081234567", "click lnSms"));
                Assert.Contains("activity OTP_Code", app.Run("click OK", "type txtHp " + Hp, "click lnSms"));
                Assert.Contains("SMS to " + Hp + ": kode OTP", app.ServerOut.ToString());

                // Builds a code that cannot match the real one but still has six digits. Adding
                // one wraps at a million and D6 pads with zeros, so "004211" becomes "004212" and
                // "999999" becomes "000000".
                var wrong = ((int.Parse(app.Otp()) + 1) % 1000000).ToString("D6");
                Assert.Contains("\"Kode OTP salah\"", app.Run("type OTP " + wrong, "click submit"));
                // The resend happens after a wrong try. Otp() searches the output right to left,
                // so later lines read this newest code rather than the first one.
                Assert.Contains("\"Kode OTP telah dikirim ke " + Hp + " lewat SMS\"", app.Run("click OK", "click ResendCode", "click Kirim"));

                // Reopening without a wipe lands back on the number entry screen, because
                // activation was never completed.
                app.Restart();
                // A WhatsApp request issues another code. Only the code read by Otp() at this
                // point is submitted.
                Assert.Contains("activity OTP_Code", app.Run("type txtHp " + Hp, "click lnWa"));
                Assert.Contains("WhatsApp to " + Hp + ": kode OTP", app.ServerOut.ToString());
                var s = app.Run("type OTP " + app.Otp(), "click submit");
                Assert.Contains("activity LoginActivity", s);
                // After activation, the log in screen carries the number and does not let it be
                // edited.
                Assert.Contains("txtNoHP EditText \"" + Hp + "\" [disabled]", s);
            }
        }

        [Fact]
        public void MemberRegistersWithReferralThenLogsInWithPinAndNextStartGoesStraightToMain()
        {
            using (var app = new AppSession())
            {
                // An agent is seeded directly into the server list so that AG00077 exists as a
                // referral. AG00099 matches no agent.
                app.Server.S.Agents.Add(new Agent { NoHp = "081300000001", KodeAgen = "AG00077", Nama = "Ani" });
                app.Run("tab viewpager 2", "click txtRegister", "type txtHp " + Hp, "click lnSms");
                app.Run("type OTP " + app.Otp(), "click submit", "click btnDaftarDKM", "type txtNama Budi", "type txtAlamat Jl Mawar 1",
                    "type txtPIN 123456", "type txtKonfirmPIN 123456");
                Assert.Contains("\"Kode referal tidak ditemukan\"", app.Run("type txtReferal AG00099", "click btnRegis"));
                Assert.Contains("\"Registrasi berhasil, kode agen anda AG00001. Silakan login dengan PIN anda\"",
                    app.Run("click OK", "type txtReferal AG00077", "click btnRegis"));
                // The server stores the referrer's code on the new agent.
                Assert.Equal("AG00077", Agen(app).Referal);

                // An empty PIN is refused by the app with its own message, separate from the
                // server's "PIN salah" for a wrong one.
                Assert.Contains("\"PIN Tidak Boleh Kosong\"", app.Run("click OK", "click btnLogIn"));
                Assert.Contains("\"PIN salah\"", app.Run("click OK", "type txtPIN 999999", "click btnLogIn"));
                var s = app.Run("click OK", "type txtPIN 123456", "click btnLogIn");
                Assert.Contains("activity MainActivity", s);
                Assert.Contains("txtUser TextView \"Budi\"", s);
                Assert.Contains("toast: Hallo, Budi", s);

                // After one successful log in, a restart skips the log in screen and greets the
                // user again.
                app.Restart();
                s = app.Run("show");
                Assert.Contains("activity MainActivity", s);
                Assert.Contains("toast: Hallo, Budi", s);
            }
        }

        [Fact]
        public void HomeShowsBalanceAndPointsAndRefreshReloadsThem()
        {
            using (var app = new AppSession())
            {
                // LogIn credits the balance after registration but before log in, so the first
                // home screen already shows it, with a dot grouping thousands.
                var s = app.LogIn(balance: 150000);
                Assert.Contains("txtHomeSaldo TextView \"150.000\"", s);
                Assert.Contains("txtPoint TextView \"0 Poin\"", s);

                // The balance grows through a server command and the points are set on the record.
                // Refresh must reload both: 150000 + 25000 is shown as "175.000".
                app.Server.Command("credit " + Hp + " 25000");
                Agen(app).Poin = 20;
                s = app.Run("click btnRefresh");
                Assert.Contains("txtHomeSaldo TextView \"175.000\"", s);
                Assert.Contains("txtPoint TextView \"20 Poin\"", s);
            }
        }

        [Fact]
        public void ProfileShowsTheAgentAndQrAndTheChangedPinIsTheOneTheNextLogInUses()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 150000);
                var s = app.Run("nav iv_profile");
                Assert.Contains("TxtUser TextView \"Budi\"", s);
                Assert.Contains("TxtNoHP TextView \"AG00001\"", s);
                Assert.Contains("TxtAlamat TextView \"Jl Mawar 1\"", s);
                // The join date is compared with today's date in the same format.
                Assert.Contains("TxtTglBergabung TextView \"" + DateTime.Now.ToString("dd-MM-yyyy") + "\"", s);
                Assert.Contains("TxtSaldo TextView \"150.000\"", s);
                Assert.Contains("imgQrCode ImageView [bitmap]", app.Run("click BtnQR"));

                // Only the old PIN is retyped on the next line. The new PIN field keeps 654321
                // from this attempt.
                Assert.Contains("\"PIN lama salah\"", app.Run("back", "click BtnGantiPIN", "type txt_PINlama 111111", "type txt_PINBaru 654321", "click btnSimpan"));
                Assert.Contains("\"PIN berhasil diperbaharui\"", app.Run("click OK", "type txt_PINlama 123456", "click btnSimpan"));
                Assert.Contains("activity MainActivity", app.Run("click OK"));
                // The server now holds the new PIN.
                Assert.Equal("654321", Agen(app).Pin);

                // The automatic log in after the restart succeeds, so the app also kept the new
                // PIN.
                app.Restart();
                Assert.Contains("toast: Hallo, Budi", app.Run("show"));
            }
        }

        [Fact]
        public void WebReportLogsInWithAnIssuedCodeOnlyAndLogsOutOfAllSessions()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                Assert.Contains("scanner open", app.Run("nav iv_profile", "click BtnScanQR"));
                // An unknown scanned code is refused with the same message as a code already used.
                Assert.Contains("\"Kode QR tidak dikenal atau sudah dipakai\"", app.Run("scan WEB-UNKNOWN1"));

                // The code is the fourth space-separated word of the command's reply.
                var code = app.Server.Command("webcode").Split(' ')[3];
                var s = app.Run("click OK", "click BtnScanQR", "scan " + code);
                Assert.Contains("activity WebActivity", s);
                Assert.Contains("lblLink TextView \"AG00001\"", s);
                Assert.Contains("activity MainActivity", app.Run("click lytExit", "click Ya"));
                // Logging out from the web screen leaves the server with no web codes at all.
                Assert.Empty(app.Server.S.WebCodes);
                // The scanner still opens after the logout.
                Assert.Contains("scanner open", app.Run("nav iv_profile", "click BtnScanQR"));
            }
        }

        [Fact]
        public void SupportUsesTheServersWhatsAppNumberAndHelpShowsATopicsItem()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // The number is changed after log in, so the support screen must read it from the
                // server when it opens.
                app.Server.S.SupportWa = "6289900001111";
                Assert.Contains("txtWA TextView \"Whats App : 6289900001111\"", app.Run("nav iv_profile", "click BtnSupport"));
                // Each contact row hands off to an outside intent: view for chat, send for mail,
                // dial for phone.
                Assert.Contains("outside: android.intent.action.VIEW https://api.whatsapp.com/send?phone=6289900001111", app.Run("click LinearWA"));
                Assert.Contains("outside: android.intent.action.SEND cs@travelportal.example", app.Run("click LinearMail"));
                Assert.Contains("outside: android.intent.action.DIAL tel:0215550123", app.Run("click LinearTelp"));

                // The help list has five topics. Tapping item 0 shows its question and then its
                // answer text.
                Assert.Contains("ListBantuan ListView (5)", app.Run("back", "click BtnBantuan"));
                Assert.Contains("\"Bagaimana cara saya isi pulsa dan paket di ALDERIX\"", app.Run("item ListBantuan 0"));
                Assert.Contains("isi TextView \"Kamu bisa melakukan pembelian pulsa", app.Run("item ListBantuan 0"));
            }
        }

        [Fact]
        public void AServerMessageBecomesANotificationThatOpensTheApp()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // Queues a server message for Hp. It reaches the phone only on the app's next
                // poll.
                app.Server.Command("msg " + Hp + " Promo pulsa hari ini");
                // The app polls at each whole minute (its timer); let time pass until then.
                string s = "";
                // Waits at most 70 one-second steps, which covers a whole minute plus margin, and
                // stops as soon as a notification is printed.
                for (int i = 0; i < 70 && !s.Contains("notification:"); i++) s = app.Run("wait 1");
                Assert.Contains("notification: Pesan Masuk: Promo pulsa hari ini", s);
                // The server marks the message as sent once it has been delivered.
                Assert.True(app.Server.S.Pesan[0].Sent);

                // Opening notification 0 starts the app, and the automatic log in greets the user
                // again.
                s = app.Run("notify 0");
                Assert.Contains("activity MainActivity", s);
                Assert.Contains("toast: Hallo, Budi", s);
            }
        }

        [Fact]
        public void WithTheAutoLogInFailedRefreshProfileQrAndGoJekAskToLogInFirst()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Rewrite("Jos.Client.Agen.Login", (f, r) => "GAGAL\\Server sibuk");
                app.Restart();
                Assert.Contains("\"Server sibuk\"", app.Run("show"));
                // With no session, refresh asks for a log in instead of loading the balance.
                Assert.Contains("\"Harap login terlebih dahulu\"", app.Run("click OK", "click btnRefresh"));
                // The profile still opens without a session, and its QR button asks for a log in.
                var s = app.Run("click OK", "nav iv_profile");
                Assert.DoesNotContain("crash", s);
                Assert.Contains("\"Harap login terlebih dahulu\"", app.Run("click BtnQR"));
                // Grid item 9 and product 1 still open the buy screen. Only picking a product on
                // it needs the session.
                s = app.Run("click OK", "nav iv_home", "item gridView 9", "item LvProduk 1");
                Assert.Contains("activity PrepaidBuyActivity", s);
                Assert.Contains("\"Harap login terlebih dahulu\"", app.Run("item lv_list_produk 0"));
            }
        }

        [Fact]
        public void AutoLogInSendsToTheStoreOnUpdateToLogInOnAWrongPinAndToOtpWhenUsedOnAnotherDevice()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // Announcing version 2.1 makes the automatic log in report the update, and OK
                // opens the store page.
                app.Server.Command("update 2.1");
                app.Restart();
                Assert.Contains("\"Pembaharuan aplikasi versi 2.1 tersedia, silakan perbarui aplikasi anda\"", app.Run("show"));
                Assert.Contains("outside: android.intent.action.VIEW https://play.google.com/store/apps/details?id=jos.myralvetec", app.Run("click OK"));

                // "update" without a version clears the announcement, so the next start shows no
                // update message.
                app.Server.Command("update");
                // The PIN stored on the phone no longer matches, so the automatic log in falls
                // back to the log in screen.
                Agen(app).Pin = "111111";
                app.Restart();
                Assert.Contains("activity LoginActivity", app.Run("show"));
                Assert.Contains("toast: Hallo, Budi", app.Run("type txtPIN 111111", "click btnLogIn"));

                // Requests and activates a code for the same number straight on the server under
                // another device id. The phone's next start is then refused and sent back to OTP
                // entry.
                app.Server.Handle("_type=Jos.Client.AppJos.OtpRequest&NoHp=" + Hp + "-0-M");
                app.Server.Handle("_type=Jos.Client.AppJos.OtpAktivasi&NoHp=" + Hp + "&KodeOtp=" + app.Otp() + "&DeviceId=OTHERDEVICE");
                app.Restart();
                Assert.Contains("\"Akun anda berjalan diperangkat lain\"", app.Run("show"));
                Assert.Contains("activity OTP_Home", app.Run("click OK"));
            }
        }
    }
}
