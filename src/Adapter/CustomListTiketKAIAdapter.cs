/*
 * Binds passenger entries to list rows, one row per entry in the order of the given list. A new
 * row is inflated and its child views are looked up once, then kept in a holder on the view's Tag
 * so recycled rows skip the lookups. Each bind fills in the name, ID, seat, type and a one-based
 * number. It hides the seat and ID parts for entries whose type reads "bayi".
 */
using Android.Content;
using Android.Opengl;
using Android.Renderscripts;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RenreTix.List;
using System;
using System.Collections.Generic;

namespace RenreTix.Adapter
{
    class CustomListTiketKAIAdapter : BaseAdapter<PenumpangKAI>
    {
        /// <summary>
        /// This is the caller's list reference, not a copy, so Count and the rows follow whatever
        /// the list holds on the next redraw.
        /// </summary>
        List<PenumpangKAI> items;

        public CustomListTiketKAIAdapter(List<PenumpangKAI> items) : base()
        {
            this.items = items;
        }

        public override PenumpangKAI this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        /// <summary>
        /// The ID is the position, so it shifts when entries earlier in the list are added or
        /// removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Only rows built in this branch get a holder, and the cast below relies on every row
            // passed back as convertView having come from here.
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_tiket_penumpang_kai, parent, false);
                TextView Nama = view.FindViewById<TextView>(Resource.Id.textNamaPNP);
                TextView Id = view.FindViewById<TextView>(Resource.Id.textIDPNP);
                TextView Kursi = view.FindViewById<TextView>(Resource.Id.textKursiPNP);
                TextView Jenis = view.FindViewById<TextView>(Resource.Id.textJenis);
                TextView Nomor = view.FindViewById<TextView>(Resource.Id.textNo);
                LinearLayout LiIDPNP = view.FindViewById<LinearLayout>(Resource.Id.LinearIDPNP);
                view.Tag = new ViewHolderTiketPenumpangKAI { NamaPenumpang = Nama, IdPenumpang = Id, NoKursi = Kursi, txtJenis = Jenis, txtNo = Nomor,LinearID=LiIDPNP};
            }
            ViewHolderTiketPenumpangKAI holder = (ViewHolderTiketPenumpangKAI)view.Tag;
            holder.NamaPenumpang.Text = items[position].NamaPenumpang;
            holder.IdPenumpang.Text = items[position].IDPenumpang;
            holder.NoKursi.Text = "Kursi : " + items[position].Kursi;
            holder.txtJenis.Text = items[position].JenisPenumpang;
            // Position is zero-based, so the first row shows "1. ".
            holder.txtNo.Text = Convert.ToInt32(position + 1).ToString()+". ";
            // The check ignores case, so "Bayi" also hides the parts; a null type throws here.
            if (items[position].JenisPenumpang.Equals("bayi", StringComparison.OrdinalIgnoreCase))
            {
                holder.NoKursi.Visibility = ViewStates.Gone;
                holder.LinearID.Visibility = ViewStates.Gone;
            }
            else
            {
                // Both branches set visibility because a recycled row keeps the hidden state left
                // by an earlier infant entry.
                holder.NoKursi.Visibility = ViewStates.Visible;
                holder.LinearID.Visibility = ViewStates.Visible;
            }
            return view;
        }
    }
}
