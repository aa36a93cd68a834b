/*
 * Lists passport entries, showing each PassportHotelRaldania's Nama in layout_hotel_cari. A row is
 * inflated only when no recycled view is offered. Its text view is cached in a ViewHolderCariHotel
 * on the Tag at that moment.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.App;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListHotelPassportWisata : BaseAdapter<PassportHotelRaldania>
    {
        private List<PassportHotelRaldania> items;

        public CustomListHotelPassportWisata(List<PassportHotelRaldania> items)
            : base()
        {
            this.items = items;
        }

        public override PassportHotelRaldania this[int position]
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
            View view = convertView;

            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_hotel_cari, parent, false);
                TextView nama = view.FindViewById<TextView>(Resource.Id.textViewNamaHotel_alderix);


                view.Tag = new ViewHolderCariHotel { NamaHotel = nama };

            }

            // Every returned row gets its holder in the same step that inflates it, so recycled
            // rows skip FindViewById and only have their text changed here.
            ViewHolderCariHotel vh = (ViewHolderCariHotel)view.Tag;
            vh.NamaHotel.Text = items[position].Nama;

            return view;
        }
    }
}
