/*
 * End-to-end tests of donations and the mosque, jamaah and qurban registrations, driven through
 * AppSession. They check the screens and also the server lists Masjid, Agents and Qurban. The
 * tests rely on the server's seeded mosque list with codes DKM001 to DKM003 and the names shown
 * for them. Each flow must dismiss its dialogs with "click OK" before the next step.
 */
using Xunit;

namespace RenreTix.Tests
{
    // Donations to a mosque (DKM), DKM and jamaah registration, qurban registration.
    public class DonationTests
    {
        /// <summary>
        /// Matches the default number of AppSession.LogIn, so the Agents lookups below find the
        /// agent it registered.
        /// </summary>
        const string Hp = "081234567890";

        [Fact]
        public void DonationPickedFromTheMosqueListIsDebitedAndThankedWithAlhamdullilah()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 100000);
                // Grid item 19 opens the donation screen with the DKM001 mosque preselected.
                var shown = app.Run("item gridView 19");
                Assert.Contains("activity SedekahActivity", shown);
                Assert.Contains("\"DKM Masjid Al-Ikhlas\"", shown);
                Assert.Contains("Nominal tidak boleh kosong", app.Run("click btnProses"));
                // A ten-digit amount is refused as invalid before any confirmation is shown.
                Assert.Contains("\"Nominal tidak valid\"", app.Run("click OK", "type txtNominal 3000000000", "click btnProses"));

                // Searching "nurul" narrows the mosque list to one entry, DKM002, which item 0
                // then selects.
                shown = app.Run("click OK", "click LinearPilihDKM", "type searchEditText nurul");
                Assert.Contains("LvSearch ListView (1)", shown);
                shown = app.Run("item LvSearch 0", "type txtNominal 25000", "click btnProses");
                Assert.Contains("Anda akan bersedekah ke DKM Masjid Nurul Huda sebesar Rp. 25.000", shown);
                shown = app.Run("click Ya", "type txtPIN 123456", "click btnProses");
                Assert.Contains("Alhamdullilah, sedekah Rp 25.000 untuk DKM Masjid Nurul Huda", shown);

