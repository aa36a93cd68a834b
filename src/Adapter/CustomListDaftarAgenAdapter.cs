/*
 * Binds a list of Downline agents to ListView rows showing code, name, address, balance and
 * markup, each with a menu button offering Set Markup or Transfer Deposit. Set Markup opens a
 * popup through Utils.PopUpMarkup, whose entered amount comes back to HandleClick, which runs
 * HelperALDERIX.MarkUpDownline on a background task. Transfer Deposit starts
 * TransferDepositActivity with the row's position. The clicked row is kept in AgenPosition between
 * the menu choice and the callback, because the callback only receives the amount.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.DB;
using RenreTix.Helper;
using RenreTix.List;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenreTix.Adapter
{
    class CustomListDaftarAgenAdapter : BaseAdapter<Downline>
    {
        List<Downline> items;
        Activity contex;
        int AgenPosition = 0;

        public CustomListDaftarAgenAdapter(List<Downline> items, Activity contex)
        {
            this.items = items;
            this.contex = contex;
        }

        public override Downline this[int position]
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
            View view = convertView; // re-use an existing view, if one is available
            if (view == null)  // otherwise create a new one
            {                
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListViewDaftarAgen, parent, false);
                var pin = view.FindViewById<TextView>(Resource.Id.txtKodeAgen);
                var nama = view.FindViewById<TextView>(Resource.Id.txtNamaAgen);
                var alamat = view.FindViewById<TextView>(Resource.Id.txtAlamat);
                var saldo = view.FindViewById<TextView>(Resource.Id.txtSaldo);
                var markup = view.FindViewById<TextView>(Resource.Id.textMarkup);
                var btnmenu = view.FindViewById<ImageButton>(Resource.Id.btnMenu);
                // The handler is wired only when a row is inflated, so it must not capture
                // position; a recycled row would otherwise keep acting on the first item it
                // showed. It reads the current position from btnmenu.Tag instead.
                btnmenu.Click += delegate
                {
                    var menu = new PopupMenu(contex, btnmenu);
                    // Group ids tell the two entries apart below: group 0 is Set Markup, and any
                    // other group is Transfer Deposit.
                    menu.Menu.Add(0, 0, 0, "Set Markup");
                    menu.Menu.Add(1, 1, 1, "Transfer Deposit");
                    menu.MenuItemClick += (s1, arg1) =>
                    {
                        var pos = (int)btnmenu.Tag;
                        AgenPosition = pos;
                        //MenuName was clicked
                        
                        if (arg1.Item.GroupId == 0)
                        {
                            Utils.PopUpMarkup(contex, new Action<string>(HandleClick));
                        }
                        else
                        {
                            var intent = new Intent(contex,typeof(Setting.TransferDepositActivity));
                            // The position is sent as a string extra under "Position", so the
                            // receiving activity has to parse it back to a number.
                            intent.PutExtra("Position", pos.ToString());
                            contex.StartActivity(intent);
                        }
                    };
                    menu.Show();
                    
                };
                view.Tag = new ViewHolderDownline { KodeAgen = pin, NamaAgen = nama, Alamat = alamat, Saldo = saldo, Markup = markup, btnMenu = btnmenu };
            }

            var holder = (ViewHolderDownline)view.Tag;            
            // Set on every bind, fresh or recycled, so a click always reads the position the row
            // currently shows.
            holder.btnMenu.Tag = position;

            holder.KodeAgen.Text = "Kode Agen - " + items[position].KodeAgen;
            holder.NamaAgen.Text = items[position].NamaAgen;
            holder.Alamat.Text = items[position].Alamat;
            // Saldo and Markup pass through Convert.ToInt32 before Utils.ToRupiah, so a value that
            // cannot convert to int throws here.
            holder.Saldo.Text = "Saldo : " + Utils.ToRupiah(Convert.ToInt32(items[position].Saldo));
            holder.Markup.Text = Utils.ToRupiah(Convert.ToInt32(items[position].Markup));

            return view;
        }

        private void HandleClick(string nominal)
        {
            var ProgressDialog = Utils.SetProgressDialog(contex, "", "Mohon Tunggu...", true, false);
            data_agent dbAgent = new data_agent(PathDB.DBAgen);
            // The call runs off the UI thread with this adapter and the position passed along;
            // index 0 of ListAgent.Items and of dbAgent is read, so both need at least one entry.
            Task.Run(() =>
            {
                HelperALDERIX.MarkUpDownline(ProgressDialog, contex, ListAgent.Items[0].KodeAgent, dbAgent[0].Pin, items[AgenPosition].KodeAgen, nominal, this, AgenPosition);
            });
        }
    }
}
