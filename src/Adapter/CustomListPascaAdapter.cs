/*
 * Binds ProdukPasca items to ListTransferPasca rows with a radio button, a product name and an
 * operator image, reusing the ViewHolderProdukPrepaid holder kept in the row tag.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListPascaAdapter : BaseAdapter<RenreTix.List.ProdukPasca>
    {
        List<ProdukPasca> items = new List<ProdukPasca>();

        public CustomListPascaAdapter(List<ProdukPasca> items)
        {
            this.items = items;
        }

        public override ProdukPasca this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListTransferPasca, parent, false);
                var rb = row.FindViewById<RadioButton>(Resource.Id.radioButton1);
                var produk = row.FindViewById<TextView>(Resource.Id.txtproduk);
                var img = row.FindViewById<ImageView>(Resource.Id.imgoperator);
                
                row.Tag = new ViewHolderProdukPrepaid() { RB = rb, Produk = produk , Image = img };
            }
            var holder = (ViewHolderProdukPrepaid)row.Tag;
            // Checked drives both Enabled and Checked, so only the selected product's radio button
            // is enabled, and the others appear unchecked and greyed. The adapter never changes
            // Checked itself, so moving the selection means updating the items and redrawing the
            // list.
            holder.RB.Enabled = items[position].Checked;
            holder.RB.Checked = items[position].Checked;
            holder.Produk.Text = items[position].NamaProduk;
            holder.Image.SetImageResource(items[position].Image);
            return row;
        }
    }
}
