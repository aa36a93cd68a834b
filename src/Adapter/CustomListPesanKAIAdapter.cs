/*
 * Lists train passengers as rows titled from their type and sequence number, with a status label
 * that reads "Isi Data" until a name is entered and "Ubah" afterwards. Rows are reused through
 * ViewHolderPenumpangKAI kept in the row tag.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListPesanKAIAdapter : BaseAdapter<RenreTix.List.PenumpangKAI>
    {
        List<PenumpangKAI> items = new List<PenumpangKAI>();
        public CustomListPesanKAIAdapter(List<PenumpangKAI> items)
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

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView;
            ViewHolderPenumpangKAI holder;
            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListPenumpangKAI, parent, false);
                var title = row.FindViewById<TextView>(Resource.Id.txttitle);
                var status = row.FindViewById<TextView>(Resource.Id.txtstatus);

                row.Tag = new ViewHolderPenumpangKAI() { Title = title, Status = status };
            }
            holder = (ViewHolderPenumpangKAI)row.Tag;
            // JenisPenumpang and Ke are joined with single spaces after the word "Penumpang".
            holder.Title.Text = "Penumpang " + items[position].JenisPenumpang + " " + items[position].Ke;
            // Only an exactly empty NamaPenumpang counts as unfilled. This branch sets no colour,
            // so the label keeps whatever colour its TextView last had.
            if (items[position].NamaPenumpang == "")
            {
                holder.Status.Text = "Isi Data";
            }
            else
            {
                holder.Status.Text = "Ubah";
                holder.Status.SetTextColor(Color.ParseColor("#2F2F77"));
            }
            return row;
        }
    }
}
