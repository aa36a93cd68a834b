/*
 * Lets the user choose a city from the entries in ListDataKotaHotelRaldania whose KodeNegara
 * matches the IdNegara of the first search entry. OnCreate copies the matching cities once into
 * the kota field, and typing filters that copy by name into result. The chosen city's code is
 * written to the shared search entry and its name to HotelHomeActivity.tempKota before the screen
 * closes.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;
using System;
using System.Collections.Generic;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelPilihKotaActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class HotelPilihKotaActivity : Activity
    {
        CustomListKotaWisata adapter;
        List<KotaHotelRaldania> kota;
        List<KotaHotelRaldania> result;
        ImageView IvArrow;
        ImageView IvDel;
        EditText txtCari;
        ListView LvJenisKamar;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HotelListPassport);

            IvArrow = FindViewById<ImageView>(Resource.Id.Ivarrow);
            LvJenisKamar = FindViewById<ListView>(Resource.Id.LvJKamar);
            txtCari = FindViewById<EditText>(Resource.Id.txtCari);
            IvDel = FindViewById<ImageView>(Resource.Id.IvDel);

            Utils.ChangeColorStatusBar(this);

            // Because kota is built before the adapter, both the shown list and the later position
            // mapping cover only cities of the selected country.
            kota = new List<KotaHotelRaldania>();

            for (int length = 0; length < ListDataKotaHotelRaldania.Items.Count; length++)
            {
                if (ListDataKotaHotelRaldania.Items[length].KodeNegara.Equals(ListDataCariHotelRaldania.Items[0].IdNegara))
                {
                    kota.Add(ListDataKotaHotelRaldania.Items[length]);
                }
            }

            adapter = new CustomListKotaWisata(kota);

            LvJenisKamar.Adapter = adapter;
            IvArrow.Click += delegate
            {
                OnBackPressed();
            };

            LvJenisKamar.ItemClick += LvJenisKamar_ItemClick;
            txtCari.TextChanged += TxtCari_TextChanged;
            IvDel.Click += delegate
            {
                txtCari.Text = "";
            };


        }

        private void TxtCari_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var data = txtCari.Text;
            result = new List<KotaHotelRaldania>();
            foreach (KotaHotelRaldania dd in kota)
            {
                // This is a case-insensitive substring test on the city name, so empty text keeps
                // every city in kota.
                if (dd.Kota.IndexOf(data, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    result.Add(dd);
                }
            }
            LvJenisKamar.Adapter = new CustomListKotaWisata(result);
        }

        private void LvJenisKamar_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var position = e.Position;

            if (txtCari.Text.Length > 0)
            {
                // Mapping back goes by city name, so when two cities share a name, the first one
                // in kota is chosen.
                var kota1 = result[e.Position].Kota;
                for (int i = 0; i < kota.Count; i++)
                {
                    if (kota[i].Kota.Equals(kota1))
                    {
                        position = i;
                        break;
                    }
                }

            }

            // The write reads kota rather than result, because position now indexes kota.
            ListDataCariHotelRaldania.Items[0].IdKota = kota[position].KodeKota;
            HotelHomeActivity.tempKota = kota[position].Kota;
            OnBackPressed();
        }
    }
}
