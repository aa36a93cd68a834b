/*
 * Shows flight schedule rows and handles the two actions on each row: choosing a flight and
 * opening its segment details. Each JadwalPenerbangan carries a DetailPenerbangan string in which
 * '#' separates segments and '|' separates fields. GetView reads the first segment, and the detail
 * handler splits all of them. Choosing a flight writes into shared static lists, then either opens
 * the return-flight screen or fetches flight data in the background, depending on
 * HelperPesawat.TipeTerbang and the constructor's Jenis. Handlers are attached once per inflated
 * row and find their item through a position tag that each bind rewrites.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using RenreTix.List;
using Android.Graphics;
using Android.Text;
using RenreTix.Helper;
using RenreTix.Pesawat;
using Glide = Com.Bumptech.Glide.Glide;
using Java.Lang;
using Com.Bumptech.Glide.Request;
using Android.Runtime;
using System.Threading.Tasks;

namespace RenreTix.Adapter
{
    class CustomListJadwalPenerbanganAdapter : BaseAdapter<JadwalPenerbangan>
    {
        private List<JadwalPenerbangan> items;
        /// <summary>
        /// Used to start activities, to own the progress dialog and as the Glide request context.
        /// </summary>
        private Activity ctx;
        /// <summary>
        /// Compared with "Berangkat". That value selects the outbound airport order and the
        /// outbound pick flow; any other value takes the return-leg path.
        /// </summary>
        private string Jenis;
        public CustomListJadwalPenerbanganAdapter(Activity ctx, List<JadwalPenerbangan> items, string jenis)
        {
            this.items = items;
            this.ctx = ctx;
            Jenis = jenis;
        }
        public override JadwalPenerbangan this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds and wires a row only when convertView is null. Every call then rebinds text,
        /// visibility, image and position tags from items[position].
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            { 
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.itemJadwalPenerbangan, parent, false);
                Button pilih  = view.FindViewById<Button>(Resource.Id.btnPilih);
                LinearLayout detail  = view.FindViewById<LinearLayout>(Resource.Id.llDetailPenerbangan);
                var nama = view.FindViewById<TextView>(Resource.Id.tvNama);
                var namaPenerbangan = view.FindViewById<TextView>(Resource.Id.namapenerbangan);
                var kodeAwal = view.FindViewById<TextView>(Resource.Id.txtKodeAwal);
                var kodeTujuan = view.FindViewById<TextView>(Resource.Id.txtKodeTujuan);
                var jamBerangkat = view.FindViewById<TextView>(Resource.Id.txtWaktuBerangkat);
                var jamTiba = view.FindViewById<TextView>(Resource.Id.txtWaktuTiba);
                var status = view.FindViewById<TextView>(Resource.Id.txtStatus);
                var transit = view.FindViewById<TextView>(Resource.Id.txtTransit);
                var durasi = view.FindViewById<TextView>(Resource.Id.txtDurasi);
                var harga = view.FindViewById<TextView>(Resource.Id.tvHarga);
                var tax = view.FindViewById<ImageView>(Resource.Id.tvTax);
                var bagasi = view.FindViewById<ImageView>(Resource.Id.imgLuggage);
                var makan = view.FindViewById<ImageView>(Resource.Id.imgMakan);
                var deal  = view.FindViewById<TextView>(Resource.Id.tvDeal);
                var promo  = view.FindViewById<TextView>(Resource.Id.tvPromo);
                var rlDeal  = view.FindViewById<RelativeLayout>(Resource.Id.rlDeal);
                var rlPromo  = view.FindViewById<RelativeLayout>(Resource.Id.rlPromo);

                // Attached only when the row is first inflated. Rows are reused for other
                // positions, so the handler reads the current position from the button's tag
                // instead of capturing position.
                pilih.Click += (sender, e) => {
                    // Each bind stores the position under the button's own id, so this cast to int
                    // holds for any bound row.
                    int posString = (int) (sender as Button).GetTag(Resource.Id.btnPilih);
                    // With TipeTerbang 0 a single pick ends the choice. With 1 there is an
                    // outbound pick and then a return pick, both through this handler but from
                    // adapters built with different Jenis values. Any other value does nothing.
                    if (HelperPesawat.TipeTerbang == 0)
                    {
                        // ListDataCorePesawat must already hold an item at index 0. The selection
                        // is then copied field by field into a new object, so the FIX list does
                        // not share the row's instance.
                        ListDataCorePesawat.Items[0].IdBerangkat = items[posString].ID;
                        ListDataJadwalPenerbanganFIX.Items.Clear();
                        ListDataJadwalPenerbanganFIX.Items.Add(new JadwalPenerbangan()
                        {
                            Gambar = items[posString].Gambar,
                            ID = items[posString].ID,
                            KodePesawat = items[posString].KodePesawat,
                            NamaPesawat = items[posString].NamaPesawat,
                            WaktuPergi = items[posString].WaktuPergi,
                            WaktuTiba = items[posString].WaktuTiba,
                            Durasi = items[posString].Durasi,
                            Asal = items[posString].Asal,
                            Tujuan = items[posString].Tujuan,
                            Harga = items[posString].Harga,
                            Promo = items[posString].Promo,
                            BestDeal = items[posString].BestDeal,
                            Pajak = items[posString].Pajak,
                            Transit = items[posString].Transit,
                            DetailPenerbangan = items[posString].DetailPenerbangan
                        });

                        // The dialog is created on the UI thread before the work starts. It is
                        // passed with the activity to GetFlightData, which Task.Run executes on a
                        // thread-pool thread.
                        ProgressDialog progressDialog = Utils.SetProgressDialog(ctx, "", "Mohon Tunggu...", true, false);
                        Task.Run(() => {
                            HelperPesawat.GetFlightData(progressDialog, ctx);
                        });
                        
                    } else if (HelperPesawat.TipeTerbang == 1)
                    {
                        if (Jenis == "Berangkat")
                        {
                            // The outbound pick restarts the FIX list with it as the only entry,
                            // so a later return pick lands at index 1.
                            ListDataJadwalPenerbanganFIX.Items.Clear();
                            ListDataJadwalPenerbanganFIX.Items.Add(new JadwalPenerbangan()
                            {
                                Gambar = items[posString].Gambar,
                                ID = items[posString].ID,
                                KodePesawat = items[posString].KodePesawat,
                                NamaPesawat = items[posString].NamaPesawat,
                                WaktuPergi = items[posString].WaktuPergi,
                                WaktuTiba = items[posString].WaktuTiba,
                                Durasi = items[posString].Durasi,
                                Asal = items[posString].Asal,
                                Tujuan = items[posString].Tujuan,
                                Harga = items[posString].Harga,
                                Promo = items[posString].Promo,
                                BestDeal = items[posString].BestDeal,
                                Pajak = items[posString].Pajak,
                                Transit = items[posString].Transit,
                                DetailPenerbangan = items[posString].DetailPenerbangan
                            });
                            ListDataCorePesawat.Items[0].IdBerangkat = items[posString].ID;
                            // The shared schedule list is refilled with return flights before
                            // JadwalPesawatPulangActivity is started.
                            ListDataJadwalPenerbangan.Items.Clear();

                            // JadwalPulang is split on backslashes. Entries 0 to 2 are skipped,
                            // and each later entry is one flight record of '|' fields.
                            string[] arrayBerangkat = HelperPesawat.JadwalPulang.Split('\\');
                            for(int i = 3; i < arrayBerangkat.Length; i++)
                            {
                                string[] rute = arrayBerangkat[i].Split('|');
                                string detailRute = string.Empty;
                                // Fields 0 to 13 fill the flight's own properties. Every field
                                // from 14 on is joined back with a '|' after each, so fields "A",
                                // "B", "C" give "A|B|C|".
                                for(int j = 14; j < rute.Length; j++)
                                {
                                    detailRute = detailRute + rute[j] + '|';
                                }
                                ListDataJadwalPenerbangan.Items.Add(new JadwalPenerbangan()
                                {
                                    Gambar = rute[0],
                                    ID = rute[1],
                                    KodePesawat = rute[2],
                                    NamaPesawat = rute[3],
                                    WaktuPergi = rute[4],
                                    WaktuTiba = rute[5],
                                    Durasi = rute[6],
                                    Asal = rute[7],
                                    Tujuan = rute[8],
                                    Harga = rute[9],
                                    Promo = rute[10],
                                    BestDeal = rute[11],
                                    Pajak = rute[12],
                                    Transit = rute[13],
                                    DetailPenerbangan = detailRute,
                                });
                            }
                            // Only the return screen is started here. No data is fetched on this
                            // path.
                            var intent = new Intent(ctx, typeof(JadwalPesawatPulangActivity));
                            ctx.StartActivity(intent);
                        }
                        else
                        {
                            // Segments in DetailPenerbangan are split by '#'. The last segment of
                            // the outbound leg gives its final arrival, field 3, and the first
                            // segment of the return gives departure, field 2.
                            string[] DetailPergi = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('#');
                            string tempWakPergi = DetailPergi[DetailPergi.Length - 1].Split('|')[3];
                            // Convert.ToDateTime parses with the current culture and throws on
                            // text it cannot read. Only the Ticks are kept, and CountTimeMinutes
                            // turns them back into dates.
                            long miliPergi = Convert.ToDateTime(tempWakPergi).Ticks;

                            string[] DetailPulang = items[posString].DetailPenerbangan.Split('#');
                            string tempWakPulang = DetailPulang[0].Split('|')[2];
                            long miliKePulang = Convert.ToDateTime(tempWakPulang).Ticks;
                            // Example: an outbound arrival of 10:00 and a return departure of
                            // 11:30 the same day give 90. A return leaving at exactly 10:00 gives
                            // 0, which the check below refuses.
                            int selisih = CountTimeMinutes(miliPergi, miliKePulang);

                            if(selisih <= 0)
                            {
                                // A refused pick shows a popup and returns before IdPulang or the
                                // FIX list is touched.
                                string mess = "Waktu pulang tidak boleh kurang dari waktu tiba dalam penerbangan pergi";
                                Utils.PopUpReplay(mess, ctx);
                                return;
                            }

                            ListDataCorePesawat.Items[0].IdPulang = items[posString].ID;

                            // Two entries mean a return was chosen before, and it is overwritten
                            // in place. One entry means only the outbound exists, so the return is
                            // appended. Any other count returns before the fetch, with IdPulang
                            // already updated.
                            if (ListDataJadwalPenerbanganFIX.Items.Count == 2)
                            {
                                ListDataJadwalPenerbanganFIX.Items[1].Gambar = items[posString].Gambar;
                                ListDataJadwalPenerbanganFIX.Items[1].ID = items[posString].ID;
                                ListDataJadwalPenerbanganFIX.Items[1].KodePesawat = items[posString].KodePesawat;
                                ListDataJadwalPenerbanganFIX.Items[1].NamaPesawat = items[posString].NamaPesawat;
                                ListDataJadwalPenerbanganFIX.Items[1].WaktuPergi = items[posString].WaktuPergi;
                                ListDataJadwalPenerbanganFIX.Items[1].WaktuTiba = items[posString].WaktuTiba;
                                ListDataJadwalPenerbanganFIX.Items[1].Durasi = items[posString].Durasi;
                                ListDataJadwalPenerbanganFIX.Items[1].Asal = items[posString].Asal;
                                ListDataJadwalPenerbanganFIX.Items[1].Tujuan = items[posString].Tujuan;
                                ListDataJadwalPenerbanganFIX.Items[1].Harga = items[posString].Harga;
                                ListDataJadwalPenerbanganFIX.Items[1].Promo = items[posString].Promo;
                                ListDataJadwalPenerbanganFIX.Items[1].BestDeal = items[posString].BestDeal;
                                ListDataJadwalPenerbanganFIX.Items[1].Pajak = items[posString].Pajak;
                                ListDataJadwalPenerbanganFIX.Items[1].Transit = items[posString].Transit;
                                ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan = items[posString].DetailPenerbangan;

                            }
                            else if (ListDataJadwalPenerbanganFIX.Items.Count == 1)
                            {
                                ListDataJadwalPenerbanganFIX.Items.Add(new JadwalPenerbangan()
                                {
                                    Gambar = items[posString].Gambar,
                                    ID = items[posString].ID,
                                    KodePesawat = items[posString].KodePesawat,
                                    NamaPesawat = items[posString].NamaPesawat,
                                    WaktuPergi = items[posString].WaktuPergi,
                                    WaktuTiba = items[posString].WaktuTiba,
                                    Durasi = items[posString].Durasi,
                                    Asal = items[posString].Asal,
                                    Tujuan = items[posString].Tujuan,
                                    Harga = items[posString].Harga,
                                    Promo = items[posString].Promo,
                                    BestDeal = items[posString].BestDeal,
                                    Pajak = items[posString].Pajak,
                                    Transit = items[posString].Transit,
                                    DetailPenerbangan = items[posString].DetailPenerbangan
                                });
                            }
                            else
                            {
                                return;
                            }

                            // Same background fetch as the single-pick path, now with both legs in
                            // the FIX list.
                            ProgressDialog progressDialog = Utils.SetProgressDialog(ctx, "", "Mohon Tunggu...", true, false);
                            Task.Run(() => {
                                HelperPesawat.GetFlightData(progressDialog, ctx);
                            });
                        }
                    }
                };
                // Rebuilds ListDataDetailPenerbangan from the tapped row's segments and opens
                // DetailPenerbanganActivity, passing Jenis along. The position comes from the
                // layout's tag for the same reuse reason as the button.
                detail.Click += (sender, e) =>
                {
                    Intent intent = new Intent(ctx, typeof(DetailPenerbanganActivity));
                    int posString = (int)(sender as LinearLayout).GetTag(Resource.Id.llDetailPenerbangan);
                    string[] listRoute = items[posString].DetailPenerbangan.Split('#');
                    ListDataDetailPenerbangan.Items.Clear();
                    int total = 0;
                    // With n segments the list gets 2n - 1 rows, one per segment plus one between
                    // each pair. A single segment gives one row.
                    if(listRoute.Length > 1)
                    {
                        total = listRoute.Length + listRoute.Length - 1;
                    } else
                    {
                        total = listRoute.Length;
                    }
                    int j = 0;
                    // Even rows take segment j and advance j. Odd rows take segment j without
                    // advancing, so they copy the segment that follows. Example with two segments:
                    // total is 3, and the rows are segment 0, segment 1, segment 1.
                    for (int i = 0; i < total; i++)
                    {
                        if (i % 2 == 0)
                        {
                            // Each segment needs at least 14 '|' fields, or the indexing throws
                            // IndexOutOfRangeException before the activity starts.
                            string[] temp = listRoute[j].Split('|');
                            ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                            {
                                Asal = temp[0],
                                Tujuan = temp[1],
                                WaktuBerangkat = temp[2],
                                WaktuTiba = temp[3],
                                Durasi = temp[4],
                                DurasiTransit = temp[5],
                                Gambar = temp[6],
                                NamaPesawat = temp[7],
                                NomorPenerbangan = temp[8],
                                Terminal = temp[9],
                                Kelas = temp[10],
                                Bagasi = temp[11],
                                Makan = temp[12],
                                Pajak = temp[13]
                            });
                            j = j + 1;

                        } else
                        {
                            string[] temp = listRoute[j].Split('|');
                            ListDataDetailPenerbangan.Items.Add(new DetailPenerbangan()
                            {
                                Asal = temp[0],
                                Tujuan = temp[1],
                                WaktuBerangkat = temp[2],
                                WaktuTiba = temp[3],
                                Durasi = temp[4],
                                DurasiTransit = temp[5],
                                Gambar = temp[6],
                                NamaPesawat = temp[7],
                                NomorPenerbangan = temp[8],
                                Terminal = temp[9],
                                Kelas = temp[10],
                                Bagasi = temp[11],
                                Makan = temp[12],
                                Pajak = temp[13]
                            });
                        }
                    }
                    
                    intent.PutExtra("Jenis", Jenis);
                    ctx.StartActivity(intent);
                };
                view.Tag = new ViewHolderJadwalPenerbangan() { Pilih = pilih, Detail = detail, Nama = nama, KodeAwal = kodeAwal, KodeTujuan = kodeTujuan, JamBerangkat = jamBerangkat,
                    JamTiba = jamTiba, Status = status, Transit = transit, Durasi = durasi, Harga = harga, Tax = tax, Bagasi = bagasi, Makan = makan, Deal = deal, Promo = promo, RlDeal = rlDeal, RlPromo = rlPromo,
                    KodePenerbangan = namaPenerbangan
                };
            }

            var viewHolder = (ViewHolderJadwalPenerbangan)view.Tag;
            // Positions are stored under each view's own id, so the handlers attached at inflation
            // read the row they are bound to now.
            viewHolder.Detail.SetTag(Resource.Id.llDetailPenerbangan, position);
            viewHolder.Pilih.SetTag(Resource.Id.btnPilih, position);
            viewHolder.Nama.Text = items[position].NamaPesawat;
            // ListDataBandaraFIX must hold two airports. For "Berangkat", index 0 fills KodeAwal
            // and index 1 fills KodeTujuan; any other Jenis swaps them.
            if (Jenis == "Berangkat")
            {
                viewHolder.KodeAwal.Text = ListDataBandaraFIX.Items[0].Kode;
                viewHolder.KodeTujuan.Text = ListDataBandaraFIX.Items[1].Kode;
            }
            else
            {
                viewHolder.KodeAwal.Text = ListDataBandaraFIX.Items[1].Kode;
                viewHolder.KodeTujuan.Text = ListDataBandaraFIX.Items[0].Kode;
            }
            viewHolder.JamBerangkat.Text = items[position].WaktuPergi;
            viewHolder.JamTiba.Text = items[position].WaktuTiba;
            

            // Transit "0" shows a direct flight in grey and hides the stop label. Any other value
            // builds the label from the segments.
            if (items[position].Transit == "0")
            {
                viewHolder.Status.Text = "Langsung";
                viewHolder.Status.SetTextColor(Color.ParseColor("#929191"));
                viewHolder.Transit.Visibility = ViewStates.Invisible;
            }
            else
            {
                string[] listRoute = items[position].DetailPenerbangan.Split('#');
                viewHolder.Transit.Text = " | ";
                viewHolder.Transit.Visibility = ViewStates.Visible;
                viewHolder.Status.Text = "Transit";
                viewHolder.Status.SetTextColor(Color.ParseColor("#0170FF"));
                viewHolder.Transit.SetTextColor(Color.ParseColor("#0170FF"));
                // Every segment but the last contributes its field 1, split on parentheses, and
                // the part inside is appended. "Town (ABC)" adds "ABC ", so two such stops give "
                // | ABC DEF ". A field without parentheses hides the label, even after earlier
                // codes were added.
                for (int i = 0; i < listRoute.Length - 1; i++)
                {
                    string[] test = listRoute[i].Split('|')[1].Split(new Char[] { '(', ')' });
                    if (test.Length > 1)
                    {
                        viewHolder.Transit.Text += test[1] + " ";
                    }
                    else
                    {
                        viewHolder.Transit.Visibility = ViewStates.Invisible;
                    }
                }
            }
            // Split on '|' alone with '#' ignored, so indexes 8, 11 and 12 fall inside the first
            // segment, provided it has at least 13 fields.
            string[] arrayDetail = items[position].DetailPenerbangan.Split('|');
            viewHolder.KodePenerbangan.Text = arrayDetail[8];
            viewHolder.Durasi.Text = items[position].Durasi;
            // Harga must be a whole number within the Int32 range, or Convert.ToInt32 throws. The
            // number is then formatted by Utils.ToRupiah.
            viewHolder.Harga.Text = Utils.ToRupiah(Convert.ToInt32(items[position].Harga));
            // Gone removes the icon from the layout instead of leaving an empty gap.
            if (items[position].Pajak == "1")
            {
                viewHolder.Tax.Visibility = ViewStates.Visible;
            } else
            {
                viewHolder.Tax.Visibility = ViewStates.Gone;
            }
            string[] details = items[position].DetailPenerbangan.Split('|');
            // Any non-empty baggage field shows the luggage icon, while the meal icon needs
            // exactly "1".
            if (details[11] != "")
            {
                viewHolder.Bagasi.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Bagasi.Visibility = ViewStates.Gone;
            }
            if (details[12] == "1")
            {
                viewHolder.Makan.Visibility = ViewStates.Visible;
            } else
            {
                viewHolder.Makan.Visibility = ViewStates.Gone;
            }
            if (items[position].BestDeal == "1")
            {
                viewHolder.Deal.Visibility = ViewStates.Visible;
                viewHolder.RlDeal.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Deal.Visibility = ViewStates.Gone;
                viewHolder.RlDeal.Visibility = ViewStates.Gone;
            }
            if (items[position].Promo == "1")
            {
                viewHolder.Promo.Visibility = ViewStates.Visible;
                viewHolder.RlPromo.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.Promo.Visibility = ViewStates.Gone;
                viewHolder.RlPromo.Visibility = ViewStates.Gone;
            }
            // The ImageView is looked up on every bind rather than kept in the holder. The using
            // block disposes the managed wrapper at block end.
            using (var gambar = view.FindViewById<ImageView>(Resource.Id.imgEconomy))
            {
                gambar.SetScaleType(ImageView.ScaleType.FitXy);
                // Html.FromHtml decodes HTML entities in the stored address, for example "&amp;"
                // becomes "&", before Glide loads it. The placeholder drawable shows until the
                // image arrives.
                string gambarStr = Html.FromHtml(items[position].Gambar).ToString();
                Glide.With(ctx).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.placeholder)).Load(gambarStr).Into(gambar);
            }
            return view;
        }

        /// <summary>
        /// Turns two tick counts back into DateTime values and returns the minutes between them,
        /// negative when endTime is earlier. Convert.ToInt32 rounds fractional minutes to the
        /// nearest integer with halves to even, so 90.5 gives 90 and 91.5 gives 92.
        /// </summary>
        internal static int CountTimeMinutes(long startTime, long endTime)
        {
            DateTime dtStart = new DateTime(startTime);
            DateTime dtEnd = new DateTime(endTime);
            TimeSpan diff = dtEnd - dtStart;

            return Convert.ToInt32(diff.TotalMinutes);
        }
    }
}
