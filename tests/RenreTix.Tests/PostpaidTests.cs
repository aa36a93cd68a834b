/*
 * Drives the postpaid bill screens, Home grid entries 12 to 18, through an AppSession: check a
 * bill with a customer id and a PIN, pay it with a PIN, then check the receipt, the balance and
 * the history. CekTagihan and Bayar wrap those two PIN steps. Bayar clicks the submit button on
 * the bill detail screen, so it only works after a successful CekTagihan. Other tests use the
 * server's "settle" command and Rewrite of a server reply to check pending payments and malformed
 * inquiry replies.
 */
using System;
using System.IO;
using Xunit;

namespace RenreTix.Tests
{
    // Postpaid bills (Home grid 12-18) checked, paid, receipt, history.
    public class PostpaidTests
    {
        // Home grid entry `menu`, list entry `item` (-1: the one preselected), customer id, "Cek Tagihan" and PIN.
        static string CekTagihan(AppSession app, int menu, int item, string id)
        {
            app.Run("item gridView " + menu);
            // With item -1 the product list is not touched and the preselected product is kept.
            if (item >= 0) app.Run("item lvProdukPasca " + item);
            // Returns the screen text after the PIN is processed, which is the bill detail on
            // success or a dialog on refusal.
            return app.Run("type txtIdPelanggan " + id, "click BtnCekTagihan", "type txtPIN 123456", "click btnProses");
        }

        static string Bayar(AppSession app) => app.Run("click btnSubmit", "type txtPIN 123456", "click btnProses");

        [Fact]
        public void HpBillRefusesShortIdAndOtherOperatorThenIsPaidListedAndItsReceiptReopened()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                // A three-digit number is refused as not valid.
                Assert.Contains("\"Nomor tujuan tidak valid\"", app.Run("item gridView 12", "type txtIdPelanggan 081", "click BtnCekTagihan"));
                // Typing a full number fills the product field.
                Assert.Contains("txtPilihProduk TextView \"Telkomsel Halo\"", app.Run("click OK", "type txtIdPelanggan 081234567890"));
                // Picking list item 0, whose product does not match the number, is refused, while
                // item 1 is accepted.
                Assert.Contains("\"Nomor pelanggan tidak sesuai dengan produk yang dipilih\"", app.Run("item lvProdukPasca 0", "click BtnCekTagihan"));

                var s = app.Run("click OK", "item lvProdukPasca 1", "click BtnCekTagihan", "type txtPIN 123456", "click btnProses");
                Assert.Contains("activity DetailTagihanActivity", s);
                Assert.Contains("txtNama TextView \"BUDI SANTOSO,\"", s);
                Assert.Contains("txtTagihan TextView \"Rp. 185.000\"", s);
                Assert.Contains("txtAdmin TextView \"Rp. 2.500\"", s);
                // The 185,000 bill plus the 2,500 admin fee gives 187,500.
                Assert.Contains("txtTotalBayar TextView \"Rp. 187.500\"", s);

                s = Bayar(app);
                Assert.Contains("activity BuktiPembayaranActivity", s);
                Assert.Contains("textNoTujuanPopUp TextView \"081234567890\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 187.500\"", s);
                // 500,000 minus 187,500 leaves 312,500.
                Assert.Equal(312500, app.Saldo());

