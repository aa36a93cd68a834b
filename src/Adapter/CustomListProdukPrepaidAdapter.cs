/*
 * Binds prepaid Produk items to ListProdukPrepaid rows showing the product name, a coloured
 * status, the selling price and, for promoted products, a struck-through second price. Rows are
 * recycled through ViewHolderPrepaidProduk, and every visibility that varies between items is set
 * on each bind, so an earlier item's promo views do not carry over.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    public class CustomListProdukPrepaidAdapter : BaseAdapter<RenreTix.List.Produk>
    {
        List<Produk> items = new List<Produk>();
        public CustomListProdukPrepaidAdapter(List<Produk> items)
        {
            this.items = items;
        }

        public override Produk this[int position]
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
            ViewHolderPrepaidProduk holder;
            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListProdukPrepaid, parent, false);
                var produk = row.FindViewById<TextView>(Resource.Id.txtproduk);
                var status = row.FindViewById<TextView>(Resource.Id.txtstatus);
                var keterangan = row.FindViewById<TextView>(Resource.Id.txtketerangan);

                var txtdiskon = row.FindViewById<TextView>(Resource.Id.txtPromo);
                var txtharga = row.FindViewById<TextView>(Resource.Id.txthargaharusbayar);

                var txtpotongan = row.FindViewById<TextView>(Resource.Id.txtpotongan);
                
                row.Tag = new ViewHolderPrepaidProduk() {
                    Nominal = produk, 
                    Status = status,
                    Keterangan = keterangan,
                    Promo = txtdiskon,
                    Harga = txtharga,
                    Potongan = txtpotongan
                };
            }
            holder = (ViewHolderPrepaidProduk)row.Tag;
            holder.Nominal.Text = items[position].NamaProduk;
            holder.Status.Text = items[position].Status;
            // A status equal to "normal" in any letter case turns green; every other status,
            // including an empty one, turns red.
            if (holder.Status.Text.Equals("normal", StringComparison.CurrentCultureIgnoreCase))
            {
                holder.Status.SetTextColor(Color.ParseColor("#00980F"));
            }
            else
            {
                holder.Status.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // The description view is hidden on every bind, and Keterangan is never filled here.
            holder.Keterangan.Visibility = ViewStates.Gone;
            // Promo is split on '#' and must have at least two parts; the second part is converted
            // to an int and shown struck through, so "X#5000" displays ToRupiah(5000). A non-empty
            // Promo without '#' throws IndexOutOfRangeException.
            if (items[position].Promo != "")
            {
                string[] hargapromo = items[position].Promo.Split('#');
                holder.Promo.Visibility = ViewStates.Visible;
                holder.Potongan.Visibility = ViewStates.Visible;
                holder.Potongan.PaintFlags = PaintFlags.StrikeThruText;
                holder.Potongan.Text = Utils.ToRupiah(Convert.ToInt32(hargapromo[1]));
            }
            else
            {
                holder.Promo.Visibility = ViewStates.Gone;
                holder.Potongan.Visibility = ViewStates.Gone;
            }

            // HargaJual is shown as the price to pay whether or not a promotion applies, and it
            // must convert to an int.
            holder.Harga.Text = Utils.ToRupiah(Convert.ToInt32(items[position].HargaJual));
            
            return row;
        }
    }
}
