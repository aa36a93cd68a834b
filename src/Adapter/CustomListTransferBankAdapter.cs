/*
 * Lists banks for a transfer, each row showing a logo and the bank name. New rows are inflated
 * from the same row layout the virtual account list uses, and their image and text views are
 * cached in a holder on Tag for reuse.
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
    class CustomListTransferBankAdapter : BaseAdapter<TransferBank>
    {
        /// <summary>
        /// Held by reference, so later edits by the caller change Count and the row contents.
        /// </summary>
        List<TransferBank> items;

        public CustomListTransferBankAdapter(List<TransferBank> items) : base()
        {
            this.items = items;
        }

        public override TransferBank this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override long GetItemId(int position)
        {
            // Row IDs equal positions and are not tied to a particular bank.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A recycled row already carries its holder, so only a new row pays for inflation and
            // lookups.
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_virtual_account, parent, false);
                ImageView bankIcon = view.FindViewById<ImageView>(Resource.Id.viewIconVA);
                TextView bankName = view.FindViewById<TextView>(Resource.Id.textBankName);
                view.Tag = new ViewHolderVirtualAccount { Icon = bankIcon, Name = bankName };
            }
            var holder = (ViewHolderVirtualAccount)view.Tag;
            // LogoBank is used as a drawable resource ID and is set at once, with no asynchronous
            // loading.
            holder.Icon.SetImageResource(items[position].LogoBank);
            holder.Name.Text = items[position].NamaBank;
            return view;
        }
    }
}