                // Back from the receipt goes to the Home screen.
                Assert.StartsWith("activity MainActivity", app.Run("back"));
                s = app.Run("nav iv_history");
                Assert.Contains("txtHistroyProduk TextView \"Telkomsel Halo - Rp. 187.500\"", s);
                Assert.Contains("\"Pembayaran Telkomsel Halo Ke Nomor 081234567890 Berhasil\"", s);
                // "Lihat Struk" reopens the receipt, and back returns to the history list.
                s = app.Run("click listView1:0:btnMenu", "click Lihat Struk");
                Assert.Contains("activity BuktiPembayaranActivity", s);
                Assert.Contains("textnamaPelangganPopUp TextView \"BUDI SANTOSO\"", s);
                Assert.Contains("txtHistroyProduk TextView \"Telkomsel Halo - Rp. 187.500\"", app.Run("back"));
            }
        }

        [Fact]
        public void PlnBillShowsPeriodsAndMeterItsReceiptIsSavedAndSharedAndPayingTwiceIsRefused()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                var s = CekTagihan(app, 13, -1, "531234567890");
                Assert.Contains("lblTagihan TextView \"TAGIHAN PERIODE : JAN 2025 - FEB 2025\"", s);
                Assert.Contains("txtTujuan TextView \"R1/1300VA\"", s);
                // Grid 13 with its preselected product gives a 417,000 total.
                Assert.Contains("txtTotalBayar TextView \"Rp. 417.000\"", s);

                s = Bayar(app);
                Assert.Contains("textNoTujuanPopUp TextView \"JAN 2025 - FEB 2025\"", s);
                // The receipt shows the meter's start and end readings.
                Assert.Contains("txtStandMeter TextView \"00012345 00012718\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 417.000\"", s);

                s = app.Run("click btnSave");
                Assert.Contains("\"Struk Berhasil Tersimpan,Ingin Berbagi bukti pembayaran ?\"", s);
                // The same colon check as for hotel tickets, applied to the saved receipt's file
                // name.
                Assert.DoesNotMatch(@"media scanned: .*/TRX [^/\n]*:", s);
                // The receipt image is written under the session's external data folder with a
                // "TRX " name.
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(AppSession.Data, "external", "My ALDERIX"), "TRX *.png"));
                s = app.Run("click Bagikan");
                // The space in the "TRX " file name appears as %20 in the shared content URI.
                Assert.Contains("outside: android.intent.action.SEND content://com.alderix.myralvetec.provider/TRX%20", s);

                // Sharing closes the receipt onto the paid bill: paying it again, or checking it again, is refused.
                Assert.Contains("activity DetailTagihanActivity", s);
                // Paying the shared bill a second time is refused.
                Assert.Contains("\"Tagihan telah dibayarkan\"", Bayar(app));
                Assert.Contains("\"Tagihan telah dibayarkan\"", app.Run("click OK", "back", "click BtnCekTagihan", "type txtPIN 123456", "click btnProses"));
                // 1,000,000 minus 417,000 leaves 583,000, which shows the bill was charged only
                // once.
                Assert.Equal(583000, app.Saldo());
            }
        }

        [Fact]
        public void TelkomBillOfTwoMonthsListsEachMonth()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                var s = CekTagihan(app, 14, -1, "122334455667");
                Assert.Contains("txtNama TextView \"CV MAJU JAYA,\"", s);
                // Both billed months appear on the detail screen.
                Assert.Contains("\"FEB 2025\"", s);
                Assert.Contains("txtTotalBayar TextView \"Rp. 665.000\"", s);

                s = Bayar(app);
                Assert.Contains("txtTarifDaya TextView \"122334455667\"", s);
                // The receipt lists each billed month under a "Bulan Tagihan" header.
                Assert.Contains("\"Bulan Tagihan\"", s);
                Assert.Contains("\"JAN 2025\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 665.000\"", s);
            }
        }

        [Fact]
        public void TvBillIsPaidWhileAProductInTroubleIsRefused()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                // Product 4 of grid 15 is refused as in trouble, and product 0 is then checked
                // with a new id.
                Assert.Contains("\"Maaf, produk sedang gangguan\"", CekTagihan(app, 15, 4, "99887766"));

                var s = app.Run("click OK", "item lvProdukPasca 0", "type txtIdPelanggan 1234567890", "click BtnCekTagihan", "type txtPIN 123456", "click btnProses");
                Assert.Contains("txtNama TextView \"ARIF RAHMAN,\"", s);
                Assert.Contains("txtTotalBayar TextView \"Rp. 141.500\"", s);

                s = Bayar(app);
                // For this bill the receipt's destination label reads "Periode" and holds the
                // billed month.
                Assert.Contains("textLabelNoTujuan TextView \"Periode\"", s);
                Assert.Contains("textNoTujuanPopUp TextView \"MAR 2025\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 141.500\"", s);
            }
        }

        [Fact]
        public void PdamAreasComeFromTheServerAndTheBillShowsChargeAndFine()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                var s = app.Run("item gridView 16");
                // The area list of grid 16 holds four entries served by the server.
                Assert.Contains("lvProdukPasca ListView (4)", s);
                Assert.Contains("txtproduk TextView \"PDAM Tirtanadi Medan\"", s);

                s = CekTagihan(app, 16, 1, "2002345");
                Assert.Contains("txtKode TextView \"PDAM Tirtawening Kota Bandung Anda\"", s);
                Assert.Contains("txtBeban TextView \"Rp. 5.000\"", s);
                Assert.Contains("txtDenda TextView \"Rp. 0\"", s);
                // The 75,000 total is shown with the charge and the fine broken out.
                Assert.Contains("txtTotalBayar TextView \"Rp. 75.000\"", s);

                s = Bayar(app);
                Assert.Contains("textNoTujuanPopUp TextView \"JL. DAGO NO. 21 BANDUNG\"", s);
                // The receipt shows the address in the destination field and the two meter
                // readings.
                Assert.Contains("txtStandMeter TextView \"0876 0894\"", s);
                Assert.Contains("txtPinalty TextView \"Rp. 5.000\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 75.000\"", s);
            }
        }

        [Fact]
        public void FinanceBillShowsInstalmentPlateAndPenalty()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 2000000);
                var s = CekTagihan(app, 17, 7, "3456789");
                // The finance bill's header names the instalment number, and the destination holds
                // the plate.
                Assert.Contains("lblTagihan TextView \"TAGIHAN ANGSURAN KE : 20\"", s);
                Assert.Contains("txtTujuan TextView \"L 5678 KL\"", s);
                Assert.Contains("txtDenda TextView \"Rp. 25.000\"", s);
                Assert.Contains("txtTotalBayar TextView \"Rp. 1.280.000\"", s);

                s = Bayar(app);
                Assert.Contains("txtTarifDaya TextView \"SURABAYA\"", s);
                // The receipt's tariff and meter fields keep their ids but hold the city and the
                // vehicle here.
                Assert.Contains("txtStandMeter TextView \"HONDA BRIO\"", s);
                Assert.Contains("txtAngsuranKe TextView \"20\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 1.280.000\"", s);
            }
        }

        [Fact]
        public void BpjsBillShowsArrears()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                var s = CekTagihan(app, 18, -1, "8888809876543210");
                Assert.Contains("txtNama TextView \"HARYANTO,\"", s);
                Assert.Contains("txtDenda TextView \"Rp. 100.000\"", s);
                // The 302,500 total includes 100,000 of arrears.
                Assert.Contains("txtTotalBayar TextView \"Rp. 302.500\"", s);

                s = Bayar(app);
                Assert.Contains("lblTarifDaya TextView \"Sisa Tunggakan\"", s);
                // The receipt shows the arrears as a raw number, without formatting.
                Assert.Contains("txtTarifDaya TextView \"100000\"", s);
                Assert.Contains("textTotalPopUp TextView \"Rp. 302.500\"", s);
            }
        }

        [Fact]
        public void PendingPaymentIsListedAndCekStatusAsksTheServerUntilItSucceeds()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                CekTagihan(app, 16, 2, "3003456");
                // Area item 2 yields a payment that is still in process rather than a receipt.
                Assert.Contains("\"Pembayaran PDAMJKT 3003456 sedang diproses\"", Bayar(app));

                var s = app.Run("click OK", "nav iv_history");
                Assert.Contains("txtHistroyProduk TextView \"PAM Jaya DKI Jakarta - Rp. 154.500\"", s);
                // The pending payment is listed with status Menunggu.
                Assert.Contains("lblHistoryStatus TextView \"Menunggu\"", s);
                // "Cek Status" asks the server and still gets the pending answer.
                Assert.Contains("\"Pending Transaksi Pembayaran PDAMJKT 3003456", app.Run("click listView1:0:btnMenu", "click Cek Status"));

                // The settle command completes the pending payment, so the next "Cek Status"
                // reports success and updates the history row.
                app.Server.Command("settle");
                s = app.Run("click OK", "click listView1:0:btnMenu", "click Cek Status");
                Assert.Contains("\"Pembayaran PAM Jaya DKI Jakarta Ke Nomor 3003456 Berhasil\"", s);
                Assert.Contains("lblHistoryStatus TextView \"Sukses\"", s);
                // The receipt can be opened only once the payment has succeeded.
                Assert.Contains("textnamaPelangganPopUp TextView \"BAMBANG SUTRISNO\"", app.Run("click listView1:0:btnMenu", "click Lihat Struk"));
            }
        }

        [Fact]
        public void InquiryReplyOfAnotherFieldCountIsNotTakenForABill()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 500000);
                // The server's reply to an HP bill inquiry, one field added.
                bool extra = true;
                // Rewrite changes the server's reply for the named handler, and appending a
                // backslash-led part adds one field. The lambda reads extra on each reply, so
                // setting it to false later restores normal replies without a new Rewrite.
                app.Rewrite("Alderix.Client.Trx.Postpaid.HpPaska", (f, r) => extra ? r + "\\x" : r);
                var s = CekTagihan(app, 12, -1, "081234567890");
                // A reply with one field too many keeps the product screen open and shows an alert
                // instead of the bill.
                Assert.StartsWith("activity ProdukPascaActivity", s);
                Assert.Contains("dialog AlertDialog", s);

                extra = false;
                // In the same session, the normal reply opens the bill detail again.
                Assert.StartsWith("activity DetailTagihanActivity", app.Run("click OK", "click BtnCekTagihan", "type txtPIN 123456", "click btnProses"));
            }
        }
    }
}
