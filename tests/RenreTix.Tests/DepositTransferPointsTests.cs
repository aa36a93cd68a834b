/*
 * Drives the phone app through deposit top-ups, member transfers, downlines, histories, point
 * redemption and commission exchange, each test on its own AppSession with a fresh server that is
 * stopped on dispose. Steps go through app.Run as UI commands. The server's state (app.Server.S),
 * its console commands (credit, transfer, pay) and Rewrite set up or settle what the phone cannot,
 * and app.Saldo reads balances back. BuyPulsa is shared by two tests, which rely on its purchase
 * leaving 1,500 of a 100,000 balance, 9 points and 985 commission.
 */
using RenreTix.Server;
using Xunit;

namespace RenreTix.Tests
{
    // Deposit top-up (ticket, virtual account), transfers, downlines, histories, points and commission.
    public class DepositTransferPointsTests
    {
        // Telkomsel 100.000 (Rp 98.500, left pending by the server) bought from Home: 9 points, Rp 985 commission.
        static string BuyPulsa(AppSession app) =>
            app.Run("item gridView 0", "type txtNoTelepon 081311112222", "item LvProduk 4", "type txtPIN 123456", "click btnYes", "click OK");

        [Fact]
        public void TicketTopUpRefusesSmallAmountsAndIsSettledByCekStatusOnceTheTransferArrives()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // Ticket top-up: 5,000 is below the 10,000 minimum and 99,999,999,999 is above the
                // 10,000,000 maximum, so each only raises an alert.
                var s = app.Run("click linearSaldo", "check checkdeposit", "type TxtNominal 5000", "click btnLanjut");
                Assert.Contains("\"Transaksi tidak boleh kurang dari 10.000\"", s);
                Assert.Contains("\"Maksimal pengisian deposit max Rp. 10.000.000\"", app.Run("click OK", "type TxtNominal 99999999999", "click btnLanjut"));
                // Both refusals happen on the phone before any request is stored, which the empty
                // Topup list proves.
                Assert.Empty(app.Server.S.Topup);

                // Choosing row 1 of listView1 creates the top-up. The Total the server stores
                // falls between 100,001 and 100,999, and the screen must show that exact figure,
                // because a transfer of exactly that amount settles it later.
                s = app.Run("click OK", "item listView1 1");
                var t = app.Server.S.Topup[0];
                Assert.InRange(t.Total, 100001, 100999);
                Assert.Contains("txtnominal TextView \"" + t.Total + "\"", s);

                Assert.Contains("lblHistoryStatus TextView \"Menunggu\"", app.Run("back", "nav iv_history"));
                // Before any transfer, Cek Status only reports that the transfer is awaited, and
                // the balance stays 0.
                Assert.Contains("\"Menunggu transfer Rp ", app.Run("click listView1:0:btnMenu", "click Cek Status"));
                Assert.Equal(0, app.Saldo());

