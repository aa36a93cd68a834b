/*
 * Runs flight booking end to end on the phone against an in-process server: airport choice,
 * one-way and return searches, passenger and booker forms, ordering, PIN payment, the ticket,
 * cancellation and history. The helpers chain UI steps in the order the app needs them: Cari sets
 * the departure date (optionally the destination, return date and extra passengers) before
 * searching, Penumpang fills and saves one passenger row, Pemesan books, and Bayar pays.
 * Assertions read the printed screen as well as the server's Orders, PstSearches, Tokens and
 * console output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreTix.Server;
using Xunit;

namespace RenreTix.Tests
{
    // Flight tickets: airports, one-way and return searches, order, payment, ticket, cancel and history,
    // on the device against the server in process.
    public class FlightTests
    {
        /// <summary>
        /// The departure date for every search, a week from today. Return trips reuse the same
        /// date, and the return-time checks in Job3 depend on that.
        /// </summary>
        static readonly DateTime Tgl = DateTime.Today.AddDays(7);
        /// <summary>
        /// The picker command in yyyy-MM-dd form.
        /// </summary>
        static readonly string Date = "date " + Tgl.ToString("yyyy-MM-dd");

        // Opens the flight screen; `to` (a city typed in the airport search) replaces DPS; return trips come back the same day.
        static string Cari(AppSession app, string to = null, bool pp = false, int anak = 0, int bayi = 0)
        {
            // Grid row 1 opens the flight screen. The departure date is always set, because Job1
            // shows that a search without it is refused.
            app.Run("item gridView 1", "click LinearTglBerangkat", Date);
            // The typed city filters LvBandara and row 0 is taken, so the text must put the wanted
            // airport first.
            if (to != null) app.Run("click LinearAkhir", "type txt_cari " + to, "item LvBandara 0");
            // The return leg gets the same date as departure.
            if (pp) app.Run("click btnPP", "click LinearTglPulang", Date);
            // Passenger counts only add to the default single adult, so child and infant rows
            // follow row 0 in lv_penumpang.
            if (anak + bayi > 0)
            {
                app.Run("click LinearPenumpang");
                for (int i = 0; i < anak; i++) app.Run("click btnAnakTambah");
                for (int i = 0; i < bayi; i++) app.Run("click btnBayiTambah");
                app.Run("click btnProses");
            }
            return app.Run("click btnCari");
        }

        // Fills passenger row `row` (kind a/c/i picks the birth year), with a passport number when asked, then saves.
        static string Penumpang(AppSession app, int row, string nama, char kind = 'a', string paspor = null)
        {
            // SpinTahun takes an index, not a year. An adult gets 1990 − 1945 = 45, a child 13,
            // and an infant 2 plus the years between today and Tgl, which becomes 3 when Tgl falls
            // in the next year. An infant also takes month index Tgl.Month − 1, while others take
            // month 0.
            var tahun = kind == 'a' ? 1990 - 1945 : kind == 'c' ? 13 : Tgl.Year - DateTime.Today.Year + 2;
            app.Run("item lv_penumpang " + row, "type txtNamaDepanPenumpang " + nama, "type txtNamaBelakangPenumpang Santoso",
                "click txtTglLahirPenumpang", "item SpinTahun " + tahun, "item SpinBulan " + (kind == 'i' ? Tgl.Month - 1 : 0), "click btnOke");
            // The passport number is typed only when asked for. Job4 shows that saving without one
            // is refused on an international trip.
            if (paspor != null) app.Run("type txtNoPassportPenumpang " + paspor);
            return app.Run("click btnSimpannDetailPenumpang");
        }

        /// <summary>
        /// Books with a fixed booker. The server creates the order at this step, unless the balance
        /// check refuses it first (see the last test).
        /// </summary>
        static string Pemesan(AppSession app) =>
            app.Run("type edt_nama_depan Budi", "type edt_nama_belakang Santoso", "type edt_no_telepon 081234567890", "type edt_email budi@example.com", "click btn_booking");

        // The list row that shows a flight code.
        static int Row(string shown, string code) => int.Parse(System.Text.RegularExpressions.Regex.Match(shown, @"\[(\d+)\][^\[]*" + code).Groups[1].Value);

        /// <summary>
        /// Pays the open order with the same PIN LogIn set.
        /// </summary>
        static string Bayar(AppSession app) => app.Run("click btnBayar", "type txtPIN 123456", "click btnProses");


        [Fact]
        public void Job1_AirportsPickedAndSwapped_SameAirportAndEarlyReturnRefused()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // The flight screen defaults to CGK as origin and Denpasar as destination.
                var shown = app.Run("item gridView 1");
                Assert.Contains("activity HomePesawatActivity", shown);
                Assert.Contains("txtKodeDaerahAwal TextView \"CGK\"", shown);
                Assert.Contains("txtKotaAkhir TextView \"Denpasar\"", shown);

                // Typing sura leaves a single airport. After it is chosen as origin, btnRefresh
                // swaps the two ends, so DPS becomes the origin and Surabaya the destination.
                shown = app.Run("click LinearAwal", "type txt_cari sura");
                Assert.Contains("LvBandara ListView (1)", shown);
                shown = app.Run("item LvBandara 0", "click btnRefresh");
                Assert.Contains("txtKodeDaerahAwal TextView \"DPS\"", shown);
                Assert.Contains("txtKotaAkhir TextView \"Surabaya\"", shown);

                // Row 1 of the unfiltered list matches the origin, which the same-airport check
                // refuses. With Jakarta as destination, the missing date is refused next.
                shown = app.Run("click LinearAkhir", "item LvBandara 1", "click btnCari");
                Assert.Contains("Bandara awal dan tujuan tidak boleh sama", shown);
                shown = app.Run("click OK", "click LinearAkhir", "type txt_cari jakarta", "item LvBandara 0", "click btnCari");
                Assert.Contains("Pilih tanggal berangkat terlebih dahulu", shown);

                // One adult added to the default gives 2 Dewasa. A return date a day before
                // departure is refused, and PicksSearches stays empty because no search reached
                // the server.
                shown = app.Run("click OK", "click LinearPenumpang", "click btnDewasaTambah", "click btnAnakTambah", "click btnBayiTambah", "click btnProses",
                    "click btnPP", "click LinearTglBerangkat", Date, "click LinearTglPulang", "date " + Tgl.AddDays(-1).ToString("yyyy-MM-dd"));
                Assert.Contains("txtJmlPenumpang TextView \"2 Dewasa, 1 Anak, 1 Bayi\"", shown);
                Assert.Contains("txtTglBerangkat TextView \"" + Tgl.ToString("dd-MM-yyyy") + "\"", shown);
                Assert.Contains("Tanggal keberangkatan tidak boleh lebih besar dari tanggal pulang", app.Run("click btnCari"));
                Assert.Empty(app.Server.S.PstSearches);
            }
        }

        [Fact]
        public void Job2_OneWaySearch_TransitFlightDetails_ChooseOpensTheServersForm()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // One adult and one child to Denpasar give nine flights, among them JT-34, a
                // transit via SUB and a 1,500,000 fare.
                var shown = Cari(app, anak: 1);
                Assert.Contains("activity JadwalPesawatActivity", shown);
                Assert.Contains("LvJadwalPenerbangan ListView (9)", shown);
                Assert.Contains("namapenerbangan TextView \"JT-34\"", shown);
                Assert.Contains("txtTransit TextView \" | SUB \"", shown);
                Assert.Contains("tvHarga TextView \"Rp. 1.500.000\"", shown);

                // Row 1's detail screen lists three rows for its transit trip, including the 1j
                // 30m layover and the SUB airport.
                shown = app.Run("click LvJadwalPenerbangan:1:llDetailPenerbangan");
                Assert.Contains("activity DetailPenerbanganActivity", shown);
                Assert.Contains("LvDetailPenerbangan ListView (3)", shown);
                Assert.Contains("textView_layover_alderix TextView \"1j 30m\"", shown);
                Assert.Contains("textView_no_penerbangan_alderix TextView \"LION AIR JT-828\"", shown);
                Assert.Contains("textView_kode_bandara_ke_detail_alderix TextView \"SUB\"", shown);

                // Row 4 (JT-34) opens the order form. Row 1 of lv_penumpang is the child, with no
                // birth date yet and 20 Kg baggage, and unlike the Singapore trip in Job4 there is
                // no passport field.
                shown = app.Run("click btn_back", "click LvJadwalPenerbangan:4:btnPilih");
                Assert.Contains("activity PesanTiketActivity", shown);
                Assert.Contains("txt_kode_penerbangan_detail TextView \"LION AIR JT-34\"", shown);
                Assert.Contains("txttitle TextView \"Penumpang Anak 1\"", shown);
                shown = app.Run("item lv_penumpang 1");
                Assert.Contains("txtTglLahirPenumpang TextView \"<Pilih Tanggal Lahir>\"", shown);
                Assert.Contains("txtBagasiPergi TextView \"Bagasi 20 Kg\"", shown);
                Assert.DoesNotContain("linearnopassport", shown);
            }
        }

        [Fact]
        public void Job3_ReturnSearch_AReturnLeavingBeforeTheOutboundArrivesIsRefused()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // A return trip to the airport found by sing. The outbound list is titled Jadwal
                // Pergi.
                var shown = Cari(app, "sing", true);
                Assert.Contains("txtPilihMaskapai TextView \"Jadwal Pergi\"", shown);
                Assert.Contains("namapenerbangan TextView \"GA-836\"", shown);

                // Outbound row 1 (GA-836) opens the return list from SIN. Return row 0 leaves
                // before GA-836 lands and is refused, while row 1 (GA-837) is accepted, and both
                // legs reach the form.
                shown = app.Run("click LvJadwalPenerbangan:1:btnPilih");
                Assert.Contains("activity JadwalPesawatPulangActivity", shown);
                Assert.Contains("namapenerbangan TextView \"SQ-952\"", shown);
                Assert.Contains("txtKodeAwal TextView \"SIN\"", shown);
                Assert.Contains("Waktu pulang tidak boleh kurang dari waktu tiba dalam penerbangan pergi", app.Run("click LvJadwalPenerbangan:0:btnPilih"));

                shown = app.Run("click OK", "click LvJadwalPenerbangan:1:btnPilih");
                Assert.Contains("activity PesanTiketActivity", shown);
                Assert.Contains("txt_kode_penerbangan_detail TextView \"GARUDA INDONESIA GA-836\"", shown);
                Assert.Contains("txt_kode_penerbangan_pulang TextView \"GARUDA INDONESIA GA-837\"", shown);

                // Out on QG-684 (lands 14:20); back on JT-829 (leaves 12:00) then GA-311 (leaves 16:30).
                app.Restart();
                // Restart opens the phone again against the same server. Row looks list rows up by
                // flight code, because their positions are not fixed.
                shown = Cari(app, null, true);
                shown = app.Run("click LvJadwalPenerbangan:" + Row(shown, "QG-684") + ":btnPilih");
                Assert.Contains("activity JadwalPesawatPulangActivity", shown);
                Assert.Contains("Waktu pulang tidak boleh kurang dari waktu tiba dalam penerbangan pergi", app.Run("click LvJadwalPenerbangan:" + Row(shown, "JT-829") + ":btnPilih"));
            }
        }

        [Fact]
        public void Job4_PassengerWithPassportAndBooker_OrderShowsPassengersAndTotal()
        {
            using (var app = new AppSession())
            {
                // A return trip to Singapore with enough balance, with both legs chosen at row 1
                // as in Job3.
                app.LogIn(balance: 5000000);
                Cari(app, "sing", true);
                var shown = app.Run("click LvJadwalPenerbangan:1:btnPilih", "click LvJadwalPenerbangan:1:btnPilih", "item lv_penumpang 0");
                // The passenger row of an international trip defaults to Indonesian nationality
                // and a passport expiry six months after Tgl.
                Assert.Contains("txtPasportNational TextView \"Indonesia\"", shown);
                Assert.Contains("txtPasportExpire TextView \"" + Tgl.AddMonths(6).ToString("yyyy-MM-dd") + "\"", shown);
                Assert.Contains("txtBagasiPulang TextView \"Bagasi 20 Kg\"", shown);
                // Saving without a passport number is refused. After that, the number is typed and
                // the txtBagasiPulang dialog is set through SpinNegara row 4, so the order shows
                // 20 Kg / 30 Kg. The row then saves as Ubah.
                Assert.Contains("Harap isi No Passport", Penumpang(app, 0, "Budi"));
                shown = app.Run("click OK", "type txtNoPassportPenumpang A1234567", "click txtBagasiPulang", "item SpinNegara 4", "click btnOke", "click btnSimpannDetailPenumpang");
                Assert.Contains("txtstatus TextView \"Ubah\"", shown);

                // Booking creates exactly one server order, in Booked state. The confirmation
                // shows its Id and the 4,250,000 total.
                shown = Pemesan(app);
                Assert.Contains("activity KonfirmasiPesananActivity", shown);
                Assert.Contains("txtKode2 TextView \"GARUDA INDONESIA GA-837\"", shown);
                Assert.Contains("txtNamaPemesan TextView \"Tuan Budi Santoso\"", shown);
                Assert.Contains("txtNamaPenumpang TextView \"Budi Santoso\"", shown);
                Assert.Contains("txtBagasi TextView \"20 Kg / 30 Kg\"", shown);
                Assert.Contains("txtTotal TextView \"Rp. 4.250.000\"", shown);
                var o = app.Server.S.Orders.Single();
                Assert.Contains("txtIdOrder TextView \"" + o.Id + "\"", shown);
                Assert.Equal("Booked", o.Status);
            }
        }

        [Fact]
        public void Job5_PinPaysTheOrder_TicketShown_BalanceDrops_TicketSavedAndShared()
        {
            using (var app = new AppSession())
            {
                // A 2,000,000 balance pays one adult on row 4 at 890,000 and leaves 1,110,000,
                // which home shows later.
                app.LogIn(balance: 2000000);
                Cari(app);
                app.Run("click LvJadwalPenerbangan:4:btnPilih");
                Penumpang(app, 0, "Budi");
                Pemesan(app);
                var shown = Bayar(app);
                var o = app.Server.S.Orders.Single();
                Assert.Contains("activity TiketActivity", shown);
                Assert.Contains("TxtOrderIDTiketPesawat TextView \"" + o.Id + "\"", shown);
                Assert.Contains("TxtItemIDBookingPesawatPergi TextView \"" + o.Id + " - " + o.Items[0].Id + "\"", shown);
                Assert.Contains("TxtMaskapaiPesawatPergi TextView \"LION AIR\"", shown);
                Assert.Contains("TxtTotalBayarPesawat TextView \"Rp. 890.000\"", shown);
                Assert.Equal("Paid", o.Status);
                Assert.Equal(2000000 - 890000, app.Saldo());
                // The server logs sending the e-ticket for this order Id.
                Assert.Contains("e-tiket " + o.Id, app.ServerOut.ToString());

                // Saving the ticket must report a media scan, and the scanned path may not hold a
                // segment that starts with TRX and contains a colon. Bagikan shares the file
                // through the app's content provider.
                shown = app.Run("click BtnSimpanTiketPesawat");
                Assert.Contains("Tiket Pesawat berhasil tersimpan, ingin berbagi ?", shown);
                Assert.DoesNotMatch(@"media scanned: .*/TRX [^/\n]*:", shown);
                Assert.Contains("media scanned: ", shown);
                Assert.Contains("outside: android.intent.action.SEND content://com.alderix.myralvetec.provider/", app.Run("click Bagikan"));
                Assert.Contains("txtHomeSaldo TextView \"1.110.000\"", app.Run("back", "back"));
            }
        }

        [Fact]
        public void Job6_CancelOneWayAndReturnOrders_AFailedDeleteGoesBackToTheFlightScreen()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 5000000);
                Cari(app);
                app.Run("click LvJadwalPenerbangan:4:btnPilih");
                Penumpang(app, 0, "Budi");
                Pemesan(app);
                // Order 1: cancelling a one-way booking marks it Deleted and goes back to the
                // flight search.
                var shown = app.Run("click btnBatal");
                Assert.Contains("Order Berhasil Dihapus", shown);
                Assert.Contains("activity HomePesawatActivity", app.Run("click OK"));
                Assert.Equal("Deleted", app.Server.S.Orders[0].Status);

                // Order 2: a return booking carries two items, and the whole order is deleted.
                Cari(app, pp: true);
                app.Run("click LvJadwalPenerbangan:4:btnPilih", "click LvJadwalPenerbangan:1:btnPilih");
                Penumpang(app, 0, "Budi");
                Pemesan(app);
                Assert.Contains("Order Berhasil Dihapus", app.Run("click btnBatal"));
                Assert.Contains("activity HomePesawatActivity", app.Run("click OK"));
                Assert.True(app.Server.S.Orders[1].Items.Count == 2 && app.Server.S.Orders[1].Status == "Deleted");

                Cari(app);
                app.Run("click LvJadwalPenerbangan:4:btnPilih");
                Penumpang(app, 0, "Budi");
                Pemesan(app);
                // Order 3: with the tokens cleared, TokenAgent finds no agent, so the delete
                // fails. The app still goes back to the flight screen with no hotel wording, and
                // the order stays Booked.
                app.Server.S.Tokens.Clear();
                shown = app.Run("click btnBatal");
                Assert.Contains("activity HomePesawatActivity", shown);
                Assert.DoesNotContain("Hotel", shown);
                Assert.Equal("Booked", app.Server.S.Orders[2].Status);
            }
        }

        [Fact]
        public void Job7_HistoryRowOfAPaidReturnFlightReopensItsStoredTicket()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 5000000);
                // A paid return booking. The server log names both item Ids in the detail line.
                Cari(app, pp: true);
                app.Run("click LvJadwalPenerbangan:4:btnPilih", "click LvJadwalPenerbangan:1:btnPilih");
                Penumpang(app, 0, "Budi");
                Pemesan(app);
                Bayar(app);
                var o = app.Server.S.Orders.Single();
                Assert.Contains("detail " + o.Items[0].Id + "/" + o.Items[1].Id + ")", app.ServerOut.ToString());

                // Going back twice from the ticket reaches home. History row 0 is the 1,760,000
                // flight, and Lihat Tiket reopens its stored ticket, including the DPS to CGK
                // return leg.
                var shown = app.Run("back", "back", "nav iv_history");
                Assert.Contains("txtHistroyProduk TextView \"Tiket Pesawat - Rp. 1.760.000\"", shown);
                Assert.Contains("lblHistoryStatus TextView \"Sukses\"", shown);
                shown = app.Run("click listView1:0:btnMenu", "click Lihat Tiket");
                Assert.Contains("activity TiketActivity", shown);
                Assert.Contains("TxtOrderIDTiketPesawat TextView \"" + o.Id + "\"", shown);
                Assert.Contains("TxtItemIDBookingPesawatPulang TextView \"" + o.Items[1].Id + "\"", shown);
                Assert.Contains("TxtRutePenerbanganPesawatPulang TextView \"Indonesia, Denpasar (DPS) - Indonesia, Jakarta (CGK)\"", shown);
                Assert.Contains("TxtTotalBayarPesawat TextView \"Rp. 1.760.000\"", shown);
            }
        }

        [Fact]
        public void ReturnSearchWithAFailedLegNamesThatLeg()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // A return search between the airports found by makas and balik. The return leg
                // fails, so the alert names Pulang.
                var shown = app.Run("item gridView 1", "click LinearAwal", "type txt_cari makas", "item LvBandara 0", "click LinearAkhir", "type txt_cari balik", "item LvBandara 0",
                    "click btnPP", "click LinearTglBerangkat", Date, "click LinearTglPulang", Date, "click btnCari");
                Assert.Contains("Jadwal Pulang Tidak Tersedia", shown);
                // Once btnRefresh swaps the ends, the failing route is the outbound one, so the
                // alert names Pergi. Neither failed search is kept in PstSearches.
                shown = app.Run("click OK", "click btnRefresh", "click btnCari");
                Assert.Contains("Jadwal Pergi Tidak Tersedia", shown);
                Assert.Contains("activity HomePesawatActivity", app.Run("click OK"));
                Assert.Empty(app.Server.S.PstSearches);
            }
        }

        [Fact]
        public void OrderReplyWithSeveralPassengersInOneGroupFillsEveryPassenger()
        {
            using (var app = new AppSession())
            {
                // Before LogIn, the Order.Add#2 reply has each '#' turned into '*' in its
                // backslash-separated field 8. The passengers then come back in one group, and the
                // form must still fill all three.
                app.Rewrite("Order.Add#2", (f, r) =>
                {
                    var p = r.Split('\\');
                    p[8] = p[8].Replace('#', '*');
                    return string.Join("\\", p);
                });
                app.LogIn(balance: 5000000);
                // An adult, a child and an infant, whose birth years come from Penumpang's kind.
                Cari(app, anak: 1, bayi: 1);
                app.Run("click LvJadwalPenerbangan:4:btnPilih");
                Penumpang(app, 0, "Budi");
                Penumpang(app, 1, "Andi", 'c');
                Penumpang(app, 2, "Dewi", 'i');
                var shown = Pemesan(app);
                var o = app.Server.S.Orders.Single();
                Assert.Contains("activity KonfirmasiPesananActivity", shown);
                // The infant is the third passenger, so it gets id Order Id-3 and no baggage. The
                // total is 2 × 890,000 + 89,000 = 1,869,000, where 89,000 is the infant fare
                // (979,000 − 890,000 in the next test).
                Assert.Contains("txtIDPenumpang TextView \"" + o.Id + "-3\"", shown);
                Assert.Contains("txtNamaPenumpang TextView \"Dewi Santoso\"", shown);
                Assert.Contains("txtJenisPenumpang TextView \"Bayi\"", shown);
                Assert.Contains("txtBagasi TextView \"0 Kg\"", shown);
                Assert.Contains("txtTotal TextView \"Rp. 1.869.000\"", shown);
            }
        }

        [Fact]
        public void BalanceCheckCountsAdultsAndChildrenButNotInfants()
        {
            using (var app = new AppSession())
            {
                // A balance of 1,779,999 is one short of an adult plus a child at 890,000 each, so
                // booking is refused before any order is made.
                app.LogIn(balance: 2 * 890000 - 1);
                Cari(app, anak: 1);
                app.Run("click LvJadwalPenerbangan:4:btnPilih");
                Assert.Contains("Saldo tidak mencukupi", Pemesan(app));

                // With the child swapped for an infant, the balance check needs only the adult's
                // 890,000, so booking goes ahead. The infant's 89,000 still counts in the 979,000
                // total, and only one order exists.
                app.Run("click OK", "back", "back", "click LinearPenumpang", "click btnAnakKurang", "click btnBayiTambah", "click btnProses", "click btnCari",
                    "click LvJadwalPenerbangan:4:btnPilih");
                Penumpang(app, 0, "Budi");
                Penumpang(app, 1, "Dewi", 'i');
                var shown = Pemesan(app);
                Assert.Contains("activity KonfirmasiPesananActivity", shown);
                Assert.Contains("txtTotal TextView \"Rp. 979.000\"", shown);
                Assert.Single(app.Server.S.Orders);
            }
        }
    }
}
