/*
 * Lets the user pick an airport from ListDataBandara.Items, narrowing the list by location as they
 * type, and writes the choice into the ListDataBandaraFIX entry whose index arrives in the "Num"
 * extra. OnCreate shows the full list. Each text change rebuilds the adapter over a filtered
 * result list. A tap maps the tapped row back to the full list, copies four fields across and
 * leaves the screen.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using RenreTix.Adapter;
using RenreTix.List;
using System.Collections.Generic;
using Android.Views;

namespace RenreTix.Pesawat
{
    [Activity(Label = "CariBandaraActivity",Theme = "@style/MyTheme.Base",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class CariBandaraActivity : Activity
    {
        EditText txtCari;
        CustomListCariBandaraAdapter adapter;
        ListView LvBandara;
        ImageView IvArrow;
        ImageView IvDel;
        /// <summary>
        /// Index into ListDataBandaraFIX.Items, kept as the raw "Num" string and converted on each
        /// use. Because it is static, it is shared by every instance of this activity.
        /// </summary>
        static string Position;

        /// <summary>
        /// Rows shown while search text is present. It is rebuilt on every text change and indexed
        /// by tap position in LvBandara_ItemClick.
        /// </summary>
        List<Bandara> result;

        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CariBandaraActivity);

            LvBandara = FindViewById<ListView>(Resource.Id.LvBandara);
            txtCari = FindViewById<EditText>(Resource.Id.txt_cari);
            IvArrow = FindViewById<ImageView>(Resource.Id.imgarrow);
            IvDel = FindViewById<ImageView>(Resource.Id.imgdel);

            Utils.ChangeColorStatusBar(this);

            Position = this.Intent.GetStringExtra("Num");

            adapter = new CustomListCariBandaraAdapter(ListDataBandara.Items);
            LvBandara.Adapter = adapter;

            IvArrow.Click += IvArrow_Click;

            IvDel.Click += IvDel_Click;

            LvBandara.ItemClick += LvBandara_ItemClick;

            txtCari.TextChanged += TxtCari_TextChanged1;
        }

        private void LvBandara_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int posBandara = e.Position;
            // With search text present the list shows result, so the tapped index is translated
            // back to the full list through the first entry with a matching NamaBandara. For
            // example, tapping row 0 of a filter that left one airport yields that airport's index
            // in ListDataBandara.Items. With empty text the tap index is used directly.
            if (txtCari.Text.Length > 0)
            {
                string KodeBandara = result[e.Position].NamaBandara;
                for (int i = 0; i < ListDataBandara.Items.Count; i++)
                {
                    if (ListDataBandara.Items[i].NamaBandara.Equals(KodeBandara))
                    {
                        posBandara = i;
                        break;
                    }
                }
            }

            // Fills the existing slot field by field instead of replacing the object, then returns
            // to the previous screen.
            ListDataBandaraFIX.Items[System.Convert.ToInt32(Position)].Kode = ListDataBandara.Items[posBandara].Kode;
            ListDataBandaraFIX.Items[System.Convert.ToInt32(Position)].Lokasi = ListDataBandara.Items[posBandara].Lokasi;
            ListDataBandaraFIX.Items[System.Convert.ToInt32(Position)].NamaBandara = ListDataBandara.Items[posBandara].NamaBandara;
            ListDataBandaraFIX.Items[System.Convert.ToInt32(Position)].Negara = ListDataBandara.Items[posBandara].Negara;

            this.OnBackPressed();
        }

        private void TxtCari_TextChanged1(object sender, Android.Text.TextChangedEventArgs e)
        {
            string searchString = txtCari.Text;
            result = new List<Bandara>();

            foreach (Bandara serviceObj in ListDataBandara.Items)
            {
                // Case-insensitive substring match on Lokasi only. An empty search string matches
                // every entry, so clearing the box restores the full list in its original order.
                if (serviceObj.Lokasi.IndexOf(searchString, System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    result.Add(serviceObj);
                }
            }
            LvBandara.Adapter = new CustomListCariBandaraAdapter(result);
        }

        private void IvDel_Click(object sender, System.EventArgs e)
        {
            txtCari.Text = "";
        }

        private void IvArrow_Click(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }
    }
}
