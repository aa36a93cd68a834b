/*
 * Lets the user pick a DKM entry from ListDataDKM.Items, narrowing the list as they type by a
 * case-insensitive substring match on name or address. The "From" intent extra decides where the
 * chosen entry is written: into DaftarJamaahActivity.SelectedDKM or into
 * SedekahActivity.SelectedDKM. After that the screen closes through back navigation. Before any
 * text change, a tapped position is resolved against the full list; after the first change, it is
 * resolved against the filtered list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.List;

namespace RenreTix.DKM
{
    [Android.App.Activity(Label = "CariDKMActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class CariDKMActivity : Android.App.Activity
    {
        EditText txtSearch;
        ListView LvSearch;
        ImageView IvArrow, IvDel;
        CustomListDKMMesjidAdapter adapter;
        /// <summary>
        /// Holds the filtered entries shown after a text change. Tapped positions index into it
        /// only while IsSearch is true.
        /// </summary>
        List<List.DKM> result;
        /// <summary>
        /// Static, so the value read in OnCreate is shared by every instance of this activity.
        /// </summary>
        static string From;
        bool IsSearch;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SearchView);
            txtSearch = FindViewById<EditText>(Resource.Id.searchEditText);
            LvSearch = FindViewById<ListView>(Resource.Id.LvSearch);
            IvArrow = FindViewById<ImageView>(Resource.Id.arrowImage);
            IvDel = FindViewById<ImageView>(Resource.Id.textCancel);

            Utils.ChangeColorStatusBar(this);

            // Only "0" and "1" choose a destination. Any other value, or a missing extra, still
            // closes the screen on tap but stores no choice.
            From = Intent.GetStringExtra("From") ?? null;

            txtSearch.Hint = "Cari DKM";
            IsSearch = false;
            adapter = new CustomListDKMMesjidAdapter(ListDataDKM.Items);
            LvSearch.Adapter = adapter;
            LvSearch.ItemClick += (sender, e) =>
            {
                // Replaces the whole list, so afterwards it holds exactly the tapped entry.
                if (From == "0")
                {
                    Daftar.DaftarJamaahActivity.SelectedDKM = new List<List.DKM>();
                    if (IsSearch == true)
                        Daftar.DaftarJamaahActivity.SelectedDKM.Add(result[e.Position]);
                    else
                        Daftar.DaftarJamaahActivity.SelectedDKM.Add(ListDataDKM.Items[e.Position]);
                }

                // Writes into slot 0, so SedekahActivity.SelectedDKM must already hold at least
                // one element.
                if (From == "1")
                {
                    if (IsSearch == true)
                        SedekahActivity.SelectedDKM[0] = result[e.Position];
                    else
                        SedekahActivity.SelectedDKM[0] = ListDataDKM.Items[e.Position];
                }

                Utils.SetHideSoftKeyboard(txtSearch);
                base.OnBackPressed();

            };

            IvDel.Click += (a, b) =>
            {
                // Clearing the text fires TextChanged with an empty string. IndexOf of "" returns
                // 0, so every item matches, result becomes the full list, and IsSearch stays true.
                txtSearch.Text = "";
            };

            IvArrow.Click += (a, b) =>
            {
                base.OnBackPressed();
            };

            txtSearch.TextChanged += (a, b) =>
            {
                var wordToSearch = txtSearch.Text;
                result = new List<List.DKM>();

                foreach (var item in ListDataDKM.Items)
                {
                    if (item.Nama.IndexOf(wordToSearch, System.StringComparison.OrdinalIgnoreCase) >= 0 || item.Alamat.IndexOf(wordToSearch, System.StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        result.Add(item);
                    }
                }
                // A fresh adapter is built on every change, so the list view always shows exactly
                // the entries in result and positions line up with it.
                LvSearch.Adapter = new CustomListDKMMesjidAdapter(result);
                IsSearch = true;

            };
        }
    }
}
