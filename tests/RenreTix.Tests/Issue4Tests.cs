using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace RenreTix.Tests
{
    // Issue 4: prepaid purchases (pulsa, data, PLN token, vouchers, e-money...), receipts and the transaction history.
    public class Issue4Tests
    {
        static long Saldo(AppSession app) => app.Server.S.Agents.Find(a => a.KodeAgen != "").Saldo;

        // Taps product `row` of `list`, types the PIN and sends it.
        static string Beli(AppSession app, string list, int row, string pin = "123456") =>
            app.Run("item " + list + " " + row, "type txtPIN " + pin, "click btnYes");

        [Fact]
        public void PulsaIsBoughtForATelkomselNumberWhileShortNumberUnknownPrefixLowBalanceAndWrongPinAreRefused()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 30000);
                var s = app.Run("item gridView 0", "type txtNoTelepon 081234567");
                Assert.Contains("txtPageTitle TextView \"Pulsa Telkomsel\"", s);
                Assert.Contains("\"Nomor tujuan tidak valid\"", app.Run("item LvProduk 0"));
                s = app.Run("click OK", "type txtNoTelepon 09991234567");
                Assert.Contains("txtErrorMsg TextView \"Produk tidak tersedia\"", s);
                Assert.Contains("LvProduk ListView (0)", s);

                app.Run("type txtNoTelepon 081234567890");
                Assert.Contains("\"Saldo Tidak Mencukupi\"", app.Run("item LvProduk 3"));
                Assert.Contains("\"GAGAL PIN salah\"", app.Run("click OK") + Beli(app, "LvProduk", 1, "111111"));
                Assert.Equal(30000, Saldo(app));

                s = app.Run("click OK") + Beli(app, "LvProduk", 1);
                Assert.Contains("activity StrukPembelianActivity", s);
                Assert.Contains("txtProduk TextView \"Pengisian Telkomsel 10.000\"", s);
                Assert.Contains("txtTanggal TextView \"" + DateTime.Now.ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("id-ID")), s);
                Assert.Contains("txtHarga TextView \"Rp. 10.500\"", s);
                Assert.True(Regex.IsMatch(s, "txtSN TextView \"\\d{16}\""));
                Assert.Contains("txtTujuan TextView \"081234567890\"", s);
                Assert.Equal(19500, Saldo(app));
                Assert.Contains("txtHomeSaldo TextView \"19.500\"", app.Run("click btnBack"));
            }
        }
    }
}