                shown = app.Run("click OK", "show");
                Assert.Contains("activity MainActivity", shown);
                // Back on the home screen the balance is 100000 − 25000 = 75000, shown as
                // "75.000".
                Assert.Contains("txtHomeSaldo TextView \"75.000\"", shown);
                Assert.DoesNotContain("crash:", shown);
                // Only the chosen mosque is credited, with the full 25000.
                Assert.Equal(25000, app.Server.S.Masjid.Find(m => m.Kode == "DKM002").Terima);
            }
        }

        [Fact]
        public void DonationByQrRefusesAnUnknownCodeAndAnAmountAboveTheBalanceThenGoesToTheScannedMosque()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 50000);
                // A scanned code that matches no mosque is refused.
                Assert.Contains("DKM Tidak ditemukan", app.Run("item gridView 19", "click btnScanQR", "scan XYZ"));
                // On the QR path the oversized amount is refused at the account check step.
                Assert.Contains("\"Nominal tidak valid\"", app.Run("click OK", "click btnScanQR", "scan DKM003", "type txtNominal 3000000000", "click btnCekAkun"));
                app.Run("click OK", "back");

                // 60000 passes every screen step, including the PIN, and is refused only at the
                // final step because the balance is 50000.
                var shown = app.Run("click OK", "click btnScanQR", "scan DKM003", "type txtNominal 60000", "click btnCekAkun", "type txtPIN 123456", "click btnProses");
                Assert.Contains("Saldo anda tidak mencukupi", shown);
                Assert.DoesNotContain("Alhamdullilah", shown);
                shown = app.Run("click OK");
                // The refusal returns to the donation screen, ready for the next try.
                Assert.Contains("activity SedekahActivity", shown);

                shown = app.Run("click btnScanQR", "scan DKM003", "type txtNominal 20000", "click btnCekAkun", "type txtPIN 123456", "click btnProses");
                Assert.Contains("Alhamdullilah, sedekah Rp 20.000 untuk DKM Masjid Raya Baiturrahman", shown);
                // The agent is left with 50000 − 20000 = 30000.
                Assert.Equal(30000, app.Server.S.Agents.Find(a => a.NoHp == Hp).Saldo);
                Assert.Equal(20000, app.Server.S.Masjid.Find(m => m.Kode == "DKM003").Terima);
                // The preselected DKM001 receives nothing, because the scanned mosque replaced it.
                Assert.Equal(0, app.Server.S.Masjid.Find(m => m.Kode == "DKM001").Terima);
            }
        }

        [Fact]
        public void DkmRegistrationRefusesAQuoteAndAWrongCodeThenCreatesTheMosque()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // The address is checked before the security code: the apostrophe is refused
                // first, and only then is the wrong code reported.
                var shown = app.Run("start DaftarDKMActivity", "type edt_namaDKM Masjid At-Taqwa", "type edt_alamatDKM Jl. Ma'ruf 5",
                    "type edt_pinDKM 123456", "type edt_cs WRONG1", "click btnSubmit");
                Assert.Contains("Alamat Tidak Boleh Mengandung Simbol ' (kutip)", shown);
                Assert.Contains("Security code salah", app.Run("click OK", "type edt_alamatDKM Jl. Kenanga 5, Bogor", "click btnSubmit"));

                // The server's reply ends with the security code, which is taken as its last
                // space-separated word.
                var code = app.Server.Command("dkmcode");
                code = code.Substring(code.LastIndexOf(' ') + 1);
                shown = app.Run("click OK", "type edt_cs " + code, "click btnSubmit");
                Assert.Contains("Registrasi Masjid At-Taqwa berhasil", shown);
                Assert.Contains("activity MainActivity", app.Run("click OK"));
                var m = app.Server.S.Masjid.Find(x => x.Nama == "Masjid At-Taqwa");
                // The mosque is stored with the corrected address typed on the second attempt.
                Assert.Equal("Jl. Kenanga 5, Bogor", m.Alamat);
                // The registering agent is tied to the new mosque's code.
                Assert.Equal(m.Kode, app.Server.S.Agents.Find(a => a.NoHp == Hp).KodeDkm);
            }
        }

        [Fact]
        public void JamaahRegistrationRefusesADkmNameAndTiesTheAgentToTheChosenMosque()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // The mosque is chosen through search, and the screen shows its name.
                var shown = app.Run("start DaftarJamaahActivity", "click linearDKM", "type searchEditText baiturrahman", "item LvSearch 0");
                Assert.Contains("txtnamamesjid TextView \"DKM Masjid Raya Baiturrahman\"", shown);
                shown = app.Run("type txtnama Dkm Budi", "type txtalmtidentitas Jl Mawar 1", "type txtpinjamaah 123456", "type txtpinjamaahkonfirm 123456", "click btnconfircreteacc");
                // The name check ignores case: "Dkm" is refused, and the message spells it "DKM".
                Assert.Contains("Nama Tidak Boleh Mengandung Kata DKM", shown);

                shown = app.Run("click OK", "type txtnama Budi Santoso", "click btnconfircreteacc");
                Assert.Contains("di DKM Masjid Raya Baiturrahman berhasil", shown);
                Assert.Contains("activity MainActivity", app.Run("click OK"));
                // The agent is tied to the chosen mosque, DKM003.
                Assert.Equal("DKM003", app.Server.S.Agents.Find(a => a.NoHp == Hp).KodeDkm);
            }
        }

        [Fact]
        public void QurbanRegistrationNeedsADkmRefusesABadEmailAndStoresTheForm()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // An agent without a KodeDkm cannot start the qurban form.
                Assert.Contains("belum terdaftar di DKM", app.Run("start Qurban_Home", "click btn_proses"));

                // The mosque is set straight on the server record. The next attempt opens the form
                // with the mosque name locked and the agent's name filled in.
                app.Server.S.Agents.Find(a => a.NoHp == Hp).KodeDkm = "DKM001";
                var shown = app.Run("click OK", "click btn_proses");
                Assert.Contains("txt_namaDKM EditText \"DKM Masjid Al-Ikhlas\" [disabled]", shown);
                Assert.Contains("txt_nama EditText \"Budi\"", shown);
                shown = app.Run("type txt_ktp 3273010101010001", "type txt_alamat Jl Mawar 1", "type txt_email budi@", "type txt_telp_alternatif 0227654321", "click btn_proses");
                // An address with nothing after "@" is refused.
                Assert.Contains("Masukan alamat email yang valid !", shown);

                // Spinner items 1 and 2 and the two radio buttons pick the options stored below.
                // The delivery address is retyped here.
                shown = app.Run("click OK", "type txt_email budi@example.com", "click btn_proses", "item spin_jenis_qurban 1", "item spin_tahap 2", "click rb_tahap",
                    "click rb_bayar_autodebet", "type txt_alamat Jl Melati 2", "click btn_next");
                // The submit button stays disabled until the agreement box is checked.
                Assert.Contains("btn_next Button \"Daftar\" [disabled]", shown);
                shown = app.Run("check chx_kesepakatan", "click btn_next");
                Assert.Contains("Pendaftaran berhasil", shown);
                Assert.Contains("activity MainActivity", app.Run("click tombolSimpan"));

                var q = app.Server.S.Qurban[0];
                // The stored form holds the mosque name, the chosen options and the second
                // address.
                Assert.Equal("DKM Masjid Al-Ikhlas|Kolektif|Tunai Bertahap 5 Bulan|AutoDebet Bank BSM|Jl Melati 2|budi@example.com",
                    string.Join("|", q.Dkm, q.Jenis, q.CaraBayar, q.Metode, q.AlamatKirim, q.Email));
            }
        }
    }
}
