/*
 * Adapters that bind in-memory lists to Android expandable lists, grids, lists and ViewPagers.
 * Each BaseAdapter subclass inflates its row layout only when no recycled view is passed in. It
 * caches the row's child views in a holder stored in the row's Tag and refills that holder on
 * every GetView call. Each PagerAdapter subclass builds one ImageView per page, loads it with
 * Glide, adds it to the pager and returns the view itself as the page key. Some adapters read
 * URLs, gifts or point balances from static lists such as ListDataFotoHotel.Items,
 * ListDataHadiahPoin.Items and ListAgent.Items rather than from their own list, so those lists
 * must be filled and aligned first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using RenreTix.List;
using RenreTix.KAI;
using RenreTix.Helper;

namespace RenreTix.Adapter
{
    /// <summary>
    /// Groups are the header strings, and each group's children are found in the dictionary by
    /// header text. Every header must therefore be a key in _listDataChild, or GetChild and
    /// GetChildrenCount throw KeyNotFoundException. Two headers with the same text share one child
    /// list.
    /// </summary>
    class CustomExpListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Kept as an Activity because its LayoutInflater inflates both group and child rows.
        /// </summary>
        private Activity _context;
        private List<string> _listDataHeader; // header titles
        private Dictionary<string, List<string>> _listDataChild;//get child date

        private class ViewHolderItem : Java.Lang.Object
        {

        }

        public CustomExpListAdapter(Activity context, List<string> listDataHeader,
                                    Dictionary<string, List<string>> listChildData)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _listDataChild = listChildData;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Group index leads to header text, and header text leads to the child list. For
            // example, group 1 with header "B" and child 2 returns _listDataChild["B"][2]. The
            // string becomes a Java.Lang.Object through Xamarin's implicit conversion and is cast
            // back to string in GetChildView.
            return _listDataChild[_listDataHeader[groupPosition]][childPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // The id is only the index inside the group, so two groups reuse the same ids and ids
            // shift when a child is inserted. HasStableIds reports false to match.
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild,
                                          View convertView, ViewGroup parent)
        {
            string item = (string)GetChild(groupPosition, childPosition);

            // Inflates StuffItemDetail only when the list offers no recycled row; otherwise the
            // recycled row's TextView is overwritten.
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.StuffItemDetail, null);
            }
            var itemTextView = (TextView)convertView.FindViewById(Resource.Id.txtitemhelp);
            itemTextView.Text = item;
            // Only the last child of each group is given the bold default typeface.
            if (isLastChild)
            {
                itemTextView.Typeface = Typeface.DefaultBold;
            }

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return _listDataChild[_listDataHeader[groupPosition]].Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listDataHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            // As with children, the id is the position, so it changes whenever headers are added
            // or removed.
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var headerTitle = (string)GetGroup(groupPosition);

            // Header rows use the StuffItem layout, a different one from child rows, and are
            // inflated only when convertView is null.
            convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.StuffItem, null);

            var lblListHeader = (TextView)convertView.FindViewById(Resource.Id.txtitem);
            lblListHeader.Text = headerTitle;
            return convertView;
        }

        public override bool HasStableIds
        {
            get
            {
                // False because both group and child ids are plain positions that move with the
                // data.
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }

    /// <summary>
    /// Pages of hotel photos. Count comes from BannerCatalog, but each page's URL is read from
    /// ListDataFotoHotel.Items at the same position. That static list must hold at least as many
    /// entries as bannerCatalog, in the same order.
    /// </summary>
    internal class CustomBannerDekripsiHotelAdapter : Android.Support.V4.View.PagerAdapter
    {
        Context Context;
        List<FotoHotel> BannerCatalog;

        public CustomBannerDekripsiHotelAdapter(Context context, List<FotoHotel> bannerCatalog)
        {
            this.Context = context;
            this.BannerCatalog = bannerCatalog;
        }

        public override int Count => BannerCatalog.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView sliderimageview = new ImageView(Context);

            string url = ListDataFotoHotel.Items[position].UrlGambar;

            // JavaCast rewraps the container as a ViewPager so the ImageView can be attached with
            // AddView.
            var viewpager = container.JavaCast<ViewPager>();

            // Html.FromHtml turns entity-escaped URLs back into plain text, for example "&amp;"
            // into "&", before the URL goes to Glide.
            var imageURL = Android.Text.Html.FromHtml(url).ToString();

            // FitXy stretches the photo to fill the page in both directions, ignoring its aspect
            // ratio.
            sliderimageview.SetScaleType(ImageView.ScaleType.FitXy);

            // Glide fetches the URL asynchronously, so the page is returned before the image
            // appears.
            Glide.With(Context).Load(imageURL)
                    .Into(sliderimageview);

            // The view is both attached here and returned below as the page key; IsViewFromObject
            // and DestroyItem rely on that pairing.
            viewpager.AddView(sliderimageview);

            return sliderimageview;//return the image
        }


        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {
            var viewPager = container.JavaCast<ViewPager>();
            // Removes the same ImageView that InstantiateItem added, found through the key object
            // the pager hands back.
            viewPager.RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // Reference comparison works only because InstantiateItem returns the page view itself
            // as the key.
            return view == @object;//return the object
        }
    }
    /// <summary>
    /// Same page scheme as the hotel photo pager, but URLs come from ListDataFotoKamar.Items at
    /// each position. That list must line up with bannerCatalog.
    /// </summary>
    internal class CustomBannerFasilitasKamarAdapter : Android.Support.V4.View.PagerAdapter
    {
        Context Context;
        List<FotoKamar> BannerCatalog;

        public CustomBannerFasilitasKamarAdapter(Context context, List<FotoKamar> bannerCatalog)
        {
            this.Context = context;
            this.BannerCatalog = bannerCatalog;
        }

        public override int Count => BannerCatalog.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView sliderimageview = new ImageView(Context);

            string url = ListDataFotoKamar.Items[position].UrlGambar;

            var viewpager = container.JavaCast<ViewPager>();

            // As in the hotel photo pager, HTML entities are decoded before the URL goes to Glide.
            var imageURL = Android.Text.Html.FromHtml(url).ToString();
            sliderimageview.SetScaleType(ImageView.ScaleType.FitXy);

            Glide.With(Context).Load(imageURL)
                    .Into(sliderimageview);

            viewpager.AddView(sliderimageview);

            return sliderimageview;//return the image
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {
            var viewPager = container.JavaCast<ViewPager>();
            viewPager.RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;//return the object
        }

    }


    /// <summary>
    /// Home-screen banners. Unlike the photo pagers, it reads each banner from its own
    /// BannerCatalog list, and tapping a page can open that banner's web link.
    /// </summary>
    internal class CustomBannerHomeAdapter : Android.Support.V4.View.PagerAdapter
    {
        Context Context;
        List<Banner> BannerCatalog;
        public CustomBannerHomeAdapter(Context context, List<Banner> bannerCatalog)
        {
            this.Context = context;
            this.BannerCatalog = bannerCatalog;
        }

        public override int Count => BannerCatalog.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView sliderimageview = new ImageView(Context);

            var bannerdetail = BannerCatalog[position];

            var viewpager = container.JavaCast<ViewPager>();

            sliderimageview.SetScaleType(ImageView.ScaleType.FitXy);
            // AsDrawable makes Glide decode the banner's Url into a Drawable for the ImageView.
            Glide.With(Context).AsDrawable().Load(bannerdetail.Url).Into(sliderimageview);

            viewpager.AddView(sliderimageview);
            // The handler is attached to each new page and captures that page's banner, so every
            // page opens its own link.
            sliderimageview.Click += (object sender, EventArgs e) =>
            {
                // A null, empty or whitespace-only UrlWeb makes the tap do nothing.
                if (string.IsNullOrEmpty(bannerdetail.UrlWeb) || string.IsNullOrWhiteSpace(bannerdetail.UrlWeb))
                {
                    return;
                }
                else
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse(bannerdetail.UrlWeb);
                    // An ACTION_VIEW intent with the parsed URI lets the system choose an app that
                    // can display it.
                    Intent intent = new Intent(Intent.ActionView, uri);
                    Context.StartActivity(intent);
                }

            };

            return sliderimageview;//return the image


        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {

            var viewPager = container.JavaCast<ViewPager>();
            viewPager.RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;//return the object
        }
    }

    #region List Item Adapter Point
    /// <summary>
    /// Grid of gifts that can be exchanged for points. Each cell shows the gift name, its cost and
    /// its image. Tapping the exchange area checks login and balance, then asks for a PIN, and
    /// handleclick performs the exchange.
    /// </summary>
    internal class CustomGridPointAdapter : BaseAdapter<HadiahPoin>
    {
        List<HadiahPoin> items;
        Activity ctx;
        public static string KodeHadiah;
        /// <summary>
        /// Passed on to TukarHadiah so the exchange call receives this point label.
        /// </summary>
        TextView TxtPoint { get; set; }
        public CustomGridPointAdapter(List<HadiahPoin> items, Activity ctx, TextView txtPoint)
        {
            this.items = items;
            this.ctx = ctx;
            TxtPoint = txtPoint;
        }
        public override HadiahPoin this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderHadiahPoin holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                       Inflate(Resource.Layout.gridItemHadiahPoin, parent, false);
                TextView txtName = row.FindViewById<TextView>(Resource.Id.txtnamepoint);
                TextView txtPoin = row.FindViewById<TextView>(Resource.Id.txtpoin);
                ImageView imageHadiah = row.FindViewById<ImageView>(Resource.Id.imagepoint);
                LinearLayout linearTukar = row.FindViewById<LinearLayout>(Resource.Id.linearTukar);
                // The handler is attached once, when the row is inflated, not on every bind. It
                // therefore reads the row's current position from the keyed tag that GetView
                // refreshes on each call, so a recycled row acts on the gift it now shows.
                linearTukar.Click += (sender, e) =>
                    {
                        int positionview = (int)((LinearLayout)sender).GetTag(Resource.Id.linearTukar);
                        // With no agent loaded, the user is asked to log in and nothing else is
                        // checked.
                        if (ListAgent.Items.Count == 0)
                        {
                            Utils.PopUpReplay("Harap login terlebih dahulu", ctx);
                            return;
                        }

                        // A null, empty or whitespace-only balance shows "Poin Kosong" instead of
                        // comparing.
                        if (!string.IsNullOrEmpty(ListAgent.Items[0].Point) && !string.IsNullOrWhiteSpace(ListAgent.Items[0].Point))
                        {
                            // Both values are parsed as integers. A balance of "150" against a
                            // cost of "200" shows "Jumlah poin kurang", while equal values pass.
                            // The gift is looked up in ListDataHadiahPoin.Items, not in items, so
                            // the two lists must share positions. A non-numeric value makes
                            // Convert.ToInt32 throw FormatException.
                            if (Convert.ToInt32(ListAgent.Items[0].Point) < Convert.ToInt32(ListDataHadiahPoin.Items[positionview].jmlPoin))
                            {
                                Utils.PopUpReplay("Jumlah poin kurang", ctx);
                                return;
                            }
                            // Hands the gift's Kode and the handleclick callback to PopUpPIN.
                            // handleclick takes the entered PIN and the gift code.
                            Utils.PopUpPIN(ListDataHadiahPoin.Items[positionview].Kode, ctx, handleclick);

                        }
                        else
                        {
                            Utils.PopUpReplay("Poin Kosong", ctx);
                        }



                    };





                holder = new ViewHolderHadiahPoin { Icon = imageHadiah, Name = txtName, Poin = txtPoin, LinearTukar = linearTukar };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderHadiahPoin)row.Tag;
            }

            holder.Name.Text = items[position].namaHadiah;
            // Appends the unit, so a jmlPoin of "200" shows as "200 Poin".
            holder.Poin.Text = items[position].jmlPoin + " Poin";


            using (var image = row.FindViewById<ImageView>(Resource.Id.imagepoint))
            {
                image.SetScaleType(ImageView.ScaleType.FitXy);
                var imageURL = Android.Text.Html.FromHtml(items[position].Url).ToString();
                // Decodes HTML entities in the URL, then loads it with the photoerror drawable as
                // placeholder while loading.
                Glide.With(ctx).SetDefaultRequestOptions(RequestOptions.PlaceholderOf(Resource.Drawable.photoerror)).Load(imageURL).Into(image);
            }

            // A keyed tag is used because the plain Tag already holds the holder. Android requires
            // the key to be an app resource id, which Resource.Id.linearTukar is.
            holder.LinearTukar.SetTag(Resource.Id.linearTukar, position);

            return row;
        }

        /// <summary>
        /// Shows the wait dialog on the calling thread, then runs TukarHadiah on the thread pool.
        /// The dialog, activity, PIN, gift code and TxtPoint are passed along so the UI thread is
        /// not blocked by the call.
        /// </summary>
        void handleclick(string PIN, string KodeHadiah)
        {


            ProgressDialog ProgressDialog = Utils.SetProgressDialog(ctx, "", "Mohon Tunggu...", true, false);
            Task.Run(() =>
            {
                HelperALDERIX.TukarHadiah(ProgressDialog, ctx, PIN, KodeHadiah, TxtPoint);
            });

        }
    }
    #endregion

    /// <summary>
    /// Pager whose entries are Base64-encoded image data rather than URLs. Each entry is decoded
    /// with Default flags into bytes and loaded by Glide as a bitmap. Text that is not valid Base64
    /// makes Decode throw IllegalArgumentException.
    /// </summary>
    internal class CustomFotoDetailHotelWisataAdapter : Android.Support.V4.View.PagerAdapter
    {
        Context Context;
        List<string> BannerCatalog;

        public CustomFotoDetailHotelWisataAdapter(Context context, List<string> bannerCatalog)
        {
            this.Context = context;
            this.BannerCatalog = bannerCatalog;
        }

        public override int Count => BannerCatalog.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView sliderimageview = new ImageView(Context);

            string url = BannerCatalog[position];

            var viewpager = container.JavaCast<ViewPager>();

            var imageURL = Android.Text.Html.FromHtml(url).ToString();

            sliderimageview.SetScaleType(ImageView.ScaleType.FitXy);

            byte[] bytes = Android.Util.Base64.Decode(url, Android.Util.Base64Flags.Default); //decode
            Glide.With(Context).AsBitmap().Load(bytes).Into(sliderimageview);

            viewpager.AddView(sliderimageview);



            return sliderimageview;//return the image
        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {
            var viewPager = container.JavaCast<ViewPager>();
            viewPager.RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;//return the object
        }
    }

    /// <summary>
    /// Grid of room facilities where each cell holds a single TextView bound to Fasilitas.
    /// </summary>
    internal class CustomGridFasilitasKamar : BaseAdapter<Fasilitaskamar>
    {
        List<Fasilitaskamar> items;

        public CustomGridFasilitasKamar(List<Fasilitaskamar> items)
        {
            this.items = items;
        }
        public override Fasilitaskamar this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderFasilitasKamar holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                       Inflate(Resource.Layout.gridItemFasilitasKamar, parent, false);
                TextView txtFasilitas = row.FindViewById<TextView>(Resource.Id.txtfasilitaskamar);

                holder = new ViewHolderFasilitasKamar { Fasilitas = txtFasilitas };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderFasilitasKamar)row.Tag;
            }

            holder.Fasilitas.Text = items[position].Fasilitas;

            return row;
        }
    }

    /// <summary>
    /// Seat grid showing a name and seat number per cell, with a background colour chosen by the
    /// act flag.
    /// </summary>
    public class CustomGridPilihKursiAdapter : BaseAdapter<TempKursi>
    {
        List<TempKursi> items;

        public CustomGridPilihKursiAdapter(List<TempKursi> items)
        {
            this.items = items;
        }
        public override TempKursi this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderPenumpang holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                       Inflate(Resource.Layout.gridItemKereta, parent, false);
                TextView txtnama = row.FindViewById<TextView>(Resource.Id.namakursi);
                TextView txtnokursi = row.FindViewById<TextView>(Resource.Id.nokursii);
                LinearLayout LinearKursi = row.FindViewById<LinearLayout>(Resource.Id.linear);

                holder = new ViewHolderPenumpang { Nama = txtnama, NoKursi = txtnokursi, LayoutActive = LinearKursi };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderPenumpang)row.Tag;
            }

            // The background is set in both branches so a recycled cell never keeps the previous
            // seat's colour. An act of 1 gives #ED8A19, and any other value gives #21A340.
            if (items[position].act == 1)
            {
                holder.LayoutActive.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ED8A19"));
            }
            else
            {
                holder.LayoutActive.SetBackgroundColor(Android.Graphics.Color.ParseColor("#21A340"));
            }

            holder.Nama.Text = items[position].Nama;
            holder.NoKursi.Text = items[position].Kursi;


            return row;
        }

    }

    /// <summary>
    /// Home menu grid where each Image value is a drawable resource id, not a URL.
    /// </summary>
    internal class CustomGridHomeAdapter : BaseAdapter<RenreTix.List.Menu>
    {
        List<RenreTix.List.Menu> items;

        public CustomGridHomeAdapter(List<RenreTix.List.Menu> items)
        {
            this.items = items;
        }
        public override RenreTix.List.Menu this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderUtama holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                       Inflate(Resource.Layout.ItemGridHome, parent, false);
                TextView txtName = row.FindViewById<TextView>(Resource.Id.nameMenu);
                ImageView imageView = row.FindViewById<ImageView>(Resource.Id.imageMenu);

                holder = new ViewHolderUtama { Icon = imageView, Name = txtName };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderUtama)row.Tag;
            }

            holder.Name.Text = items[position].NamaMenu;
            // SetImageResource loads the drawable synchronously, so no placeholder is needed here.
            holder.Icon.SetImageResource(items[position].Image);

            return row;
        }
    }
    /// <summary>
    /// Help topics list, each row showing a drawable icon and a title through the shared
    /// ViewHolderUtama.
    /// </summary>
    internal class CustomListBantuanAdapter : BaseAdapter<Bantuan>
    {
        List<Bantuan> items;
        public CustomListBantuanAdapter(List<Bantuan> items)
        {
            this.items = items;
        }
        public override Bantuan this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderUtama holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.itemListHelp, parent, false);
                ImageView imageView = row.FindViewById<ImageView>(Resource.Id.icHelp);
                TextView txtViewTitlle = row.FindViewById<TextView>(Resource.Id.txtHelpMenu);

                holder = new ViewHolderUtama { Icon = imageView, Name = txtViewTitlle };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderUtama)row.Tag;
            }

            holder.Icon.SetImageResource(items[position].Icon);
            holder.Name.Text = items[position].NamaBantuan;

            return row;
        }
    }
    /// <summary>
    /// Help entries showing only a title. The holder's Icon is left unset because this layout has
    /// no image.
    /// </summary>
    internal class CustomListBantuanItemAdapter : BaseAdapter<BantuanItem>
    {
        List<BantuanItem> items;
        public CustomListBantuanItemAdapter(List<BantuanItem> items)
        {
            this.items = items;
        }
        public override BantuanItem this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderUtama holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.ItemListBantuan, parent, false);

                TextView txtViewTitlle = row.FindViewById<TextView>(Resource.Id.txtTitleBantuan);

                holder = new ViewHolderUtama { Name = txtViewTitlle };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderUtama)row.Tag;
            }

            holder.Name.Text = items[position].Title;

            return row;
        }
    }
    /// <summary>
    /// Airport search results shown through the train station row layout and ViewHolderKereta.
    /// </summary>
    internal class CustomListCariBandaraAdapter : BaseAdapter<Bandara>
    {
        List<Bandara> items;
        public CustomListCariBandaraAdapter(List<Bandara> items)
        {
            this.items = items;
        }
        public override Bandara this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderKereta holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.itemListKereta, parent, false);

                TextView txtViewNamaStation = row.FindViewById<TextView>(Resource.Id.txtNamaStation);
                TextView txtViewKodeStation = row.FindViewById<TextView>(Resource.Id.txtKodeStation);
                TextView txtViewKotaStation = row.FindViewById<TextView>(Resource.Id.txtKotaStation);

                holder = new ViewHolderKereta { KotaStation = txtViewKotaStation, KodeStation = txtViewKodeStation, NamaStation = txtViewNamaStation };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderKereta)row.Tag;
            }

            // Joins location and country, so Lokasi "Medan" with Negara "Indonesia" shows "Medan,
            // Indonesia"; the code goes in KodeStation and the airport name in KotaStation.
            holder.NamaStation.Text = items[position].Lokasi + ", " + items[position].Negara;
            holder.KodeStation.Text = items[position].Kode;
            holder.KotaStation.Text = items[position].NamaBandara;

            return row;
        }
    }

    #region List Item Adapter Cari Hotel
    /// <summary>
    /// Hotel search results showing only the hotel name per row.
    /// </summary>
    internal class CustomListCariHotelAdapter : BaseAdapter<CariHotel>
    {
        List<CariHotel> items;
        public CustomListCariHotelAdapter(List<CariHotel> items)
        {
            this.items = items;
        }
        public override CariHotel this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            ViewHolderCariHotel holder;

            if (row == null)
            {
                row = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.ItemListCariHotel, parent, false);

                TextView txtViewNamaHotel = row.FindViewById<TextView>(Resource.Id.txtItemNamaHotelCari);

                holder = new ViewHolderCariHotel { NamaHotel = txtViewNamaHotel };
                row.Tag = holder;

            }
            else
            {   // Re-use an existing view, w/o doing expensive 
                // findViewById calls
                holder = (ViewHolderCariHotel)row.Tag;
            }

            holder.NamaHotel.Text = items[position].Nama;

            return row;
        }


    }
    #endregion
}
