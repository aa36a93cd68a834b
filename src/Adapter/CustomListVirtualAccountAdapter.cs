/*
 * Presents the banks that offer virtual account payment, one row each with a logo and name. A row
 * is inflated once and its image and text views are stored in a holder on Tag, so a recycled row
 * is only rebound.
 */
using Android.Content;
using Android.Opengl;
using Android.Renderscripts;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RenreTix.List;
using System.Collections.Generic;

namespace RenreTix.Adapter
{
    class CustomListVirtualAccountAdapter : BaseAdapter<BankVA>
    {
        /// <summary>
        /// The caller's list itself, not a copy, so Count reflects its current length.
        /// </summary>
        List<BankVA> items;

        public CustomListVirtualAccountAdapter(List<BankVA> items) : base()
        {
            this.items = items;
        }

        public override BankVA this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override long GetItemId(int position)
        {
            // Positions double as IDs, so an ID stays with a slot in the list and not with a bank.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Inflation, the lookups and the holder happen only here; the cast that follows
            // expects every recycled row to carry this holder.
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_virtual_account, parent, false);
                ImageView bankIcon = view.FindViewById<ImageView>(Resource.Id.viewIconVA);
                TextView bankName = view.FindViewById<TextView>(Resource.Id.textBankName);
                view.Tag = new ViewHolderVirtualAccount { Icon = bankIcon, Name = bankName };
            }
            var holder = (ViewHolderVirtualAccount)view.Tag;
            // The logo is a drawable resource ID applied at once, so no placeholder is needed.
            holder.Icon.SetImageResource(items[position].LogoBank);
            holder.Name.Text = items[position].NamaBank;
            return view;
        }
    }
}