                // The console transfer command stands for the bank transfer of exactly Total. The
                // next Cek Status turns the row to Sukses and credits Total to the balance.
                app.Server.Command("transfer " + t.Total);
                s = app.Run("click OK", "click listView1:0:btnMenu", "click Cek Status");
                Assert.Contains("lblHistoryStatus TextView \"Sukses\"", s);
                Assert.Equal(t.Total, app.Saldo());
                // Home shows the balance in id-ID grouping, so a Total of 100,537, for example,
                // appears as 100.537.
                Assert.Contains("txtHomeSaldo TextView \"" + t.Total.ToString("N0", new System.Globalization.CultureInfo("id-ID")) + "\"", app.Run("nav iv_home"));
            }
        }

        [Fact]
        public void VirtualAccountShowsNumberFeeAndStepsIsSettledOnRefreshAfterPaymentAndAnUnpaidOneIsCancelled()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // A virtual account for 100,000 through row 0 of listVirtualAccount. The stored
                // NoVa is shown, and the 4,000 fee makes 104,000 to pay.
                var s = app.Run("start PilihPembayaranDepositActivity Nominal=100000", "item listVirtualAccount 0", "click Ya");
                var va = app.Server.S.Topup[0];
                Assert.Contains("txt_no_virtual_account TextView \"" + va.NoVa + "\"", s);
                Assert.Contains("txt_admin TextView \"4.000\"", s);
                Assert.Contains("txt_total_bayar TextView \"104.000\"", s);
                // Group 0 of the expandable instructions holds the ATM steps, and txt_salin copies
                // NoVa to the clipboard.
                Assert.Contains("\"Masukkan Kartu ATM BCA & PIN\"", app.Run("item exp_petunjuk_pembayaran 0"));
                Assert.Contains("clipboard: " + va.NoVa, app.Run("click txt_salin"));

                Assert.Contains("lblHistoryStatus TextView \"Menunggu\"", app.Run("back", "nav iv_history"));
                // The console pay command marks the account paid. The phone only sees this after
                // Refresh from the history row menu, and the balance rises by the 100,000 nominal,
                // not the 104,000 total.
                app.Server.Command("pay " + va.NoVa);
                Assert.Contains("lblHistoryStatus TextView \"Sukses\"", app.Run("click listView1:0:btnMenu", "click Refresh"));
                Assert.Equal(100000, app.Saldo());

                // A second top-up of 50,000 through row 0 of listOtherVirtual costs 55,000, so its
                // fee is 5,000. It is stored as Topup[1].
                s = app.Run("start PilihPembayaranDepositActivity Nominal=50000", "item listOtherVirtual 0", "click Ya");
                var alfa = app.Server.S.Topup[1];
                Assert.Contains("txt_keterangan TextView \"Nomor pembayaran anda \"", s);
                Assert.Contains("txt_total_bayar TextView \"55.000\"", s);
                // The new top-up is history row 1. Cancelling it shows Gagal. The console then
                // refuses to pay it, answering with its usage text, and the balance stays at
                // 100,000.
                s = app.Run("back", "nav iv_history", "click listView1:1:btnMenu", "click Batalkan Transaksi");
                Assert.Contains("txtHistoryPesan TextView \"TopUp Dibatalkan\"", s);
                Assert.Contains("lblHistoryStatus TextView \"Gagal\"", s);
                Assert.StartsWith("usage", app.Server.Command("pay " + alfa.NoVa));
                Assert.Equal(100000, app.Saldo());
            }
        }

        [Fact]
        public void TransferToAMemberByNumberContactOrQrChecksTheAmountAndMovesBothBalances()
        {
            using (var app = new AppSession())
            {
                // The member starts with 100,000. Sari is put straight into server state as a
                // second member with a 0 balance.
                app.LogIn(balance: 100000);
                app.Server.S.Agents.Add(new Agent { NoHp = "081299990000", KodeAgen = "AG09999", Nama = "Sari", Pin = "654321", Referal = "" });
                // An unregistered number is refused before the confirmation screen opens.
                var s = app.Run("nav iv_profile", "click BtnIsiSaldo", "type txt_penerimatransfer 081200000000", "click btnLanjutkan");
                Assert.Contains("\"Nomor tujuan tidak terdaftar\"", s);

                s = app.Run("click OK", "type txt_penerimatransfer 081299990000", "click btnLanjutkan");
                Assert.Contains("txt_namaKonfirmasiTransfer TextView \"Sari / AG09999\"", s);
                // Amount checks come in this order: empty, zero, then 3,000,000,000, which lies
                // above Int32.MaxValue (2,147,483,647). Each is refused at btnTransfer, before the
                // PIN step.
                Assert.Contains("\"Nominal tidak boleh kosong\"", app.Run("click btnTransfer"));
                Assert.Contains("\"Tidak dapat Transfer 0 Rupiah\"", app.Run("click OK", "type txt_NominalKonfirmasiTransfer 0", "click btnTransfer"));
                Assert.Contains("\"Nominal tidak valid\"", app.Run("click OK", "type txt_NominalKonfirmasiTransfer 3000000000", "click btnTransfer"));
                // 150,000 passes the form checks but is refused after the PIN, with a message
                // quoting the 100,000 balance.
                s = app.Run("click OK", "type txt_NominalKonfirmasiTransfer 150000", "click btnTransfer", "click Ya", "type txtPIN 123456", "click btnProses");
                Assert.Contains("\"Saldo anda tidak mencukupi, saldo anda Rp 100.000\"", s);

                // The picked contact +62 812-9999-0000 is entered as 081299990000. Scanning the
                // text AG09999@alderix opens the confirmation for the same member.
                s = app.Run("click OK", "back", "click btnReadContact", "pick +62 812-9999-0000");
                Assert.Contains("txt_penerimatransfer EditText \"081299990000\"", s);
                s = app.Run("click lay_btnReadContact", "scan AG09999@alderix");
                Assert.Contains("txt_numberKonfirmasiTransfer TextView \"081299990000\"", s);
                // 25,000 moves the sender from 100,000 to 75,000 and Sari from 0 to 25,000.
                s = app.Run("type txt_NominalKonfirmasiTransfer 25000", "click btnTransfer", "click Ya", "type txtPIN 123456", "click btnProses");
                Assert.Contains("\"Transfer Rp 25.000 ke Sari (AG09999) sukses. Saldo anda Rp 75.000\"", s);
                Assert.Equal(75000, app.Saldo());
                Assert.Equal(25000, app.Saldo("081299990000"));
            }
        }

        [Fact]
        public void DownlineIsAddedItsMarkupSetUpTo100AndItGetsDepositUpToOnesOwnBalance()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 50000);
                // The downline list starts empty. Andi is then registered with markup 50, shown as
                // Rp. 50.
                Assert.Contains("LvDaftarAgen ListView (0)", app.Run("nav iv_profile", "click BtnDaftarAgen"));
                var s = app.Run("click ButtonTambahDislin", "type txt_nama Andi", "type txt_alamat Jl Kenanga 3", "type txt_no_hp 081277778888",
                    "type txt_markup 50", "click btn_simpan");
                Assert.Contains("\"Registrasi downline Andi Berhasil", s);
                s = app.Run("click OK");
                Assert.Contains("txtNamaAgen TextView \"Andi\"", s);
                Assert.Contains("textMarkup TextView \"Rp. 50\"", s);

                // Set Markup refuses 150 (over 100) and 3,000,000,000, then stores 75 on the
                // downline's server record.
                s = app.Run("click LvDaftarAgen:0:btnMenu", "click Set Markup", "type txtNominal 150", "click btnCekAkun");
                Assert.Contains("\"Nominal Tidak Boleh Lebih Dari 100\"", s);
                Assert.Contains("\"Nominal tidak valid\"", app.Run("click OK", "type txtNominal 3000000000", "click btnCekAkun"));
                s = app.Run("click OK", "type txtNominal 75", "click btnCekAkun");
                Assert.Contains("textMarkup TextView \"Rp. 75\"", s);
                Assert.Equal(75, app.Server.S.Agents.Find(a => a.NoHp == "081277778888").Markup);

                // Transfer Deposit is checked against the sender's 50,000. 60,000 is refused,
                // 3,000,000,000 is invalid, and 30,000 leaves the sender 20,000 and Andi 30,000.
                s = app.Run("click OK", "click LvDaftarAgen:0:btnMenu", "click Transfer Deposit", "type txt_transfer 60000", "click btn_proses");
                Assert.Contains("\"Jumlah transfer saldo tidak boleh lebih besar dari saldo anda\"", s);
                Assert.Contains("\"Jumlah transfer tidak valid\"", app.Run("click OK", "type txt_transfer 3000000000", "click btn_proses"));
                s = app.Run("click OK", "type txt_transfer 30000", "click btn_proses", "click Ya", "click OK");
                Assert.Contains("txtSaldo TextView \"Saldo : Rp. 30.000\"", s);
                Assert.Equal(20000, app.Saldo());
                Assert.Equal(30000, app.Saldo("081277778888"));
            }
        }

        [Fact]
        public void DepositCommissionAndPointHistoriesShowTodayAndAPickedDate()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 100000);
                // After BuyPulsa, the deposit history (tab 1) lists the 98,500 debit and the 1,500
                // left (100,000 − 98,500). A past date with no activity shows the empty text.
                BuyPulsa(app);
                var s = app.Run("nav iv_history", "tab viewpagerhistory 1");
                Assert.Contains("txtketerangan TextView \"Deposit saldo\"", s);
                Assert.Contains("txtJumlah TextView \"Rp. -98.500\"", s);
                Assert.Contains("txtSisaSaldo TextView \"Rp. 1.500\"", s);
                Assert.Contains("midTV TextView \"Tidak ada data\"", app.Run("click linearListView1", "date 2020-01-31"));

                // Tab 2 lists the 985 commission, 1% of 98,500, still marked as not exchanged.
                s = app.Run("tab viewpagerhistory 2");
                Assert.Contains("txtJumlahHK TextView \"Rp. 985\"", s);
                Assert.Contains("txtStatus TextView \"Belum ditukar\"", s);

                // On tab 3, prize 0 is redeemed so the point history has a row. That row shows
                // under today's date but not under the earlier date.
                s = app.Run("tab viewpagerhistory 3", "click linear_reward", "click gridviewHadiah:0:linearTukar", "type txtPIN 123456", "click btnProses", "click OK", "back");
                Assert.Contains("txtNamaHadiah TextView \"Gantungan Kunci\"", s);
                Assert.Contains("midText TextView \"Tidak ada data\"", app.Run("click linear_history", "date 2020-01-31"));
                Assert.Contains("txtNamaHadiah TextView \"Gantungan Kunci\"", app.Run("click linear_history", "date " + System.DateTime.Now.ToString("yyyy-MM-dd")));
            }
        }

        [Fact]
        public void EmptyHistoryAndDownlineRepliesShowEmptyListsAndCloseTheWait()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // Each of the three request types now gets an empty reply. The history and
                // downline screens must treat it as no data, show their empty text or empty list,
                // and dismiss the ProgressDialog.
                foreach (var type in new[] { "DataTrx.Read", "MutasiSaldo", "DataDownline" })
                    app.Rewrite("Jos.Client.Agen." + type, (f, reply) => "");
                var s = app.Run("nav iv_history");
                Assert.Contains("midTV TextView \"Tidak ada data\"", s);
                Assert.DoesNotContain("ProgressDialog", s);
                Assert.DoesNotContain("ProgressDialog", app.Run("tab viewpagerhistory 1", "click linearListView1", "date 2020-01-31"));
                Assert.Contains("LvDaftarAgen ListView (0)", app.Run("nav iv_profile", "click BtnDaftarAgen"));
            }
        }

        [Fact]
        public void PointsRedeemAPrizeOnlyWhenEnoughAndCommissionIsExchangedForTheTypedPinAndWholeAmount()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 100000);
                // With no points yet, prize 0 (Gantungan Kunci) is refused before any PIN is
                // asked.
                var s = app.Run("click txtPoint", "click gridviewHadiah:0:linearTukar");
                Assert.Contains("txtnamepoint TextView \"Gantungan Kunci\"", s);
                Assert.Contains("\"Jumlah poin kurang\"", s);

                app.Run("click OK", "back");
                // BuyPulsa earns 9 points. Prize 0 costs 5 and leaves 4, which is too few for
                // prize 1.
                Assert.Contains("txtPoint TextView \"9 Poin\"", BuyPulsa(app));
                s = app.Run("click txtPoint", "click gridviewHadiah:0:linearTukar", "type txtPIN 123456", "click btnProses");
                Assert.Contains("\"Penukaran 5 poin dengan Gantungan Kunci berhasil, hadiah segera dikirim. Sisa poin anda 4\"", s);
                Assert.Contains("\"Jumlah poin kurang\"", app.Run("click OK", "click gridviewHadiah:1:linearTukar"));

                // Exchanging commission with a wrong PIN shows PIN salah in the dialog and moves
                // nothing: the balance stays 1,500 and the commission 985. Going back home must
                // not crash.
                s = app.Run("click OK", "click lay_btnTukar", "click Tukar", "type txtPIN 111111", "click btnProses");
                Assert.Contains("txtReplay TextView \"PIN salah\"", s);
                Assert.Equal(1500, app.Saldo());
                Assert.Equal(985, app.Server.Find("081234567890").Komisi);
                s = app.Run("click OK", "back");
                Assert.Contains("txtHomeSaldo TextView \"1.500\"", s);
                Assert.DoesNotContain("crash:", s);

                // With the right PIN, the whole 985 commission moves: 1,500 + 985 = 2,485, and the
                // commission shown drops to 0.
                s = app.Run("click txtPoint", "click lay_btnTukar", "click Tukar", "type txtPIN 123456", "click btnProses");
                Assert.Contains("\"Tukar komisi Rp 985 ke saldo berhasil. Sisa komisi Rp 0, saldo Rp 2.485\"", s);
                Assert.Contains("txt_daftarpoin_komisi TextView \"0\"", s);
                Assert.Equal(2485, app.Saldo());
            }
        }
    }
}
