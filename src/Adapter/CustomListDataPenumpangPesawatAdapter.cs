/*
 * Fills a ListView with passenger rows from a list of DetailPenumpangPesawat, showing each
 * passenger's ID, full name, type and baggage. The list is held by reference rather than copied.
 * Rows use the view-holder pattern: TextViews found once at inflation live in a
 * ViewHoldePenumpangPesawat stored in the row's Tag, and each GetView call refills them.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListDataPenumpangPesawatAdapter : BaseAdapter<DetailPenumpangPesawat>
    {
        //Initialisation of all variables, handle data, and control the widgets
        List<DetailPenumpangPesawat> items;       

        public CustomListDataPenumpangPesawatAdapter(List<DetailPenumpangPesawat> items)
        {
            this.items = items;                       
        }

        public override DetailPenumpangPesawat this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            // The position serves as the item id, so ids describe slots in the list rather than
            // particular passengers.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null)  // otherwise create a new one
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListViewDataPenumpangPesawat, parent, false);                
                var idpenumpang = view.FindViewById<TextView>(Resource.Id.txtIDPenumpang);
                var nama = view.FindViewById<TextView>(Resource.Id.txtNamaPenumpang);
                var jenis = view.FindViewById<TextView>(Resource.Id.txtJenisPenumpang);
                var bagasi = view.FindViewById<TextView>(Resource.Id.txtBagasi);

                view.Tag = new ViewHoldePenumpangPesawat { NamaPenumpang = nama, Jenis = jenis, Bagasi = bagasi,IDPenumpang = idpenumpang};
            }

            // Recycled rows keep their holder in Tag, so this cast works for new and reused rows
            // alike; every field is rewritten so no text from the row's earlier item is left
            // behind.
            var holder = (ViewHoldePenumpangPesawat)view.Tag;
            
            holder.IDPenumpang.Text = items[position].ID;
            holder.NamaPenumpang.Text = items[position].NamaLengkap;            
            holder.Jenis.Text = items[position].JenisPenumpang;
            // Bagasi is shown as the item's text unchanged, with no formatting applied.
            holder.Bagasi.Text = items[position].Bagasi;

            return view;
        }
    }
}
