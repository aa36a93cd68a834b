/*
 * Runs the app's hotel booking screens against a remote web service. Each method fills a request
 * object, calls Send on the calling thread, and splits the string reply on '\\' into fields. Field
 * 0 is "SUKSES" on success, and otherwise field 1 holds the message shown in a popup. Parsed
 * results go into static ListData* holders, with item 0 as the current search, hotel or order, and
 * the method then starts the next Activity, which reads those holders. One flow runs Destination,
 * Find, Room and order building. The other runs GetPassport, GetCountry, GetHotel, GetRoom,
 * GetPriceAndPolicy and SaveBooking, each reading the state left by the one before.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Alderix.Client;
using RenreTix.List;
using RenreTix.DB;
using RenreTix.Helper;
using Alderix.Client.Ticket.Hotel;
using System.Text.RegularExpressions;
using RenreTix.Hotel;
using RenreTix.Adapter;
using RenreTix.HotelRaldania;
using Alderix.Client.Tiket.HotelDI;

namespace RenreTix.Helper
{
    /// <summary>
    /// Has only static members. Callers pass their ProgressDialog and Activity into each call, and
    /// results come back through the static ListData* holders rather than return values, so two
    /// calls that touch the same holder see each other's data.
    /// </summary>
    public class HelperHotel
    {
        internal static data_agent dbAgent;
        /// <summary>
        /// Busy flag for CariHotel. It is set before the request and reset on each exit path,
        /// including the exception handler, so a second call made while one is in flight returns at
        /// once.
        /// </summary>
        static bool StatusCariHotel;

        /// <summary>
        /// Fetches destination suggestions for the text in tujuan and rebuilds ListDataCariHotel
        /// from the '|'-separated reply. Exceptions from the request or parsing are swallowed after
        /// the dialog is closed, leaving the list empty.
        /// </summary>
        internal static void CariHotel(ProgressDialog ProgressDialog, Activity Act, string token, string tujuan, int status, CustomListCariHotelAdapter adapter)
        {
            //cek proses
            if (StatusCariHotel)
            {
                // This early return leaves the caller's progress dialog open and the suggestion
                // list as it was.
                return;
            }

            // The list is cleared before the request, so it stays empty while the call is in
            // flight and after a failure or a short reply.
            ListDataCariHotel.Items.Clear();
            try
            {
                StatusCariHotel = true;

                var obj = new Destination()
                {
                    Token = token,
                    Destinasi = tujuan
                };

                string ret = obj.Send();
                string[] RetList = ret.Split('|');
                // The test is on the character count of the raw reply, not on the number of parts.
                // "Bali" yields one item, "Bali|Bandung" yields two, and a reply of zero or one
                // character adds none.
                if (ret.Length > 1)
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    for (int i = 0; i < RetList.Length; i++)
                    {
                        ListDataCariHotel.Items.Add(new CariHotel
                        {
                            Nama = RetList[i]
                        });
                    }
                    StatusCariHotel = false;
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    StatusCariHotel = false;
                }

                // The adapter must be notified on the UI thread, hence RunOnUiThread. With status
                // 1 no notify is made here, and the caller gets the filled list without a refresh.
                if (status != 1)
                {
                    Act.RunOnUiThread(() => {
                        adapter.NotifyDataSetChanged();
                    });
                    StatusCariHotel = false;
                }
            }
            catch (Exception)
            {
                Utils.CloseProgressDialog(ProgressDialog);
                StatusCariHotel = false;
            }
        }
        /// <summary>
        /// Runs a hotel search and fills ListDataHotel. malam, kamar and tamu must be integer
        /// strings: Convert.ToInt32 throws FormatException otherwise, and nothing in this method
        /// catches it.
        /// </summary>
        internal static void GetHotel(ProgressDialog ProgressDialog, Activity Act, string token, string destination, string cekIn, string cekOut, string malam, string kamar, string tamu)
        {
            var obj = new Find()
            {
                Token = token,
                Destinasi = destination,
                TglCekInddMMyyyy = cekIn,
                TglCekOutddMMyyyy = cekOut,
                LamaMenginap = Convert.ToInt32(malam),
                JumlahKamar = Convert.ToInt32(kamar),
                TotalTamu = Convert.ToInt32(tamu)
            };

            string retHotel = obj.Send();
            // Reply layout on success is status, token, RefFM, then one hotel per field with eight
            // '|'-separated values.
            string[] retF = retHotel.Split('\\');
            if (retHotel.Length > 1)
            {
                if (retF[0] == "SUKSES")
                {
                    ListDataHotel.Items.Clear();
                    // Starts at 3 to skip the status, token and RefFM fields. A record with any
                    // field count other than eight is skipped without notice.
                    for (int i = 3; i < retF.Length; i++)
                    {
                        string[] dataHotel = retF[i].Split('|');
                        if (dataHotel.Length == 8)
                        {
                            ListDataHotel.Items.Add(new List.Hotel
                            {
                                Nama = dataHotel[0],
                                Bintang = Convert.ToInt32(dataHotel[1]),
                                Regional = dataHotel[2],
                                Promo = dataHotel[3],
                                HargaLama = String.Format("{0:n0}", dataHotel[4]),
                                Harga = String.Format("{0:n0}", dataHotel[5]),
                                UrlGambar = dataHotel[6],
                                UrlBisnis = dataHotel[7],
                                Gambar = null
                            });
                        }
                    }

                    var intent = new Android.Content.Intent(Act, typeof(ListHotelActivity));
                    // ListDataCoreHotel must already hold an item. The token and RefFM from this
                    // reply overwrite the previous ones and are what the next request in the flow
                    // has to send.
                    ListDataCoreHotel.Items[0].Token = retF[1];
                    ListDataCoreHotel.Items[0].RefFM = retF[2];
                    Act.StartActivity(intent);
                    // Closed after the start: the search screen's dismiss listener aborts this thread.
                    Utils.CloseProgressDialog(ProgressDialog);
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    // The failure message is taken from field 1, so a failing reply is expected to
                    // contain at least one '\\'.
                    Utils.PopUpReplay(retF[1], Act);
                }
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }
        /// <summary>
        /// Loads one hotel's details and rooms into several holders in one pass. hargalama and
        /// harga come from the caller and are copied unchanged into the description item.
        /// </summary>
        internal static void GetHotelRoom(ProgressDialog ProgressDialog, Activity Act, string token, string refFM, string urlBisnis, string hargalama, string harga)
        {
            var obj = new Room()
            {
                Token = token,
                RefFM = refFM,
                UrlBisnis = urlBisnis
            };

            string retHotelRoom = obj.Send();
            // Fixed positions on success: 1 token, 2 RefFM, 3 to 10 description values, 11 extra
            // info, 12 photo URLs, 13 facilities and 14 policies, each of 11 to 14 '#'-separated,
            // then one room per field from 15 on.
            string[] retF = retHotelRoom.Split('\\');

            if (retHotelRoom.Length > 1)
            {
                if (retF[0] == "SUKSES")
                {
                    ListDataDekripsiHotel.Items.Clear();
                    ListDataDekripsiHotel.Items.Add(new DekripsiHotel
                    {
                        Nama = retF[3],
                        Alamat = retF[4],
                        UrlPhoto = retF[5],
                        UrlPhotoBesar = retF[6],
                        Bintang = retF[7],
                        Deskripsi = retF[8],
                        Longitude = retF[9],
                        Latitude = retF[10],
                        HargaLama = hargalama,
                        Harga = harga
                    });

                    // Splitting always yields at least one element. "a.jpg#b.jpg" gives two photo
                    // entries, and an empty field gives one entry holding an empty string.
                    string[] infoHotel = retF[12].Split('#');
                    ListDataFotoHotel.Items.Clear();
                    for (int i = 0; i < infoHotel.Length; i++)
                    {
                        ListDataFotoHotel.Items.Add(new FotoHotel
                        {
                            UrlGambar = infoHotel[i],
                            Image = null
                        });
                    }

                    string[] fasilitasHotel = retF[13].Split('#');
                    ListDataFasilitasHotel.Items.Clear();
                    for (int i = 0; i < fasilitasHotel.Length; i++)
                    {
                        ListDataFasilitasHotel.Items.Add(new FasilitasHotel
                        {
                            Fasilitas = fasilitasHotel[i]
                        });
                    }

                    string[] infoTambahan = retF[11].Split('#');
                    ListDataInfoHotel.Items.Clear();
                    for (int i = 0; i < infoTambahan.Length; i++)
                    {
                        ListDataInfoHotel.Items.Add(new InfoHotel
                        {
                            Info = infoTambahan[i]
                        });
                    }

                    string[] kebijakanHotel = retF[14].Split('#');
                    ListDataKebijakanHotel.Items.Clear();
                    for (int i = 0; i < kebijakanHotel.Length; i++)
                    {
                        ListDataKebijakanHotel.Items.Add(new KebijakanHotel
                        {
                            Kebijakan = kebijakanHotel[i]
                        });
                    }

                    // Rooms start at field 15. With exactly fifteen fields the room list is
                    // cleared and stays empty.
                    if (retF.Length > 14)
                    {
                        ListDataKamar.Items.Clear();
                        for (int i = 15; i < retF.Length; i++)
                        {
                            string[] dataKamar = retF[i].Split('|');
                            // Only records with exactly twelve '|'-separated values become rooms.
                            // Prices here stay strings, unlike the first GetHotel, which converts
                            // the star value.
                            if (dataKamar.Length == 12)
                            {
                                ListDataKamar.Items.Add(new Kamar
                                {
                                    ID = dataKamar[0],
                                    Nama = dataKamar[1],
                                    KamarTersedia = dataKamar[2],
                                    UrlImage = dataKamar[3],
                                    Image = null,
                                    DeskripsiKamar = dataKamar[4],
                                    Sarapan = dataKamar[5],
                                    FotoRoom = dataKamar[6],
                                    Fasilitas = dataKamar[7],
                                    HargaLama = dataKamar[8],
                                    Harga = dataKamar[9],
                                    UrlBisnis = dataKamar[10],
                                    Promo = dataKamar[11]
                                });
                            }
                        }
                    }

                    // Here the dialog is closed through the UI thread before the detail screen
                    // starts, while the other branches close it directly.
                    Act.RunOnUiThread(() => {
                        Utils.CloseProgressDialog(ProgressDialog);
                    });
                    var intent = new Android.Content.Intent(Act, typeof(DetailHotelActivity));
                    ListDataCoreHotel.Items[0].Token = retF[1];
                    ListDataCoreHotel.Items[0].RefFM = retF[2];
                    Act.StartActivity(intent);
                }
                else
                {
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(retF[1], Act);
                }
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
            }
        }

        /// <summary>
        /// Downloads each room's image through GetImageBitmapFromUrl, one after another, before
        /// closing the dialog. The wait grows with the number of rooms in ListDataKamar, and the
        /// screen opens only after every image call has returned.
        /// </summary>
        internal static void PilihKamar(ProgressDialog ProgressDialog, Activity Act, string token, string refFM)
        {
            for (int i = 0; i < ListDataKamar.Items.Count; i++)
            {
                var urlImage = ListDataKamar.Items[i].UrlImage;
                ListDataKamar.Items[i].Image = AlderixUtils.GetImageBitmapFromUrl(urlImage);
            }
            Utils.CloseProgressDialog(ProgressDialog);

            var intent = new Android.Content.Intent(Act, typeof(PilihKamarActivity));
            Act.StartActivity(intent);
        }

        internal static void PesanHotel(ProgressDialog ProgressDialog, Activity Act, string token, string refFM, string urlBisnis, string sarapan, string namaKamar, string hargaKamar, string promo)
        {

            var rxFiltering = new Regex(@"<[^>]*>");
            var nl = new[] { "\r\n" };
            rxFiltering.Replace(promo, "").Split(nl, StringSplitOptions.None);

            // Builds the single pending order. It needs ListDataDekripsiHotel item 0, from
            // GetHotelRoom, and ListDataGetListHotel item 0, which holds the search dates, nights
            // and guests. IDs and totals are left empty here.
            ListDataOrderHotel.Items.Clear();
            ListDataOrderHotel.Items.Add(new OrderHotel
            {
                IDOrder = "",
                IDOrderDetail = "",
                NamaHotel = ListDataDekripsiHotel.Items[0].Nama,
                NamaKamar = namaKamar,
                CekIn = ListDataGetListHotel.Items[0].CheckIn,
                CekOut = ListDataGetListHotel.Items[0].CheckOut,
                LamaMenginap = ListDataGetListHotel.Items[0].LamaMenginap,
                JumlahOrang = ListDataGetListHotel.Items[0].JmlTamu,
                TotalBayar = "",
                UrlCekOut = "",
                UrlDeleteOrder = "",
                Sarapan = sarapan,
                PricePerNight = hargaKamar,
                TotalHarga = "",
                Pajak = "",
                Biaya = "",
                Promo = promo
            });
            // The dialog is closed before the order screen starts. The token and RefFM go into the
            // shared core item, while the business URL travels as the "UrlBisnis" extra.
            Utils.CloseProgressDialog(ProgressDialog);
            var intent = new Android.Content.Intent(Act, typeof(PesanHotelActivity));
            ListDataCoreHotel.Items[0].Token = token;
            ListDataCoreHotel.Items[0].RefFM = refFM;
            intent.PutExtra("UrlBisnis", urlBisnis);
            Act.StartActivity(intent);
        }

        /// <summary>
        /// Sends the voucher e-mail for the current order. ID must hold at least three entries: 0
        /// is the booker's name, 1 the phone and 2 the e-mail address.
        /// </summary>
        internal static void SendMailHotel(ProgressDialog ProgressDialog, Activity Act, IList<string> ID)
        {
            // TotalHarga, Pajak, Biaya, TotalBayar, Sarapan and the count fields are converted
            // with Convert.ToInt32. Each must hold an integer string by now, because PesanHotel
            // leaves the totals as "", and an empty string throws FormatException.
            var voucher = new SendVoucherHotel()
            {
                Email = ID[2],
                OrderId = ListDataOrderHotel.Items[0].IDOrder,
                OrderIdDetail = ListDataOrderHotel.Items[0].IDOrderDetail,
                TglIssued = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                NamaPemesan = ID[0],
                NoHpPemesan = ID[1],
                NamaHotel = ListDataOrderHotel.Items[0].NamaHotel,
                AlamatHotel = ListDataDekripsiHotel.Items[0].Alamat,
                NamaKamar = ListDataOrderHotel.Items[0].NamaKamar,
                TotalTamu = Convert.ToInt32(ListDataOrderHotel.Items[0].JumlahOrang),
                TotalKamar = Convert.ToInt32(ListDataGetListHotel.Items[0].JmlKamar),
                TotalHari = Convert.ToInt32(ListDataOrderHotel.Items[0].LamaMenginap),
                CheckIn = ListDataOrderHotel.Items[0].CekIn,
                CheckOut = ListDataOrderHotel.Items[0].CekOut,
                Promo = ListDataOrderHotel.Items[0].Promo,
                Sarapan = Convert.ToInt32(ListDataOrderHotel.Items[0].Sarapan),
                HargaPerMalam = Convert.ToInt32(ListDataOrderHotel.Items[0].PricePerNight),
                TotalHarga = Convert.ToInt32(ListDataOrderHotel.Items[0].TotalHarga),
                Pajak = Convert.ToInt32(ListDataOrderHotel.Items[0].Pajak),
                Biaya = Convert.ToInt32(ListDataOrderHotel.Items[0].Biaya),
                TotalBayar = Convert.ToInt32(ListDataOrderHotel.Items[0].TotalBayar)
            };

            var retHtl = voucher.Send();
            string[] retF = retHtl.Split('\\');

            // Each branch only closes the dialog, so the reply's status has no other effect in
            // this method.
            if (retHtl.Length > 1)
            {
                if (retF[0] == "SUKSES")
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
        /// First step of the second flow. It loads the passport list, picks a default passport
        /// code, and passes control straight on to GetCountry on the same thread with the dialog
        /// still open.
        /// </summary>
        internal static void GetPassport(ProgressDialog ProgressDialog, Activity Act, string token)
        {
            var get = new GetPassport()
            {

            };
            // The request is sent with no properties set.
            var ret = get.Send();
            string[] RetList = ret.Split('\\');
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    string IdPassport = string.Empty;
                    ListDataPassportHotelRaldania.Items.Clear();
                    // Entries start at field 1, each "name|code". Entries without exactly two
                    // parts are skipped.
                    for (int i = 1; i < RetList.Length; i++)
                    {
                        string[] Data = RetList[i].Split('|');
                        if (Data.Length == 2)
                        {
                            // The code of the entry named "Indonesian", matched
                            // case-insensitively, becomes the default. If none matches, IdPassport
                            // stays empty and is passed on empty.
                            if (Data[0].Equals("Indonesian", StringComparison.OrdinalIgnoreCase))
                            {
                                IdPassport = Data[1];
                            }
                            ListDataPassportHotelRaldania.Items.Add(new PassportHotelRaldania
                            {
                                Nama = Data[0],
                                Kode = Data[1]
                            });
                        }
                    }

                    // The dialog is not closed on this path because GetCountry closes it after its
                    // own request.
                    GetCountry(ProgressDialog, Act, token, IdPassport);
                }
                else
                {
                    // Here the dialog is closed before the popup is shown.
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(RetList[1], Act);
                }
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                // A reply of zero or one character has no fields to pick from, so the raw text is
                // shown.
                Utils.PopUpReplay(ret, Act);
            }

        }

        /// <summary>
        /// Loads countries and their cities, picks default country and city codes, then seeds the
        /// search state that GetHotel, GetRoom, GetPriceAndPolicy and SaveBooking read. The dialog
        /// is closed as soon as the reply arrives, before any parsing.
        /// </summary>
        internal static void GetCountry(ProgressDialog ProgressDialog, Activity Act, string token, string IdPassport)
        {
            var get = new GetAllCountryAllCity()
            {
            };
            var ret = get.Send();
            string[] RetList = ret.Split('\\');
            Utils.CloseProgressDialog(ProgressDialog);
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    string KodeNegara = string.Empty;
                    string KodeKota = string.Empty;
                    ListDataKotaHotelRaldania.Items.Clear();
                    ListDataNegaraHotelRaldania.Items.Clear();
                    for (int i = 1; i < RetList.Length; i++)
                    {
                        string[] Data = RetList[i].Split('|');
                        // Each entry is "country|code|cities" and must have at least two parts,
                        // since Data[1] is read before any length check. The code of "Indonesia"
                        // becomes the default country.
                        if (Data[0].Equals("Indonesia", StringComparison.OrdinalIgnoreCase))
                        {
                            KodeNegara = Data[1];
                        }
                        ListDataNegaraHotelRaldania.Items.Add(new NegaraHotelRaldania
                        {
                            Negara = Data[0],
                            KodeNegara = Data[1]
                        });

                        if (Data.Length == 3)
                        {
                            // Cities are '*'-separated "name#code" pairs, and every item must
                            // contain '#'. "Indonesia|ID|Jakarta#JKT*Bandung#BDG" adds one country
                            // and two cities tagged "ID", with KodeKota set to "JKT".
                            string[] KotaPr = Data[2].Split('*');
                            foreach (string item in KotaPr)
                            {
                                string[] DataK = item.Split('#');
                                if (DataK[0].Equals("Jakarta", StringComparison.OrdinalIgnoreCase))
                                {
                                    KodeKota = DataK[1];
                                }
                                // Pairs with an empty name or code are not listed, but the Jakarta
                                // match above runs before this filter.
                                if (!string.IsNullOrEmpty(DataK[0]) && !string.IsNullOrEmpty(DataK[1]))
                                {
                                    ListDataKotaHotelRaldania.Items.Add(new KotaHotelRaldania
                                    {
                                        Kota = DataK[0],
                                        KodeKota = DataK[1],
                                        KodeNegara = Data[1]
                                    });
                                }
                            }
                        }

                    }

                    // Seeds a default search: check-in today, check-out tomorrow in dd-MM-yyyy,
                    // one night and one "Double" room. JumlahKamar 1 matches the single room entry
                    // below, keeping the room count and the per-room list equal, as SaveBooking
                    // needs.
                    ListDataCariHotelRaldania.Items.Clear();
                    ListDataCariHotelRaldania.Items.Add(new CariHotelRaldania
                    {
                        Token = token,
                        IdNegara = KodeNegara,
                        IdKota = KodeKota,
                        IdPassport = IdPassport,
                        TglCekIn = string.Format("{0:dd-MM-yyyy}", DateTime.Now),
                        TglCekOut = string.Format("{0:dd-MM-yyyy}", DateTime.Now.AddDays(1)),
                        LamaMenginap = "1",
                        JumlahKamar = 1,
                        ListKamar = "Double"
                    });

                    ListDataJumlahKamarRaldania.Items.Clear();
                    ListDataJumlahKamarRaldania.Items.Add(new JumlahKamarRaldania
                    {
                        IndexKamar = "1",
                        JenisKamar = "Double",
                        Email = "",
                        Catatan = "",
                        Merokok = false,
                        Tamu = "",
                        SpecialRequest = ""
                    });

                    var intent = new Intent(Act, typeof(HotelRaldania.HotelHomeActivity));
                    Act.StartActivity(intent);

                }
                else
                {
                    Utils.PopUpReplay(RetList[1], Act);
                }
            }
            else
            {
                Utils.PopUpReplay(ret, Act);
            }

        }

        /// <summary>
        /// Searches hotels for the seeded state and fills ListDataHotelRaldania. Needs item 0 in
        /// ListDataCariHotelRaldania and at least one room entry, as set up by GetCountry.
        /// </summary>
        internal static void GetHotel(ProgressDialog ProgressDialog, Activity Act)
        {
            string SplitJenisKamar = string.Empty;
            // Joins the room types with '|' and no trailing separator: "Double" and "Twin" give
            // "Double|Twin".
            for (int i = 0; i < ListDataJumlahKamarRaldania.Items.Count; i++)
            {
                SplitJenisKamar += ListDataJumlahKamarRaldania.Items[i].JenisKamar;
                if (i + 1 != ListDataJumlahKamarRaldania.Items.Count)
                {
                    SplitJenisKamar += "|";
                }
            }
            // Dates are held as dd-MM-yyyy strings and passed through Utils.DateFormat with mode 2
            // before sending.
            string TglCekIn = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 2);
            string TglCekOut = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 2);

            //Webservice
            var get = new GetHotel()
            {
                Token = ListDataCariHotelRaldania.Items[0].Token,
                IdNegara = ListDataCariHotelRaldania.Items[0].IdNegara,
                IdKota = ListDataCariHotelRaldania.Items[0].IdKota,
                IdPassport = ListDataCariHotelRaldania.Items[0].IdPassport,
                TglCekInYYYYMMDD = TglCekIn,
                TglCekOutYYYYMMDD = TglCekOut,
                JumlahKamar = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString(),
                ListKamar = SplitJenisKamar
            };
            var ret = get.Send();
            // The dialog closes before parsing, so the popup or the next screen comes after it.
            Utils.CloseProgressDialog(ProgressDialog);
            string[] RetList = ret.Split('\\');
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    ListDataHotelRaldania.Items.Clear();
                    // Field 1 is stored as RefFM and field 2 as Token, the reverse of the first
                    // GetHotel. Hotels follow from field 3, each with eight '#'-separated values.
                    for (int i = 3; i < RetList.Length; i++)
                    {
                        string[] dataHotel = RetList[i].Split('#');
                        if (dataHotel.Length == 8)
                        {
                            ListDataHotelRaldania.Items.Add(new List.HotelRaldania
                            {
                                RefFM = RetList[1],
                                Token = RetList[2],
                                ID = dataHotel[0],
                                InternalCode = dataHotel[1],
                                Logo = dataHotel[2],
                                Nama = dataHotel[3],
                                Bintang = dataHotel[4],
                                Alamat = dataHotel[5],
                                HargaStart = dataHotel[6],
                                Fasilitas = dataHotel[7]
                            });
                        }
                    }

                    var intent = new Android.Content.Intent(Act, typeof(HotelListHotelActivity));
                    Act.StartActivity(intent);
                }
                else
                {
                    Utils.PopUpReplay(RetList[1], Act);
                }
            }
            else
            {
                Utils.PopUpReplay(ret, Act);
            }

        }

        /// <summary>
        /// Loads one hotel's rooms with the same search values as GetHotel, plus the hotel id and
        /// RefFM. IdHotel, InternalCode, the name and the address are saved in the detail item for
        /// the later steps.
        /// </summary>
        internal static void GetRoom(ProgressDialog ProgressDialog, Activity Act, string IdHotel, string RefFm, string Position, string InternalCode, string NamaHotel, string Alamat)
        {
            string SplitJenisKamar = string.Empty;
            for (int i = 0; i < ListDataJumlahKamarRaldania.Items.Count; i++)
            {
                SplitJenisKamar += ListDataJumlahKamarRaldania.Items[i].JenisKamar;
                if (i + 1 != ListDataJumlahKamarRaldania.Items.Count)
                {
                    SplitJenisKamar += "|";
                }
            }
            string TglCekIn = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 2);
            string TglCekOut = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 2);

            //Webservice
            var get = new GetRooms()
            {
                Token = ListDataCariHotelRaldania.Items[0].Token,
                IdNegara = ListDataCariHotelRaldania.Items[0].IdNegara,
                IdKota = ListDataCariHotelRaldania.Items[0].IdKota,
                IdPassport = ListDataCariHotelRaldania.Items[0].IdPassport,
                TglCekInYYYYMMDD = TglCekIn,
                TglCekOutYYYYMMDD = TglCekOut,
                JumlahKamar = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString(),
                ListKamar = SplitJenisKamar,
                IdHotel = IdHotel,
                RefFM = RefFm
            };
            var ret = get.Send();
            Utils.CloseProgressDialog(ProgressDialog);
            string[] RetList = ret.Split('\\');
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    ListDataDetailHotelRaldania.Items.Clear();
                    // The code after this block reads item 0, so a successful reply is expected to
                    // have exactly six fields: status, RefFM, token, images, information and the
                    // room list.
                    if (RetList.Length == 6)
                    {
                        ListDataDetailHotelRaldania.Items.Add(new DetailHotelRaldania
                        {
                            IdBooking = "",
                            RefFM = RetList[1],
                            Token = RetList[2],
                            Gambar = RetList[3],
                            InformasiHotel = RetList[4],
                            ListKamar = RetList[5],
                            IdHotel = IdHotel,
                            SplitKamar = SplitJenisKamar,
                            InternalCode = InternalCode,
                            NamaHotel = NamaHotel,
                            Alamat = Alamat,
                            HargaTotal = "",
                            InfoPembatalan = "",
                            IdKamar = "",
                            KodeSarapan = "",
                            TipeBooking = "",
                            IsPackagesDeal = false,
                            BedTypeData = "",
                            BedTypeSelected = "",
                            SpecialRequestData = ""
                        });
                    }

                    var DetailHotel = ListDataDetailHotelRaldania.Items;
                    DetailHotel[0].Gambar.Split('#');

                    ListDataKamarHotelRaldania.Items.Clear();
                    // Rooms are '#'-separated, each with six '*'-separated values: id, name,
                    // breakfast code, price, type and booking type. Other shapes are skipped.
                    string[] Kamar = DetailHotel[0].ListKamar.Split('#');
                    foreach (string item in Kamar)
                    {
                        string[] dataKamar = item.Split('*');
                        if (dataKamar.Length == 6)
                        {
                            ListDataKamarHotelRaldania.Items.Add(new KamarHotelRaldania
                            {
                                IdKamar = dataKamar[0],
                                NamaKamar = dataKamar[1],
                                KodeSarapan = dataKamar[2],
                                Harga = dataKamar[3],
                                JenisKamar = dataKamar[4],
                                TipeBooking = dataKamar[5]
                            });
                        }
                    }

                    {
                        var intent = new Android.Content.Intent(Act, typeof(HotelDetailActivity));
                        // Position is passed through as an extra so the detail screen knows which
                        // hotel in the list was chosen.
                        intent.PutExtra("Position", Position);
                        Act.StartActivity(intent);
                    }
                }
                else
                {
                    // One specific service message, matched case-insensitively, is replaced with a
                    // fixed "room not available" text. Any other message is shown as sent.
                    if (RetList[1].Equals("Mohon Hubungi Customer Service...", StringComparison.OrdinalIgnoreCase))
                    {
                        Utils.PopUpReplay("Kamar tidak tersedia", Act);
                    }
                    else
                    {
                        Utils.PopUpReplay(RetList[1], Act);
                    }
                }
            }
            else
            {
                Utils.PopUpReplay(ret, Act);
            }

        }

        /// <summary>
        /// Fetches the final price and policy for the chosen room and stores them in the detail
        /// item from GetRoom.
        /// </summary>
        internal static void GetPriceAndPolicy(ProgressDialog ProgressDialog, Activity Act, string idKamar, string kodeSarapan, string Position)
        {
            string TglCekIn = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 2);
            string TglCekOut = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 2);
            // The chosen room id and breakfast code are saved before the request, so they stay in
            // the detail item even if the request fails.
            ListDataDetailHotelRaldania.Items[0].KodeSarapan = kodeSarapan;
            ListDataDetailHotelRaldania.Items[0].IdKamar = idKamar;
            //Webservice
            var get = new GetPriceAndPolicy()
            {
                Token = ListDataCariHotelRaldania.Items[0].Token,
                IdNegara = ListDataCariHotelRaldania.Items[0].IdNegara,
                IdKota = ListDataCariHotelRaldania.Items[0].IdKota,
                IdPassport = ListDataCariHotelRaldania.Items[0].IdPassport,
                TglCekInYYYYMMDD = TglCekIn,
                TglCekOutYYYYMMDD = TglCekOut,
                JumlahKamar = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString(),
                ListKamar = ListDataDetailHotelRaldania.Items[0].SplitKamar,
                IdHotel = ListDataDetailHotelRaldania.Items[0].IdHotel,
                RefFM = ListDataDetailHotelRaldania.Items[0].RefFM,
                IdKamar = idKamar,
                InternalCode = ListDataDetailHotelRaldania.Items[0].InternalCode,
                KodeSarapan = kodeSarapan
            };
            var ret = get.Send();
            Utils.CloseProgressDialog(ProgressDialog);
            string[] RetList = ret.Split('\\');
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    // Field 5 is matched exactly and case-sensitively against "True". This only
                    // ever sets the flag, which GetRoom starts at false. Fields 3, 4, 6 and 7 hold
                    // the total, cancellation info, bed types and special-request data.
                    if (RetList[5].Equals("True")) { ListDataDetailHotelRaldania.Items[0].IsPackagesDeal = true; }
                    ListDataDetailHotelRaldania.Items[0].BedTypeData = RetList[6];
                    ListDataDetailHotelRaldania.Items[0].SpecialRequestData = RetList[7];
                    ListDataDetailHotelRaldania.Items[0].HargaTotal = RetList[3];
                    ListDataDetailHotelRaldania.Items[0].InfoPembatalan = RetList[4];
                    var intent = new Intent(Android.App.Application.Context, typeof(HotelDetailPesananActivity));
                    intent.PutExtra("Position", Position);
                    Act.StartActivity(intent);
                }
                else
                {
                    Utils.PopUpReplay(RetList[1], Act);
                }
            }
            else
            {
                Utils.PopUpReplay(ret, Act);
            }
        }

        /// <summary>
        /// Submits the booking from the state built up by the previous steps: search values, the
        /// detail item, the per-room guest entries and the agent code in ListAgent item 0.
        /// </summary>
        internal static void SaveBooking(ProgressDialog ProgressDialog, Activity Act, string NamaPemesan, string NoHp, string TotalBayar, string NamaKamar)
        {
            string TglCekIn = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn, 2);
            string TglCekOut = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 2);

            int JumlahKamar = ListDataCariHotelRaldania.Items[0].JumlahKamar;
            string DataTamu = string.Empty;
            // This loops over JumlahKamar but reads ListDataJumlahKamarRaldania, which must
            // hold at least that many entries. The separator test uses the list count, so the two
            // should be equal.
            for (int i = 0; i < JumlahKamar; i++)
            {
                // Each room gives six '|'-separated values and rooms are joined with '#'. The bool
                // Merokok becomes "True" or "False", so two rooms give
                // "Double|a@b|False|note|name|req#Twin|…".
                DataTamu += ListDataJumlahKamarRaldania.Items[i].JenisKamar + "|" +
                            ListDataJumlahKamarRaldania.Items[i].Email + "|" + ListDataJumlahKamarRaldania.Items[i].Merokok + "|" +
                            ListDataJumlahKamarRaldania.Items[i].Catatan + "|" + ListDataJumlahKamarRaldania.Items[i].Tamu + "|" +
                            ListDataJumlahKamarRaldania.Items[i].SpecialRequest;
                if (i + 1 != ListDataJumlahKamarRaldania.Items.Count)
                {
                    DataTamu += "#";
                }
            }

            //Webservice
            var get = new SaveBooking()
            {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Token = ListDataCariHotelRaldania.Items[0].Token,
                RefFM = ListDataDetailHotelRaldania.Items[0].RefFM,
                IdNegara = ListDataCariHotelRaldania.Items[0].IdNegara,
                IdKota = ListDataCariHotelRaldania.Items[0].IdKota,
                IdPassport = ListDataCariHotelRaldania.Items[0].IdPassport,
                TglCekInYYYYMMDD = TglCekIn,
                TglCekOutYYYYMMDD = TglCekOut,
                JumlahKamar = ListDataCariHotelRaldania.Items[0].JumlahKamar.ToString(),
                DataTamu = DataTamu,
                IdHotel = ListDataDetailHotelRaldania.Items[0].IdHotel,
                IdKamar = ListDataDetailHotelRaldania.Items[0].IdKamar,
                InternalCode = ListDataDetailHotelRaldania.Items[0].InternalCode,
                KodeSarapan = ListDataDetailHotelRaldania.Items[0].KodeSarapan,
                TipeBooking = ListDataDetailHotelRaldania.Items[0].TipeBooking,
                NamaPemesan = NamaPemesan,
                NoHpPemesan = NoHp,
                TotalBayar = TotalBayar,
                KamarTidur = ListDataDetailHotelRaldania.Items[0].BedTypeSelected
            };
            // The selected bed type goes out as KamarTidur. TipeBooking is read from the detail
            // item, where GetRoom sets it to "".
            var ret = get.Send();
            Utils.CloseProgressDialog(ProgressDialog);
            string[] RetList = ret.Split('\\');
            if (ret.Length > 1)
            {
                if (RetList[0] == "SUKSES")
                {
                    // The booker's name, phone and room name travel to the confirmation screen as
                    // one '|'-joined "Data" extra, and that screen has to split it in the same
                    // order.
                    string Data = NamaPemesan + "|" + NoHp + "|" + NamaKamar;
                    //Pindah Ke Konfirmasi
                    var intent = new Intent(Android.App.Application.Context, typeof(HotelKonfirmasiActivity));
                    intent.PutExtra("Data", Data);
                    Act.StartActivity(intent);
                }
                else
                {
                    Utils.PopUpReplay(RetList[1], Act);
                }
            }
            else
            {
                Utils.PopUpReplay(ret, Act);
            }
        }
    }
}
