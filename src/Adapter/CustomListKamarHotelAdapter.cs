/*
 * Binds a list of Kamar records to ListKamarHotel rows, showing the name, availability, old and
 * current price, a breakfast marker, an image and a promotion badge with optional terms lines.
 * Rows are reused through a ViewHolderKamarHotel stored in the row tag, and the two click handlers
 * are attached only once, when a row is first inflated. A reused row may show a different item, so
 * each bind writes the current position into the tags of the select button and the details area,
 * and the handlers read that tag when clicked. A select click shows a progress dialog and passes
 * the token, RefFm and the chosen room's fields to HelperHotel.PesanHotel on a background task.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using RenreTix.Hotel;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListKamarHotelAdapter : BaseAdapter<RenreTix.List.Kamar>
    {
        List<Kamar> items = new List<Kamar>();
        private Activity ctx;
        /// <summary>
        /// Replaced by the dialog created on each select click, so it holds whichever dialog was
        /// shown most recently.
        /// </summary>
        private ProgressDialog ProgressDialog;
        /// <summary>
        /// Both values are passed unchanged to HelperHotel.PesanHotel on every select click.
        /// </summary>
        private string Token, RefFm;
        public CustomListKamarHotelAdapter(Activity ctx, List<Kamar> items, ProgressDialog ProgressDialog, string Token, string RefFm)
        {
            this.items = items;
            this.ctx = ctx;
            this.ProgressDialog = ProgressDialog;
            this.Token = Token;
            this.RefFm = RefFm;
        }

        public override Kamar this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            // The id is the list position, so ids shift if items are inserted or removed.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView;
            // Only a freshly inflated row gets its views looked up and its handlers attached; a
            // recycled convertView already carries both through its tag.
            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListKamarHotel, parent, false);
                var txtNamaKamar = row.FindViewById<TextView>(Resource.Id.txtNamaKamar);
                var txtKamarTersedia = row.FindViewById<TextView>(Resource.Id.txtKamarTersedia);
                var txtHargaLama = row.FindViewById<TextView>(Resource.Id.txtHargaLamaKamar);
                var txtHargaKamar = row.FindViewById<TextView>(Resource.Id.txtHargaKamar);
                var llsarapan = row.FindViewById<LinearLayout>(Resource.Id.llsarapan);
                var llrincian = row.FindViewById<LinearLayout>(Resource.Id.llrincian);
                var btnpilih = row.FindViewById<Button>(Resource.Id.btnpilih);
                var imgKamar = row.FindViewById<ImageView>(Resource.Id.imgKamar);
                var llDiskon = row.FindViewById<RelativeLayout>(Resource.Id.llDiskon);
                var txtPromo = row.FindViewById<TextView>(Resource.Id.txtPromo);
                var llSyarat = row.FindViewById<LinearLayout>(Resource.Id.llSyarat);

                btnpilih.Click += delegate {
                    // The position comes from the tag written by the latest bind rather than a
                    // captured value, because this handler stays on the row while it is rebound to
                    // other items.
                    int pos = (int)btnpilih.GetTag(Resource.Id.btnpilih);

                    ctx.RunOnUiThread(() =>
                    {

                        ProgressDialog = Utils.SetProgressDialog(ctx, "", "Mohon Tunggu..", true, false);
                    });

                    // The booking call runs off the UI thread with the fields of the room at pos,
                    // and it reads the ProgressDialog field that the RunOnUiThread callback above
                    // assigns.
                    System.Threading.Tasks.Task.Run(() => HelperHotel.PesanHotel(ProgressDialog, ctx, Token, RefFm,items[pos].UrlBisnis,items[pos].Sarapan,items[pos].Nama,items[pos].Harga, items[pos].Promo));
                };
                llrincian.Click += delegate{
                    int pos = (int)llrincian.GetTag(Resource.Id.llrincian);
                    Intent activityIntent = new Intent(ctx, typeof(DekripsiKamarActivity));
                    // Only the index is sent, as a string under the key "Position"; the activity
                    // receives no other room data through this intent.
                    activityIntent.PutExtra("Position",pos.ToString());
                    ctx.StartActivity(activityIntent);
                };

                row.Tag = new ViewHolderKamar() {
                    Nama = txtNamaKamar, 
                    Tersedia = txtKamarTersedia,
                    HargaLama = txtHargaLama,
                    HargaKamar = txtHargaKamar,
                    Sarapan = llsarapan,
                    Rincian = llrincian,
                    Pilih = btnpilih,
                    Gambar = imgKamar,
                    Diskon = llDiskon,
                    Promo = txtPromo,
                    Syarat = llSyarat

                };
            }

            var holder = (ViewHolderKamar)row.Tag;
            // Both tags are written on every bind, new or recycled, so that clicks act on the item
            // currently shown rather than on the one the row held before.
            holder.Pilih.SetTag(Resource.Id.btnpilih, position);
            holder.Rincian.SetTag(Resource.Id.llrincian, position);
            string promo = items[position].Promo;
            Regex re = new Regex(@"<[^>]*>");
            // HTML-like tags are stripped, leading whitespace is trimmed, and the text is split on
            // CRLF: element 0 is the title and any later elements are terms lines. For example
            // "<b>A B</b>\r\nC" gives ["A B", "C"], while an empty promo gives [""].
            string[] promoarr = re.Replace(promo, "").TrimStart().Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // An empty first element hides the promotion; Invisible keeps the badge's space in the
            // layout, while Gone collapses the terms area.
            if (promoarr[0] == "")
            {
                holder.Diskon.Visibility = ViewStates.Invisible;
                holder.Promo.Visibility = ViewStates.Invisible;
                holder.Syarat.Visibility = ViewStates.Gone;
            }else if (promoarr.Length > 1)
            {
                // With terms present, only the first word of the title goes on the badge. A
                // one-word title hides all promo views.
                string[] judul = promoarr[0].Split(' ');
                if (judul.Length > 1)
                {
                    holder.Diskon.Visibility = ViewStates.Visible;
                    holder.Promo.Visibility = ViewStates.Visible;
                    holder.Promo.Text = judul[0];

                    if (promoarr.Length > 1)
                    {
                        holder.Syarat.Visibility = ViewStates.Visible;
                        // Cleared first because a recycled row still holds the terms lines of the
                        // item it showed before.
                        holder.Syarat.RemoveAllViews();
                        // Starts at 1 to skip the title; each remaining line, including an empty
                        // one produced by consecutive CRLFs, becomes its own small grey TextView.
                        for (int i = 1; i < promoarr.Length; i++)
                        {
                            TextView tv = new TextView(ctx);
                            tv.Text = promoarr[i];
                            tv.TextSize = 10;
                            tv.SetTextColor(Color.ParseColor("#ACAEAF"));
                            holder.Syarat.AddView(tv);
                        }
                    }
                    else
                    {
                        holder.Syarat.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    holder.Diskon.Visibility = ViewStates.Invisible;
                    holder.Promo.Visibility = ViewStates.Invisible;
                    holder.Syarat.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // A single-line promotion shows its whole text on the badge, and the terms view is
                // hidden.
                holder.Diskon.Visibility = ViewStates.Visible;
                holder.Promo.Visibility = ViewStates.Visible;
                holder.Promo.Text = promoarr[0];
                holder.Syarat.Visibility = ViewStates.Gone;
            }
            
            
            holder.Nama.Text = items[position].Nama;
            holder.Tersedia.Text = items[position].KamarTersedia + " Tersedia";
            // Assigning StrikeThruText replaces all other paint flags on this TextView, and it is
            // set again on every bind.
            holder.HargaLama.PaintFlags = PaintFlags.StrikeThruText;
            // Only the exact string "0" hides the old price; the text is still formatted below
            // even when hidden.
            if(items[position].HargaLama == "0")
            {
                holder.HargaLama.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.HargaLama.Visibility = ViewStates.Visible;
            }
            // Double.Parse follows the current culture, and "{0:n0}" rounds to whole units with
            // group separators, so "150000" shows as "IDR 150,000" under an English culture; a
            // non-numeric value throws.
            holder.HargaLama.Text = "IDR " + String.Format("{0:n0}", Double.Parse(items[position].HargaLama));
            holder.HargaKamar.Text = "IDR " + String.Format("{0:n0}", Double.Parse(items[position].Harga));
            // A Sarapan of "0" hides the breakfast marker, and any other value shows it.
            if (items[position].Sarapan == "0")
            {
                holder.Sarapan.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.Sarapan.Visibility = ViewStates.Visible;
            }

            // A null bitmap falls back to the tidakada drawable, so a recycled row never keeps the
            // previous item's picture.
            if (items[position].Image == null)
            {
                holder.Gambar.SetImageResource(Resource.Drawable.tidakada);
            }
            else
            {
                holder.Gambar.SetImageBitmap(items[position].Image);
            }

            // FitXy stretches the image to fill the view without keeping its aspect ratio.
            holder.Gambar.SetScaleType(ImageView.ScaleType.FitXy);
            return row;
        }
    }
}
