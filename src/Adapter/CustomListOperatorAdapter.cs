/*
 * Binds Menu entries to ListOperatorUtama rows, each with an icon and a name, reusing views
 * through the ViewHolderUtama kept in the row tag. The using alias makes the name Menu in this
 * file mean RenreTix.List.Menu.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;
using Menu = RenreTix.List.Menu;

namespace RenreTix.Adapter
{
    class CustomListOperatorAdapter : BaseAdapter<RenreTix.List.Menu>
    {
        List<Menu> items = new List<Menu>();
        public CustomListOperatorAdapter(List<Menu> items)
        {
            this.items = items;
        }

        public override Menu this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListOperatorUtama, parent, false);
                var img = row.FindViewById<ImageView>(Resource.Id.imgicon);
                var nama = row.FindViewById<TextView>(Resource.Id.txtnama);
                row.Tag = new ViewHolderUtama() { Icon = img, Name = nama };
            }
            var holder = (ViewHolderUtama)row.Tag;
            // Image is used as a drawable resource id, so it must name a resource packaged with
            // the app.
            holder.Icon.SetImageResource(items[position].Image);
            holder.Name.Text = items[position].NamaMenu;
            return row;
        }
    }
}
