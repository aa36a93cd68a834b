/*
 * Feeds a list of DKM records to an Android list view, showing each record's Nama and Alamat in a
 * row built from layout_list_dkm_mesjid. A row is inflated only when the list offers no old view
 * to reuse. Its two text views are then cached in a ViewHolderDKMMesjid on the view's Tag, so
 * later binds only copy text.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using RenreTix.List;

namespace RenreTix.Adapter
{
    using DKM = RenreTix.List.DKM;
    class CustomListDKMMesjidAdapter : BaseAdapter<DKM>
    {
        private List<DKM> items;

        public CustomListDKMMesjidAdapter(List<DKM> items)
            : base()
        {
            this.items = items;
        }

        public override DKM this[int position]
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

            if(view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_list_dkm_mesjid, parent, false);
                TextView mNama = view.FindViewById<TextView>(Resource.Id.textView_nama_list_dkm_mesjid_alderix);
                TextView mAlamat = view.FindViewById<TextView>(Resource.Id.textView_alamat_list_dkm_mesjid_alderix);
                view.Tag = new ViewHolderDKMMesjid { Nama = mNama, Alamat = mAlamat };
            }

            // Every view reaching this line carries the holder, whether it was just built above or
            // recycled, because this adapter has only one row kind.
            ViewHolderDKMMesjid vh = (ViewHolderDKMMesjid)view.Tag;
            vh.Nama.Text = items[position].Nama;
            vh.Alamat.Text = items[position].Alamat;

            return view;
        }
    }
}
