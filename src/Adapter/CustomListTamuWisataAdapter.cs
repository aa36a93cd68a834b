/*
 * Lists the rooms that need guest data as "Kamar 1", "Kamar 2" and so on, each with a status
 * label. It reuses the ListPenumpangKAI layout and its ViewHolderPenumpangKAI holder through the
 * row tag.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenreTix.List;

namespace RenreTix.Adapter
{
    class CustomListTamuWisataAdapter : BaseAdapter<RenreTix.List.JumlahKamarRaldania>
    {
        List<JumlahKamarRaldania> items = new List<JumlahKamarRaldania>();
        public CustomListTamuWisataAdapter(List<JumlahKamarRaldania> items)
        {
            this.items = items;
        }

        public override JumlahKamarRaldania this[int position]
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
            // Rooms are numbered from the position plus one, so position 0 shows "Kamar 1" and
            // position 2 shows "Kamar 3".
            holder.Title.Text = "Kamar " + (position+1);
            // An exactly empty Tamu means no guest has been entered, and the label reads "Isi
            // Data" without a colour change; otherwise it reads "Ubah" in dark blue.
            if (items[position].Tamu == "")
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
