/*
 * Binds KamarHotelRaldania rooms to ListPilihKamar rows, showing the room name, the price through
 * Utils.ToRupiah and the room type as the button label. Rows are recycled through
 * ViewHolderKamarRaldania. The button's click handler is attached once for each inflated row and
 * reads the position from the button tag, which every bind updates. A click opens a progress
 * dialog. It then calls HelperHotel.GetPriceAndPolicy for that room on a background task and
 * afterwards copies the room's TipeBooking onto the first entry of
 * ListDataDetailHotelRaldania.Items.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListKamarHotelWisataAdapter : BaseAdapter<RenreTix.List.KamarHotelRaldania>
    {
        List<KamarHotelRaldania> items = new List<KamarHotelRaldania>();
        Activity act;
        public CustomListKamarHotelWisataAdapter(List<KamarHotelRaldania> items, Activity act)
        {
            this.items = items;
            this.act = act;
        }

        public override KamarHotelRaldania this[int position]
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

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListPilihKamar, parent, false);
                var txtnama = row.FindViewById<TextView>(Resource.Id.txtnama);
                var txtPromo = row.FindViewById<TextView>(Resource.Id.txtPromo);
                var txtHargaPilih = row.FindViewById<TextView>(Resource.Id.txtHargaPilih);
                var btnpilih = row.FindViewById<Button>(Resource.Id.btnpilih);
                var txtHarga = row.FindViewById<TextView>(Resource.Id.txtDeal);

                btnpilih.Click += delegate (object sender, EventArgs e) {
                    // Reads the sender's tag instead of capturing position, since the row may have
                    // been rebound to another item since the handler was attached.
                    int pos = (int)((Button)sender).GetTag(Resource.Id.btnpilih);
                    ProgressDialog ProgressDialog = Utils.SetProgressDialog(act, "", "Mohon Tunggu...", true, false);
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        HelperHotel.GetPriceAndPolicy(ProgressDialog, act, items[pos].IdKamar, items[pos].KodeSarapan, pos.ToString());
                        // Runs on the same background task after GetPriceAndPolicy returns, and it
                        // needs Items to hold at least one entry or the indexer throws.
                        ListDataDetailHotelRaldania.Items[0].TipeBooking = items[pos].TipeBooking;
                    });
                    
                };

                row.Tag = new ViewHolderKamarRaldania() { Nama = txtnama, Promo = txtPromo , Harga=txtHargaPilih, btnPesan=btnpilih, Deal = txtHarga};
            }
            var holder = (ViewHolderKamarRaldania)row.Tag;
            holder.Nama.Text = items[position].NamaKamar;
            // The promo and deal views are hidden on every bind, and this adapter never fills
            // them.
            holder.Promo.Visibility = ViewStates.Gone;
            holder.Deal.Visibility = ViewStates.Gone;
            // Harga must convert to an int; a value that does not fit or parse throws instead of
            // rendering.
            holder.Harga.Text = Utils.ToRupiah(Convert.ToInt32(items[position].Harga));
            holder.btnPesan.Text = items[position].JenisKamar;
            // Updated on every bind so the click handler resolves the item now shown in this row.
            holder.btnPesan.SetTag(Resource.Id.btnpilih, position);
            return row;
        }
    }
}
