/*
 * Drives the hotel screens through an AppSession with scripted command strings and checks the
 * screen text each Run returns, together with the bookings the server stores. Each test logs in,
 * sometimes with a starting balance, then chains commands such as item, click, type, date and
 * back, and asserts on substrings of the returned text. Server.S.HotelBookings and Saldo show the
 * effects on the server. The first four tests cover flow A: search, hotel detail, booking form,
 * payment, voucher and history. The last test runs flow B from search to a cancelled order, then a
 * paid order with its mailed voucher. Restart gives a fresh session to check how a May check-in is
 * written.
 */
using System;
using Xunit;

namespace RenreTix.Tests
{
    // Hotels, flow A (Home's Hotel item, "HOTDI") and the old flow B (started by the device, "htl").
    public class HotelTests
    {
        // A check-in on 10 May next year: the month's name, "Mei", has only three letters.
        static readonly DateTime May = new DateTime(DateTime.Today.Year + 1, 5, 10);
        /// <summary>
        /// Builds the expected start of a date field's value: the Indonesian day name cut to its
        /// first three letters by Remove(3), so "Minggu" becomes "Min", then a comma and the date
        /// as dd/MM/yyyy. The closing quote makes the assertion match the whole field value.
        /// </summary>
        static string Day(DateTime d) => d.ToString("dddd", new System.Globalization.CultureInfo("id-ID")).Remove(3) + ", " + d.ToString("dd/MM/yyyy") + "\"";
        // Flow A from Home with the default search (Jakarta, today, 1 night, 1 Double): Hotel Menteng Asri's Superior King, guest Ani Wijaya.
        static string BookMenteng(AppSession app) =>
            app.Run("item gridView 3", "click btnCari", "item LvListHotel 0", "click lvListKamarHotel:0:btnpilih", "type txtFNama Budi Santoso", "type txtNoHp 081234567890",
                "item LvTamu 0", "type txtFirstName1 Ani", "type txtLastName1 Wijaya", "click btnSimpan", "click btnPesan");

        [Fact]
        public void SearchFormTakesPassportCountryCityDatesNightsRoomsAndTypesAndTheSearchDropsMalformedHotelRows()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // Home grid entry 3 opens the hotel search form, whose city is preset to Jakarta.
                var s = app.Run("item gridView 3");
                Assert.Contains("activity HotelHomeActivity", s);
                Assert.Contains("txtKota EditText \"Jakarta\"", s);
                // The passport picker lists six entries, and typing in its search box narrows the
                // list to one.
                Assert.Contains("LvJKamar ListView (6)", app.Run("click txtPassport"));
                s = app.Run("type txtCari mal");
                Assert.Contains("LvJKamar ListView (1)", s);
                Assert.Contains("txtPassport EditText \"Malaysian\"", app.Run("item LvJKamar 0"));

                // Choosing a country also sets the city to the same name, and the city picker then
                // offers only that city.
                s = app.Run("click txtNegara", "type txtCari sing", "item LvJKamar 0");
                Assert.Contains("txtNegara EditText \"Singapore\"", s);
                Assert.Contains("txtKota EditText \"Singapore\"", s);
                s = app.Run("click txtKota");
                Assert.Contains("LvJKamar ListView (1)", s);
                Assert.Contains("txtNamaKota TextView \"Singapore\"", s);

                var inDate = DateTime.Today.AddDays(7);
                // The check-in date is a week ahead, so it is never in the past.
                app.Run("item LvJKamar 0", "click txtTglCheckIn", "date " + inDate.ToString("yyyy-MM-dd"));
                // Chooses three nights and two rooms, then changes the second room's type to item
                // 0 of the type list while the first room keeps its default.
                s = app.Run("click txtLamaMenginap", "click 3", "click OK", "click txtJmlKamar", "click 2", "click OK", "click lvkamar:1:txtJnsKamar", "item LvJKamar 0");
                Assert.Contains("txtTglCheckIn EditText \"" + Day(inDate), s);
                // The check-out date is the check-in date plus the three nights chosen.
                Assert.Contains("txtTglCheckOut EditText \"" + Day(inDate.AddDays(3)), s);
                Assert.Contains("txtLamaMenginap EditText \"3 Malam\"", s);
                Assert.Contains("txtJmlKamar EditText \"2 Kamar\"", s);
                // The newline and indentation between the two fields belong to one list row, so
                // the match ties each room type to its row index.
                Assert.Contains("[0] txtIndex TextView \"Kamar 1\"\n        txtJnsKamar EditText \"Double\"", s);
                Assert.Contains("[1] txtIndex TextView \"Kamar 2\"\n        txtJnsKamar EditText \"Single\"", s);

