/*
 * Lets the user pick a station from the full list in ListDataKereta.Items, narrowing it as they
 * type, and copies the chosen station into one slot of ListDataKeretaFIX.Items before closing. The
 * slot index arrives as the "Num" intent extra. Each text change rebuilds the filtered list in
 * result, and a tap on a filtered row is mapped back to the full list by station name.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.KAI;
using RenreTix.List;
using Alderix.Client;
using static RenreTix.List.ListDataKereta;
namespace RenreTix.KAI
{
    [Activity(Label = "CariStationActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CariStationActivity : Activity
    {
        EditText txtCari;
        CustomListCariStationAdapter adapter;
        ListView ListStation;
        ImageView IvArrow,IvDel;
        List<Kereta> result;
        /// <summary>
        /// Slot index in ListDataKeretaFIX.Items, kept as the raw "Num" string and only converted
        /// to int when a station is chosen; being static, it is shared by all instances.
        /// </summary>
        static string Position;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SCariStationKAI);
            ListStation = FindViewById<ListView>(Resource.Id.ListStation);
            txtCari = FindViewById<EditText>(Resource.Id.txtcari);
            IvArrow = FindViewById<ImageView>(Resource.Id.IvArrow);
            IvDel = FindViewById<ImageView>(Resource.Id.IvDel);
            Utils.ChangeColorStatusBar(this);            
            Position = Intent.GetStringExtra("Num");            
            // The first adapter shows the unfiltered list, so row positions equal indices in
            // ListDataKereta.Items.
            adapter = new CustomListCariStationAdapter(ListDataKereta.Items);
            ListStation.Adapter = adapter;
            IvArrow.Click += IvArrow_Click;
            IvDel.Click += IvDel_Click;
            ListStation.ItemClick += ListStation_ItemClick;
            txtCari.TextChanged += TxtCari_TextChanged;
        }

        /// <summary>
        /// Clearing the text raises TextChanged with an empty keyword, which matches every item and
        /// restores the full list.
        /// </summary>
        private void IvDel_Click(object sender, EventArgs e)
        {
            txtCari.Text = "";
        }

        /// <summary>
        /// Scans every station and keeps those whose city or station name contains the typed text,
        /// ignoring case; an empty keyword matches all items because IndexOf returns 0 for an empty
        /// string.
        /// </summary>
        private void TxtCari_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            string keyword = txtCari.Text;
            result = new List<Kereta>();
            foreach (var item in ListDataKereta.Items)
            {
                if (item.KotaStation.IndexOf(keyword, StringComparison.InvariantCultureIgnoreCase) >= 0 || item.NamaStation.IndexOf(keyword, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    result.Add(item);
                }
            }
            // Swaps in a new adapter on each keystroke; the adapter field still refers to the one
            // built on the full list.
            CustomListCariStationAdapter adapter = new CustomListCariStationAdapter(result);
            ListStation.Adapter = adapter;
        }

        private void ListStation_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var Num = e.Position;            
            // With search text present the tapped position indexes result, so the first station in
            // the full list with the same NamaStation is found and its index used instead.
            if (txtCari.Text.Length > 0)
            {
                var getKeyword = result[e.Position].NamaStation;                
                for (int i = 0; i < ListDataKereta.Items.Count; i++)
                {                    
                    if (ListDataKereta.Items[i].NamaStation.Equals(getKeyword))
                    {
                        Num = i;
                        break;
                    }
                }
            }            
            // Copies code, name and city into the slot; TiketActivity reads slot 0 as the origin
            // and slot 1 as the destination.
            ListDataKeretaFIX.Items[Convert.ToInt32(Position)].KodeStation = ListDataKereta.Items[Num].KodeStation;
            ListDataKeretaFIX.Items[Convert.ToInt32(Position)].NamaStation = ListDataKereta.Items[Num].NamaStation;
            ListDataKeretaFIX.Items[Convert.ToInt32(Position)].KotaStation = ListDataKereta.Items[Num].KotaStation;
            OnBackPressed();
        }

        private void IvArrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
    }
}
