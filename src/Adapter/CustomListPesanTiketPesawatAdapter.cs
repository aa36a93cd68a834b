/*
 * Lists flight passengers (DetailPenumpangPesawat) with the same ListPenumpangKAI layout and
 * ViewHolderPenumpangKAI holder as the train passenger list. Each row is titled from
 * JenisPenumpang and Ke, and its status reflects whether a first name has been entered.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListPesanTiketPesawatAdapter : BaseAdapter<RenreTix.List.DetailPenumpangPesawat>
    {
        List<DetailPenumpangPesawat> items = new List<DetailPenumpangPesawat>();
        public CustomListPesanTiketPesawatAdapter(List<DetailPenumpangPesawat> items)
        {
            this.items = items;
        }

        public override DetailPenumpangPesawat this[int position]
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
            holder.Title.Text = "Penumpang " + items[position].JenisPenumpang + " " + items[position].Ke;
            // A passenger counts as filled once NamaDepan is anything but "", and then the label
            // reads "Ubah" in green. A null NamaDepan is not equal to "", so it also takes the
            // "Ubah" branch; the "Isi Data" branch sets no colour.
            if (items[position].NamaDepan == "")
            {
                holder.Status.Text = "Isi Data";
            }
            else
            {
                holder.Status.Text = "Ubah";
                holder.Status.SetTextColor(Color.ParseColor("#3B5941"));
            }
            return row;
        }
    }
}
