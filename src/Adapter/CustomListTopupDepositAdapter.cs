/*
 * Shows the deposit amounts on offer, one row per entry, filled with the entry's display text.
 * Child views are found once per inflated row and cached in a holder on the row's Tag.
 */
using Android.Content;
using Android.Opengl;
using Android.Renderscripts;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Java.Lang;
using RenreTix.List;
using System.Collections.Generic;

namespace RenreTix.Adapter
{
    class CustomListTopupDepositAdapter : BaseAdapter<DenomSaldo>
    {
        /// <summary>
        /// Held by reference, so changes the caller makes to this list appear on the next redraw.
        /// </summary>
        List<DenomSaldo> items;

        public CustomListTopupDepositAdapter(List<DenomSaldo> items) : base()
        {
            this.items = items;
        }

        public override DenomSaldo this[int position]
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
            // The layout is inflated only when no recycled row is passed in, and that is the only
            // place a holder is created.
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_grid_denom, parent, false);
                TextView Nominal = view.FindViewById<TextView>(Resource.Id.textNominal);
                view.Tag = new ViewHolderDenom { Nominal = Nominal };
            }
            var holder = (ViewHolderDenom)view.Tag;
            // The adapter shows the entry's prepared text as it is and does no formatting itself.
            holder.Nominal.Text = items[position].NominalText;
            return view;
        }
    }

}
