/*
 * Binds OtherVA entries, each a bank logo and a bank name, to ListOperatorVA rows, reusing views
 * through the ViewHolderVirtualAccount kept in the row tag.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListOtherVirtualAdapter : BaseAdapter<RenreTix.List.OtherVA>
    {
        List<OtherVA> items = new List<OtherVA>();
        public CustomListOtherVirtualAdapter(List<OtherVA> items)
        {
            this.items = items;
        }

        public override OtherVA this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListOperatorVA, parent, false);
                var img = row.FindViewById<ImageView>(Resource.Id.imgicon);
                var nama = row.FindViewById<TextView>(Resource.Id.txtnama);
                
                row.Tag = new ViewHolderVirtualAccount() { Icon = img, Name = nama };
            }
            var holder = (ViewHolderVirtualAccount)row.Tag;
            // LogoBank is used as a drawable resource id, and both logo and name are set on every
            // bind, so a recycled row shows no leftover bank.
            holder.Icon.SetImageResource(items[position].LogoBank);
            holder.Name.Text = items[position].NamaBank;
            return row;
        }
    }
}
