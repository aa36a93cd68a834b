/*
 * Runs prepaid purchases through an AppSession by sending text commands and checking the screen
 * dump each command prints. It also checks the balance through app.Saldo() and the server's
 * records through app.Server.S. Beli is the shared tap, PIN and send sequence. BeliLain wraps Beli
 * with the home-grid navigation and walks back to MainActivity, so several purchases can run one
 * after another in one session. Each test opens its own session and logs in with a known balance,
 * so every amount it asserts is traced from that starting figure.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RenreTix.Tests
{
    // Prepaid purchases (pulsa, data, PLN token, vouchers, e-money...), receipts and the transaction history.
    public class PrepaidTests
    {
        // Taps product `row` of `list`, types the PIN and sends it.
        static string Beli(AppSession app, string list, int row, string pin = "123456") =>
            app.Run("item " + list + " " + row, "type txtPIN " + pin, "click btnYes");

        // Home grid entry `menu` (then ProdukList entry `entry` when >= 0), target `to`, product `row`: the receipt.
        static string BeliLain(AppSession app, int menu, int entry, string to, int row)
        {
            // Opens the home grid entry. Every BeliLain call must start on MainActivity, which the
            // back steps below restore.
            app.Run("item gridView " + menu);
            // An entry of -1 means the grid entry goes straight to the purchase screen, as PLN (6)
            // and games (7) do.
            if (entry >= 0) app.Run("item LvProduk " + entry);
            // A null target skips typing, so the Go-Jek call buys without entering a number.
            if (to != null) app.Run("type txt_input " + to);
            var s = Beli(app, "lv_list_produk", row);
            Assert.StartsWith("activity StrukPembelianActivity", s);
            // Two backs return home from a direct screen, and a ProdukList step adds a third.
            // Asserting MainActivity here catches a wrong count before the next purchase starts
            // from the wrong screen.
            Assert.StartsWith("activity MainActivity", app.Run(entry >= 0 ? new[] { "back", "back", "back" } : new[] { "back", "back" }));
            return s;
        }

        [Fact]
        public void PulsaIsBoughtForATelkomselNumberWhileShortNumberUnknownPrefixLowBalanceAndWrongPinAreRefused()
        {
            using (var app = new AppSession())
            {
                // The 30000 balance is set so that row 3 further down is refused for low balance
                // while the 10.500 row still goes through.
                app.LogIn(balance: 30000);
                var s = app.Run("item gridView 0", "type txtNoTelepon 081234567");
                Assert.Contains("txtPageTitle TextView \"Pulsa Telkomsel\"", s);
                // The number typed above is too short, so tapping any product gives the
                // invalid-target dialog.
                Assert.Contains("\"Nomor tujuan tidak valid\"", app.Run("item LvProduk 0"));
                // The prefix 0999 matches no operator, so the product list is empty and an error
                // label replaces it.
                s = app.Run("click OK", "type txtNoTelepon 09991234567");
                Assert.Contains("txtErrorMsg TextView \"Produk tidak tersedia\"", s);
                Assert.Contains("LvProduk ListView (0)", s);

                app.Run("type txtNoTelepon 081234567890");
                Assert.Contains("\"Saldo Tidak Mencukupi\"", app.Run("item LvProduk 3"));
                // The OK output is concatenated with the purchase output so the wrong-PIN message
                // can be found whichever command printed it.
                Assert.Contains("\"GAGAL PIN salah\"", app.Run("click OK") + Beli(app, "LvProduk", 1, "111111"));
                // Neither refusal charged anything.
                Assert.Equal(30000, app.Saldo());

                s = app.Run("click OK") + Beli(app, "LvProduk", 1);
                Assert.Contains("activity StrukPembelianActivity", s);
                Assert.Contains("txtProduk TextView \"Pengisian Telkomsel 10.000\"", s);
                Assert.Contains("txtTanggal TextView \"" + DateTime.Now.ToString("dd MMMM yyyy", new CultureInfo("id-ID")), s);
                Assert.Contains("txtHarga TextView \"Rp. 10.500\"", s);
                // The serial number is exactly sixteen digits.
                Assert.True(Regex.IsMatch(s, "txtSN TextView \"\\d{16}\""));
                Assert.Contains("txtTujuan TextView \"081234567890\"", s);
                // 30000 - 10500 = 19500.
                Assert.Equal(19500, app.Saldo());
                // The home screen shows the same balance with a dot thousands separator.
                Assert.Contains("txtHomeSaldo TextView \"19.500\"", app.Run("click btnBack"));
            }
        }

        [Fact]
        public void EachPrefixShowsItsOperatorWithDataPackagesOnTheDataTabWhereOneIsBought()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 100000);
                app.Run("item gridView 0");
                // Each entry is number|operator|pulsa product|data product. Every number is typed
                // on the same screen, and the title must follow the prefix.
                foreach (var op in new[] { "081512345678|Indosat|Indosat 5.000|Indosat Data 2 GB 30 Hari", "089612345678|Three|Three 5.000|Three Data 2 GB 30 Hari",
                    "088112345678|SmartFren|Smartfren 5.000|Smartfren Data 4 GB 30 Hari", "083112345678|AXIS|Axis 5.000|Axis Data 2 GB 30 Hari",
                    "081787654321|XL|XL 5.000|XL Data 3 GB 30 Hari" })
                {
                    var f = op.Split('|');
                    // Tab 0 is reselected on each pass because the previous pass left tab 1
                    // showing.
                    var s = app.Run("type txtNoTelepon " + f[0], "tab viewpager 0");
                    Assert.Contains("txtPageTitle TextView \"Pulsa " + f[1] + "\"", s);
                    Assert.Contains("\"" + f[2] + "\"", s);
                    // A pulsa tab must not leak data products, and the reverse is checked on tab
                    // 1.
                    Assert.DoesNotContain(f[3], s);
                    s = app.Run("tab viewpager 1");
                    Assert.Contains("txtPageTitle TextView \"Data " + f[1] + "\"", s);
                    Assert.Contains("\"" + f[3] + "\"", s);
                    Assert.DoesNotContain(f[2], s);
                }

                // After the loop the XL number and the data tab are still active, so row 0 is the
                // XL data package.
                var r = Beli(app, "LvProduk", 0);
                Assert.Contains("txtProduk TextView \"Pengisian XL Data 3 GB 30 Hari\"", r);
                Assert.Contains("txtTujuan TextView \"081787654321\"", r);
                Assert.Contains("txtHarga TextView \"Rp. 30.000\"", r);
                // 100000 - 30000 = 70000.
                Assert.Equal(70000, app.Saldo());
                // The server saved one transaction, typed as data because it came from the data
                // tab.
                Assert.Equal("data", app.Server.S.Trx.Single().Tipe);
            }
        }

        [Fact]
        public void PlnTokenGameVoucherEMoneyVoucherDealTvGojekGrabAndCinemaBalanceEachEndOnTheReceipt()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                // Grid 6 takes a meter id in txt_input, and its receipt labels the target as
                // customer id.
                var s = BeliLain(app, 6, -1, "531234567890", 0);
                Assert.Contains("txtProduk TextView \"Pengisian Token PLN 20.000\"", s);
                Assert.Contains("lblTujuan TextView \"Id Pelanggan :\"", s);
                // The token serial is five dash-separated groups of four digits.
                Assert.True(Regex.IsMatch(s, "txtSN TextView \"\\d{4}(-\\d{4}){4}\""));
                Assert.Contains("\"Pengisian Free Fire 70 Diamond\"", BeliLain(app, 7, -1, "081234567890", 0));

                // Grid 4 lists the e-money issuers, and the back returns home before BeliLain
                // opens it again.
                s = app.Run("item gridView 4");
                foreach (var name in new[] { "E-TOLL Mandiri", "E-TOLL BNI", "Dana", "OVO", "BRIZZI" }) Assert.Contains("\"" + name + "\"", s);
                app.Run("back");
                Assert.Contains("\"Pengisian Saldo DANA 20.000\"", BeliLain(app, 4, 2, "081234567890", 0));
                Assert.Contains("\"Pengisian Voucher Burger King 50.000\"", BeliLain(app, 5, 4, "081234567890", 0));
                Assert.Contains("\"Pengisian Topas TV Paket 1 Bulan\"", BeliLain(app, 8, 1, "1234567890", 0));
                s = BeliLain(app, 9, 1, null, 0);
                Assert.Contains("\"Pengisian Go-Jek Driver 20.000\"", s);
                Assert.Contains("\"Pengisian Grab Customer 20.000\"", BeliLain(app, 10, 0, "081234567890", 0));
                Assert.Contains("\"Pengisian Tix.id 50.000\"", BeliLain(app, 11, 0, "081234567890", 0));
                // The prices in purchase order are 21500, 10000, 21000, 48500, 80000, 21000, 21000
                // and 51000, which total 274000, leaving 726000.
                Assert.Equal(1000000 - 21500 - 10000 - 21000 - 48500 - 80000 - 21000 - 21000 - 51000, app.Saldo());

                // The Burger King row, saved under the type the history knows, offers its receipt.
                s = app.Run("nav iv_history", "click listView1:3:btnMenu");
                // A settled row offers both the receipt and a status check.
                Assert.Contains("menu Lihat Struk | Cek Status", s);
                Assert.Contains("txtProduk TextView \"Pengisian Voucher Burger King 50.000\"", app.Run("click Lihat Struk"));
            }
        }

        [Fact]
        public void ReceiptIsSavedAsAnImageAndShared()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 50000);
                // Grid 7 is the game voucher screen, and row 1 there is 86 Diamond at a price
                // within the 50000 balance.
                var s = app.Run("item gridView 7", "type txt_input 081234567890") + Beli(app, "lv_list_produk", 1);
                Assert.Contains("txtProduk TextView \"Pengisian Mobile Legends 86 Diamond\"", s);
                s = app.Run("click btnSimpan");
                Assert.Contains("\"Bukti pembelian sudah tersimpan,ingin berbagi ?\"", s);
                // No media-scan line for a TRX file may appear in the output.
                Assert.DoesNotMatch(@"media scanned: .*/TRX [^/\n]*:", s);
                // Exactly one TRX png lands in the external My ALDERIX folder.
                Assert.Single(Directory.GetFiles(Path.Combine(AppSession.Data, "external", "My ALDERIX"), "TRX *.png"));
                // Sharing goes out as a SEND intent through the app's content provider, with the
                // space in the file name URL-escaped.
                Assert.Contains("outside: android.intent.action.SEND content://com.alderix.myralvetec.provider/TRX%20", app.Run("click Bagikan"));
            }
        }

        [Fact]
        public void HistoryListsTheDayReopensAReceiptAndCekStatusFindsAPendingPurchaseSettled()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 200000);
                app.Run("item gridView 0", "type txtNoTelepon 081234567890");
                // Row 0 (Telkomsel 5.000 at 5.800) settles at once.
                Beli(app, "LvProduk", 0);
                // The transaction id is the time in whole seconds: the second purchase starts in a later second.
                for (var second = DateTime.Now.Ticks / TimeSpan.TicksPerSecond; DateTime.Now.Ticks / TimeSpan.TicksPerSecond == second;) System.Threading.Thread.Sleep(10);
                // Row 4 is Telkomsel 100.000, which the server leaves pending.
                var s = app.Run("back", "type txtNoTelepon 081234567890") + Beli(app, "LvProduk", 4);
                Assert.Contains("\"Transaksi Telkomsel 100.000 ke 081234567890 sedang diproses, silahkan cek status transaksi\"", s);
                Assert.StartsWith("activity MainActivity", app.Run("click OK"));
                // Both purchases are charged while one is still pending: 200000 - 5800 - 98500 =
                // 95700.
                Assert.Equal(200000 - 5800 - 98500, app.Saldo());

                s = app.Run("nav iv_history");
                Assert.Contains("listView1 ListView (2)", s);
                // Each history row reads product - price.
                Assert.Contains("txtHistroyProduk TextView \"Telkomsel 5.000 - Rp. 5.800\"", s);
                Assert.Contains("txtHistroyProduk TextView \"Telkomsel 100.000 - Rp. 98.500\"", s);
                Assert.Contains("\"Transaksi menunggu, No.Tujuan : 081234567890\"", s);
                // Picking yesterday in the date filter empties the list, and picking today brings
                // both rows back.
                Assert.Contains("listView1 ListView (0)", app.Run("click linearListView1", "date " + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));
                Assert.Contains("listView1 ListView (2)", app.Run("click linearListView1", "date " + DateTime.Now.ToString("yyyy-MM-dd")));

                // Row 0 is the first, settled purchase.
                s = app.Run("click listView1:0:btnMenu", "click Lihat Struk");
                Assert.Contains("txtProduk TextView \"Pengisian Telkomsel 5.000\"", s);
                Assert.Contains("txtHarga TextView \"Rp. 5.800\"", s);

                // The pending row's menu offers only Cek Status.
                Assert.Contains("menu Cek Status", app.Run("back", "click listView1:1:btnMenu"));
                Assert.Contains("\"Pending Transaksi Telkomsel 100.000 ke 081234567890 masih diproses\"", app.Run("click Cek Status"));
                // The server settles the pending transaction, so the next Cek Status reports
                // success.
                app.Server.Command("settle");
                s = app.Run("click OK", "click listView1:1:btnMenu", "click Cek Status");
                // The serial number is the second backslash-separated field of the server's last
                // payment reply.
                var sn = app.Server.S.Bayar.Last().Reply.Split('\\')[1];
                Assert.Contains("\"SN: " + sn + " ,Tujuan: 081234567890\"", s);
                Assert.Equal("Sukses", app.Server.S.Trx.Last().Status);
                // After settling, the receipt carries that serial number.
                Assert.Contains("txtSN TextView \"" + sn + "\"", app.Run("click listView1:1:btnMenu", "click Lihat Struk"));
            }
        }

        [Fact]
        public void PendingTokenSettledAsFailedIsRefundedAndMarkedFailedByCekStatus()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 300000);
                app.Run("item gridView 6", "type txt_input 531234567890");
                // Row 3 of the PLN list is left pending and is charged at once: 300000 - 98500 =
                // 201500.
                Assert.Contains("sedang diproses", Beli(app, "lv_list_produk", 3));
                Assert.Equal(98500, app.Saldo());
                // Settling it as failed refunds the agent on the server.
                app.Server.Command("settle gagal");
                Assert.Equal(300000, app.Saldo());
                // Opening the history checks its pending rows.
                var s = app.Run("click OK", "nav iv_history");
                // The refund message quotes 201500, the amount charged at purchase.
                Assert.Contains("\"Gagal Transaksi gagal, saldo Rp 201500 dikembalikan\"", s);
                Assert.Contains("\"Tujuan 531234567890 Transaksi gagal, saldo Rp 201500 dikembalikan\"", s);
                Assert.Contains("lblHistoryStatus TextView \"Gagal\"", s);
            }
        }

        [Fact]
        public void ASuccessReplyOfThreeFieldsIsTakenForAFailureAndLeavesNoReceiptNorHistoryRow()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 50000);
                // The server's reply to a purchase, cut to `SUKSES\SN\name`.
                app.Rewrite("Jos.Client.Trx.Prepaid.Recharges", (f, r) => string.Join("\\", r.Split('\\').Take(3)));
                app.Run("item gridView 0", "type txtNoTelepon 081234567890");
                var s = Beli(app, "LvProduk", 1);
                // The cut reply is not read as a success: the app stays on the purchase screen and
                // shows the reply text instead of opening a receipt.
                Assert.StartsWith("activity PulsaDataActivity", s);
                Assert.Contains("txtReplay TextView \"Telkomsel 10.000\"", s);
                // The server records the transaction with status Unknown.
                Assert.Equal("Unknown", app.Server.S.Trx.Single().Status);
                // Nothing is added to the history.
                Assert.Contains("listView1 ListView (0)", app.Run("click OK", "back", "nav iv_history"));
            }
        }
    }
}
