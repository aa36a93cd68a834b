/*
 * Lists rooms, one row per JumlahKamarRaldania, each with a "Kamar" label and the chosen room type
 * in an EditText. Tapping that field opens HotelPilisJenisKamarActivity with the row's position as
 * a string extra named "Position". Rows are recycled, so the click handler is attached once at
 * inflation and reads the position from a tag that GetView rewrites on each bind.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using RenreTix.List;
using Http = Xamarin.Android.Net;
using Android.App;
using RenreTix.HotelRaldania;
using Android.Content;
using RenreTix.Adapter;
using Com.Bumptech.Glide;

namespace RenreTix.Adapter
{
    class CustomListJumlahKamarWisata : BaseAdapter<JumlahKamarRaldania>
    {
        private List<JumlahKamarRaldania> items;
        private Activity context;

        public CustomListJumlahKamarWisata(List<JumlahKamarRaldania> items, Activity context)
        {
            this.items = items;
            this.context = context;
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
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.itemJumlahRoomWisata, parent, false);
                var index = view.FindViewById<TextView>(Resource.Id.txtIndex);
                var jnsKamar = view.FindViewById<EditText>(Resource.Id.txtJnsKamar);

                // The field acts as a button: tapping it starts the room-type screen with
                // StartActivity, so no result comes back through this adapter.
                jnsKamar.Click += (sender, e) =>
                {
                    var posString = (int)(sender as EditText).GetTag(Resource.Id.txtJnsKamar);
                    var intent = new Intent(context, typeof(HotelPilisJenisKamarActivity));
                    // The position is sent as text, so the third row sends "2".
                    intent.PutExtra("Position", posString.ToString());
                    context.StartActivity(intent);
                };

                view.Tag = new ViewHolderJumlahKamarWisata() { Index = index, JenisKamar = jnsKamar };
            }

            ViewHolderJumlahKamarWisata viewHolder = (ViewHolderJumlahKamarWisata)view.Tag;
            // The number shown comes from IndexKamar as given, not from position.
            viewHolder.Index.Text = "Kamar " + items[position].IndexKamar;
            viewHolder.JenisKamar.Text = items[position].JenisKamar;
            // Rewritten on every bind, so a recycled row reports its current position when
            // clicked.
            viewHolder.JenisKamar.SetTag(Resource.Id.txtJnsKamar, position);

            return view;
        }
    }
}