                // Orchard Parkview's address holds a '#', so its row has 9 fields and is left out.
                s = app.Run("click btnCari");
                Assert.Contains("activity HotelListHotelActivity", s);
                Assert.Contains("txtKota TextView \"Singapore\"", s);
                Assert.Contains("txtMalam TextView \"3 Malam\"", s);
                Assert.Contains("txtKamar TextView \"2 Kamar\"", s);
                // The count of 2 shows that the malformed row is not counted at all, not just
                // hidden.
                Assert.Contains("LvListHotel ListView (2)", s);
                Assert.Contains("\"Marina Bay View Hotel\"", s);
                Assert.Contains("\"Bugis Capsule Stay\"", s);
                Assert.DoesNotContain("Orchard", s);
            }
        }

        [Fact]
        public void SearchListsHotelsWithStarsAndPricesAFilteredRowOpensThatHotelAndAMalformedRoomsReplyOpensNothing()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // The default Jakarta search returns three hotels.
                var s = app.Run("item gridView 3", "click btnCari");
                Assert.Contains("LvListHotel ListView (3)", s);
                Assert.Contains("textView33_alderix TextView \"Hotel Menteng Asri\"\n        ratingBar_alderix RatingBar rating 4", s);
                // Prices use "Rp. " and dots as thousands separators, so 1450000 is shown as "Rp.
                // 1.450.000".
                Assert.Contains("textView35_alderix TextView \"Rp. 1.450.000\"", s);
                Assert.Contains("textView33_alderix TextView \"Kemang Budget Inn\"\n        ratingBar_alderix RatingBar rating 2", s);

                s = app.Run("type txtCari kemang");
                Assert.Contains("LvListHotel ListView (1)", s);
                // Index 0 refers to the filtered list, so tapping it opens the one hotel that
                // matched "kemang", not the first hotel of the full list.
                s = app.Run("item LvListHotel 0");
                Assert.Contains("activity HotelDetailActivity", s);
                Assert.Contains("txtHotelTitle TextView \"Kemang Budget Inn\"", s);
                Assert.Contains("ratingBar RatingBar rating 2", s);
                Assert.Contains("txtArea TextView \"Jl. Kemang Raya 8, Jakarta Selatan\"", s);

                // Lembang Pine Lodge's description holds escaped quotes: its GetRooms reply has more than 6 parts.
                s = app.Run("back", "back", "click txtKota", "type txtCari band", "item LvJKamar 0", "click btnCari", "type txtCari lembang");
                // Two backs return to the search form, where the city is switched to the one
                // matching "band" and the results are filtered.
                Assert.Contains("\"Lembang Pine Lodge\"", s);
                s = app.Run("item LvListHotel 0");
                // A rooms reply with too many parts leaves the list open, with no crash and no
                // dialog.
                Assert.Contains("activity HotelListHotelActivity", s);
                Assert.DoesNotContain("crash", s);
                Assert.DoesNotContain("dialog", s);

                // Restart gives a fresh session, so the date picked next is the only one set.
                app.Restart();
                s = app.Run("item gridView 3", "click txtTglCheckIn", "date " + May.ToString("yyyy-MM-dd"), "click btnCari", "item LvListHotel 0");
                // The detail screen writes the month name in full, not cut, next to the day and
                // the year.
                Assert.Contains("txtCheckIn TextView \"10 Mei " + May.Year + "\"", s);
            }
        }

        [Fact]
        public void RoomPriceAndPolicyLeadToTheBookingFormWhichRefusesAnUnwantedPackageShortBalanceMissingGuestAndBadEmail()
        {
            using (var app = new AppSession())
            {
                // The balance of 1,000,000 is below the 2,300,000 package room but above the
                // 650,000 room, so only the first order fails on balance.
                app.LogIn(balance: 1000000);
                var s = app.Run("item gridView 3", "click btnCari", "item LvListHotel 1");
                // The photo pager opens on the first of three pages.
                Assert.Contains("vpDetailHotel ViewPager page 0/3", s);
                Assert.Contains("txtDetail TextView \"Hotel bintang lima", s);
                Assert.Contains("[1] txtnama TextView \"Grand Suite Paket Bandara\"\n        txtHargaPilih TextView \"Rp. 2.300.000\"", s);

                s = app.Run("click lvListKamarHotel:1:btnpilih");
                Assert.Contains("txtInfoPembatalan TextView \"Tidak dapat dibatalkan atau diubah (non-refundable).\"", s);
                Assert.Contains("cbPacked CheckBox", s);
                // The order button stays disabled until the package checkbox is ticked, and Run
                // then reports the refused click.
                Assert.StartsWith("disabled: btnPesan", app.Run("click btnPesan"));
                Assert.Contains("\"Saldo Tidak Mencukupi\"", app.Run("check cbPacked", "click btnPesan"));

                // Going back to the first hotel's first room, which has no package checkbox.
                s = app.Run("click OK", "back", "back", "item LvListHotel 0", "click lvListKamarHotel:0:btnpilih");
                Assert.Contains("txtKamarDipesan TextView \"Superior King\"", s);
                Assert.Contains("txtHarga TextView \"Rp. 650.000\"", s);
                // The cancellation fee is one night, which equals the 650,000 room price for a
                // one-night stay.
                Assert.Contains("pembatalan dikenakan biaya 1 malam (Rp 650.000).\"", s);
                Assert.Contains("SpinBedType Spinner (2)", s);
                Assert.DoesNotContain("cbPacked", s);
                // The form checks the booker's name first, then, once a name and phone are filled,
                // the guest data.
                Assert.Contains("\"Nama pemesan tidak boleh kosong\"", app.Run("click btnPesan"));
                Assert.Contains("\"Data tamu belum lengkap\"", app.Run("click OK", "type txtFNama Budi Santoso", "type txtNoHp 081234567890", "click btnPesan"));

                s = app.Run("click OK", "item LvTamu 0");
                Assert.Contains("spinnerSpecialRequest Spinner (4)", s);
                // An email address with nothing after the '@' is refused when the guest form is
                // saved.
                Assert.Contains("\"Email tidak valid\"", app.Run("type txtEmail budi@", "click btnSimpan"));
                // Fills a title, two guests, the smoking flag, a special request item and the
                // request text.
                s = app.Run("click OK", "type txtEmail budi@mail.com", "item spinnerTitle1 1", "type txtFirstName1 Ani", "type txtLastName1 Wijaya",
                    "type txtFirstName2 Budi", "type txtLastName2 Santoso", "check cbSmoking", "item spinnerSpecialRequest 1", "type txtRequest Dekat lift", "click btnSimpan");
                // Once the guests are saved, the row's status reads "Ubah".
                Assert.Contains("txtstatus TextView \"Ubah\"", s);
                s = app.Run("item SpinBedType 1", "click btnPesan");
                Assert.Contains("activity HotelKonfirmasiActivity", s);
                Assert.Contains("txtNama TextView \"Budi Santoso\"", s);
                Assert.Contains("txtKamarDipesan TextView \"Superior King\"", s);

                // Ordering stores exactly one booking, still unpaid and marked Booked.
                Assert.Equal(1, app.Server.S.HotelBookings.Count);
                var b = app.Server.S.HotelBookings[0];
                Assert.Equal("Booked", b.Status);
                // Bed type item 1 is stored as "Q/1 Queen Bed".
                Assert.Equal("Q/1 Queen Bed", b.KamarTidur);
                // The guest record is slash-separated: room type, email, smoking flag and request
                // text, then the guests as title*first*last joined by '&', and last the special
                // request item.
                Assert.Equal("Double/budi@mail.com/True/Dekat lift/Ms.*Ani*Wijaya&Mr.*Budi*Santoso/HF*Lantai atas", b.Tamu);
            }
        }

        [Fact]
        public void PaymentShowsTheBookingsVoucherAndHistoryReopensIt()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 1000000);
                // BookMenteng stops on the confirmation screen, where payment starts.
                BookMenteng(app);
                var s = app.Run("click btnBayar", "type txtPIN 123456", "click btnProses");
                Assert.Equal(1, app.Server.S.HotelBookings.Count);
                var b = app.Server.S.HotelBookings[0];
                Assert.Equal("Paid", b.Status);
                // 1,000,000 minus the 650,000 room leaves 350,000.
                Assert.Equal(350000, app.Saldo());
                Assert.Contains("activity HotelTicketActivity", s);
                // The QR code image is followed directly by the voucher number of the stored
                // booking.
                Assert.Contains("ivQrCode ImageView [bitmap]\n    tvNoBook TextView \"" + b.Voucher + "\"", s);
                Assert.Contains("tvNoTiket TextView \"" + b.TrxId + "\"", s);
                Assert.Contains("tvNoBook1 TextView \"" + b.Voucher + "\"", s);
                Assert.Contains("txtTelepon TextView \"081234567890\"", s);
                Assert.Contains("txtnamahotel TextView \"Hotel Menteng Asri\"", s);
                Assert.Contains("tvHarga TextView \"Rp. 650.000\"", s);
                // No title was picked in BookMenteng, so the guest's default title is shown.
                Assert.Contains("txtNamaTamu1 TextView \"Mr.. Ani Wijaya\"", s);

                s = app.Run("click btnDownloadTiket");
                Assert.Contains("media scanned: ", s);
                Assert.Contains("/My ALDERIX/TRX ", s);
                // Fails if the saved file name after "TRX " holds a ':' before the next '/' or
                // line end.
                Assert.DoesNotMatch(@"media scanned: .*/TRX [^/\n]*:", s);
                // Sharing hands the ticket to another app with a SEND intent.
                Assert.Contains("outside: android.intent.action.SEND", app.Run("click Bagikan"));

                s = app.Run("back", "nav iv_history");
                // The payment appears in history as a hotel ticket at 650,000 with status Sukses.
                Assert.Contains("txtHistroyProduk TextView \"Tiket Hotel - Rp. 650.000\"", s);
                Assert.Contains("lblHistoryStatus TextView \"Sukses\"", s);
                // The row menu's "Lihat Tiket" reopens the ticket with the same voucher and
                // transaction id as the stored booking.
                s = app.Run("click listView1:0:btnMenu", "click Lihat Tiket");
                Assert.Contains("activity HotelTicketActivity", s);
                Assert.Contains("tvNoBook TextView \"" + b.Voucher + "\"", s);
                Assert.Contains("tvNoTiket TextView \"" + b.TrxId + "\"", s);
                Assert.Contains("tvNoBook1 TextView \"" + b.Voucher + "\"", s);
                Assert.Contains("txtTelepon TextView \"081234567890\"", s);
                Assert.Contains("txtnamahotel TextView \"Hotel Menteng Asri\"", s);
                Assert.Contains("txtNamaTamu1 TextView \"Mr.. Ani Wijaya\"", s);
            }
        }

        [Fact]
        public void OldFlowSearchesShowsTheHotelOrdersCancelsPaysWithVoucherMailAndHistoryReopensTheTicket()
        {
            using (var app = new AppSession())
            {
                app.LogIn(balance: 2000000);
                // Flow B is started directly by its activity name, not from the Home grid.
                var s = app.Run("start RenreTix.Hotel.HotelHomeActivity");
                Assert.Contains("txtTujuan EditText \"Cari Kota/Hotel\"", s);
                Assert.Contains("txtItemNamaHotelCari TextView \"Kuta Sunset Beach Hotel\"", app.Run("click txtTujuan", "type txtSearch Kuta"));
                // Three rooms is more than the default guest count, so the search is refused,
                // while one room is accepted.
                s = app.Run("item lvSearch 0", "click txtJmlKamar", "click 3", "click OK", "click btnCariHotel");
                Assert.Contains("\"Jumlah kamar yang dipesan tidak boleh melebihi dari jumlah tamu\"", s);

                s = app.Run("click OK", "click txtJmlKamar", "click 1", "click OK", "click btnCariHotel");
                Assert.Contains("activity ListHotelActivity", s);
                // The logo is loaded from the local test server's port.
                Assert.Contains("ImageView http://127.0.0.1:" + app.Server.Port + "/hotel/img/logo3.png", s);
                // The list shows the raw price, 807500, without formatting.
                Assert.Contains("textView35_alderix TextView \"807500\"", s);
                s = app.Run("item LvHotelList 0");
                Assert.Contains("txtHead TextView \"Kuta Sunset Beach Hotel\"", s);
                // The hotel detail places a map marker at the hotel's coordinates.
                Assert.Contains("map marker: -8.718,115.1686", s);
                Assert.Contains("txtDeskripsi TextView \"Hotel tepi pantai Kuta", app.Run("click btn_deskripsi"));
                Assert.Contains("\"Bar tepi pantai\"", app.Run("back", "click btn_fasilitas"));
                // Tab 1 shows the policy and tab 2 the rooms.
                Assert.Contains("\"Check-in mulai 14:00\"", app.Run("tab tabLayout 1"));
                Assert.Contains("\"Deluxe Ocean View\\nSarapan: Breakfast", app.Run("tab tabLayout 2"));
                Assert.Contains("txtKamarTersedia TextView \"6 Tersedia\"", app.Run("back", "click btnPilihKamar"));
                Assert.Contains("txtfasilitaskamar TextView \"2 Single Beds\"", app.Run("click LvKamarHotel:0:llrincian"));

                // The order steps are kept as one '|'-joined string and split into commands, and
                // the 5-character "back|" at its start is dropped with Substring(5) when the steps
                // are reused.
                const string order = "back|click LvKamarHotel:0:btnpilih|type txtNamaDepan Budi|type txtNamaBelakang Santoso|type txtNoTelepon 081234567890|type txtMail budi@mail.com|click BtnOrder";
                s = app.Run(order.Split('|'));
                Assert.Contains("activity KonfirmasiOrderActivity", s);
                // 888,250 is 807,500 × 1.1.
                Assert.Contains("txtTotal TextView \"IDR 888.250\"", s);
                // Cancelling with "Ya" returns to the hotel list, and no booking is paid.
                Assert.Contains("activity ListHotelActivity", app.Run("click BtnBatal", "click Ya"));
                Assert.Null(app.Server.S.HotelBookings.Find(x => x.Status == "Paid"));

                // The second BtnOrder confirms on the confirmation screen, after the first one in
                // the order steps submitted the form.
                s = app.Run(("item LvHotelList 0|click btnPilihKamar|" + order.Substring(5) + "|click BtnOrder|type txtPIN 123456|click btnProses").Split('|'));
                // Find returns the first paid booking, and the cancelled one is not paid.
                var b = app.Server.S.HotelBookings.Find(x => x.Status == "Paid");
                Assert.Contains("activity TiketActivity", s);
                Assert.Contains("txtNamaHotelTiket TextView \"Kuta Sunset Beach Hotel\"", s);
                Assert.Contains("txtTotalKeseluruhanTiket TextView \"IDR 888.250\"", s);
                // 2,000,000 minus 888,250 leaves 1,111,750.
                Assert.Equal(2000000 - 888250, app.Saldo());
                // ServerOut holds the server's output, where the mailed voucher is logged with its
                // voucher number, order reference and hotel.
                Assert.Contains("voucher hotel " + b.Voucher + " (order " + b.Ref + ", Kuta Sunset Beach Hotel", app.ServerOut.ToString());
                Assert.Contains("dikirim ke budi@mail.com", app.ServerOut.ToString());

                // History's "Lihat Tiket" reopens the flow B ticket screen, not flow A's.
                s = app.Run("click btnBack", "back", "nav iv_history", "click listView1:0:btnMenu", "click Lihat Tiket");
                Assert.Contains("activity TiketActivity", s);
                Assert.Contains("txtNamaKamarTiket TextView \"Deluxe Ocean View\"", s);
                Assert.Contains("txtTotalKeseluruhanTiket TextView \"IDR 888.250\"", s);

                app.Restart();
                s = app.Run("start RenreTix.Hotel.HotelHomeActivity", "click txtTujuan", "type txtSearch Kuta", "item lvSearch 0", "click txtTglCheckIn",
                    "date " + May.ToString("yyyy-MM-dd"), "click btnCariHotel", "item LvHotelList 0", "click btnPilihKamar");
                // Flow B also writes the month name in full.
                Assert.Contains("txtCheckIn TextView \"10 Mei " + May.Year + "\"", s);
            }
        }
    }
}
