/*
 * Renders the guest summary for each booked room: its number, room type, smoking choice, one or
 * two guest names and the special request. Guest names are parsed out of the Tamu string on every
 * bind. The second-guest row is shown only when that string carries a second guest with a
 * non-empty name part.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListTiketDataTamuWisataAdapter : BaseAdapter<RenreTix.List.JumlahKamarRaldania>
    {
        List<JumlahKamarRaldania> items = new List<JumlahKamarRaldania>();
        public CustomListTiketDataTamuWisataAdapter(List<JumlahKamarRaldania> items)
        {
            this.items = items;
        }

        public override JumlahKamarRaldania this[int position]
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
            ViewHolderTiketTamuWisata holder;
            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListTiketHotelWisata, parent, false);
                var kamarke = row.FindViewById<TextView>(Resource.Id.txtKamarKe);
                var tipekamar = row.FindViewById<TextView>(Resource.Id.txtNamaKamar);
                var merokok = row.FindViewById<TextView>(Resource.Id.txtMerokok);
                var nama1 = row.FindViewById<TextView>(Resource.Id.txtNamaTamu1);
                var linnama2 = row.FindViewById<LinearLayout>(Resource.Id.LinearNamaTamu2);
                var nama2 = row.FindViewById<TextView>(Resource.Id.txtNamaTamu2);
                var spe = row.FindViewById<TextView>(Resource.Id.txtSpecialRequest);

                row.Tag = new ViewHolderTiketTamuWisata() { KamarKe = kamarke, TipeKamar = tipekamar, Smoking = merokok, NamaTamu1 = nama1, LinearTamu2 = linnama2, NamaTamu2 = nama2, SpecialRequest = spe };
            }
            holder = (ViewHolderTiketTamuWisata)row.Tag;
            holder.KamarKe.Text = "Kamar " + (position + 1);
            holder.TipeKamar.Text = items[position].JenisKamar;
            // Merokok is a bool shown as "Ya" when true and "Tidak" when false.
            if(items[position].Merokok)
            {
                holder.Smoking.Text = "Ya";
            }
            else
            {
                holder.Smoking.Text = "Tidak";
            }

            // Only the text before the first '#' is used; '&' separates guests and '*' separates
            // each guest's three fields. For example "T1*F1*L1&T2*F2*L2#rest" gives guest one "T1.
            // F1 L1" and guest two "T2. F2 L2".
            string[] datatamu =items[position].Tamu.Split('#')[0].Split('&');
            string[] datatamu1 = datatamu[0].Split('*');
            // The first guest needs at least three '*'-separated fields, or the indexing here
            // throws.
            holder.NamaTamu1.Text = datatamu1[0] + ". " + datatamu1[1] + " " + datatamu1[2];
            if (datatamu.Length > 1)
            {
                holder.LinearTamu2.Visibility = ViewStates.Visible;
                string[] datatamu2 = datatamu[1].Split('*');
                // A second guest whose second and third fields are both empty hides the row, so
                // "T*F*L&T2**" shows only one guest.
                if (String.IsNullOrEmpty(datatamu2[1]) && String.IsNullOrEmpty(datatamu2[2]))
                {
                    holder.LinearTamu2.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.LinearTamu2.Visibility = ViewStates.Visible;
                    holder.NamaTamu2.Text = datatamu2[0] + ". " + datatamu2[1] + " " +datatamu2[2];
                }
            }
            else
            {
                // Reset on every bind so a recycled row does not keep a previous item's second
                // guest visible.
                holder.LinearTamu2.Visibility = ViewStates.Gone;
            }

            // A null or empty Catatan shows "-" instead of a blank field.
            if(String.IsNullOrEmpty(items[position].Catatan))
            {
                holder.SpecialRequest.Text = "-";
            }
            else
            { 
                holder.SpecialRequest.Text = items[position].Catatan;
            }
            return row;
        }
    }
}
