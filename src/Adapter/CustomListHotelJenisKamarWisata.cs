/*
 * Lists room types, putting each item's JenisKamar into the single text view of layout_hotel_cari.
 * A row is inflated only when no recycled view is offered. Its text view is cached in a
 * ViewHolderCariHotel on the Tag so later binds skip the lookup. This adapter shares its layout
 * and holder with the country and passport adapters and differs from them only in the field it
 * shows.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.App;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListHotelJenisKamarWisata : BaseAdapter<JenisHotelKamarRaldania>
    {
        private List<JenisHotelKamarRaldania> items;

        public CustomListHotelJenisKamarWisata(List<JenisHotelKamarRaldania> items)
            : base()
        {
            this.items = items;
        }

        public override JenisHotelKamarRaldania this[int position]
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

            ViewHolderCariHotel vh = (ViewHolderCariHotel)view.Tag;
            vh.NamaHotel.Text = items[position].JenisKamar;

            return view;
        }
    }
}
