/*
 * Shows each MutasiDeposit movement as a description, an amount and the remaining balance, with
 * both money values formatted by Utils.ToRupiah. Rows are inflated from ListMutasiDeposit once and
 * later reused through the ViewHolderMutasiDeposit kept in the row tag.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListMutasiHistorySaldoAdapter : BaseAdapter<RenreTix.List.MutasiDeposit>
    {
        List<MutasiDeposit> items = new List<MutasiDeposit>();
        public CustomListMutasiHistorySaldoAdapter(List<MutasiDeposit> items)
        {
            this.items = items;
        }

        public override MutasiDeposit this[int position]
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
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListMutasiDeposit, parent, false);
                var txtket = row.FindViewById<TextView>(Resource.Id.txtketerangan);
                var txtjumlah = row.FindViewById<TextView>(Resource.Id.txtJumlah);
                var txtsisa = row.FindViewById<TextView>(Resource.Id.txtSisaSaldo);
                
                row.Tag = new ViewHolderMutasiDeposit() { Keterangan = txtket, Jumlah = txtjumlah , SisaSaldo=txtsisa};
            }
            var holder = (ViewHolderMutasiDeposit)row.Tag;
            holder.Keterangan.Text = items[position].Keterangan;
            // Jumlah and SisaSaldo must each convert to an int; a value outside int range or one
            // that does not parse throws, and the row is not drawn.
            holder.Jumlah.Text = Utils.ToRupiah(Convert.ToInt32(items[position].Jumlah));
            holder.SisaSaldo.Text = Utils.ToRupiah(Convert.ToInt32(items[position].SisaSaldo));
            return row;
        }
    }
}
