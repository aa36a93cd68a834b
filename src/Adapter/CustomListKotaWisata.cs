/*
 * Lists KotaHotelRaldania city names in ListHotelWisata rows. It reuses ViewHolderCariHotel, whose
 * NamaHotel field holds the txtNamaKota label here, and each bind overwrites only that text.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
     class CustomListKotaWisata : BaseAdapter<RenreTix.List.KotaHotelRaldania>
    {
        List<KotaHotelRaldania> items = new List<KotaHotelRaldania>();

        public CustomListKotaWisata(List<KotaHotelRaldania> items)
        {
            this.items = items;
        }

        public override KotaHotelRaldania this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListHotelWisata, parent, false);
                var txtnama = row.FindViewById<TextView>(Resource.Id.txtNamaKota);
                // Storing the holder in the row tag lets recycled rows skip the view lookup on
                // later binds.
                row.Tag = new ViewHolderCariHotel() { NamaHotel = txtnama };
            }
            var holder = (ViewHolderCariHotel)row.Tag;
            // Each item shows only its Kota value, so the row keeps no other state.
            holder.NamaHotel.Text = items[position].Kota;
            return row;
        }
    }
}
