/*
 * Lists a hotel's facilities, one FasilitasHotel per row, putting its Fasilitas text into
 * layout_dekripsi_alderix. The single text view is looked up once per inflated row and kept in a
 * ViewHolderDekripsiHotel on the view's Tag. Recycled rows then only have their text replaced.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListFasilitasHotelAdapter : BaseAdapter<FasilitasHotel>
    {
        private List<FasilitasHotel> items;

        public CustomListFasilitasHotelAdapter(List<FasilitasHotel> items)
            : base()
        {
            this.items = items;
        }

        public override FasilitasHotel this[int position]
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

            // The cast relies on every row passed back having been built in the branch above,
            // where it received that holder.
            ViewHolderDekripsiHotel vh = (ViewHolderDekripsiHotel)view.Tag;
            vh.Nama.Text = items[position].Fasilitas;

            return view;
        }
    }
}
