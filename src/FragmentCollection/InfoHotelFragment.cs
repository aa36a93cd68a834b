/*
 * Builds a list page for ListDataInfoHotel.Items. It inflates the main_list layout, finds its list
 * and category text views, and binds the list to a CustomListInfoHotelAdapter.
 */
using Android.OS;
using Android.Widget;
using Android.Views;

using RenreTix.DB;
using RenreTix.Adapter;
using RenreTix.List;

namespace RenreTix.FragmentCollection
{
    public class InfoHotelFragment : Android.Support.V4.App.Fragment
    {
        ListView ListProduk;
        TextView txtNama;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.main_list, container, false);
            ListProduk = view.FindViewById<ListView>(Resource.Id.listView1);
            txtNama = view.FindViewById<TextView>(Resource.Id.TxtCategory);
            // The adapter receives the shared list once, each time the view is created.
            ListProduk.Adapter = new CustomListInfoHotelAdapter(ListDataInfoHotel.Items);

            return view;
        }
    }
}
