/*
 * Binds a list of HistoryKomisi records to rows of the HistoryKomisiItems layout for an Android
 * list view. GetView inflates a row only when no recycled view is given. It caches the row's four
 * child views in a ViewHolderHistoryKomisi stored on the row's Tag, then fills them from the
 * record at the requested position. The adapter keeps a reference to the caller's list, so Count
 * and the indexer read whatever that list holds at call time.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using RenreTix.List;

namespace RenreTix.Adapter
{
    public class CustomListALDERIXHistoryKomisi : BaseAdapter<HistoryKomisi> {

        /// <summary>
        /// Held by reference, not copied, so changes the caller makes to the list appear the next
        /// time the list view asks for Count or a row.
        /// </summary>
        private List<HistoryKomisi> items;

        public CustomListALDERIXHistoryKomisi(List<HistoryKomisi> items)
        {
            this.items = items;
        }
        public override HistoryKomisi this[int position]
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
            if (view == null)
            { 
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HistoryKomisiItems, parent, false);
                var keterangan = view.FindViewById<TextView>(Resource.Id.txtKeterangan);
                var jumlah = view.FindViewById<TextView>(Resource.Id.txtJumlahHK);
                var status = view.FindViewById<TextView>(Resource.Id.txtStatus);
                var komisiLabel = view.FindViewById<RelativeLayout>(Resource.Id.rlKomisiHK);

                view.Tag = new ViewHolderHistoryKomisi(){Keterangan = keterangan, Jumlah = jumlah, LinearKomisi = komisiLabel, Status = status };
            }
            // A recycled row already carries its holder in Tag, so the FindViewById lookups run
            // once per inflated row rather than on every bind.
            var viewHolder = (ViewHolderHistoryKomisi)view.Tag;

            viewHolder.Keterangan.Text = items[position].Keterangan;

            // A null or empty Komisi hides the whole amount-and-status block. Invisible keeps the
            // block's space, so rows keep the same height.
            if (string.IsNullOrEmpty(items[position].Komisi))
            {
                viewHolder.LinearKomisi.Visibility = ViewStates.Invisible;
            }
            else
            {
                viewHolder.LinearKomisi.Visibility = ViewStates.Visible;
                // Convert.ToInt32 throws on text that is not a whole number or is outside the
                // Int32 range, for example "12.5".
                viewHolder.Jumlah.Text = Utils.ToRupiah(System.Convert.ToInt32(items[position].Komisi));
                // Only the exact string "0" gets the red "Belum ditukar" text. Any other value,
                // "00" included, shows "Sudah ditukar" in green.
                if (items[position].Status.Equals("0"))
                {
                    viewHolder.Status.Text = "Belum ditukar";
                    viewHolder.Status.SetTextColor(Android.Graphics.Color.ParseColor("#FF0000"));
                }
                else
                {
                    viewHolder.Status.Text = "Sudah ditukar";
                    viewHolder.Status.SetTextColor(Android.Graphics.Color.ParseColor("#1AAF32"));
                }
            }
            
            return view;
        }
    }
}
