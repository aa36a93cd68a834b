/*
 * Lists the train schedules for the current search from the shared List.ListDataJadwalKereta. The
 * header comes from the two ListDataKeretaFIX slots and the first ListDataBookKAI item. The
 * "Token" extra is handed on, together with the list and this activity, to CustomListJadwalKereta,
 * which backs the ListView.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;

namespace RenreTix.KAI
{
    [Activity(Label = "JadwalKeretaActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JadwalKeretaActivity : Activity
    {
        CustomListJadwalKereta adapter;
        ImageView ImgBack;
        TextView txtHeadStasiunAwal, txtHeadStasiunAkhir, txtTglHead, txtJmlPenumpang;
        ListView LvJadwalKereta;
        /// <summary>
        /// Token from the "Token" extra. Being static, it is shared across instances and replaced
        /// on each OnCreate.
        /// </summary>
        static string m_key;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.JadwalKereta);

            LvJadwalKereta = FindViewById<ListView>(Resource.Id.LvJadwalKereta);
            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            txtHeadStasiunAwal = FindViewById<TextView>(Resource.Id.txtHeadStasiunAwal);
            txtHeadStasiunAkhir = FindViewById<TextView>(Resource.Id.txtHeadStasiunAkhir);
            txtTglHead = FindViewById<TextView>(Resource.Id.txtTglHead);
            txtJmlPenumpang = FindViewById<TextView>(Resource.Id.txtJmlPenumpang);

            Utils.ChangeColorStatusBar(this);
            m_key = Intent.GetStringExtra("Token") ?? null;

            // A missing token calls Utils.BackToMain, but the method does not return here, so the
            // header and list are still filled and the adapter receives a null key.
            if (m_key == null)
            {
                Utils.BackToMain(this, true);
            }

            // Needs two ListDataKeretaFIX items and one ListDataBookKAI item. The header is built
            // the same way as on DetailPerjalananActivity.
            txtHeadStasiunAwal.Text = List.ListDataKeretaFIX.Items[0].NamaStation;
            txtHeadStasiunAkhir.Text = List.ListDataKeretaFIX.Items[1].NamaStation;

            txtTglHead.Text = List.ListDataBookKAI.Items[0].HariBook + ", " + List.ListDataBookKAI.Items[0].TanggalBook;
            txtJmlPenumpang.Text = List.ListDataBookKAI.Items[0].JumlahPenumpang;

            adapter = new CustomListJadwalKereta(List.ListDataJadwalKereta.Items, this, m_key);
            LvJadwalKereta.Adapter = adapter;

            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
