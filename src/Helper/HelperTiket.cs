/*
 * Runs the ticket purchase flows for train (KAI), hotel and flight bookings as a chain of remote
 * calls whose replies are backslash-separated strings with a status word in the first field.
 * LoginTiket obtains a token and either stores it or hands it to the product search helpers.
 * AddOrderTiket parses the add-order reply into the static ListData* holders and opens a
 * confirmation screen. ConfirmTiket confirms the order and passes one reply field on to PayTiket,
 * which records a pending transaction, may save a local ticket string, sends the payment request
 * and then updates the transaction and ticket store by reply status. The steps share state through
 * Items[0] of static list holders, so each step depends on earlier screens having filled them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using RenreTix.DB;
using RenreTix.Hotel;
using RenreTix.KAI;
using RenreTix.List;
using Alderix.Client.Ticket;
using Alderix.Client.Ticket.Order;
using Jos.Client.Trx.Prepaid;

namespace RenreTix.Helper
{
    /// <summary>
    /// Holds only static helpers. Apart from dbAgent, every value passed between steps lives in the
    /// static ListData* holders, so these methods must run in the booking order for the lists they
    /// read to be filled.
    /// </summary>
    public class HelperTiket
    {
        /// <summary>
        /// Reassigned with a fresh agent database handle on every LoginTiket call. In this class
        /// only LoginTiket reads it, for the PIN in row 0; PayTiket opens its own handles instead.
        /// </summary>
        internal static data_agent dbAgent;

        /// <summary>
        /// Login ticket process.
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <param name="KodeTiket">Code of ticket. 0=kereta;1=hotel;2=pesawat</param>
        internal static void LoginTiket(ProgressDialog ProgressDialog, Activity activity, string KodeTiket, string tanggalBook = "", string Helper = "")
        {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // An empty agent list means no agent is logged in. Returning here also avoids indexing
            // ListAgent.Items[0] on the next line.
            if (ListAgent.Items.Count == 0)
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("Harap login terlebih dahulu", activity);
                return;
            }

            // The agent code comes from the in-memory agent list, but the PIN comes from the first
            // row of the local agent database, so that table needs at least one row.
            Login login = new Login() { KodeAgen = ListAgent.Items[0].KodeAgent, Pin = dbAgent[0].Pin, KodeTiket = KodeTiket };
            // A reply of zero or one character counts as no answer: the final else branch only
            // closes the dialog and shows nothing.
            string fm = login.Send();
            if (fm.Length > 1)
            {
                // A failure reply has the form "GAGAL\message". The length check guarantees
                // Split[1] exists, so "GAGAL\x" shows the popup "x".
                string[] Split = fm.Split('\\');
                if (Split.Length > 1 && Split[0].Equals("GAGAL"))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(Split[1], activity);
                    return;
                }
                else if (fm.Equals("KAI sedang gangguan", StringComparison.OrdinalIgnoreCase))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(fm, activity);
                    return;
                }

                // Hotel code "1" only stores the token in the hotel core record and closes the
                // dialog. No follow-up request is made here, and that list must already hold an
                // item.
                if (KodeTiket.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    ListDataCoreHotel.Items[0].Token = fm;
                }

                // Code "0" serves two flows. A Helper value of "Hotel" (ignoring case) routes to
                // the hotel search, and any other value, including the default empty string,
                // routes to the KAI schedule search. In both cases the dialog is handed on rather
                // than closed here.
                if (KodeTiket.Equals("0", StringComparison.OrdinalIgnoreCase))
                {
                    if (Helper.Equals("Hotel", StringComparison.OrdinalIgnoreCase))
                    {
                        // The hotel search reads its token from this list item, whereas the KAI
                        // search below receives it as an argument.
                        ListDataCariHotelRaldania.Items[0].Token = fm;
                        HelperHotel.GetHotel(ProgressDialog, activity);
                    }
                    else
                    {
                        HelperKAI.GetSchedule(ProgressDialog, activity, fm, tanggalBook, Helper);
                    }
                }

                if (KodeTiket.Equals("2", StringComparison.OrdinalIgnoreCase))
                {
                    // Clearing before adding makes the new record Items[0]. Its empty fields are
                    // filled by later flight steps, because PayTiket reads TipePerjalanan,
                    // TglBerangkat and TglPulang from this same record.
                    ListDataCorePesawat.Items.Clear();
                    ListDataCorePesawat.Items.Add(new CorePesawat()
                    {
                        Token = fm,
                        refFM = "",
                        TglBerangkat = "",
                        TglPulang = "",
                        IdBerangkat = "",
                        IdPulang = "",
                        TipePerjalanan = "",
                        FieldText = ""
                    });

                    HelperPesawat.GetBandara(ProgressDialog, activity);
                    return;
                }
            }
            else
            {
                // A short or empty login reply ends the flow quietly, with no popup.
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }

        /// <summary>
        /// Order ticket process
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="token"></param>
        /// <param name="refFM"></param>
        /// <param name="urlBisnis"></param>
        /// <param name="KodeTiket">Code of Ticket</param>
        internal static void AddOrderTiket(ProgressDialog ProgressDialog, Activity activity, string token, string refFM, string urlBisnis, string kodeTiket, IList<string> ID = null)
        {
            // kodeTiket is parsed with Convert.ToInt32 for the request, so a non-numeric code
            // throws a FormatException before anything is sent. The string form is still used for
            // the branch checks below.
            Add Add = new Add() { Token = token, RefFM = refFM, UrlBisnis = urlBisnis, KodeTiket = Convert.ToInt32(kodeTiket) };
            string fm = Add.Send();
            // The split happens before the length check. An empty reply still yields one empty
            // element, so SplitA[0] is safe to read in both branches.
            string[] SplitA = fm.Split('\\');
            if (fm.Length > 1)
            {
                // The status check is exact and case-sensitive, unlike the "pending"/"sukses"
                // checks in PayTiket.
                if (SplitA[0] == "SUKSES")
                {
                    if (kodeTiket.Equals("1", StringComparison.OrdinalIgnoreCase))
                    {
                        // In a hotel success reply, field 1 is a new token, field 2 a new refFM
                        // and field 3 a '|'-separated order record. Of that record, indexes 0, 1,
                        // 4, 5 and 8 to 14 are copied and 2, 3, 6 and 7 are ignored, so the record
                        // needs at least 15 fields or indexing throws.
                        string[] Split = SplitA[3].Split('|');
                        ListDataOrderHotel.Items[0].IDOrder = Split[0];
                        ListDataOrderHotel.Items[0].IDOrderDetail = Split[1];
                    
                        ListDataOrderHotel.Items[0].TotalBayar = Split[8];
                        ListDataOrderHotel.Items[0].UrlCekOut = Split[9];
                        ListDataOrderHotel.Items[0].UrlDeleteOrder = Split[10];
                        ListDataOrderHotel.Items[0].PricePerNight = Split[11];

                        ListDataOrderHotel.Items[0].TotalHarga = Split[12];
                        ListDataOrderHotel.Items[0].Pajak = Split[13];
                        ListDataOrderHotel.Items[0].Biaya = Split[14];

                        ListDataOrderHotel.Items[0].CekIn = Split[4];
                        ListDataOrderHotel.Items[0].CekOut = Split[5];

                        var A = ListDataOrderHotel.Items;

                        Utils.CloseProgressDialog(ProgressDialog);
                    
                        //Continue order process to activity of order detail
                        Intent intent = new Intent(activity, typeof(KonfirmasiOrderActivity));
                        // The token and refFM from this reply overwrite the ones held in the hotel
                        // core record, so later steps that read that record see the values issued
                        // with the order.
                        ListDataCoreHotel.Items[0].Token = SplitA[1];
                        ListDataCoreHotel.Items[0].RefFM = SplitA[2];
                        // The ID list travels to the confirmation screen. PayTiket later reads
                        // ID[0] to ID[2] for hotel tickets and ID[1] for HOTDI tickets, so callers
                        // need to supply enough entries.
                        intent.PutStringArrayListExtra("ID", ID);
                        activity.StartActivity(intent);
                    }

                    if (kodeTiket.Equals("2", StringComparison.OrdinalIgnoreCase))
                    {
                        // A flight success reply maps fields 1 to 7 onto a single booking record
                        // and puts passenger data in field 8, so it needs at least nine backslash
                        // fields. Clear then Add keeps the booking at Items[0].
                        ListDataBookingTiketPesawat.Items.Clear();
                        ListDataBookingTiketPesawat.Items.Add(new BookingTiketPesawat()
                        {
                            UrlCheckOut = SplitA[1],
                            IdOrder = SplitA[2],
                            Asuransi = SplitA[3],
                            Diskon = SplitA[4],
                            Pajak = SplitA[5],
                            Total = SplitA[6],
                            DetailBooking = SplitA[7]
                        });
                        var A = ListDataBookingTiketPesawat.Items;


                        // Field 8 nests three levels: '#' separates groups, '*' separates
                        // passengers within a group, and '|' separates a passenger's fields. Of
                        // those fields, 0 is the id, 1 the type, 2 the full name and 8 the
                        // baggage.
                        string[] SplitB = SplitA[8].Split('#');
                        // diInt is not reset per group, so passengers fill the local records in
                        // reply order. For example, groups "a|adult|..*b|child|.." and
                        // "c|infant|.." write to records 0, 1 and 2.
                        int diInt = 0;
                        // The loop stops at the last group or the local passenger count,
                        // whichever comes first.
                        for (int i = 0; i < SplitB.Length && i < ListDataDetailPenumpangPesawat.Items.Count; i++)
                        {
                            // A group whose first '|' field is empty is skipped, for example the
                            // empty text after a trailing '#'.
                            if (SplitB[i].Split('|')[0] != "")
                            {
                                string[] SplitC = SplitB[i].Split('*');
                                foreach (string item in SplitC)
                                {
                                    string[] Split = item.Split('|');

                                    ListDataDetailPenumpangPesawat.Items[diInt].ID = Split[0];

                                    ListDataDetailPenumpangPesawat.Items[diInt].NamaLengkap = Split[2];
                                    string Jenis = "";
                                    // Only the three reply types are translated to display labels.
                                    // Any other type leaves JenisPenumpang as an empty string.
                                    switch (Split[1])
                                    {
                                        case "adult":
                                            Jenis = "Dewasa";
                                            break;
                                        case "infant":
                                            Jenis = "Bayi";
                                            break;
                                        case "child":
                                            Jenis = "Anak";
                                            break;
                                        default:
                                            break;
                                    }
                                    ListDataDetailPenumpangPesawat.Items[diInt].JenisPenumpang = Jenis;
                                    ListDataDetailPenumpangPesawat.Items[diInt].Bagasi = Split[8];
                                    diInt++;
                                }
                            }
                        }

                        Utils.CloseProgressDialog(ProgressDialog);
                        var B = ListDataDetailPenumpangPesawat.Items;
                        Intent intent = new Intent(activity, typeof(Pesawat.KonfirmasiPesananActivity));
                        activity.StartActivity(intent);
                    }
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    if (kodeTiket.Equals("1", StringComparison.OrdinalIgnoreCase))
                    {
                        Utils.PopUpReplay("Maaf, kamar hotel ini telah habis terjual. Silakan melakukan pemesanan yang lain.", activity);
                    }

                    if (kodeTiket.Equals("2", StringComparison.OrdinalIgnoreCase))
                    {
                        Utils.PopUpReplay("Maaf, Jadwal penerbangan tidak tersedia", activity);
                        return;
                    }
                }
            }
            else
            {
                // A short reply closes the dialog and shows no message, as in LoginTiket.
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }

        /// <summary>
        /// Confirmation
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="token"></param>
        /// <param name="refFM"></param>
        /// <param name="urlCekOut"></param>
        /// <param name="idOrder"></param>
        /// <param name="idDetailOrder"></param>
        /// <param name="grandtotal"></param>
        /// <param name="title"></param>
        /// <param name="namaDepan"></param>
        /// <param name="namaAkhir"></param>
        /// <param name="email"></param>
        /// <param name="noHandphone"></param>
        /// <param name="kodeTiket"></param>
        internal static void ConfirmTiket(ProgressDialog ProgressDialog, Activity activity, string token, string refFM, string urlCekOut, string idOrder, string idDetailOrder, string grandtotal, string title, string namaDepan, string namaAkhir, string email, string noHandphone, string kodeTiket, IList<string> ID, string PIN)
        {
            // Both grandtotal and kodeTiket go through Convert.ToInt32. A total such as "150000"
            // parses, but "150000.00" or an empty string throws a FormatException before the
            // request is sent.
            Confirmation Confirmation = new Confirmation() { KodeAgen = ListAgent.Items[0].KodeAgent, Token = token, RefFM = refFM, UrlCekOut = urlCekOut, OrderId = idOrder, IdDetailOrder = idDetailOrder, GrandTotal = Convert.ToInt32(grandtotal), Title = title, FirstNamePemesan = namaDepan, LastNamePemesan = namaAkhir, EmailPemesan = email, NoHpPemesan = noHandphone, KodeTiket = Convert.ToInt32(kodeTiket) };
            string fm = Confirmation.Send();
            if (fm.Length > 1)
            {
                // On success, reply field 3 becomes noTujuan for PayTiket, which sends it as the
                // payment destination and uses it in the transaction records.
                string[] Split = fm.Split('\\');
                if (Split[0] == "SUKSES")
                {
                    if (kodeTiket.Equals("1", StringComparison.OrdinalIgnoreCase))
                    {
                        string TanggalBook = Utils.DateFormat(DateTime.Now.ToString("dd-MM-yyyy"), 1);
                        // For hotels the amount charged is TotalBayar from the order record saved
                        // by AddOrderTiket, not the grandtotal argument. The flight branch below
                        // passes grandtotal instead.
                        PayTiket(ProgressDialog, activity, ListAgent.Items[0].KodeAgent, PIN, Split[3], "htl", "Hotel", ListDataOrderHotel.Items[0].TotalBayar, ID);
                    }

                    if (kodeTiket.Equals("2", StringComparison.OrdinalIgnoreCase))
                    {
                        // Product code "pst" and type "Pesawat" select the flight branches in
                        // PayTiket. Hotel uses "htl" and "Hotel".
                        PayTiket(ProgressDialog, activity, ListAgent.Items[0].KodeAgent, PIN, Split[3], "pst", "Pesawat", grandtotal, ID);
                    }
                }
                else
                {
                    // A non-success reply shows field 1 as the message and stops, so the payment
                    // step is never reached.
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(Split[1], activity);
                    return;
                }
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }

        /// <summary>
        /// Payment tiket
        /// </summary>
        internal static void PayTiket(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pin, string noTujuan, string kodeProduk, string type, string totalHarga, IList<string> ID)
        {
            // TrxId is the whole number of seconds in DateTime.Now.Ticks, computed as ticks
            // divided by 10,000,000 and turned into a string. Two payments started within the same
            // second therefore get the same id. c is the current time in the device's default
            // format, and SN stays null unless SaveDataTrx sets it.
            string TrxId = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + "", c = DateTime.Now + "", kodeBooking = string.Empty, SN = null;
            // The agent database row 0 supplies the device id and key sent with the payment
            // request.
            data_agent db = new data_agent(PathDB.PathDBAgen());

            // For every type, a pending transaction is saved first. If that save fails, the method
            // closes the dialog and returns without contacting the server.
            if (type == "KAI")
            {
                kodeBooking = ListDataBookedTiketKAI.Items[0].KodeBooking;
                if (!HelperALDERIX.SaveDataTrx(null, null, "kai", c, "Tiket KAI\\" + kodeProduk, kodeBooking, kodeBooking, ListDataBookedTiketKAI.Items[0].TotalBayar, "Pending", "Pending\\" + TrxId + "\\Transaksi menunggu, silahkan cek status transaksi", "Pembelian tiket KAI \r\nBerangkat : " + ListDataKeretaFIX.Items[0].KotaStation + ", " + ListDataKeretaFIX.Items[0].NamaStation + "\r\nTujuan : " + ListDataKeretaFIX.Items[1].KotaStation + ", " + ListDataKeretaFIX.Items[1].NamaStation, TrxId, out SN))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    return;
                }

                // The Indonesian culture gives Indonesian month and day names both in BuyTime and
                // in the day name added to the ticket string.
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");
                string BuyTime = System.DateTime.Now.ToString("dd-MMMM-yyyy HH:mm:ss", culture);
                string Penumpang = string.Empty;
                // Passengers are joined as six '|'-separated fields each, with '#' between
                // passengers and none after the last one. For example, two passengers give
                // "A|..|..|..|..|..#B|..|..|..|..|..".
                for (int i = 0; i < ListDataPenumpangKAI.Items.Count; i++)
                {
                    Penumpang += ListDataPenumpangKAI.Items[i].JenisPenumpang + "|" + ListDataPenumpangKAI.Items[i].IDPenumpang + "|" + ListDataPenumpangKAI.Items[i].NamaPenumpang + "|" + ListDataPenumpangKAI.Items[i].Ke + "|" + ListDataPenumpangKAI.Items[i].TglLahir + "|" + ListDataPenumpangKAI.Items[i].Kursi;
                    if (i + 1 != ListDataPenumpangKAI.Items.Count)
                    {
                        Penumpang += "#";
                    }
                }

                data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                // The backslash-separated field order of this ticket string is fixed. Field 15, the
                // adult price, is the fare. Every amount goes through Convert.ToInt32, so an amount that
                // is not a whole number throws before anything is saved.
                string stiket = ListDataBookedTiketKAI.Items[0].KodeBooking + "\\" + ListDataPemesanKAI.Items[0].NamaPenumpang + "\\" + ListDataPemesanKAI.Items[0].NoTelp + "\\" + ListDataKeretaFIX.Items[0].KotaStation + ", " + ListDataKeretaFIX.Items[0].NamaStation + "\\" + ListDataKeretaFIX.Items[1].KotaStation + ", " + ListDataKeretaFIX.Items[1].NamaStation + "\\" + ListDataBookKAI.Items[0].HariBook + ", " + ListDataBookKAI.Items[0].TanggalBook + ", " + ListDataPemesanKAI.Items[0].JamBerangkat + "\\" + ListDataBookKAI.Items[0].HariBook + ", " + ListDataBookKAI.Items[0].TanggalBook + ", " + ListDataPemesanKAI.Items[0].JamTiba + "\\" + ListDataPemesanKAI.Items[0].NamaKereta + " (" + ListDataPemesanKAI.Items[0].NoKereta + ")\\" + ListDataPemesanKAI.Items[0].Kelas + " (" + ListDataPemesanKAI.Items[0].SubKelas + ")\\" + ListDataBookKAI.Items[0].TanggalBook + "\\" + ListAgent.Items[0].NamaAgent + "\\" + Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga)) +"\\" + Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Discount)) + "\\" + Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Admin)) +"\\" + Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].TotalBayar)) + "\\" + Utils.ToRupiah(Convert.ToInt32(ListDataBookedTiketKAI.Items[0].Harga)) + "\\" + culture.DateTimeFormat.GetDayName(System.DateTime.Now.DayOfWeek) + ", " + BuyTime + "\\" + Penumpang + "\\" + ListDataBookKAI.Items[0].HargaTiket;
                // The KAI ticket is stored under its booking code before payment is sent. The
                // failure branches below delete it again if the payment reply is unusable.
                Tiket update2 = new Tiket("kai", kodeBooking, stiket) { Tipe = "kai", IdOrder = kodeBooking, Stiket = stiket };
                db1.Add(update2);
            }

            // For hotel and flight orders only the pending transaction is saved here. Their
            // tickets are stored later, once the reply is pending or sukses.
            if (type == "Hotel")
            {
                if (!HelperALDERIX.SaveDataTrx(null, null, "htl", c, "Tiket Hotel\\" + kodeProduk, ListDataOrderHotel.Items[0].IDOrder, ListDataOrderHotel.Items[0].IDOrder, totalHarga, "Pending", "Pending\\" + TrxId + "\\Transaksi menunggu, silahkan cek status transaksi", "Booking Hotel " + ListDataOrderHotel.Items[0].NamaHotel + "\r\nCheck In : " + ListDataOrderHotel.Items[0].CekIn + "\r\nCheck Out : " + ListDataOrderHotel.Items[0].CekOut, TrxId, out SN))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    return;
                }
            }

            if (type == "Pesawat")
            {
                if (!HelperALDERIX.SaveDataTrx(null, null, "pst", c, "Tiket Pesawat\\" + kodeProduk, ListDataBookingTiketPesawat.Items[0].IdOrder, ListDataBookingTiketPesawat.Items[0].IdOrder, totalHarga, "Pending", "Pending\\" + TrxId + "\\Transaksi menunggu, silahkan cek status transaksi", "Pembelian tiket Pesawat \r\nDari : " + ListDataBandaraFIX.Items[0].NamaBandara + "\r\nTujuan : " + ListDataBandaraFIX.Items[1].NamaBandara, TrxId, out SN))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    return;
                }
            }


            if (type == "HOTDI")
            {
                // HOTDI has no server order id at this point, so TrxId fills both id arguments and
                // later becomes the ticket key.
                if (!HelperALDERIX.SaveDataTrx(null, null, "hotdi", c, "Tiket Hotel\\" + kodeProduk, TrxId, TrxId, ListDataDetailHotelRaldania.Items[0].HargaTotal, "Pending", "Pending\\" + TrxId + "\\Transaksi menunggu, silahkan cek status transaksi", "Booking Hotel " + ListDataDetailHotelRaldania.Items[0].NamaHotel + "\r\nCheck In : " + ListDataCariHotelRaldania.Items[0].TglCekIn + "\r\nCheck Out : " + ListDataCariHotelRaldania.Items[0].TglCekOut + "\r\nNo Transaksi : " + ListDataDetailHotelRaldania.Items[0].RefFM, TrxId, out SN))
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    return;
                }

                data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                // The room count comes from the search record, so the room list must hold at least
                // JumlahKamar entries or indexing throws.
                int Max = ListDataCariHotelRaldania.Items[0].JumlahKamar;
                string DataKamarHotelRaldaniaHelper = string.Empty;
                for (int i = 0; i < Max; i++)
                {
                    // Each room contributes five '|'-separated fields: type, email, smoking flag
                    // as text, note and guests.
                    DataKamarHotelRaldaniaHelper += ListDataJumlahKamarRaldania.Items[i].JenisKamar + "|" + ListDataJumlahKamarRaldania.Items[i].Email + "|" + ListDataJumlahKamarRaldania.Items[i].Merokok.ToString() + "|" + ListDataJumlahKamarRaldania.Items[i].Catatan + "|" + ListDataJumlahKamarRaldania.Items[i].Tamu;
                    if (i + 1 != ListDataJumlahKamarRaldania.Items.Count)
                    {
                        DataKamarHotelRaldaniaHelper += "#";
                    }
                }

                // Field 1 is the ticket number (TrxId); ID[1], the booker's phone, fills fields 2
                // and 5 of the stored string.
                string stiket = ListDataDetailHotelRaldania.Items[0].IdBooking + "\\" + TrxId + "\\" + ID[1] + "\\" + ListDataDetailHotelRaldania.Items[0].NamaHotel + "\\" + ListDataDetailHotelRaldania.Items[0].Alamat + "\\" + ID[1] + "\\" + Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 0) + "\\" + Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 0) + "\\" + ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString() + " Kamar" + "\\" + ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam" + "\\" + ListDataDetailHotelRaldania.Items[0].KodeSarapan + "\\" + ListDataDetailHotelRaldania.Items[0].HargaTotal + "\\" + DataKamarHotelRaldaniaHelper;
                // As with KAI, the HOTDI ticket is saved before payment under TrxId, and the
                // failure branches remove it by that key.
                Tiket update2 = new Tiket("hotdi", TrxId, stiket) { Tipe = "hotdi", IdOrder = TrxId, Stiket = stiket };
                db1.Add(update2);
            }

            // A non-empty SN means a pending transaction was saved. If type matched none of the
            // four branches, SN stays null, no payment is sent and the retry message at the end is
            // shown.
            if (!string.IsNullOrEmpty(SN))
            {
                var getData = new Recharges()
                {
                    KodeAgen = kodeAgen,
                    KodeProduk = kodeProduk,
                    Tujuan = noTujuan,
                    Pin = pin,
                    TotalHargaTiket = Convert.ToInt32(totalHarga),
                    DeviceId = db[0].DeviceID,
                    Key = db[0].Keys
                    ,
                    TrxId = TrxId
                };
                string fm = getData.Send();

                // The dialog is closed once, before any reply is handled, so every later branch
                // runs with it already dismissed.
                Utils.CloseProgressDialog(ProgressDialog);
                // A null reply marks the transaction Unknown with the literal text "null" and
                // leaves any pre-stored ticket in place.
                if (fm == null)
                {
                    HelperALDERIX.EditDataTrx(null, null, SN, noTujuan, "Unknown", "null", "Id.Pelanggan : " + noTujuan, TrxId);
                    Utils.PopUpReplay("Data null", activity);
                    return;
                }
                string[] Split = fm.Split('\\');
                // A reply with no backslash at all is taken as a plain error message. The
                // transaction is marked Unknown and the pre-stored KAI or HOTDI ticket is deleted.
                if (Split.Length == 1)
                {
                    HelperALDERIX.EditDataTrx(null, null, SN, noTujuan, "Unknown", fm, "Id.Pelanggan : " + noTujuan, TrxId);

                    if (type == "KAI")
                    {
                        data_tiket CRUD = new data_tiket(PathDB.PathDBTiket());
                        for (int i = 0; i < CRUD.Count; i++)
                        {
                            if (CRUD[i].IdOrder.Equals(kodeBooking))
                            {
                                CRUD.RemoveAt(i);
                            }
                        }
                    }

                    if (type == "HOTDI")
                    {
                        data_tiket CRUD = new data_tiket(PathDB.PathDBTiket());
                        for (int i = 0; i < CRUD.Count; i++)
                        {
                            if (CRUD[i].IdOrder.Equals(TrxId))
                            {
                                CRUD.RemoveAt(i);
                            }
                        }
                    }

                    // A message mentioning the PIN is shown without leaving the current screen.
                    // Every other plain message returns to the main screen once the popup is
                    // dismissed.
                    if (fm.Contains("PIN"))
                    {
                        Utils.PopUpReplay(fm, activity);
                        return;
                    }

                    Utils.PopUpReplay(fm, activity, () =>
                    {
                        Utils.BackToMain(activity, true);
                        return;
                    });
                }
                else if (Split[0].Equals("pending", StringComparison.OrdinalIgnoreCase))
                {
                    if (type == "KAI")
                    {
                        kodeBooking = ListDataBookedTiketKAI.Items[0].KodeBooking;
                        HelperALDERIX.EditDataTrx(null, null, SN, kodeBooking, "Pending", fm, "Pembelian tiket KAI \r\nBerangkat : " + ListDataKeretaFIX.Items[0].KotaStation + ", " + ListDataKeretaFIX.Items[0].NamaStation + "\r\nTujuan : " + ListDataKeretaFIX.Items[1].KotaStation + ", " + ListDataKeretaFIX.Items[1].NamaStation, TrxId);
                        // The agent database is reopened so GetSaldo uses the PIN currently stored
                        // in row 0 to refresh the balance.
                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);
                        Utils.PopUpReplay(Split[2], activity, () =>
                        {
                            Utils.BackToMain(activity, true);
                            return;
                        });
                    }
                    // A pending hotel order is stored as a ticket keyed by IDOrder. The string
                    // inserts ID[0], ID[2] and ID[1] in that order, so the ID list needs at least
                    // three entries.
                    if (type == "Hotel")
                    {
                        HelperALDERIX.EditDataTrx(null, null, SN, ListDataOrderHotel.Items[0].IDOrder, "Pending", fm, "Booking Hotel " + ListDataOrderHotel.Items[0].NamaHotel + "\r\nCheck In : " + ListDataOrderHotel.Items[0].CekIn + "\r\nCheck Out : " + ListDataOrderHotel.Items[0].CekOut, TrxId);

                        string BuyTime = System.DateTime.Now.ToString();
                        data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                        string stiket = ListDataOrderHotel.Items[0].IDOrder + "\\" + ListDataOrderHotel.Items[0].IDOrderDetail + "\\" + BuyTime + "\\" + ID[0] + "\\" + ID[2] + "\\" + ID[1] + "\\" + ListDataOrderHotel.Items[0].NamaHotel + "\\" + ListDataDekripsiHotel.Items[0].Alamat + "\\" + ListDataOrderHotel.Items[0].NamaKamar + "\\" + ListDataOrderHotel.Items[0].CekIn + "\\" + ListDataOrderHotel.Items[0].CekOut + "\\" + ListDataGetListHotel.Items[0].JmlKamar + "\\" + ListDataOrderHotel.Items[0].JumlahOrang + "\\" + ListDataOrderHotel.Items[0].Promo + "\\" + ListDataOrderHotel.Items[0].Sarapan + "\\" + ListDataOrderHotel.Items[0].IDOrderDetail + "\\" + BuyTime + "\\" + ListDataGetListHotel.Items[0].JmlKamar + " Kamar X " + ListDataGetListHotel.Items[0].LamaMenginap + " Malam" + "\\" + ListDataOrderHotel.Items[0].TotalHarga + "\\" + ListDataOrderHotel.Items[0].PricePerNight + "\\" + ListDataOrderHotel.Items[0].TotalHarga + "\\" + ListDataOrderHotel.Items[0].Pajak + "\\" + ListDataOrderHotel.Items[0].Biaya + "\\" + ListDataOrderHotel.Items[0].TotalBayar;
                        Tiket update2 = new Tiket("htl", ListDataOrderHotel.Items[0].IDOrder, stiket) { Tipe = "htl", IdOrder = ListDataOrderHotel.Items[0].IDOrder, Stiket = stiket };
                        db1.Add(update2);

                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        Utils.PopUpReplay(Split[2], activity, () =>
                        {
                            Utils.BackToMain(activity, true);
                            return;
                        });
                    }

                    // The HOTDI ticket was already saved before the request, so a pending reply
                    // only refreshes the balance and shows the message.
                    if (type == "HOTDI")
                    {
                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        Utils.PopUpReplay(Split[2], activity, () =>
                        {
                            Utils.BackToMain(activity, true);
                            return;
                        });
                    }

                    if (type == "Pesawat")
                    {
                        HelperALDERIX.EditDataTrx(null, null, SN, ListDataBookingTiketPesawat.Items[0].IdOrder, "Pending", fm, "Pembelian tiket Pesawat \r\nDari : " + ListDataBandaraFIX.Items[0].NamaBandara + "\r\nTujuan : " + ListDataBandaraFIX.Items[1].NamaBandara, TrxId);

                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");
                        string BuyTime = System.DateTime.Now.ToString("dd-MMMM-yyyy HH:mm:ss", culture);
                        string TipePenumpangHelper = string.Empty;
                        // Each passenger is written as id|name|type|baggage from the records
                        // filled by AddOrderTiket, with '#' between passengers.
                        for (int i = 0; i < ListDataDetailPenumpangPesawat.Items.Count; i++)
                        {
                            TipePenumpangHelper += ListDataDetailPenumpangPesawat.Items[i].ID + "|" + ListDataDetailPenumpangPesawat.Items[i].NamaLengkap + "|" + ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang + "|" + ListDataDetailPenumpangPesawat.Items[i].Bagasi;
                            if (i + 1 != ListDataDetailPenumpangPesawat.Items.Count)
                            {
                                TipePenumpangHelper += "#";
                            }
                        }

                        var ListDetailOrder = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');
                        // The schedule detail is split on '|' and indexes 0, 1, 7, 10, 11 and 12
                        // are read, so it needs at least 13 fields.
                        var ListJadwalInfo = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        var ListJadwalPesawat = ListDataJadwalPenerbanganFIX.Items[0];
                        // TipePerjalanan "0" stores a one-way ticket, using the outbound
                        // schedule's own Promo value. Any other value builds a return ticket from
                        // schedule Items[1].
                        if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
                        {
                            data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                            string stiket = ListDataCorePesawat.Items[0].TipePerjalanan + "\\" + ListDataBookingTiketPesawat.Items[0].IdOrder + "\\" + ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang + "\\" + ListDataPemesanPesawat.Items[0].Email + "\\" + ListDataPemesanPesawat.Items[0].NoTelp + "\\" + System.DateTime.Now.ToString() + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListDataBookingTiketPesawat.Items[0].Pajak + "\\" + ListDataBookingTiketPesawat.Items[0].Diskon + "\\" + ListDataJadwalPenerbanganFIX.Items[0].Promo + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListJadwalPesawat.Transit + "|" + ListDetailOrder[0] + "|" + ListJadwalInfo[0] + " - " + ListJadwalInfo[1] + "|" + ListJadwalInfo[7] + "|" + ListDataCorePesawat.Items[0].TglBerangkat + "|" + ListJadwalPesawat.Pajak + "|" + ListJadwalInfo[10] + "|" + ListJadwalInfo[11] + "|" + ListJadwalInfo[12] + "\\" + ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan + "|" + "\\" + TipePenumpangHelper;
                            Tiket update2 = new Tiket("pst", ListDataBookingTiketPesawat.Items[0].IdOrder, stiket) { Tipe = "pst", IdOrder = ListDataBookingTiketPesawat.Items[0].IdOrder, Stiket = stiket };
                            db1.Add(update2);
                        }
                        else
                        {
                            var ListJadwalPesawatReturn = ListDataJadwalPenerbanganFIX.Items[1];
                            var ListJadwalInfoReturn = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('|');
                            // '#' separates the outbound and return parts of DetailBooking. With
                            // "X|..#Y|.." the return segment uses "Y"; with no '#' it falls back
                            // to the only segment.
                            var ListDetailBookingReturn = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('#');
                            string[] ListDetailBookingReturnFix;
                            if (ListDetailBookingReturn.Length > 1)
                            {
                                ListDetailBookingReturnFix = ListDetailBookingReturn[1].Split('|');
                            }
                            else
                            {
                                ListDetailBookingReturnFix = ListDetailBookingReturn[0].Split('|');
                            }
                            // Counts the chosen schedules flagged Promo "1". If both legs are
                            // promo the stored promo field is 2, and if neither is it is 0.
                            int temp = 0;
                            for (int i = 0; i < ListDataJadwalPenerbanganFIX.Items.Count; i++)
                            {
                                if (ListDataJadwalPenerbanganFIX.Items[i].Promo.Equals("1"))
                                {
                                    temp++;
                                }
                            }
                            data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                            // The segment field and the raw schedule field each join the outbound
                            // and return parts with '&'. The stored string is keyed by the flight
                            // order id.
                            string stiket = ListDataCorePesawat.Items[0].TipePerjalanan + "\\" + ListDataBookingTiketPesawat.Items[0].IdOrder + "\\" + ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang + "\\" + ListDataPemesanPesawat.Items[0].Email + "\\" + ListDataPemesanPesawat.Items[0].NoTelp + "\\" + System.DateTime.Now.ToString() + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListDataBookingTiketPesawat.Items[0].Pajak + "\\" + ListDataBookingTiketPesawat.Items[0].Diskon + "\\" + temp + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListJadwalPesawat.Transit + "|" + ListDetailOrder[0] + "|" + ListJadwalInfo[0] + " - " + ListJadwalInfo[1] + "|" + ListJadwalInfo[7] + "|" + ListDataCorePesawat.Items[0].TglBerangkat + "|" + ListJadwalPesawat.Pajak + "|" + ListJadwalInfo[10] + "|" + ListJadwalInfo[11] + "|" + ListJadwalInfo[12] + "&" + ListJadwalPesawatReturn.Transit + "|" + ListDetailBookingReturnFix[0] + "|" + ListJadwalInfoReturn[0] + " - " + ListJadwalInfoReturn[1] + "|" + ListJadwalInfoReturn[7] + "|" + ListDataCorePesawat.Items[0].TglPulang + "|" + ListJadwalPesawatReturn.Pajak + "|" + ListJadwalInfoReturn[10] + "|" + ListJadwalInfoReturn[11] + "|" + ListJadwalInfoReturn[12] + "\\" + ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan + "&" + ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan + "|" + "\\" + TipePenumpangHelper;
                            Tiket update2 = new Tiket("pst", ListDataBookingTiketPesawat.Items[0].IdOrder, stiket) { Tipe = "pst", IdOrder = ListDataBookingTiketPesawat.Items[0].IdOrder, Stiket = stiket };
                            db1.Add(update2);
                        }

                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        Utils.PopUpReplay(Split[2], activity, () =>
                        {
                            Utils.BackToMain(activity, true);
                            return;
                        });
                    }
                }
                else if (Split[0].Equals("sukses", StringComparison.OrdinalIgnoreCase))
                {
                    if (type == "KAI")
                    {
                        // Split2 is the same split as Split. Field 1 is read as the booking code:
                        // if it holds exactly one ':', for example "Kode: ABC", the trimmed text
                        // after it ("ABC") is used; otherwise the whole field, trimmed at the
                        // start, is used.
                        string[] Split2 = fm.Split('\\');
                        string[] Split3 = Split[1].Split(':');

                        kodeBooking = string.Empty;
                        if (Split3.Length == 2)
                        {
                            kodeBooking = Split3[1].TrimStart();
                        }
                        else
                        {
                            kodeBooking = Split2[1].TrimStart();
                        }

                        HelperALDERIX.EditDataTrx(null, null, SN, kodeBooking, "Sukses", fm, "Pembelian tiket KAI \r\nBerangkat : " + ListDataKeretaFIX.Items[0].KotaStation + ", " + ListDataKeretaFIX.Items[0].NamaStation + "\r\nTujuan : " + ListDataKeretaFIX.Items[1].KotaStation + ", " + ListDataKeretaFIX.Items[1].NamaStation, TrxId);
                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        // The booking code is passed as the QR extra, and IsSee "0" is set for the
                        // ticket screen.
                        Intent intent = new Intent(Application.Context, typeof(KAI.TiketActivity));
                        intent.PutExtra("QR", kodeBooking);
                        intent.PutExtra("IsSee", "0");
                        activity.StartActivity(intent);
                    }

                    if (type == "Hotel")
                    {
                        // In a hotel success reply, field 3 is the order id. It replaces IDOrder
                        // both as the ticket key and as the first field of the stored string,
                        // which otherwise matches the pending layout.
                        string[] Split2 = fm.Split('\\');

                        string BuyTime = System.DateTime.Now.ToString();
                        data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                        string stiket = Split2[3] + "\\" + ListDataOrderHotel.Items[0].IDOrderDetail + "\\" + BuyTime + "\\" + ID[0] + "\\" + ID[2] + "\\" + ID[1] + "\\" + ListDataOrderHotel.Items[0].NamaHotel + "\\" + ListDataDekripsiHotel.Items[0].Alamat + "\\" + ListDataOrderHotel.Items[0].NamaKamar + "\\" + ListDataOrderHotel.Items[0].CekIn + "\\" + ListDataOrderHotel.Items[0].CekOut + "\\" + ListDataGetListHotel.Items[0].JmlKamar + "\\" + ListDataOrderHotel.Items[0].JumlahOrang + "\\" + ListDataOrderHotel.Items[0].Promo + "\\" + ListDataOrderHotel.Items[0].Sarapan + "\\" + ListDataOrderHotel.Items[0].IDOrderDetail + "\\" + BuyTime + "\\" + ListDataGetListHotel.Items[0].JmlKamar + " Kamar X " + ListDataGetListHotel.Items[0].LamaMenginap + " Malam" + "\\" + ListDataOrderHotel.Items[0].TotalHarga + "\\" + ListDataOrderHotel.Items[0].PricePerNight + "\\" + ListDataOrderHotel.Items[0].TotalHarga + "\\" + ListDataOrderHotel.Items[0].Pajak + "\\" + ListDataOrderHotel.Items[0].Biaya + "\\" + ListDataOrderHotel.Items[0].TotalBayar;
                        Tiket update2 = new Tiket("htl", Split2[3], stiket) { Tipe = "htl", IdOrder = Split2[3], Stiket = stiket };
                        db1.Add(update2);

                        // Unlike the pending branch, the transaction is updated with noTujuan
                        // rather than the order id.
                        HelperALDERIX.EditDataTrx(null, null, SN, noTujuan, "Sukses", fm, "Booking Hotel " + ListDataOrderHotel.Items[0].NamaHotel + "\r\nCheck In : " + ListDataOrderHotel.Items[0].CekIn + "\r\nCheck Out : " + ListDataOrderHotel.Items[0].CekOut, TrxId);
                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        Utils.CloseProgressDialog(ProgressDialog);
                        Intent intent = new Intent(activity, typeof(Hotel.TiketActivity));
                        intent.PutExtra("IdOrder", Split2[3]);
                        intent.PutExtra("BuyTime", BuyTime);
                        intent.PutExtra("IsSee", "0");
                        intent.PutStringArrayListExtra("ID", ID);
                        activity.StartActivity(intent);
                    }

                    // The HOTDI ticket saved before the request stays in the store under TrxId.
                    // Only the transaction and balance are updated here.
                    if (type == "HOTDI")
                    {
                        HelperALDERIX.EditDataTrx(null, null, SN, TrxId, "Sukses", fm, "Booking Hotel " + ListDataDetailHotelRaldania.Items[0].NamaHotel + "\r\nCheck In: " + ListDataCariHotelRaldania.Items[0].TglCekIn + "\r\nCheck Out: " + ListDataCariHotelRaldania.Items[0].TglCekOut + "\r\nNo Transaksi : " + ListDataDetailHotelRaldania.Items[0].RefFM, TrxId);
                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        // Ticket number, booking code (reply field 1) and the booker's phone are
                        // handed to the ticket screen as one '|'-joined string.
                        string DatafromAct = TrxId + "|" + fm.Split('\\')[1] + "|" + ID[1];
                        data_tiket db1 = new data_tiket(PathDB.PathDBTiket());

                        Intent intent = new Intent(Application.Context, typeof(HotelRaldania.HotelTicketActivity));
                        intent.PutExtra("Data", DatafromAct);
                        intent.PutExtra("IsSee", "0");
                        activity.StartActivity(intent);
                    }

                    if (type == "Pesawat")
                    {
                        // The success flight ticket is built the same way as in the pending
                        // branch. Here, though, the transaction is updated to Sukses only after
                        // the ticket has been added.
                        string[] Split2 = fm.Split('\\');

                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("id-ID");
                        string BuyTime = System.DateTime.Now.ToString("dd-MMMM-yyyy HH:mm:ss", culture);
                        string TipePenumpangHelper = string.Empty;
                        for (int i = 0; i < ListDataDetailPenumpangPesawat.Items.Count; i++)
                        {
                            TipePenumpangHelper += ListDataDetailPenumpangPesawat.Items[i].ID + "|" + ListDataDetailPenumpangPesawat.Items[i].NamaLengkap + "|" + ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang + "|" + ListDataDetailPenumpangPesawat.Items[i].Bagasi;
                            if (i + 1 != ListDataDetailPenumpangPesawat.Items.Count)
                            {
                                TipePenumpangHelper += "#";
                            }
                        }

                        var ListDetailBooking = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');
                        var ListJadwalInfo = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        var ListJadwalPesawat = ListDataJadwalPenerbanganFIX.Items[0];
                        if (ListDataCorePesawat.Items[0].TipePerjalanan == "0")
                        {
                            data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                            string stiket = ListDataCorePesawat.Items[0].TipePerjalanan + "\\" + ListDataBookingTiketPesawat.Items[0].IdOrder + "\\" + ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang + "\\" + ListDataPemesanPesawat.Items[0].Email + "\\" + ListDataPemesanPesawat.Items[0].NoTelp + "\\" + System.DateTime.Now.ToString() + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListDataBookingTiketPesawat.Items[0].Pajak + "\\" + ListDataBookingTiketPesawat.Items[0].Diskon + "\\" + ListDataJadwalPenerbanganFIX.Items[0].Promo + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListJadwalPesawat.Transit + "|" + ListDetailBooking[0] + "|" + ListJadwalInfo[0] + " - " + ListJadwalInfo[1] + "|" + ListJadwalInfo[7] + "|" + ListDataCorePesawat.Items[0].TglBerangkat + "|" + ListJadwalPesawat.Pajak + "|" + ListJadwalInfo[10] + "|" + ListJadwalInfo[11] + "|" + ListJadwalInfo[12] + "\\" + ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan + "|" + "\\" + TipePenumpangHelper;
                            Tiket update2 = new Tiket("pst", ListDataBookingTiketPesawat.Items[0].IdOrder, stiket) { Tipe = "pst", IdOrder = ListDataBookingTiketPesawat.Items[0].IdOrder, Stiket = stiket };
                            db1.Add(update2);

                            HelperALDERIX.EditDataTrx(null, null, SN, ListDataBookingTiketPesawat.Items[0].IdOrder, "Sukses", fm, "Pembelian tiket Pesawat \r\nDari : " + ListDataBandaraFIX.Items[0].NamaBandara + "\r\nTujuan : " + ListDataBandaraFIX.Items[1].NamaBandara, TrxId);
                        }
                        else
                        {
                            var ListJadwalPesawatReturn = ListDataJadwalPenerbanganFIX.Items[1];
                            var ListJadwalInfoReturn = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('|');
                            var ListDetailBookingReturn = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('#');
                            string[] ListDetailBookingReturnFix;
                            if (ListDetailBookingReturn.Length > 1)
                            {
                                ListDetailBookingReturnFix = ListDetailBookingReturn[1].Split('|');
                            }
                            else
                            {
                                ListDetailBookingReturnFix = ListDetailBookingReturn[0].Split('|');
                            }
                            int temp = 0;
                            for (int i = 0; i < ListDataJadwalPenerbanganFIX.Items.Count; i++)
                            {
                                if (ListDataJadwalPenerbanganFIX.Items[i].Promo.Equals("1"))
                                {
                                    temp++;
                                }
                            }
                            data_tiket db1 = new data_tiket(PathDB.PathDBTiket());
                            string stiket = ListDataCorePesawat.Items[0].TipePerjalanan + "\\" + ListDataBookingTiketPesawat.Items[0].IdOrder + "\\" + ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang + "\\" + ListDataPemesanPesawat.Items[0].Email + "\\" + ListDataPemesanPesawat.Items[0].NoTelp + "\\" + System.DateTime.Now.ToString() + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListDataBookingTiketPesawat.Items[0].Pajak + "\\" + ListDataBookingTiketPesawat.Items[0].Diskon + "\\" + temp + "\\" + ListDataBookingTiketPesawat.Items[0].Total + "\\" + ListJadwalPesawat.Transit + "|" + ListDetailBooking[0] + "|" + ListJadwalInfo[0] + " - " + ListJadwalInfo[1] + "|" + ListJadwalInfo[7] + "|" + ListDataCorePesawat.Items[0].TglBerangkat + "|" + ListJadwalPesawat.Pajak + "|" + ListJadwalInfo[10] + "|" + ListJadwalInfo[11] + "|" + ListJadwalInfo[12] + "&" + ListJadwalPesawatReturn.Transit + "|" + ListDetailBookingReturnFix[0] + "|" + ListJadwalInfoReturn[0] + " - " + ListJadwalInfoReturn[1] + "|" + ListJadwalInfoReturn[7] + "|" + ListDataCorePesawat.Items[0].TglPulang + "|" + ListJadwalPesawatReturn.Pajak + "|" + ListJadwalInfoReturn[10] + "|" + ListJadwalInfoReturn[11] + "|" + ListJadwalInfoReturn[12] + "\\" + ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan + "&" + ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan + "|" + "\\" + TipePenumpangHelper;
                            Tiket update2 = new Tiket("pst", ListDataBookingTiketPesawat.Items[0].IdOrder, stiket) { Tipe = "pst", IdOrder = ListDataBookingTiketPesawat.Items[0].IdOrder, Stiket = stiket };
                            db1.Add(update2);

                            HelperALDERIX.EditDataTrx(null, null, SN, ListDataBookingTiketPesawat.Items[0].IdOrder, "Sukses", fm, "Pembelian tiket Pesawat \r\nDari : " + ListDataBandaraFIX.Items[0].NamaBandara + "\r\nTujuan : " + ListDataBandaraFIX.Items[1].NamaBandara, TrxId);
                        }

                        db = new data_agent(PathDB.PathDBAgen());
                        HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, db[0].Pin);

                        // The mail is sent on a thread-pool thread without being awaited, so the
                        // ticket screen opens at once, and any failure in sending does not reach
                        // this method.
                        Task.Run(() =>
                        {
                            HelperPesawat.SendMailPesawat(null, activity);
                        });

                        Intent intent = new Intent(Application.Context, typeof(Pesawat.TiketActivity));
                        intent.PutExtra("IsSee", "0");
                        activity.StartActivity(intent);
                    }
                }
                else
                {
                    // Any other status, such as a failure word, marks the transaction Unknown and
                    // removes a pre-stored KAI or HOTDI ticket. The popup shows fields 0 and 2, so
                    // "GAGAL\x\y" reads "GAGAL y", and the reply needs at least three fields.
                    HelperALDERIX.EditDataTrx(null, null, SN, noTujuan, "Unknown", fm, "Id.Pelanggan : " + noTujuan, TrxId);
                    if (type == "KAI")
                    {
                        data_tiket CRUD = new data_tiket(PathDB.PathDBTiket());
                        for (int i = 0; i < CRUD.Count; i++)
                        {
                            if (CRUD[i].IdOrder.Equals(kodeBooking))
                            {
                                CRUD.RemoveAt(i);
                            }
                        }
                    }

                    if (type == "HOTDI")
                    {
                        data_tiket CRUD = new data_tiket(PathDB.PathDBTiket());
                        for (int i = 0; i < CRUD.Count; i++)
                        {
                            if (CRUD[i].IdOrder.Equals(TrxId))
                            {
                                CRUD.RemoveAt(i);
                            }
                        }
                    }

                    Utils.PopUpReplay(Split[0] + " " + Split[2], activity, () =>
                    {
                        // After the popup, KAI flows return to the KAI home screen and all other
                        // types return to the main screen.
                        BackHome(activity, type);
                        return;
                    });
                }
            }
            else
            {
                // This runs when no pending transaction was saved, for example for an unknown
                // type. Nothing is sent to the server.
                Utils.PopUpReplay("Mohon coba beberapa saat lagi", activity, null);
            }
        }
        /// <summary>
        /// KAI flows restart HomeKAI with ClearTop, which in Android removes the activities above
        /// an existing HomeKAI instance in the task. Every other type goes to the main screen.
        /// </summary>
        internal static void BackHome(Activity activity, string type)
        {
            if (type == "KAI")
            {
                Intent intent = new Intent(Application.Context, typeof(HomeKAI));
                intent.AddFlags(ActivityFlags.ClearTop);
                activity.StartActivity(intent);
            }
            else
            {
                Utils.BackToMain(activity, true);
            }
        }

        /// <summary>
        /// delete order tiket
        /// </summary>
        internal static void DeleteOrderTiket(ProgressDialog ProgressDialog, Activity Act, string token, string refFM, string urlDelete, string kodeTiket)
        {
            // The delete request carries no ticket code. kodeTiket only chooses the navigation
            // that follows.
            Delete Delete = new Delete() { Token = token, RefFM = refFM, UrlDelete = urlDelete };
            string fm = Delete.Send();
            // As in AddOrderTiket, the split comes before the length check, and an empty reply
            // still gives one element.
            string[] SplitA = fm.Split('\\');
            if (fm.Length > 1)
            {
                if (SplitA[0] == "SUKSES")
                {
                    // A deleted hotel order returns straight to the main screen with argument 3
                    // and shows no message. A flight order waits for the popup and then uses
                    // argument 2.
                    if (kodeTiket == "1")
                    {
                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.BackToMain(Act, 3);
                    }

                    if (kodeTiket == "2")
                    {
                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.PopUpReplay("Order Berhasil Dihapus", Act, () =>
                        {
                            Utils.BackToMain(Act, 2);
                            return;
                        });
                    }
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    // On failure the message in field 1 is shown, and navigation starts right away
                    // without waiting for the popup: argument 2 for flights and 1 for anything
                    // else.
                    Utils.PopUpReplay(SplitA[1], Act);
                    Utils.BackToMain(Act, kodeTiket == "2" ? 2 : 1);
                }
            }
            else
            {
                // A short delete reply only closes the dialog, leaving the user on the current
                // screen.
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }
    }
}
