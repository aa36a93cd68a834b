/*
 * Lets the user choose a country from ListDataNegaraHotelRaldania, filtering by name as the search
 * box changes. The full list is shown first, and each edit builds a new result list and adapter.
 * The tap handler maps the chosen row back to the full list. It stores that row's KodeNegara in
 * the first search entry's IdNegara and its name in HotelHomeActivity.tempNegara, then closes the
 * screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using List = RenreTix.List;
using System;
using System.Collections.Generic;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelPilihNegaraActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class HotelPilihNegaraActivity : Activity
    {
        CustomListHotelNegaraWisata adapter;
        ImageView IvArrow;
        ImageView IvDel;
        List<List.NegaraHotelRaldania> result;
        ListView LvJenisKamar;
        EditText txtCari;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HotelListPassport);

            IvArrow = FindViewById<ImageView>(Resource.Id.Ivarrow);
            LvJenisKamar = FindViewById<ListView>(Resource.Id.LvJKamar);
            IvDel = FindViewById<ImageView>(Resource.Id.IvDel);
            txtCari = FindViewById<EditText>(Resource.Id.txtCari);

            Utils.ChangeColorStatusBar(this);

            // With no text entered, the adapter holds the shared list itself, so a row position is
            // a direct index into it.
            adapter = new CustomListHotelNegaraWisata(List.ListDataNegaraHotelRaldania.Items);

            LvJenisKamar.Adapter = adapter;

            IvArrow.Click += delegate
            {
                OnBackPressed();
            };

            LvJenisKamar.ItemClick += LvJenisKamar_ItemClick;
            IvDel.Click += delegate
            {
                txtCari.Text = "";
            };
            txtCari.TextChanged += TxtCari_TextChanged;
        }
        private void TxtCari_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var data = txtCari.Text;
            result = new List<List.NegaraHotelRaldania>();
            foreach (List.NegaraHotelRaldania hdd in List.ListDataNegaraHotelRaldania.Items)
            {
                // Names are compared ignoring case, and an empty box keeps every country.
                if (hdd.Negara.IndexOf(data, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    result.Add(hdd);
                }
            }
            LvJenisKamar.Adapter = new CustomListHotelNegaraWisata(result);
        }

        private void LvJenisKamar_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var position = e.Position;

            if (txtCari.Text.Length > 0)
            {
                // The match is made on the country name, not KodeNegara, so duplicate names
                // resolve to the first such entry in the full list.
                var id = result[e.Position].Negara;
                for (int i = 0; i < List.ListDataNegaraHotelRaldania.Items.Count; i++)
                {
                    if (List.ListDataNegaraHotelRaldania.Items[i].Negara.Equals(id))
                    {
                        position = i;
                        break;
                    }
                }

            }

            // Only IdNegara is changed here; IdKota in the same entry keeps whatever value it had.
            List.ListDataCariHotelRaldania.Items[0].IdNegara = List.ListDataNegaraHotelRaldania.Items[position].KodeNegara;
            HotelHomeActivity.tempNegara = List.ListDataNegaraHotelRaldania.Items[position].Negara;
            OnBackPressed();
        }
    }
}
