/*
 * Lists hotel information lines, putting each InfoHotel's Info text into layout_dekripsi_alderix.
 * The text view is looked up once per inflated row and kept in a ViewHolderDekripsiHotel on the
 * view's Tag, so recycled rows only get new text.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListInfoHotelAdapter : BaseAdapter<InfoHotel>
    {
        private List<InfoHotel> items;

        public CustomListInfoHotelAdapter(List<InfoHotel> items)
            : base()
        {
            this.items = items;
        }

        public override InfoHotel this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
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
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_dekripsi_alderix, parent, false);
                TextView nama = view.FindViewById<TextView>(Resource.Id.textView33_alderix);

                view.Tag = new ViewHolderDekripsiHotel { Nama = nama };
            }

            ViewHolderDekripsiHotel vh = (ViewHolderDekripsiHotel)view.Tag;
            // The layout and holder are the same as in the facilities adapter; only the Info field
            // differs.
            vh.Nama.Text = items[position].Info;

            return view;
        }
    }
}
