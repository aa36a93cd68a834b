/*
 * Runs a train-ticket flow against a remote service: station list, schedule search, booking and
 * seat map. Each call's backslash-separated reply is parsed into shared static lists, and then the
 * next Android activity is started. GetStation fills ListDataKereta and seeds ListDataKeretaFIX.
 * GetSchedule reads ListDataKeretaFIX and fills the schedule, the booking header and blank
 * passenger rows. Booking reads those and the agent and orderer lists, then stores the confirmed
 * ticket and passengers, which GetSeatMap reads in turn. So the calls must run in that order, and
 * the four public helpers close the progress dialog before navigating or showing a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Alderix.Client.Ticket.KAI;
using RenreTix.KAI;
using RenreTix.List;
using System.Globalization;

namespace RenreTix.Helper
{
    public class HelperKAI
    {
        /// <summary>
        /// Calls Stasiun().Send() and splits the reply on '\' into records. Each record is split on
        /// '|' or ',' and kept only if it yields exactly three fields: code, city, name, in that
        /// order. For example "A|B,C" gives KodeStation A, KotaStation B and NamaStation C.
        /// </summary>
        internal static void GetStation(ProgressDialog ProgressDialog,Activity activity) 
        {
            string fromSP = new Stasiun().Send();
            string[] dataSplit = fromSP.Split('\\');
            // The parsed list is rebuilt from scratch on every call, so entries from a previous
            // fetch are dropped.
            ListDataKereta.Items.Clear();
            for (int i = 0; i < dataSplit.Length; i++)
            {
                string[] dataItem = dataSplit[i].Split(new[]{'|', ','});
                if (dataItem.Length.Equals(3))
                {
                    ListDataKereta.Items.Add(new Kereta
                    {
                        KodeStation = dataItem[0],
                        NamaStation = dataItem[2],
                        KotaStation = dataItem[1]
                    });
                }
            }
            // The first two parsed stations become the default origin (slot 0) and destination
            // (slot 1). Every later call reads those two slots of ListDataKeretaFIX.
            if (ListDataKereta.Items.Count > 0)
            {
                // New Kereta objects are built here, so the origin and destination slots are
                // separate objects from the parsed list entries.
                ListDataKeretaFIX.Items.Add(new Kereta
                {
                    KodeStation = ListDataKereta.Items[0].KodeStation,
                    NamaStation = ListDataKereta.Items[0].NamaStation,
                    KotaStation = ListDataKereta.Items[0].KotaStation
                });
                ListDataKeretaFIX.Items.Add(new Kereta
                {
                    KodeStation = ListDataKereta.Items[1].KodeStation,
                    NamaStation = ListDataKereta.Items[1].NamaStation,
                    KotaStation = ListDataKereta.Items[1].KotaStation
                });
            }
            Utils.CloseProgressDialog(ProgressDialog);
            Intent intent = new Intent(activity, typeof(HomeKAI));
            activity.StartActivity(intent);
        }
        /// <summary>
        /// Helper carries the passenger counts as "adults\infants", so "2\1" means two adults and
        /// one infant. tglBrngkt must be yyyy-MM-dd, because it is parsed exactly that way further
        /// down.
        /// </summary>
        internal static void GetSchedule(ProgressDialog ProgressDialog, Activity activity,string Key, string tglBrngkt, string Helper) 
        {
            string[] HelperSplit = Helper.Split('\\');
            Jadwal jwl = new Jadwal();
            jwl.Token = Key;
            jwl.TglBerangkatYYYYMMDD = tglBrngkt;
            jwl.KodeAwal = ListDataKeretaFIX.Items[0].KodeStation;
            jwl.KodeTujuan = ListDataKeretaFIX.Items[1].KodeStation;
            jwl.TotalPenumpangDewasa = Convert.ToInt32(HelperSplit[0]);
            jwl.TotalPenumpangBayi = Convert.ToInt32(HelperSplit[1]);
            string FromSP = jwl.Send();
            ListDataJadwalKereta.Items.Clear();
            // A reply of zero or one character is treated as no answer: the dialog closes and
            // nothing else happens.
            if (FromSP.Length > 1)
            {
                string[] dataKAI = FromSP.Split('\\');
                if (dataKAI[0].Equals("GAGAL", StringComparison.OrdinalIgnoreCase)) 
                {
                    // Any failure text containing "tidak Tersedia", in any letter case, is
                    // replaced by a fixed message; other failure texts are shown as received.
                    if (dataKAI[1].IndexOf("tidak Tersedia", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.PopUpReplay("Jadwal tidak tersedia",activity);
                    }
                    else
                    {
                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.PopUpReplay(dataKAI[1],activity);
                    }
                }
                else if (dataKAI[0].Equals("SUKSES", StringComparison.OrdinalIgnoreCase)) 
                {

                    // A success reply is laid out as status, refreshed token, transaction id, then
                    // one schedule record per element from index 3 on. The refreshed token
                    // replaces Key and is what the next screen receives.
                    Key = dataKAI[1];
                    for (int i = 3; i < dataKAI.Length; i++)
                    {
                        string[] dataItem = dataKAI[i].Split('|');
                        // Only records with nine '|'-separated fields are kept: number, name,
                        // class, subclass, departure, arrival, duration, price and remaining
                        // seats. For example, class X and subclass Y give TipeKereta "X (Y)".
                        if (dataItem.Length.Equals(9))
                        {
                            ListDataJadwalKereta.Items.Add(new JadwalKereta
                            {
                                NamaKereta = dataItem[1],
                                TipeKereta = dataItem[2] + " (" + dataItem[3] + ")",
                                Perjalanan = ListDataKeretaFIX.Items[0].KodeStation + " - " + ListDataKeretaFIX.Items[1].KodeStation,
                                StasiunAwal = ListDataKeretaFIX.Items[0].NamaStation,
                                JamBerangkat = dataItem[4],
                                LamaPerjalanan = dataItem[6],
                                StasiunTujuan = ListDataKeretaFIX.Items[1].NamaStation,
                                JamTiba = dataItem[5],
                                SisaKursi = dataItem[8],
                                Harga = dataItem[7],
                                NoKereta = dataItem[0],
                                Kelas = dataItem[2],
                                SubKelas = dataItem[3]
                            });
                        }
                    }
                    CultureInfo culture = new CultureInfo("id-ID");
                    int JVDewasa = Convert.ToInt32(HelperSplit[0]);
                    int JVBayi = Convert.ToInt32(HelperSplit[1]);
                    int JVTotal = JVDewasa + JVBayi;
                    // ParseExact throws if tglBrngkt is not exactly yyyy-MM-dd. The date is then
                    // rendered with the id-ID culture as day, full month name and year, and day
                    // and month names come from the same culture.
                    DateTime dateValue = DateTime.ParseExact(tglBrngkt, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    string TglFormat = dateValue.ToString(@"dd-MMMM-yyyy", culture);
                    // Only one booking header is kept. TotalHarga starts empty, and TrxID comes
                    // from index 2 of the reply; Booking and GetSeatMap later read this header.
                    ListDataBookKAI.Items.Clear();
                    ListDataBookKAI.Items.Add(new BookKAI
                    {
                        TanggalBook = TglFormat.ToString(),
                        JamBook = DateTime.Now.ToString("H:mm"),
                        HariBook = culture.DateTimeFormat.GetDayName(dateValue.DayOfWeek),
                        BulanBook = culture.DateTimeFormat.GetMonthName(dateValue.Month),
                        JumlahPenumpang = JVTotal.ToString() + " Penumpang",
                        TotalHarga = "",
                        TrxID = dataKAI[2],
                        TanggalBerangkat = tglBrngkt,
                    });
                    // Builds blank passenger rows, adults first and then infants, each numbered
                    // from 1 within its type. Two adults and one infant give Dewasa 1, Dewasa 2,
                    // Bayi 1.
                    ListDataPenumpangKAI.Items.Clear();
                    AddPenumpang(JVDewasa, 0);
                    AddPenumpang(JVBayi, 1);
                    Utils.CloseProgressDialog(ProgressDialog);
                    Intent intent = new Intent(activity, typeof(JadwalKeretaActivity));
                    intent.PutExtra("Token", Key);
                    activity.StartActivity(intent);
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                }
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }
        /// <summary>
        /// Joins the passenger rows into name|id|type|birthdate entries separated by '/', with no
        /// trailing separator. The type is "Adult" only when JenisPenumpang equals "Dewasa" exactly
        /// (case-sensitive); every other value, including "Bayi", becomes "Infant".
        /// </summary>
        internal static void Booking(ProgressDialog ProgressDialog, Activity activity, string jmlBayi, string JmlDewasa, string m_key) 
        {

            string Penumpang = "";
            for (int i = 0; i < ListDataPenumpangKAI.Items.Count; i++)
            {
                string jenis = "";
                if (ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa")) 
                {
                    jenis = "Adult";
                }
                else
                {
                    jenis = "Infant";
                }
                Penumpang += ListDataPenumpangKAI.Items[i].NamaPenumpang + "|" + ListDataPenumpangKAI.Items[i].IDPenumpang + "|" + jenis + "|" + ListDataPenumpangKAI.Items[i].TglLahir;
                if (i+1 != ListDataPenumpangKAI.Items.Count)
                {
                    Penumpang += "/";
                }

            }
            // Builds the request from the first agent, the booking header, the origin and
            // destination slots, and the first orderer entry, which also supplies the chosen
            // train, class and subclass.
            string fromSP = new Booking()
            {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Token = m_key,
                TrxId = ListDataBookKAI.Items[0].TrxID,
                TglBerangkatYYYYMMDD = ListDataBookKAI.Items[0].TanggalBerangkat,
                KodeAwal = ListDataKeretaFIX.Items[0].KodeStation,
                KodeTujuan = ListDataKeretaFIX.Items[1].KodeStation,
                TotalPenumpangDewasa = Convert.ToInt32(JmlDewasa),
                TotalPenumpangBayi = Convert.ToInt32(jmlBayi),
                NamaPemesan = ListDataPemesanKAI.Items[0].NamaPenumpang,
                NoHpPemesan = ListDataPemesanKAI.Items[0].NoTelp,
                NoKA = ListDataPemesanKAI.Items[0].NoKereta,
                Kelas = ListDataPemesanKAI.Items[0].Kelas,
                SubKelas = ListDataPemesanKAI.Items[0].SubKelas,
                Penumpang = Penumpang,
            }.Send();
            if (fromSP.Length > 1)
            {
                string[] HelperSplit = fromSP.Split('\\');
                // A success reply holds status, token, transaction id, booking code, booking date,
                // expiry, price, admin fee, discount and total at indexes 0 to 9. Index 10 holds
                // the confirmed passengers, separated by '#'.
                if (HelperSplit[0].Equals("SUKSES", StringComparison.OrdinalIgnoreCase))
                {
                    ListDataBookedTiketKAI.Items.Clear();
                    ListDataBookedTiketKAI.Items.Add(new BookedTiketKAI
                    {
                        Keterangan = HelperSplit[0],
                        TrxID = HelperSplit[2],
                        KodeBooking = HelperSplit[3],
                        TglBooking = HelperSplit[4],
                        TglExpired = HelperSplit[5],
                        Harga = HelperSplit[6],
                        Admin = HelperSplit[7],
                        Discount = HelperSplit[8],
                        TotalBayar = HelperSplit[9]
                    });
                    //Penumpang
                    string[] arrPenumpang = HelperSplit[10].Split('#');
                    // The blank rows are replaced by the confirmed passengers. Only entries with
                    // five fields are kept: name, id, type, seat and birth date. The birth date is
                    // parsed with DateTime.Parse under the current culture and stored as ddMMyyyy.
                    ListDataPenumpangKAI.Items.Clear();
                    foreach (var item in arrPenumpang)
                    {
                        string[] detail = item.Split('|');
                        if (detail.Length.Equals(5))
                        {
                            DateTime TanggalLahir = DateTime.Parse(detail[4]);
                            ListDataPenumpangKAI.Items.Add(new PenumpangKAI 
                            {
                                NamaPenumpang = detail[0],
                                IDPenumpang = detail[1],
                                JenisPenumpang = detail[2],
                                Kursi = detail[3],
                                Ke = "",
                                TglLahir = TanggalLahir.ToString("ddMMyyyy")
                            });
                        }
                    }
                    Utils.CloseProgressDialog(ProgressDialog);

                    Intent intent = new Intent(activity, typeof(DetailPesananActivity));
                    // The token from the booking reply, not m_key, is handed to the order detail
                    // screen along with both counts.
                    intent.PutExtra("Token", HelperSplit[1]);
                    intent.PutExtra("JmlBayi", jmlBayi);
                    intent.PutExtra("JmlAdult", JmlDewasa);
                    activity.StartActivity(intent);
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    // Any status other than SUKSES, and an empty reply, show the same sold-out
                    // message. Its callback returns to HomeKAI through handeClick.
                    Utils.PopUpReplay("Booking gagal, Sisa tempat duduk sudah habis", activity, 
                        delegate() { handeClick(activity); }
                        );
                }
            }
            else 
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("Booking gagal, Sisa tempat duduk sudah habis", activity,
                    delegate() { handeClick(activity); }
                    );
            }
        
        }
        /// <summary>
        /// Asks for a seat map for the booked ticket. Besides the earlier lists, it needs the
        /// booking code and booking date stored by Booking; Remove(10) keeps only the first ten
        /// characters of that date.
        /// </summary>
        internal static void GetSeatMap(ProgressDialog ProgressDialog, Activity activity, string jmlBayi, string JmlDewasa, string m_key) 
        {
            string fromSP = new PilihKursi()
            {
                Token = m_key,
                TrxId = ListDataBookKAI.Items[0].TrxID,
                TglBerangkatYYYYMMDD = ListDataBookKAI.Items[0].TanggalBerangkat,
                KodeAwal = ListDataKeretaFIX.Items[0].KodeStation,
                KodeTujuan = ListDataKeretaFIX.Items[1].KodeStation,
                TotalPenumpangDewasa = Convert.ToInt32(JmlDewasa),
                TotalPenumpangBayi = Convert.ToInt32(jmlBayi),
                NoKA = ListDataPemesanKAI.Items[0].NoKereta,
                SubKelas = ListDataPemesanKAI.Items[0].SubKelas,
                KodeBooking = ListDataBookedTiketKAI.Items[0].KodeBooking,
                TglBookingYYYYMMDD = ListDataBookedTiketKAI.Items[0].TglBooking.Remove(10)
               
            }.Send();
            if (fromSP.Length > 1)
            {
                Utils.CloseProgressDialog(ProgressDialog);
                string[] HelperSplit = fromSP.Split('\\');
                if (HelperSplit[0].Equals("SUKSES", StringComparison.OrdinalIgnoreCase))
                {
                    Intent intent = new Intent(activity, typeof(PilihKursiKAI));
                    // The whole raw reply is passed on as "Seat" for the seat screen to parse,
                    // along with the token at index 1 and the transaction id at index 2.
                    intent.PutExtra("Seat", fromSP);
                    intent.PutExtra("Token",HelperSplit[1]);
                    intent.PutExtra("TrxID", HelperSplit[2]);
                    activity.StartActivity(intent);
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    // On failure the service message at index 1 is shown.
                    Utils.PopUpReplay(HelperSplit[1],activity);
                }
            }
            else 
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("Pilih Kursi tidak tersedia",activity);
            }
        
        
        }
        /// <summary>
        /// Type 0 gives "Dewasa" and 1 gives "Bayi"; any other type leaves the label empty. A count
        /// of zero or less adds no rows.
        /// </summary>
        private static void AddPenumpang(int jumlah, int type)
        {
            string strType = "";
            switch (type)
            {
                case 0:
                    strType = "Dewasa";
                    break;
                case 1:
                    strType = "Bayi";
                    break;
            }
            for (int i = 0; i < jumlah; i++)
            {
                ListDataPenumpangKAI.Items.Add(new PenumpangKAI
                {
                    JenisPenumpang = strType,
                    IDPenumpang = "",
                    NamaPenumpang = "",
                    Ke = (i+1).ToString(),
                    TglLahir = "",
                });
            }
        }
        /// <summary>
        /// ClearTop makes Android finish the activities above an existing HomeKAI in the task, so
        /// the user lands back on that screen.
        /// </summary>
        private static void handeClick(Activity act)
        {
            Intent intent = new Intent(Application.Context, typeof(HomeKAI));
            intent.AddFlags(ActivityFlags.ClearTop);
            act.StartActivity(intent);
        }
    }
}
