/*
 * Shows hotels in layout_hotel_alderix with name, star rating, address, a starting price and a
 * logo. Unlike CustomListHotelAdapter, this adapter receives the logo as Base64 text and decodes
 * it to bytes before Glide loads it as a bitmap. Rows are reused when offered, but every field is
 * looked up and set again on each bind.
 */
using System;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using RenreTix.List;
using Android.Util;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Android.Runtime;


namespace RenreTix.Adapter
{
    using HotelRaldania = RenreTix.List.HotelRaldania;
    class CustomListHotelRaldaniaAdapter : BaseAdapter<HotelRaldania>
    {
        private List<HotelRaldania> items;
        private Activity ctx;

        public CustomListHotelRaldaniaAdapter(List<HotelRaldania> items, Activity ctx)
            : base()
        {
            this.items = items;
            this.ctx = ctx;
        }

        public override HotelRaldania this[int position]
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
                view = ctx.LayoutInflater.Inflate(Resource.Layout.layout_hotel_alderix, parent, false);
            }

            var item = this[position];


            view.FindViewById<TextView>(Resource.Id.textView33_alderix).Text = item.Nama;
            view.FindViewById<RatingBar>(Resource.Id.ratingBar_alderix).Rating = Convert.ToInt32(item.Bintang);
            view.FindViewById<TextView>(Resource.Id.textView34_alderix).Text = item.Alamat;
            // The price text is set even when the price is zero. When HargaStart is exactly "0",
            // the check below hides the whole LinearLayout with Invisible, which keeps its space
            // in the row.
            view.FindViewById<TextView>(Resource.Id.textView35_alderix).Text = Utils.ToRupiah(Convert.ToInt32(items[position].HargaStart));
            var harga = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutHargaStart);
            if (items[position].HargaStart == "0")
                harga.Visibility = ViewStates.Invisible;
            else
                harga.Visibility = ViewStates.Visible;

            // The logo arrives as Base64 text. The decoded bytes go to Glide through AsBitmap, so
            // they load as a bitmap rather than as a URL.
            byte[] imageAsBytes = Base64.Decode(item.Logo, Base64Flags.Default);
            using (var imgHotel = view.FindViewById<ImageView>(Resource.Id.imagerview31_alderix))
            {
                imgHotel.SetScaleType(ImageView.ScaleType.FitXy);
                Glide.With(ctx).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.placeholder_image)).AsBitmap().Load(imageAsBytes).Into(imgHotel);
            }

            return view;
        }
    }
}
