/*
 * Tests the train ticket flow end to end through AppSession commands, with a real server object
 * reachable as app.Server. Cari opens the train screen and searches the default route for the
 * shared date Tgl, and Pesan books a listed train by filling each passenger and the booker. Tahan
 * books PRIORITY seats straight on the server with Handle requests, so the app later sees fewer
 * seats or a sold-out train. Tests check the screen dumps alongside the server's KaiBookings list
 * and the agent's Saldo. A test must call Tahan before it books through the app, because
 * KaiBookings[1] is the app's booking only when Tahan's comes first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenreTix.Server;
using Xunit;

namespace RenreTix.Tests
{
    // Train tickets: stations, schedule, booking, seats, payment, ticket and its history, on the device
    // against the server in process.
    public class TrainTests
    {
        /// <summary>
        /// Set once for the class to a date seven days ahead. Both the app's date picker and the
        /// server's booking request use this same string.
        /// </summary>
        static readonly string Tgl = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");

        // Opens the train screen, sets the date and passengers, and searches GMR-BD.
        static string Cari(AppSession app, int dewasa, int bayi = 0)
        {
            // The adult spinner starts at one, so it takes index dewasa - 1, while the infant
            // spinner starts at zero and takes the count itself. For example, Cari(app, 2, 1)
            // selects adult item 1 and infant item 1.
            return app.Run("item gridView 2", "click txtTglKai", "date " + Tgl, "item SpinDewasa " + (dewasa - 1), "item SpinBayi " + bayi, "click ButtonCari");
        }

        // Orders schedule row `row`: each passenger's form, then the booker; returns what the last command printed.
        static string Pesan(AppSession app, int row, int dewasa, int bayi = 0, bool konfirm = true)
        {
            app.Run("click LvJadwalKereta:" + row + ":pesanTiketKereta");
            // Adult forms come first in lvpesankai, and each gets a distinct id ending in its
            // position.
            for (int i = 0; i < dewasa; i++)
                app.Run("item lvpesankai " + i, "type txtNamaPemesanKAI Penumpang " + (i + 1), "type txtIDPemesanKAI 320101010190000" + (i + 1), "click BtnSimpan");
            // Infant forms follow the adults at index dewasa + i, and each gets a birth date six
            // months back.
            for (int i = 0; i < bayi; i++)
                app.Run("item lvpesankai " + (dewasa + i), "type txtNamaPemesanKAI Bayi " + (i + 1), "click txtTanggalLahir", "date " + DateTime.Today.AddMonths(-6).ToString("yyyy-MM-dd"), "click BtnSimpan");
            var shown = app.Run("type txtNamaPemesanKAI Budi Santoso", "type textNotelpPemesanKAI 081234567890", "type textEmailPemesanKAI budi@example.com");
            // With konfirm false the booking is not sent, so the caller can test validation on the
            // filled form first.
            return konfirm ? app.Run("click btnkonfirmkai") : shown;
        }

        // Another booking holds n seats of the PRIORITY train P20, made through the server's own requests.
        static void Tahan(AppSession app, int n)
        {
            // Uses the first agent with a non-empty code to log in to the server directly, which
            // returns a token for the booking request.
            var a = app.Server.S.Agents.Find(x => x.KodeAgen != "");
            var token = app.Server.Handle("_type=Alderix.Client.Ticket.Login&KodeAgen=" + a.KodeAgen + "&Pin=123456&KodeTiket=0");
            var pax = "Lain 1|33001|Adult|";
            // For n = 3 this builds "Lain 1|33001|Adult|/Lain 2|33002|Adult|/Lain 3|33003|Adult|".
            for (int i = 2; i <= n; i++) pax += "/Lain " + i + "|3300" + i + "|Adult|";
            // The passenger list is URL-escaped because it contains pipes and slashes. The request
            // must answer SUKSES, so a failed hold stops the test here instead of skewing seat
            // counts later.
            Assert.StartsWith("SUKSES", app.Server.Handle("_type=Alderix.Client.Ticket.KAI.Booking&KodeAgen=" + a.KodeAgen + "&Token=" + token + "&TglBerangkatYYYYMMDD=" + Tgl
                + "&KodeAwal=GMR&KodeTujuan=BD&TotalPenumpangDewasa=" + n + "&TotalPenumpangBayi=0&NamaPemesan=Lain&NoHpPemesan=0811&NoKA=P20&Kelas=PRIORITY&SubKelas=P&Penumpang=" + Uri.EscapeDataString(pax)));
        }


        [Fact]
        public void Job1_StationsPickedByCityOrNameWithDateAndPassengers()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                var shown = app.Run("item gridView 2");
                Assert.Contains("txtKodeSts TextView \"GMR\"", shown);
                Assert.Contains("txtNamaStsTujuan TextView \"Bandung\"", shown);

                // A city search for jakarta returns two stations.
                shown = app.Run("click CvTujuan", "type txtcari jakarta");
                Assert.Contains("ListStation ListView (2)", shown);
                Assert.Contains("\"Pasar Senen\"", shown);
                // Choosing Gambir as the destination makes it equal to the GMR origin, and the
                // search is refused.
                shown = app.Run("type txtcari gambir", "item ListStation 0", "click ButtonCari");
                Assert.Contains("Stasiun awal dan tujuan tidak boleh sama", shown);

                // Adult item 1 means two adults and infant item 2 means two infants, which gives
                // the 4 passengers asserted below.
                shown = app.Run("click OK", "click CvTujuan", "type txtcari yogya", "item ListStation 0", "click txtTglKai", "date " + Tgl, "item SpinDewasa 1", "item SpinBayi 2");
                Assert.Contains("txtKodeStsTujuan TextView \"YK\"", shown);
                // The date picked as yyyy-MM-dd is shown as dd-MM-yyyy.
                Assert.Contains("txtTglKai TextView \"" + DateTime.Parse(Tgl).ToString("dd-MM-yyyy") + "\"", shown);
                shown = app.Run("click ButtonCari");
                Assert.Contains("activity JadwalKeretaActivity", shown);
                Assert.Contains("txtHeadStasiunAkhir TextView \"Yogyakarta\"", shown);
                Assert.Contains("txtJmlPenumpang TextView \"4 Penumpang\"", shown);
                Assert.Contains("TAKSAKA (8)", shown);
            }
        }

        [Fact]
        public void Job2_ScheduleListsTrainsAndASoldOutTrainCannotBeBooked()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                // Holding 4 seats sells out the PRIORITY train, which then shows HABIS in row 1.
                Tahan(app, 4);
                var shown = Cari(app, 1);
                Assert.Contains("LvJadwalKereta ListView (3)", shown);
                Assert.Contains("namaKereta TextView \"ARGO PARAHYANGAN (20)\"", shown);
                Assert.Contains("delayKereta TextView \"EKSEKUTIF (A)\"", shown);
                Assert.Contains("perjalananKeretaAwal TextView \"Gambir\\n05:00\"", shown);
                Assert.Contains("perjalananKeretaAkhir TextView \"Bandung\\n08:10\"", shown);
                Assert.Contains("hargaPesanan TextView \"Rp. 150.000\"", shown);
                Assert.Contains("sisaKursi TextView \"Sisa : 104 Kursi\"", shown);
                Assert.Contains("sisaKursi TextView \"Kursi Habis\"", shown);
                Assert.Contains("pesanTiketKereta Button \"HABIS\"", shown);

                // Tapping the sold-out row stays on the schedule, while row 0 opens the booking
                // form.
                Assert.Contains("activity JadwalKeretaActivity", app.Run("click LvJadwalKereta:1:pesanTiketKereta"));
                Assert.Contains("activity PesanKAIActivity", app.Run("click LvJadwalKereta:0:pesanTiketKereta"));
            }
        }

        [Fact]
        public void ScheduleRecordsOfAnotherFieldCountAreSkipped()
        {
            using (var app = new AppSession())
            {
                // Appends one record with 8 fields and one with 10. Neither may be listed, so the
                // list keeps the server's 3 trains.
                app.Rewrite("Alderix.Client.Ticket.KAI.Jadwal", (f, r) => r + "\\99|KURANG|EKONOMI|C|07:00|10:00|3j 0m|50000\\98|LEBIH|EKONOMI|C|07:00|10:00|3j 0m|50000|9|x");
                app.LogIn();
                var shown = Cari(app, 1);
                Assert.Contains("LvJadwalKereta ListView (3)", shown);
                Assert.DoesNotContain("KURANG", shown);
                Assert.DoesNotContain("LEBIH", shown);
            }
        }

        [Fact]
        public void Job3_BookingShowsCodePricesAndSeatsAndTheTripSummary()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                Cari(app, 2, 1);
                // Two adults and one infant, with the booking not yet confirmed.
                var shown = Pesan(app, 0, 2, 1, false);
                Assert.Contains("Masukan alamat email yang valid !", app.Run("type textEmailPemesanKAI budi@contoh", "click btnkonfirmkai"));
                // The invalid email was caught in the app, so no booking reached the server.
                Assert.True(app.Server.S.KaiBookings.Count == 0);

                shown = app.Run("click OK", "type textEmailPemesanKAI budi@example.com", "click relativeLayout60");
                Assert.Contains("activity DetailPerjalananActivity", shown);
                Assert.Contains("txtNamaKeretaDetailPesananKAI TextView \"ARGO PARAHYANGAN (20)\"", shown);
                Assert.Contains("txtKodeStasiunTujuanDetailPesanan TextView \"Bandung\"", shown);
                Assert.Contains("txtNamaStasiunTujuanDetailPesanan TextView \"Bandung\"", shown);
                // 2 × 150000 = 300000, so the infant adds no fare.
                Assert.Contains("txtHargaDetailPesanan TextView \"Rp. 300.000\"", shown);
                Assert.Contains("txtJumlahPenumpangDetailPesananKAI TextView \"Dewasa 2, Bayi 1\"", shown);

                shown = app.Run("back", "click btnkonfirmkai");
                var b = app.Server.S.KaiBookings[0];
                Assert.Contains("activity DetailPesananActivity", shown);
                Assert.Contains("txtKodeBookTiketKAI TextView \"" + b.Kode + "\"", shown);
                Assert.Contains("txtEmailPesanTiketKAI EditText \"budi@example.com\"", shown);
                Assert.Contains("HargaKAI TextView \"Rp. 300.000\"", shown);
                Assert.Contains("AdmKAI TextView \"Rp. 7.500\"", shown);
                // 300000 plus 7500 admin gives 307500.
                Assert.Contains("TotalBayarKAI TextView \"Rp. 307.500\"", shown);
                // Only the two adults get seats, and the infant is listed without one.
                Assert.Contains("textKursiPNP TextView \"Kursi : EKS-1/1A\"", shown);
                Assert.Contains("textKursiPNP TextView \"Kursi : EKS-1/1B\"", shown);
                Assert.Contains("textNamaPNP TextView \"Bayi 1\"", shown);
            }
        }

        [Fact]
        public void BookingRefusedWhenTheSeatsRunOut()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                // Holding 3 of the 4 PRIORITY seats leaves the 1 seat asserted next.
                Tahan(app, 3);
                Assert.Contains("sisaKursi TextView \"Sisa : 1 Kursi\"", Cari(app, 2));
                var shown = Pesan(app, 1, 2);
                Assert.Contains("Booking gagal, Sisa tempat duduk sudah habis", shown);
                // The only booking is Tahan's, so the refused booking stored nothing.
                Assert.True(app.Server.S.KaiBookings.Count == 1);
                Assert.Contains("activity HomeKAI", app.Run("click OK"));
            }
        }

        [Fact]
        public void Job4_SeatMapWithAisleGapsAndTakenSeats_MovesTheSeat()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                // The held seat is PRI-1/1A, so the app's passenger gets 1B.
                Tahan(app, 1);
                Cari(app, 1);
                Assert.Contains("Kursi : PRI-1/1B", Pesan(app, 1, 1));

                var shown = app.Run("click BtnPilihKursi");
                Assert.Contains("activity PilihKursiKAI", shown);
                Assert.Contains("spinner Spinner (1)\n    [0] - TextView \"PRI-1\"", shown);
                // Strips each button line's indentation and id so the seat table can be compared
                // as one string.
                var table = System.Text.RegularExpressions.Regex.Replace(shown, "\n +\\S+ Button", "\nButton");
                // 1A is disabled because it is held, the aisle gaps are disabled blanks, and 1B,
                // 2A and 2B stay selectable.
                Assert.Contains("LayoutTableKursi TableLayout\nButton \"1A\" [disabled]\nButton [disabled]\nButton \"1B\"\nButton \"2A\"\nButton [disabled]\nButton \"2B\"\nButton \"Selesai\"", table);

                shown = app.Run("item gv 0", "click 2B", "click button7");
                Assert.Contains("Pindah kursi berhasil", shown);
                // Index 1 is the app's booking, because Tahan's booking is index 0.
                Assert.Contains("PRI-1/2B", app.Server.S.KaiBookings[1].Penumpang);
                shown = app.Run("click OK");
                Assert.Contains("activity DetailPesananActivity", shown);
                Assert.Contains("textKursiPNP TextView \"Kursi : PRI-1/2B\"", shown);
            }
        }

        [Fact]
        public void Job5to7_PayIssuesTheTicket_SaveAndShareIt_HistoryReopensIt()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                Cari(app, 1);
                Pesan(app, 0, 1);
                var agent = app.Server.S.Agents.Find(a => a.KodeAgen != "");
                var b = app.Server.S.KaiBookings[0];

                // A wrong PIN charges nothing and leaves the booking Booked.
                var shown = app.Run("click BtnIssuedTicked", "type txtPIN 654321", "click btnProses");
                Assert.Contains("PIN salah", shown);
                Assert.Equal(1000000, agent.Saldo);
                Assert.Equal("Booked", b.Status);

                shown = app.Run("click OK", "click BtnIssuedTicked", "type txtPIN 123456", "click btnProses");
                Assert.Contains("activity TiketActivity", shown);
                Assert.Contains("IvQrCode ImageView [bitmap]", shown);
                Assert.Contains("TvQrCode TextView \"" + b.Kode + "\"", shown);
                Assert.Contains("txtStasiunTujuanKAI TextView \"Bandung, Bandung\"", shown);
                Assert.Contains("txtHargaTiketDewasa TextView \"Rp. 150.000\"", shown);
                // 150000 fare plus 7500 admin.
                Assert.Contains("txtamoundpaid TextView \"Rp. 157.500\"", shown);
                Assert.Equal(1000000 - 157500, agent.Saldo);
                Assert.Equal("Issued", b.Status);

                shown = app.Run("click btnSimpanTiket");
                Assert.Contains("Tiket KAI berhasil tersimpan, ingin berbagi ?", shown);
                Assert.DoesNotMatch(@"media scanned: .*/TRX [^/\n]*:", shown);
                Assert.True(Directory.GetFiles(Path.Combine(AppSession.Data, "external", "My ALDERIX"), "TRX *.png").Length == 1);
                Assert.Contains("outside: android.intent.action.SEND content://com.alderix.mycaltevelsystem.provider/", app.Run("click Bagikan"));

                // After a restart only the PIN login is repeated, and the ticket still appears in
                // history and reopens with its code, booker and seat.
                app.Restart();
                shown = app.Run("type txtPIN 123456", "click btnLogIn", "nav iv_history");
                Assert.Contains("txtHistroyProduk TextView \"Tiket KAI - Rp. 157.500\"", shown);
                shown = app.Run("click listView1:0:btnMenu", "click Lihat Tiket");
                Assert.Contains("activity TiketActivity", shown);
                Assert.Contains("TvQrCode TextView \"" + b.Kode + "\"", shown);
                Assert.Contains("txtNamaPemesanKAI TextView \"Budi Santoso\"", shown);
                Assert.Contains("textKursiPNP TextView \"Kursi : EKS-1/1A\"", shown);
                Assert.Contains("txtHargaTiketDewasa TextView \"Rp. 150.000\"", shown);
                Assert.Contains("txtamoundpaid TextView \"Rp. 157.500\"", shown);
            }
        }
    }
}
