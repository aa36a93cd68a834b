/*
 * Shows each KebijakanHotel entry as one text row in ListDekripsiHotel and reuses inflated rows
 * through ViewHolderDekripsiHotel kept in the row tag.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListKebijakanHotelAdapter : BaseAdapter<RenreTix.List.KebijakanHotel>
    {
        List<KebijakanHotel> items = new List<KebijakanHotel>();
        public CustomListKebijakanHotelAdapter(List<KebijakanHotel> items)
        {
            this.items = items;
        }

        public override KebijakanHotel this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListDekripsiHotel, parent, false);
                var txtnama = row.FindViewById<TextView>(Resource.Id.txtnama);
                row.Tag = new ViewHolderDekripsiHotel() { Nama = txtnama};
            }
            var holder = (ViewHolderDekripsiHotel)row.Tag;
            // Each '|' becomes a newline, so "A|B|C" shows as three lines in the same TextView; a
            // null Kebijakan would throw at this call.
            string kebijakan = items[position].Kebijakan.Replace('|', '\n');
            holder.Nama.Text = kebijakan;
            return row;
        }
    }
}
