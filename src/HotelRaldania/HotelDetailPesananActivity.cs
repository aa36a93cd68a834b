/*
 * Shows the booking summary for one chosen room of the hotel held in the shared static lists,
 * collects the booker's name and phone number, and submits the booking. OnCreate fills every view
 * from ListDataDetailHotelRaldania, ListDataKamarHotelRaldania and ListDataCariHotelRaldania,
 * loads the bed-type spinner, and stretches the guest list to its full content height. Tapping a
 * guest row opens HotelDataTamuWisataActivity with the row index, and OnResume redraws the rows
 * from the shared ListDataJumlahKamarRaldania when the user comes back. BtnPesan_Click checks the
 * balance and the inputs, writes the chosen bed type back into the detail item, then runs
 * HelperHotel.SaveBooking off the UI thread behind a progress dialog.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Glide = Com.Bumptech.Glide.Glide;
using RenreTix.Adapter;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.HotelRaldania
{
    [Activity(Label = "HotelDetailPesananActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden)]
    public class HotelDetailPesananActivity : Activity
    {
        private EditText txtNoHp, txtNamaPemesan;
        private ListView LvTamu;
        private CustomListTamuWisataAdapter adapter;
        private TextView txtHarga, txtKamarDipesan;
        private CheckBox cbPacked;
        private Button btnPesan;
        private Spinner SpinBedType;
        /// <summary>
        /// Public static flag read by OnResume: when it is 1, a "saved" toast is shown once and the
        /// flag is reset to 0. Any code can set it because it is public and static.
        /// </summary>
        public static int snack = 0;
        public string KamarKe, TipeKamar, Email, Merokok, Catatan, Tamu;
       
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HotelDetailPesanan);
            ImageButton btnback = FindViewById<ImageButton>(Resource.Id.Back);
            TextView txtNamaHotel = FindViewById<TextView>(Resource.Id.txtNamaHotel);
            TextView txtAlamat = FindViewById<TextView>(Resource.Id.txtAlamat);
            txtKamarDipesan = FindViewById<TextView>(Resource.Id.txtKamarDipesan);
            TextView txtTglCekin = FindViewById<TextView>(Resource.Id.txtTglCekin);
            TextView txtTglCekOut = FindViewById<TextView>(Resource.Id.txtTglCekOut);
            TextView txtJmlKamar = FindViewById<TextView>(Resource.Id.txtJmlKamar);
            TextView txtLamaMenginap = FindViewById<TextView>(Resource.Id.txtLamaMenginap);
            btnPesan = FindViewById<Button>(Resource.Id.btnPesan);
            Button btnEdit = FindViewById<Button>(Resource.Id.btnEdit);
            TextView txtInfoPembatalan = FindViewById<TextView>(Resource.Id.txtInfoPembatalan);
            cbPacked = FindViewById<CheckBox>(Resource.Id.cbPacked);
            SpinBedType = FindViewById<Spinner>(Resource.Id.SpinBedType);
            LinearLayout LLBed = FindViewById<LinearLayout>(Resource.Id.LLBed);
            txtNoHp = FindViewById<EditText>(Resource.Id.txtNoHp);
            txtNamaPemesan = FindViewById<EditText>(Resource.Id.txtFNama);
            LvTamu = FindViewById<ListView>(Resource.Id.LvTamu);
            txtHarga = FindViewById<TextView>(Resource.Id.txtHarga);
            Utils.ChangeColorStatusBar(this);

            // For package deals the order button starts disabled with the inactive background and
            // stays that way until the checkbox is ticked. Otherwise the checkbox is hidden and
            // the button keeps whatever state the layout gives it.
            if (ListDataDetailHotelRaldania.Items[0].IsPackagesDeal == true)
            {
                cbPacked.Visibility = ViewStates.Visible;
                btnPesan.Enabled = false;
                btnPesan.SetBackgroundResource(Resource.Drawable.button_gradient21);
            }
            else
            {
                cbPacked.Visibility = ViewStates.Gone;
            }
            // "Position" is the index of the chosen room in ListDataKamarHotelRaldania. If it is
            // missing, Convert.ToInt32(null) gives 0, so the first room is shown.
            string reload = Intent.GetStringExtra("Position") ?? null;

            // BedTypeData is a '#'-separated list of "code|label" entries, and only the labels go
            // into the spinner. For example, "A|Twin#B|King" gives the items "Twin" and "King".
            // Each entry must contain '|', or indexing [1] throws.
            if (ListDataDetailHotelRaldania.Items[0].BedTypeData != "")
            {
                string[] split = ListDataDetailHotelRaldania.Items[0].BedTypeData.Split('#');
                string[] split2 = new string[split.Length];
                for (int j = 0; j < split.Length; j++)
                {
                    string[] arrayOfString = split[j].Split('|');
                    split2[j] = arrayOfString[1];
                }
                ArrayAdapter arrayAdapter = new ArrayAdapter(this, Resource.Drawable.spinner_item, split2);
                arrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                SpinBedType.Adapter = arrayAdapter;
            }else
            {
                // With no bed types the whole bed row is hidden and the spinner gets no adapter.
                // BtnPesan_Click skips its bed lookup under the same empty-string test.
                LLBed.Visibility = ViewStates.Gone;
            }

            txtNamaHotel.Text = ListDataDetailHotelRaldania.Items[0].NamaHotel;
            txtAlamat.Text = ListDataDetailHotelRaldania.Items[0].Alamat;
            txtKamarDipesan.Text = ListDataKamarHotelRaldania.Items[Convert.ToInt32(reload)].NamaKamar;
            txtTglCekin.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekIn,0);
            txtTglCekOut.Text = Utils.DateFormat(ListDataCariHotelRaldania.Items[0].TglCekOut, 0);
            txtJmlKamar.Text = ListDataCariHotelRaldania.Items[0].JumlahKamar + " Kamar";
            txtLamaMenginap.Text = ListDataCariHotelRaldania.Items[0].LamaMenginap + " Malam";
            // Convert.ToInt32 on the price string throws FormatException for non-numeric text and
            // OverflowException for values above int.MaxValue. The same conversion is repeated in
            // BtnPesan_Click.
            txtHarga.Text = Utils.ToRupiah(Convert.ToInt32(ListDataDetailHotelRaldania.Items[0].HargaTotal));
            txtInfoPembatalan.Text = ListDataDetailHotelRaldania.Items[0].InfoPembatalan;
            var Jumlah = Convert.ToInt32(ListDataCariHotelRaldania.Items[0].JumlahKamar);

            adapter = new CustomListTamuWisataAdapter(ListDataJumlahKamarRaldania.Items);
            LvTamu.Adapter = adapter;
            // Sizes the list so it shows every row at once. Each row view is built, measured with
            // unspecified size by Measure(0, 0), and the heights are summed; then Count - 1
            // divider heights and 10 extra pixels are added. For example, three rows of 120 px
            // with 2 px dividers give 360 + 4 + 10 = 374.
            int totalHeight = 0;
            for (int i = 0; i < adapter.Count; i++)
            {
                View mView = adapter.GetView(i, null, LvTamu);

                mView.Measure(0, 0);

                totalHeight += mView.MeasuredHeight;
            }

            var params1 = LvTamu.LayoutParameters;
            params1.Height = totalHeight + (LvTamu.DividerHeight * (adapter.Count - 1)) + 10;

            btnback.Click += (a, b) =>
            {
                OnBackPressed();
            };

            LvTamu.ItemClick += LvTamu_ItemClick;
             
            btnEdit.Click += (a, b) =>
            {
                OnBackPressed();
            };

            btnPesan.Click += BtnPesan_Click;

            // The checkbox handler is attached only for package deals, matching the earlier branch
            // that shows the checkbox and disables the button.
            if (ListDataDetailHotelRaldania.Items[0].IsPackagesDeal == true)
            {
                cbPacked.CheckedChange += CbPacked_CheckedChange;
            }
        }

        /// <summary>
        /// Keeps the order button tied to the checkbox. Ticking it enables the button with the
        /// active background, and unticking disables it and restores the inactive background.
        /// </summary>
        private void CbPacked_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                btnPesan.Enabled = true;
                btnPesan.SetBackgroundResource(Resource.Drawable.button_gradient2);
            }
            else
            {
                btnPesan.Enabled = false;
                btnPesan.SetBackgroundResource(Resource.Drawable.button_gradient21);
            }
        }

        private void BtnPesan_Click(object sender, EventArgs e)
        {
            // The agent balance is compared with the total price before any form check, so an
            // insufficient balance is reported even when the form is still empty.
            int Saldo = Convert.ToInt32(ListAgent.Items[0].Saldo);
            int Harga = Convert.ToInt32(ListDataDetailHotelRaldania.Items[0].HargaTotal);

            if (Saldo < Harga)
            {
                Utils.PopUpReplay("Saldo Tidak Mencukupi", this);
            }
            else
            {
                if (string.IsNullOrEmpty(txtNamaPemesan.Text))
                {
                    Utils.PopUpReplay("Nama pemesan tidak boleh kosong", this);
                    return;
                }

                if (string.IsNullOrEmpty(txtNoHp.Text))
                {
                    Utils.PopUpReplay("No.Handphone pemesan tidak boleh kosong", this);
                    return;
                }

                // Every room entry in the shared list must have a non-empty Tamu. The first empty
                // one stops the booking with a popup.
                for (var i = 0; i < ListDataJumlahKamarRaldania.Items.Count; i++)
                {
                    if (ListDataJumlahKamarRaldania.Items[i].Tamu == "")
                    {
                        Utils.PopUpReplay("Data tamu belum lengkap", this);
                        return;
                    }
                }
                
                // Maps the spinner's selected label back to its full "code|label" entry and stores
                // it in BedTypeSelected. With "A|Twin#B|King" and "King" selected, the stored
                // value is "B|King". If labels repeat, the last matching entry wins.
                if (ListDataDetailHotelRaldania.Items[0].BedTypeData != "")
                {
                    string[] split = ListDataDetailHotelRaldania.Items[0].BedTypeData.Split('#');
                    for (int j = 0; j < split.Length; j++)
                    {
                        string[] arrayOfString = split[j].Split('|');
                        var SPinSelect = SpinBedType.SelectedItem;
                        if (SPinSelect.ToString().Equals(arrayOfString[1]))
                        {
                            ListDataDetailHotelRaldania.Items[0].BedTypeSelected = arrayOfString[0] + "|" + arrayOfString[1];
                        }
                    }
                }

                // The dialog is created on the UI thread. It is handed, together with this
                // activity, to SaveBooking, which runs on a thread-pool thread.
                ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
                Task.Run(() =>
                {
                    HelperHotel.SaveBooking(ProgressDialog, this, txtNamaPemesan.Text, txtNoHp.Text, ListDataDetailHotelRaldania.Items[0].HargaTotal, txtKamarDipesan.Text);
                });
            }
        }

        /// <summary>
        /// The tapped row index is sent as a string in the "Position" extra.
        /// </summary>
        private void LvTamu_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent a = new Intent(this, typeof(HotelDataTamuWisataActivity));
            a.PutExtra("Position", e.Position.ToString());
            StartActivity(a);
        }


        /// <summary>
        /// Redraws the guest rows on return so that edits to the shared room entries show up. Row
        /// heights are not measured again here.
        /// </summary>
        protected override void OnResume()
        {
            adapter.NotifyDataSetChanged();
            if (snack == 1)
            {
                Toast.MakeText(this, "Data berhasi disimpan", ToastLength.Short).Show();
                snack = 0;
            }
            base.OnResume();
        }

    }
}
