/*
 * Lets the user choose a passport entry from ListDataPassportHotelRaldania. Typing keeps the
 * entries whose Nama contains the text, ignoring case, in result and rebinds the list. On tap, the
 * row is mapped back to the full list by Kode. That Kode goes into the first search entry's
 * IdPassport and its Nama into HotelHomeActivity.tempPassport, and then the screen closes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using List = RenreTix.List;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelPilihPassportActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class HotelPilihPassportActivity : Activity
    {
        CustomListHotelPassportWisata adapter;
        ImageView IvArrow;
        ImageView IvDel;
        List<List.PassportHotelRaldania> result;
        ListView LvJenisKamar;
        EditText txtCari;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // This layout is the same one the country and city pickers load, so the view IDs below
            // are shared with them.
            SetContentView(Resource.Layout.HotelListPassport);

            IvArrow = FindViewById<ImageView>(Resource.Id.Ivarrow);
            LvJenisKamar = FindViewById<ListView>(Resource.Id.LvJKamar);
            IvDel = FindViewById<ImageView>(Resource.Id.IvDel);
            txtCari = FindViewById<EditText>(Resource.Id.txtCari);

            Utils.ChangeColorStatusBar(this);

            // Until the box is edited, the adapter shows the shared list directly, so the tapped
            // position indexes it unchanged.
            adapter = new CustomListHotelPassportWisata(List.ListDataPassportHotelRaldania.Items);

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
            result = new List<List.PassportHotelRaldania>();
            foreach (List.PassportHotelRaldania hdd in List.ListDataPassportHotelRaldania.Items)
            {
                // Filtering is by Nama, but the tap handler maps back by Kode, so two entries with
                // the same name still resolve correctly if their Kode values differ.
                if (hdd.Nama.IndexOf(data, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    result.Add(hdd);
                }
            }
            LvJenisKamar.Adapter = new CustomListHotelPassportWisata(result);
        }

        private void LvJenisKamar_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var position = e.Position;

            // Any text in the box means the adapter holds result, so the position must be
            // translated; a repeated Kode resolves to its first occurrence.
            if (txtCari.Text.Length > 0)
            {
                var id = result[e.Position].Kode;
                for (int i = 0; i < List.ListDataPassportHotelRaldania.Items.Count; i++)
                {
                    if (List.ListDataPassportHotelRaldania.Items[i].Kode.Equals(id))
                    {
                        position = i;
                        break;
                    }
                }

            }

            List.ListDataCariHotelRaldania.Items[0].IdPassport = List.ListDataPassportHotelRaldania.Items[position].Kode;
            HotelHomeActivity.tempPassport = List.ListDataPassportHotelRaldania.Items[position].Nama;
            OnBackPressed();
        }
    }
}
