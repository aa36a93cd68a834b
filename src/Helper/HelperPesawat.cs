/*
 * Flight-booking helpers that call the Alderix ticket client objects, parse their text responses
 * and fill the static ListData* lists that later screens read. Responses are split first on
 * backslashes into records and then on pipes into fields, and return trips carry two sections
 * joined by '&'. GetBandara loads airports, seeds ListDataBandaraFIX and opens the flight home
 * screen. GetJadwal parses schedules and rebuilds empty passenger slots through AddPenumpang, and
 * GetFlightData keeps the chosen flight's response before opening the booking screen.
 * DeleteOrderTiketPesawatPP and SendMailPesawat work on the booking held in
 * ListDataBookingTiketPesawat, and all of them rely on index 0 of the shared lists being filled
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Alderix.Client.Ticket.Pesawat;
using RenreTix.List;
using RenreTix.Pesawat;
using System.Globalization;
using Alderix.Client.Ticket.Order;
using Android.Views;
using Android.Gms.Tasks;
namespace RenreTix.Helper
{
    /// <summary>
    /// Static helpers only; all state lives in the three static fields below and in the static
    /// ListData* lists, so results of one call are visible to every screen.
    /// </summary>
    public class HelperPesawat
    {
        /// <summary>
        /// Raw return-flight section of the last return-trip schedule response, set in GetJadwal;
        /// only the outbound section is parsed into ListDataJadwalPenerbangan there.
        /// </summary>
        public static string JadwalPulang;
        /// <summary>
        /// Raw outbound section of the last return-trip schedule response, set in GetJadwal
        /// alongside JadwalPulang.
        /// </summary>
        public static string JadwalPergi;
        /// <summary>
        /// Trip type from the last GetJadwal call; in that method "0" takes the single-schedule
        /// branch and any other value the outbound/return branch.
        /// </summary>
        public static int TipeTerbang;
        #region Method

        /// <summary>
        /// Method untuk mendapat list bandara
        /// </summary>
        internal static void GetBandara(ProgressDialog ProgressDialog, Activity activity)
        {
            Alderix.Client.Ticket.Pesawat.Bandara Bandara = new Alderix.Client.Ticket.Pesawat.Bandara();
            string Response = Bandara.Send();

            // Records are backslash-separated and each valid one reads
            // Kode|NamaBandara|Lokasi|Negara.
            string[] BandaraData = Response.Split('\\');

            // Cleared first so a repeated call replaces the airport list rather than appending to
            // it.
            ListDataBandara.Items.Clear();

            for (int i = 0; i < BandaraData.Length; i++)
            {
                string[] ItemBandara = BandaraData[i].Split('|');

                // Records without exactly four fields are skipped, for example an empty string
                // produced by a trailing backslash, which splits into a single field.
                if (ItemBandara.Length == 4)
                {
                    ListDataBandara.Items.Add(new RenreTix.List.Bandara
                    {
                        Kode = ItemBandara[0],
                        NamaBandara = ItemBandara[1],
                        Lokasi = ItemBandara[2],
                        Negara = ItemBandara[3],
                    });
                }
            }

            // Copies the first two airports into ListDataBandaraFIX as the starting pair;
            // SendMailPesawat later reads FIX[0].Kode as origin and FIX[1].Kode as destination.
            if (ListDataBandara.Items.Count != 0)
            {
                ListDataBandaraFIX.Items.Add(new RenreTix.List.Bandara
                {
                    Kode = ListDataBandara.Items[0].Kode,
                    NamaBandara = ListDataBandara.Items[0].NamaBandara,
                    Lokasi = ListDataBandara.Items[0].Lokasi,
                    Negara = ListDataBandara.Items[0].Negara
                });

                ListDataBandaraFIX.Items.Add(new RenreTix.List.Bandara
                {
                    Kode = ListDataBandara.Items[1].Kode,
                    NamaBandara = ListDataBandara.Items[1].NamaBandara,
                    Lokasi = ListDataBandara.Items[1].Lokasi,
                    Negara = ListDataBandara.Items[1].Negara
                });
            }

            // The dialog is closed before navigation so it does not stay over the new screen.
            Utils.CloseProgressDialog(ProgressDialog);

            Intent HomePesawatActivity = new Intent(activity, typeof(RenreTix.Pesawat.HomePesawatActivity));
            activity.StartActivity(HomePesawatActivity);
        }

        /// <summary>
        /// Method untuk mendapat jadwal keberangkatan pesawat
        /// </summary>
        internal static void GetJadwal(ProgressDialog ProgressDialog, Activity activity,
            string token, string tglBerangkat, string tglPulang,
            string kodeAwal, string kodeTujuan, string dewasa, string anak, string bayi,
            string tipe)
        {
            // Convert.ToInt32 throws FormatException for non-numeric text, so tipe must be a
            // number such as "0" or "1".
            TipeTerbang = Convert.ToInt32(tipe);
            Jadwal Jadwal = new Jadwal();
            Jadwal.Token = token;
            Jadwal.TglBerangkatddMMyyy = tglBerangkat;
            Jadwal.TglPulangddMMyyyy = tglPulang;
            Jadwal.KodeAwal = kodeAwal;
            Jadwal.KodeTujuan = kodeTujuan;
            Jadwal.Dewasa = Convert.ToInt32(dewasa);
            Jadwal.Anak = Convert.ToInt32(anak);
            Jadwal.Bayi = Convert.ToInt32(bayi);
            Jadwal.TipePerjalanan = Convert.ToInt32(tipe);
            // On success the reply carries the status in Data[0], the value stored as refFM in
            // Data[2] and flight records from index 3 on.
            string Response = Jadwal.Send();

            string[] Data = Response.Split('\\');

            // Passenger slots are rebuilt from the counts in ListDataPenumpangPesawat[0], not from
            // the dewasa/anak/bayi arguments, and before the status check, so they exist even when
            // the search fails. Example: 2 adults, 1 child and 0 infants give Dewasa 1, Dewasa 2,
            // Anak 1, in that order.
            ListDataDetailPenumpangPesawat.Items.Clear();
            AddPenumpang(Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlDewasa), 0);
            AddPenumpang(Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlAnak), 2);
            AddPenumpang(Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlBayi), 1);

            // The status is compared case-insensitively, so "SUKSES" and "sukses" both count as
            // success.
            if (Data[0].Equals("sukses", StringComparison.OrdinalIgnoreCase))
            {
                ListDataCorePesawat.Items[0].refFM = Data[2];
                if (tipe == "0")
                {
                    ListDataCorePesawat.Items[0].TipePerjalanan = "0";
                    ListDataJadwalPenerbangan.Items.Clear();

                    // Each record needs at least 14 pipe fields: fields 0-13 map to named
                    // properties, and fields 14 and beyond are joined back into DetailPenerbangan,
                    // each followed by a pipe. Example: a record with 16 fields gives Detail
                    // "f14|f15|".
                    for (int Idx = 3; Idx < Data.Length; Idx++)
                    {
                        string[] Item = Data[Idx].Split('|');

                        string Detail = string.Empty;
                        for (int i = 14; i < Item.Length; i++)
                        {
                            Detail = Detail + Item[i] + "|";
                        }

                        ListDataJadwalPenerbangan.Items.Add(new JadwalPenerbangan
                        {
                            Gambar = Item[0],
                            ID = Item[1],
                            KodePesawat = Item[2],
                            NamaPesawat = Item[3],
                            WaktuPergi = Item[4],
                            WaktuTiba = Item[5],
                            Durasi = Item[6],
                            Asal = Item[7],
                            Tujuan = Item[8],
                            Harga = Item[9],
                            Promo = Item[10],
                            BestDeal = Item[11],
                            Pajak = Item[12],
                            Transit = Item[13],
                            DetailPenerbangan = Detail
                        });
                    }

                    // The one-way path closes the dialog here before starting the schedule screen;
                    // the call at the end of the method runs as well.
                    Utils.CloseProgressDialog(ProgressDialog);

                    Intent JadwalPesawatActivity = new Intent(activity, typeof(RenreTix.Pesawat.JadwalPesawatActivity));
                    activity.StartActivity(JadwalPesawatActivity);
                }
                else
                {
                    ListDataCorePesawat.Items[0].TipePerjalanan = "1";

                    // A return-trip reply holds two sections joined by '&'. When the joiner is
                    // "&amp;", the second part begins with "amp;", which CompactData strips.
                    // Example: "sukses\...&amp;sukses\..." becomes {"sukses\...", "sukses\..."}.
                    string[] GetData = Response.Split('&');
                    GetData = CompactData(GetData, "amp;");

                    // With fewer than two sections nothing is shown from this branch, and only the
                    // closing call at the end runs.
                    if (GetData.Length > 1)
                    {
                        string[] GetDataPergi = GetData[0].Split('\\');
                        string[] GetDataPulang = GetData[1].Split('\\');

                        // CompactData reads the first four characters of every segment, so each
                        // backslash segment here must be at least four characters long.
                        GetDataPergi = CompactData(GetDataPergi, "amp;");
                        GetDataPulang = CompactData(GetDataPulang, "amp;");

                        // Both sections must report success. Otherwise the outbound failure is
                        // checked first, so when both fail only the outbound message appears.
                        if (GetDataPergi[0].Equals("sukses", StringComparison.OrdinalIgnoreCase) && GetDataPulang[0].Equals("sukses", StringComparison.OrdinalIgnoreCase))
                        {
                            ListDataCorePesawat.Items[0].TipePerjalanan = "1";

                            // This re-splits the same response, so GetDataItems matches GetData
                            // from above.
                            string[] GetDataItems = Response.Split('&');
                            GetDataItems = CompactData(GetDataItems, "amp;");

                            JadwalPergi = GetDataItems[0];
                            JadwalPulang = GetDataItems[1];

                            ListDataJadwalPenerbangan.Items.Clear();

                            string[] JadwalPenerbanganPergi = JadwalPergi.Split('\\');
                           

                            // Same record layout as the one-way branch, applied to the outbound
                            // section only; the return section stays raw in JadwalPulang.
                            for (int Idx = 3; Idx < JadwalPenerbanganPergi.Length; Idx++)
                            {
                                string[] Item = JadwalPenerbanganPergi[Idx].Split('|');

                                string Detail = string.Empty;
                                for (int i = 14; i < Item.Length; i++)
                                {
                                    Detail = Detail + Item[i] + "|";
                                }

                                ListDataJadwalPenerbangan.Items.Add(new JadwalPenerbangan
                                {
                                    Gambar = Item[0],
                                    ID = Item[1],
                                    KodePesawat = Item[2],
                                    NamaPesawat = Item[3],
                                    WaktuPergi = Item[4],
                                    WaktuTiba = Item[5],
                                    Durasi = Item[6],
                                    Asal = Item[7],
                                    Tujuan = Item[8],
                                    Harga = Item[9],
                                    Promo = Item[10],
                                    BestDeal = Item[11],
                                    Pajak = Item[12],
                                    Transit = Item[13],
                                    DetailPenerbangan = Detail
                                });
                            }
                            Utils.CloseProgressDialog(ProgressDialog);

                            Intent JadwalPesawatActivity = new Intent(activity, typeof(RenreTix.Pesawat.JadwalPesawatActivity));
                            activity.StartActivity(JadwalPesawatActivity);
                        }
                        else if (GetDataPergi[0].Equals("gagal", StringComparison.OrdinalIgnoreCase))
                        {
                            Utils.PopUpReplay("Jadwal Pergi Tidak Tersedia", activity);
                        }
                        else if (GetDataPulang[0].Equals("gagal", StringComparison.OrdinalIgnoreCase))
                        {
                            Utils.PopUpReplay("Jadwal Pulang Tidak Tersedia", activity);
                        }
                    }
                }
            }
            else if (tipe == "1")
            {
                string[] GetData = Response.Split('&');
                string[] GetDataPergi = GetData[0].Split('\\');
                string[] GetDataPulang = GetData[1].Split('\\');

                // The combined case is tested before the single ones, because either single test
                // would also match when both sections fail.
                if (GetDataPergi[0].Equals("gagal", StringComparison.OrdinalIgnoreCase) && GetDataPulang[0].Equals("gagal", StringComparison.OrdinalIgnoreCase))
                {
                    Utils.PopUpReplay("Jadwal Pergi dan Pulang Tidak Tersedia", activity);
                }
                else if (GetDataPergi[0].Equals("gagal", StringComparison.OrdinalIgnoreCase))
                {
                    Utils.PopUpReplay("Jadwal Pergi Tidak Tersedia", activity);
                }
                else if (GetDataPulang[0].Equals("gagal", StringComparison.OrdinalIgnoreCase))
                {
                    Utils.PopUpReplay("Jadwal Pulang Tidak Tersedia", activity);
                }
            }
            else
            {
                // For other trip types with a failed status, Data[1] carries the message shown to
                // the user.
                Utils.PopUpReplay(Data[1], activity);
            }
            // Runs on every path through the method, including the success paths that already
            // closed the dialog above.
            Utils.CloseProgressDialog(ProgressDialog);

        }

        /// <summary>
        /// Method untuk mendapatkan detail keberangkatan pesawat
        /// </summary>
        internal static void GetFlightData(ProgressDialog ProgressDialog, Activity activity)
        {
            // The request is built entirely from the shared core record, so the dates, flight IDs
            // and trip type must already be stored there.
            Penerbangan Penerbangan = new Penerbangan();
            Penerbangan.Token = ListDataCorePesawat.Items[0].Token;
            Penerbangan.TglBerangkatddMMyyy = ListDataCorePesawat.Items[0].TglBerangkat;
            Penerbangan.TglPulangddMMyyyy = ListDataCorePesawat.Items[0].TglPulang;
            Penerbangan.IdPenerbanganPergi = ListDataCorePesawat.Items[0].IdBerangkat;
            Penerbangan.IdPenerbanganPulang = ListDataCorePesawat.Items[0].IdPulang;
            Penerbangan.TipePerjalanan = Convert.ToInt32(ListDataCorePesawat.Items[0].TipePerjalanan);
            string Response = Penerbangan.Send();

            string[] Data = Response.Split('\\');
            if (Data[0].Equals("sukses", StringComparison.OrdinalIgnoreCase))
            {
                // The full raw response is kept in FieldText, where the booking screen can read it
                // rather than having it parsed here.
                ListDataCorePesawat.Items[0].FieldText = Response;

                Utils.CloseProgressDialog(ProgressDialog);

                Intent PesanTiketActivity = new Intent(activity, typeof(RenreTix.Pesawat.PesanTiketActivity));
                activity.StartActivity(PesanTiketActivity);
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                // On failure Data[1] holds the server message; the dialog is closed before the
                // pop-up.
                Utils.PopUpReplay(Data[1], activity);
            }
        }

        /// <summary>
        /// Appends jumlah blank passenger entries labelled by type: 0 is Dewasa, 1 is Bayi, 2 is
        /// Anak, and any other value gives an empty label. Ke counts from 1 within each call, so
        /// numbering restarts for each type. A count of zero or less adds nothing, and the list is
        /// not cleared here.
        /// </summary>
        private static void AddPenumpang(int jumlah, int type)
        {
            string perfix = "";

            switch (type)
            {
                case 0:
                    perfix = "Dewasa";
                    break;
                case 1: 
                    perfix = "Bayi";
                    break;
                case 2:
                    perfix = "Anak";
                    break;
                default:
                    break;
            }
            for (int i = 0; i < jumlah; i++)
            {
                ListDataDetailPenumpangPesawat.Items.Add(new DetailPenumpangPesawat
                {
                    ID = "",
                    Titel = "",
                    NamaLengkap = "",
                    NamaDepan = "",
                    NamaBelakang = "",
                    TglLahir = "",
                    NoPasport = "",
                    PasportExpireDate = "",
                    PasportIssuedDate = "",
                    PasportIssuing = "",
                    PasportNationality = "",
                    Bagasi = "",
                    BagasiPergi = "",
                    BagasiPulang = "",
                    JenisPenumpang = perfix,
                    Ke = (i + 1).ToString()
                });
            }
        }

        internal static void DeleteOrderTiketPesawatPP(ProgressDialog ProgressDialog, Activity Act, string token, string refFM)
        {
            // DetailBooking holds '#'-separated order-detail records, and each is pipe-delimited
            // with the delete URL in field 5; one Delete request is sent per record.
            string[] DataOrder = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('#');
            int PanjangData = DataOrder.Length;


            for (int i = 0; i < DataOrder.Length; i++)
            {
                string[] Items = DataOrder[i].Split('|');

                Delete Delete = new Delete();

                Delete.Token = token;
                Delete.RefFM = refFM;
                Delete.UrlDelete = Items[5];

                string Response = Delete.Send();

                string[] CtItems = Response.Split('\\');

                // The length test is on the raw response text, so a reply of one character or less
                // skips this record with no message.
                if (Response.Length > 1)
                {
                    // An exact, case-sensitive match, so "sukses" in lower case goes to the else
                    // branch.
                    if (CtItems[0] == "SUKSES")
                    {
                        // The success pop-up appears only after the last record is deleted, and
                        // its callback returns to the main screen with argument 2.
                        if (i + 1 == PanjangData)
                        {
                            Utils.CloseProgressDialog(ProgressDialog);
                            Utils.PopUpReplay("Order Berhasil Dihapus", Act, () => Utils.BackToMain(Act, 2));
                        }
                    }
                    else
                    {
                        // A non-success reply for any record closes the dialog and returns to the
                        // main screen at once, while the loop still goes on to the remaining
                        // records.
                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.BackToMain(Act, 2);
                    }
                }
            }
        }

        internal static void SendMailPesawat(ProgressDialog ProgressDialog, Activity Act)
        {
            // Splitting the whole DetailBooking on '|' makes field 0 the first field of the first
            // '#' record, which is sent as the outbound order-detail ID.
            string[] DataOrderDetailPergi = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('|');
            string DataOrderPulang = string.Empty;

            // For trip type "1", the return order-detail ID is field 0 of the last '#' record.
            // Example: "A|x#B|y" gives outbound "A" and return "B".
            if (ListDataCorePesawat.Items[0].TipePerjalanan == "1")
            {
                // TglPulang must be in dd-MM-yyyy form here, or ParseExact throws FormatException.
                DateTime date =
                DateTime.ParseExact(ListDataCorePesawat.Items[0].TglPulang, "dd-MM-yyyy", CultureInfo.InvariantCulture);

                DataOrderPulang = ListDataBookingTiketPesawat.Items[0].DetailBooking.Split('#').Last().Split('|')[0];
            }

            string DataPenumpang = string.Empty;
            string Promo = string.Empty;
            // A Promo value of "0" on the chosen flight sends an empty string; any other value
            // sends "Ya".
            if (ListDataJadwalPenerbanganFIX.Items[0].Promo == "0")
            {
                Promo = "";
            }
            else
            {
                Promo = "Ya";
            }

            // Each passenger becomes ID\Titel NamaDepan NamaBelakang\JenisPenumpang\Bagasi, and
            // passengers are joined by '|' with no trailing pipe. Example: two passengers give
            // "id1\t n1 n2\Dewasa\b1|id2\t n3 n4\Anak\b2".
            for (int i = 0; i < ListDataDetailPenumpangPesawat.Items.Count; i++)
            {
                DataPenumpang = DataPenumpang +
                   ListDataDetailPenumpangPesawat.Items[i].ID + @"\" +
                   ListDataDetailPenumpangPesawat.Items[i].Titel + " " +
                   ListDataDetailPenumpangPesawat.Items[i].NamaDepan + " " +
                   ListDataDetailPenumpangPesawat.Items[i].NamaBelakang + @"\" +
                   ListDataDetailPenumpangPesawat.Items[i].JenisPenumpang + @"\" +
                   ListDataDetailPenumpangPesawat.Items[i].Bagasi;

                if (i + 1 != ListDataDetailPenumpangPesawat.Items.Count)
                {
                    DataPenumpang = DataPenumpang + "|";
                }
            }

            // Dewasa is passed unconverted while Anak and Bayi go through Convert.ToInt32.
            // SubTotal and TotalBayar both come from Total, BiayaLayanan is fixed at 0, and
            // TglIssued uses DateTime.Now in the current culture's format.
            SendVoucherPesawat SendMail = new SendVoucherPesawat()
            {
                Token = ListDataCorePesawat.Items[0].Token,
                Dewasa = ListDataPenumpangPesawat.Items[0].JmlDewasa,
                Anak = Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlAnak),
                Bayi = Convert.ToInt32(ListDataPenumpangPesawat.Items[0].JmlBayi),
                TipePerjalanan = Convert.ToInt32(ListDataCorePesawat.Items[0].TipePerjalanan),
                Email = ListDataPemesanPesawat.Items[0].Email,
                OrderId = ListDataBookingTiketPesawat.Items[0].IdOrder,
                OrderIdDetailPergi = DataOrderDetailPergi[0],
                OrderIdDetailPulang = DataOrderPulang,
                TglIssued = DateTime.Now.ToString(),
                NamaPemesan = ListDataPemesanPesawat.Items[0].Titel + " " + ListDataPemesanPesawat.Items[0].NamaDepan + " " + ListDataPemesanPesawat.Items[0].NamaBelakang,
                NoHpPemesan = ListDataPemesanPesawat.Items[0].NoTelp,
                KodeAsal = ListDataBandaraFIX.Items[0].Kode,
                KodeTujuan = ListDataBandaraFIX.Items[1].Kode,
                TglPergi = ListDataCorePesawat.Items[0].TglBerangkat,
                TglPulang = ListDataCorePesawat.Items[0].TglPulang,
                IdPenerbanganPergi = ListDataCorePesawat.Items[0].IdBerangkat,
                IdPenerbanganPulang = ListDataCorePesawat.Items[0].IdPulang,
                DataPenumpang = DataPenumpang,
                Promo = Promo,
                Diskon = Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Diskon),
                SubTotal = Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Total),
                Pajak = Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Pajak),
                BiayaLayanan = 0,
                TotalBayar = Convert.ToInt32(ListDataBookingTiketPesawat.Items[0].Total)
            };

            string Response = SendMail.Send();

            string[] CtItems = Response.Split('\\');

            // Every branch only closes the dialog, so the reply does not change what the user
            // sees.
            if (Response.Length > 1)
            {
                if (CtItems[0] == "SUKSES")
                {
                    Utils.CloseProgressDialog(ProgressDialog);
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
        /// Rebuilds ListDataNationality from a fixed table of code|name entries separated by
        /// backslashes, keeping the order of the table.
        /// </summary>
        internal static void getNationality()
        {
            string nationality =
                  "af|Afghanistan\\ax|land Islands\\al|Albania\\dz|Algeria\\as|American Samoa\\ad|Andorra\\ao|Angola\\ai|Anguilla\\aq|Antarctica\\ag|Antigua And Barbuda\\ar|Argentina\\am|Armenia\\aw|Aruba\\au|Australia\\at|Austria\\az|Azerbaijan\\bs|Bahamas\\bh|Bahrain\\bd|Bangladesh\\bb|Barbados\\by|Barbados\\be|Belgium\\bz|Belize\\bj|Benin\\bm|Bermuda\\bt|Bhutan\\bo|Bolivia\\bq|Bonaire Sint Eustatius and Saba\\ba|Bosnia And Herzegovina\\bw|Botswana\\bv|Bouvet Island\\br|Brazil\\io|British Indian Ocean Territory\\bn|Brunei Darussalam\\bg|Bulgaria\\bf|Burkina Faso\\bi|Burundi\\kh|Cambodia\\cm|Cameroon\\ca|Canada\\cv|Cape Verde\\ky|Cayman Islands\\cf|Central African Republic\\td|Chad\\cl|Chile\\cn|China\\cx|Christmas Island\\cc|Cocos Keeling Islands\\co|Colombia\\km|Comoros\\cg|Congo\\cd|Congo The Democratic Republic Of The\\ck|Cook Islands\\cr|Costa Rica\\ci|Cte DIvoire\\hr|Croatia\\cu|Cuba\\cw|Curacao\\cy|Cyprus\\cz|Czech Republic\\dk|Denmark\\dj|Djibouti\\dm|Dominica\\do|Dominican Republic\\ec|Ecuador\\eg|Egypt\\sv|El Salvador\\gq|Equatorial Guinea\\er|Eritrea\\ee|Estonia\\et|Ethiopia\\fk|Falkland Islands Malvinas\\fo|Faroe Islands\\fj|Fiji\\fi|Finland\\fr|France\\gf|French Guiana\\pf|French Polynesia\\tf|French Southern Territories\\ga|Gabon\\gm|Gambia\\ge|Georgia\\de|Germany\\gh|Ghana\\gi|Gibraltar\\gr|Greece\\gl|Greenland\\gd|Grenada\\gp|Guadeloupe\\gu|Guam\\gt|Guatemala\\gg|Guernsey\\gn|Guinea\\gw|GuineaBissau\\gy|Guyana\\ht|Haiti\\hm|Heard Island And Mcdonald Islands\\hn|Honduras\\hk|Hong Kong\\hu|Hungary\\is|Iceland\\in|India\\id|Indonesia\\ir|Iran Islamic Republic Of\\iq|Iraq\\ie|Ireland\\im|Isle Of Man\\il|Israel\\it|Italy\\jm|Jamaica\\jp|Jepang\\je|Jersey\\jo|Jordan\\kz|Kazakhstan\\ke|Kenya\\ki|Kiribati\\kw|Kuwait\\kg|Kyrgyzstan\\la|Laos\\lv|Latvia\\lb|Lebanon\\ls|Lesotho\\lr|Liberia\\ly|Libyan Arab Jamahiriya\\li|Liechtenstein\\lt|Lithuania\\lu|Luxembourg\\mo|Macau\\mk|Macedonia The Former Yugoslav Republic Of\\mg|Madagascar\\mw|Malawi\\my|Malaysia\\mv|Maldives\\ml|Mali\\mt|Malta\\mh|Marshall Islands\\mq|Martinique\\mr|Mauritania\\mu|Mauritius\\yt|Mayotte\\mx|Mexico\\fm|Micronesia Federated States Of\\md|Moldova\\mc|Monaco\\mn|Mongolia\\me|Montenegro\\ms|Montserrat\\ma|Morocco\\mz|Mozambique\\mm|Myanmar\\na|Namibia\\nr|Nauru\\np|Nepal\\nl|Netherlands\\an|Netherlands Antilles\\nc|New Caledonia\\nz|New Zealand\\ni|Nicaragua\\ne|Niger\\ng|Nigeria\\nu|Niue\\nf|Norfolk Island\\kp|North Korea\\mp|Northern Mariana Islands\\no|Norway\\om|Oman\\pk|Pakistan\\pw|Palau\\ps|Palestinian Territory Occupied\\pa|Panama\\pg|Papua New Guinea\\py|Paraguay\\pe|Peru\\ph|Philippines\\pn|Pitcairn\\pl|Poland\\pt|Portugal\\pr|Puerto Rico\\qa|Qatar\\re|Runion\\ro|Romania\\ru|Russia\\rw|Rwanda\\bl|Saint Barthlemy\\sh|Saint Helena\\kn|Saint Kitts And Nevis\\lc|Saint Lucia\\mf|Saint Martin\\pm|Saint Pierre And Miquelon\\vc|Saint Vincent And The Grenadines\\ws|Samoa\\sm|San Marino\\st|Sao Tome And Principe\\sa|Saudi Arabia\\sn|Senegal\\rs|Serbia\\sc|Seychelles\\sl|Sierra Leone\\sg|Singapore\\sx|Sint Maarten\\sk|Slovakia\\si|Slovenia\\sb|Solomon Islands\\so|Somalia\\za|South Africa\\gs|South Georgia And The South Sandwich Islands\\kr|South Korea\\es|Spain\\lk|Sri Lanka\\sd|Sudan\\sr|Suriname\\sj|Svalbard And Jan Mayen\\sz|Swaziland\\se|Sweden\\ch|Switzerland\\sy|Syrian Arab Republic\\tw|Taiwan\\tj|Tajikistan\\tz|Tanzania\\th|Thailand\\tl|TimorLeste\\tg|Togo\\tk|Tokelau\\to|Tonga\\tt|Trinidad And Tobago\\tn|Tunisia\\tr|Turkey\\tm|Turkmenistan\\tc|Turks And Caicos Islands\\tv|Tuvalu\\ug|Uganda\\ua|Ukraine\\ae|United Arab Emirates\\gb|United Kingdom\\us|United States\\um|United States Minor Outlying Islands\\uy|Uruguay\\uz|Uzbekistan\\vu|Vanuatu\\va|Vatican City State\\ve|Venezuela\\vn|Vietnam\\vg|Virgin Islands British\\vi|Virgin Islands US\\wf|Wallis And Futuna\\eh|Western Sahara\\ye|Yemen\\zm|Zambia\\zw|Zimbabwe";


            string[] Data = nationality.Split('\\');

            ListDataNationality.Items.Clear();

            for (int i = 0; i < Data.Length; i++)
            {
                // Every entry must contain a pipe, or Item[1] throws IndexOutOfRangeException. The
                // table ends without a separator, so no empty entry is produced.
                string[] Item = Data[i].Split('|');

                ListDataNationality.Items.Add(new Nationality()
                {
                    id = Item[0],
                    Nama = Item[1]
                });
            }
        }

        /// <summary>
        /// Returns a new array of the same length. Each element whose first four characters match
        /// valueRemove, ignoring case, has those four removed and is then trimmed, for example
        /// "amp; sukses" becomes "sukses". Exactly four characters are compared whatever the length
        /// of valueRemove, so it must be four characters long, and every element must have at least
        /// four characters or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private static string[] CompactData(string[] data, string valueRemove)
        {
            string[] data_compact = new string[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                string getData = data[i];

                if (getData.Substring(0, 4).Equals(valueRemove, StringComparison.OrdinalIgnoreCase))
                {
                    getData = getData.Remove(0, 4).Trim();
                }

                data_compact[i] = getData;
            }

            return data_compact;
        }
        #endregion
    }
}
