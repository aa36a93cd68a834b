/*
 * Shows a read-only summary of the chosen trip, built entirely from shared lists filled by earlier
 * screens. Slots 0 and 1 of List.ListDataKeretaFIX give the start and end stations. The first item
 * of List.ListDataBookKAI gives the date, the passenger text and the total price. The first item
 * of List.ListDataPemesanKAI gives the train, the class and the times. Passenger counts are
 * recomputed from List.ListDataPenumpangKAI on each OnCreate, and the back image is the only
 * interaction.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace RenreTix.KAI
{
    /// <summary>
    /// Portrait-only screen. All values are set once in OnCreate, so changes to the shared lists
    /// while it stays open are not shown.
    /// </summary>
    [Activity(Label = "DetailPesananKAIActivity", Theme = "@style/MyTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DetailPerjalananActivity : Activity
    {
        ImageView ImgBack;
        TextView txtHeadStasiunAwal, txtHeadStasiunAkhir, txtTglHead, txtJmlPenumpang, txtTanggalDetailPesananKAI, txtNamaKeretaDetailPesananKAI, txtTipeKeretaDetailPesananKAI, txtKodeStasiunAwalDetailPesanan, txtNamaStasiunAwalDetailPesanan, txtKodeStasiunTujuanDetailPesanan, txtNamaStasiunTujuanDetailPesanan,
                 txtWaktuBerangkatDetailPesanan, txtWaktuTibaDetailPesanan, txtHargaDetailPesanan, txtJumlahPenumpangDetailPesananKAI, txtLamaPerjalananDetailPesanan;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DetailPesananKAI);

            ImgBack = FindViewById<ImageView>(Resource.Id.ImgBack);
            txtHeadStasiunAwal = FindViewById<TextView>(Resource.Id.txtHeadStasiunAwal);
            txtHeadStasiunAkhir = FindViewById<TextView>(Resource.Id.txtHeadStasiunAkhir);
            txtTglHead = FindViewById<TextView>(Resource.Id.txtTglHead);
            txtJmlPenumpang = FindViewById<TextView>(Resource.Id.txtJmlPenumpang);
            txtTanggalDetailPesananKAI = FindViewById<TextView>(Resource.Id.txtTanggalDetailPesananKAI);
            txtNamaKeretaDetailPesananKAI = FindViewById<TextView>(Resource.Id.txtNamaKeretaDetailPesananKAI);
            txtTipeKeretaDetailPesananKAI = FindViewById<TextView>(Resource.Id.txtTipeKeretaDetailPesananKAI);
            txtKodeStasiunAwalDetailPesanan = FindViewById<TextView>(Resource.Id.txtKodeStasiunAwalDetailPesanan);
            txtNamaStasiunAwalDetailPesanan = FindViewById<TextView>(Resource.Id.txtNamaStasiunAwalDetailPesanan);
            txtKodeStasiunTujuanDetailPesanan = FindViewById<TextView>(Resource.Id.txtKodeStasiunTujuanDetailPesanan);
            txtNamaStasiunTujuanDetailPesanan = FindViewById<TextView>(Resource.Id.txtNamaStasiunTujuanDetailPesanan);
            txtWaktuBerangkatDetailPesanan = FindViewById<TextView>(Resource.Id.txtWaktuBerangkatDetailPesanan);
            txtWaktuTibaDetailPesanan = FindViewById<TextView>(Resource.Id.txtWaktuTibaDetailPesanan);
            txtHargaDetailPesanan = FindViewById<TextView>(Resource.Id.txtHargaDetailPesanan);
            txtJumlahPenumpangDetailPesananKAI = FindViewById<TextView>(Resource.Id.txtJumlahPenumpangDetailPesananKAI);
            txtLamaPerjalananDetailPesanan = FindViewById<TextView>(Resource.Id.txtLamaPerjalananDetailPesanan);

            Utils.ChangeColorStatusBar(this);
            // Precondition: ListDataKeretaFIX holds at least two items, and ListDataBookKAI and
            // ListDataPemesanKAI at least one each. Otherwise these indexers throw before the
            // screen is filled.
            txtHeadStasiunAwal.Text = List.ListDataKeretaFIX.Items[0].NamaStation;
            txtHeadStasiunAkhir.Text = List.ListDataKeretaFIX.Items[1].NamaStation;
            // The header date and the detail date below are built the same way: day text, a comma
            // and space, then the date text.
            txtTglHead.Text = List.ListDataBookKAI.Items[0].HariBook + ", " + List.ListDataBookKAI.Items[0].TanggalBook;
            txtJmlPenumpang.Text = List.ListDataBookKAI.Items[0].JumlahPenumpang;

            txtTanggalDetailPesananKAI.Text = List.ListDataBookKAI.Items[0].HariBook + ", " + List.ListDataBookKAI.Items[0].TanggalBook;
            // The name is followed by the number in parentheses, so name "X" and number "12" show
            // as "X (12)". Kelas and SubKelas on the next line follow the same pattern.
            txtNamaKeretaDetailPesananKAI.Text = List.ListDataPemesanKAI.Items[0].NamaKereta + " (" + List.ListDataPemesanKAI.Items[0].NoKereta + ")";
            txtTipeKeretaDetailPesananKAI.Text = List.ListDataPemesanKAI.Items[0].Kelas + " (" + List.ListDataPemesanKAI.Items[0].SubKelas + ")";
            // The start pair of views shows NamaStation and KotaStation of slot 0, and the end
            // pair shows the same two fields of slot 1.
            txtKodeStasiunAwalDetailPesanan.Text = List.ListDataKeretaFIX.Items[0].NamaStation;
            txtNamaStasiunAwalDetailPesanan.Text = List.ListDataKeretaFIX.Items[0].KotaStation;
            txtKodeStasiunTujuanDetailPesanan.Text = List.ListDataKeretaFIX.Items[1].NamaStation;
            txtNamaStasiunTujuanDetailPesanan.Text = List.ListDataKeretaFIX.Items[1].KotaStation;
            txtWaktuBerangkatDetailPesanan.Text = List.ListDataPemesanKAI.Items[0].JamBerangkat;
            txtWaktuTibaDetailPesanan.Text = List.ListDataPemesanKAI.Items[0].JamTiba;
            // TotalHarga goes through Convert.ToInt32 before Utils.ToRupiah formats it. A null
            // value becomes 0, and non-numeric text throws here.
            txtHargaDetailPesanan.Text = Utils.ToRupiah(Convert.ToInt32(List.ListDataBookKAI.Items[0].TotalHarga));
            txtLamaPerjalananDetailPesanan.Text = List.ListDataPemesanKAI.Items[0].LamaPerjalanan;

            // Counts by JenisPenumpang: exactly "Dewasa" adds to DewasaCount and every other value
            // adds to BayiCount, so the two counts always sum to Total.
            var Total = List.ListDataPenumpangKAI.Items.Count;

            int DewasaCount = 0, BayiCount = 0;

            for (int i = 0; i < Total; i++)
            {
                if (List.ListDataPenumpangKAI.Items[i].JenisPenumpang.Equals("Dewasa"))
                {
                    DewasaCount++;
                }
                else
                {
                    BayiCount++;
                }
            }

            // The second part appears only when there is at least one non-"Dewasa" entry. Two
            // "Dewasa" and no others give "Dewasa 2"; two and one give "Dewasa 2, Bayi 1".
            if (BayiCount == 0)
            {
                txtJumlahPenumpangDetailPesananKAI.Text = "Dewasa " + DewasaCount.ToString();
            }
            else
            {
                txtJumlahPenumpangDetailPesananKAI.Text = "Dewasa " + DewasaCount.ToString() + ", Bayi "+BayiCount.ToString();
            }

            ImgBack.Click += ImgBack_Click;
        }

        private void ImgBack_Click(object sender, EventArgs e)
        {
            base.OnBackPressed();
        }
    }
}
