/*
 * Shows a screen for editing one flight passenger's details, chosen by the "Position" index passed
 * in the intent. OnCreate loads the stored entry into the views and hides every optional row. It
 * then shows the rows whose keys appear among the backslash-separated tokens of the first
 * ListDataCorePesawat entry, filling defaults for empty values. Pickers report back through
 * handleclick and handleclickNational. BtnSimpan_Click validates the input and writes it to the
 * shared ListDataDetailPenumpangPesawat entry before going back.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using RenreTix.List;
using RenreTix.Helper;

namespace RenreTix.Pesawat
{
    /// <summary>
    /// Activity for one passenger's form; the soft keyboard stays hidden when the screen opens
    /// until a text field is tapped.
    /// </summary>
    [Activity(Label = "DetailPenumpangActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateHidden)]
    public class DetailPenumpangActivity : Activity
    {
        ImageButton ImgArrow;
        LinearLayout LinearTitle,LinearNamaDepan,LinearNamaBelakang,LinearTglLahir,LinearNoPassport,LinearPasportExpireDate,LinearPasportIssuedDate, LinearPasportIssuing,LinearPasportNationality,LinearBagasiPergi,LinearBagasiPulang;
        EditText txtNamaDepan, txtNamaBelakang,txtNoPassport;
        TextView txtTglLahir, txtPasportNationality, txtPasportExpireDate, txtPasportIssuedDate, txtPasportIssuing,txtBagasiPergi,txtBagasiPulang;
        Spinner spinner;
        Button btnSimpan;
        /// <summary>
        /// Index of the edited entry in ListDataDetailPenumpangPesawat.Items; every handler reads
        /// and writes only that entry.
        /// </summary>
        int Position;
        /// <summary>
        /// Outbound and return baggage choices, kept apart from the stored entry until the save
        /// button copies them in.
        /// </summary>
        string BgsPergi = "" ,BgsPulang = "";


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DetailPenumpang);
            ImgArrow = FindViewById<ImageButton>(Resource.Id.imgarrowDetailPenumpang);
            spinner = FindViewById<Spinner>(Resource.Id.spNamePefix);
            btnSimpan = FindViewById<Button>(Resource.Id.btnSimpannDetailPenumpang);
            LinearTitle = FindViewById<LinearLayout>(Resource.Id.linearTitle);
            LinearNamaDepan = FindViewById<LinearLayout>(Resource.Id.linearnamadepan);
            LinearNamaBelakang = FindViewById<LinearLayout>(Resource.Id.linearnamabelakang);
            LinearTglLahir = FindViewById<LinearLayout>(Resource.Id.linearTglLahir);
            LinearNoPassport = FindViewById<LinearLayout>(Resource.Id.linearnopassport);
            LinearPasportExpireDate = FindViewById<LinearLayout>(Resource.Id.linearpasportexpire);
            LinearPasportIssuedDate = FindViewById<LinearLayout>(Resource.Id.linearPasportIssued);
            LinearPasportIssuing = FindViewById<LinearLayout>(Resource.Id.linearpasportissuing);
            LinearPasportNationality = FindViewById<LinearLayout>(Resource.Id.linearpasportnational);
            LinearBagasiPergi = FindViewById<LinearLayout>(Resource.Id.linearBagasiPergi);
            LinearBagasiPulang = FindViewById<LinearLayout>(Resource.Id.linearBagasiPulang);
            txtNamaDepan = FindViewById<EditText>(Resource.Id.txtNamaDepanPenumpang);
            txtNamaBelakang = FindViewById<EditText>(Resource.Id.txtNamaBelakangPenumpang);
            txtTglLahir = FindViewById<TextView>(Resource.Id.txtTglLahirPenumpang);
            txtNoPassport = FindViewById<EditText>(Resource.Id.txtNoPassportPenumpang);
            txtPasportExpireDate = FindViewById<TextView>(Resource.Id.txtPasportExpire);
            txtPasportIssuedDate = FindViewById<TextView>(Resource.Id.txtPasportIssued);
            txtPasportIssuing = FindViewById<TextView>(Resource.Id.txtpasportissuing);
            txtPasportNationality = FindViewById<TextView>(Resource.Id.txtPasportNational);
            txtBagasiPergi = FindViewById<TextView>(Resource.Id.txtBagasiPergi);
            txtBagasiPulang = FindViewById<TextView>(Resource.Id.txtBagasiPulang);
            Utils.ChangeColorStatusBar(this);
            // A missing extra gives a null string, which Convert.ToInt32 turns into 0, so the
            // first passenger is edited; non-numeric text throws a FormatException.
            Position = Convert.ToInt32(Intent.GetStringExtra("Position"));

            // The stored values are copied in before any row is hidden, so a row that is shown
            // later already holds its saved text.
            txtNamaDepan.Text = ListDataDetailPenumpangPesawat.Items[Position].NamaDepan;
            txtNamaBelakang.Text = ListDataDetailPenumpangPesawat.Items[Position].NamaBelakang;
            txtTglLahir.Text = ListDataDetailPenumpangPesawat.Items[Position].TglLahir;
            txtNoPassport.Text = ListDataDetailPenumpangPesawat.Items[Position].NoPasport;
            txtPasportExpireDate.Text = ListDataDetailPenumpangPesawat.Items[Position].PasportExpireDate;
            txtPasportIssuedDate.Text = ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate;
            txtPasportIssuing.Text = ListDataDetailPenumpangPesawat.Items[Position].PasportIssuing;
            txtBagasiPergi.Text = ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi;
            txtBagasiPulang.Text = ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang;

            // Every optional row starts hidden; only the tokens found in the loop below make them
            // visible again.
            LinearTglLahir.Visibility = ViewStates.Gone;
            LinearNoPassport.Visibility = ViewStates.Gone;
            LinearPasportExpireDate.Visibility = ViewStates.Gone;
            LinearPasportIssuedDate.Visibility = ViewStates.Gone;
            LinearPasportIssuing.Visibility = ViewStates.Gone;
            LinearPasportNationality.Visibility = ViewStates.Gone;
            LinearBagasiPergi.Visibility = ViewStates.Gone;
            LinearBagasiPulang.Visibility = ViewStates.Gone;


            // Adult passengers get three titles and every other type gets two; Dewasa is compared
            // exactly, so any other value gets the short list.
            string[] dataSpanner = new string[] { "Tuan", "Nyonya", "Nona" };
            // Called before the loops below look up country names in ListDataNationality.
            HelperPesawat.getNationality();

            if (!ListDataDetailPenumpangPesawat.Items[Position].JenisPenumpang.Equals("Dewasa"))
            {
                dataSpanner = new string[] { "Tuan", "Nona" };
            }
            var adapter = new ArrayAdapter<string>(this, Resource.Layout.Spinner_Item, dataSpanner);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            spinner.Adapter = adapter;
            // A stored title that is not in the current list gives -1, so the spinner keeps its
            // first item. An example is a child whose stored title is Nyonya.
            int titelIndex = Array.IndexOf(dataSpanner, ListDataDetailPenumpangPesawat.Items[Position].Titel);
            if (titelIndex >= 0)
            {
                spinner.SetSelection(titelIndex);
            }

            // Each backslash-separated token names a field the booking needs. A token matches a
            // key if it contains that key anywhere, ignoring case, so one token can show several
            // rows.
            var data = ListDataCorePesawat.Items[0].FieldText.Split('\\');

            foreach (string nilai in data)
            {
                if (nilai.IndexOf("birthdate", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LinearTglLahir.Visibility = ViewStates.Visible;
                    // An empty birth date shows a placeholder prompt instead; BtnSimpan_Click
                    // rejects that exact text.
                    if (ListDataDetailPenumpangPesawat.Items[Position].TglLahir=="")
                    {
                        txtTglLahir.Text = "<Pilih Tanggal Lahir>";
                    }
                    else
                    {
                        txtTglLahir.Text = ListDataDetailPenumpangPesawat.Items[Position].TglLahir;
                    }
                }
                if (nilai.IndexOf("passportnationality", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // With no stored nationality the row shows Indonesia and the entry is given
                    // the id "id" at once, even if the user never saves.
                    if (ListDataDetailPenumpangPesawat.Items[Position].PasportNationality.Equals(""))
                    {
                        LinearPasportNationality.Visibility = ViewStates.Visible;
                        txtPasportNationality.Text = "Indonesia";
                        ListDataDetailPenumpangPesawat.Items[Position].PasportNationality = "id";
                    }
                    else
                    {
                        // A stored id is turned into its display name by a linear search. The row
                        // is made visible only inside the matching branch, so an id absent from
                        // ListDataNationality leaves the row hidden.
                        for (int i = 0; i < ListDataNationality.Items.Count; i++)
                        {
                            if (ListDataNationality.Items[i].id.Equals(ListDataDetailPenumpangPesawat.Items[Position].PasportNationality))
                            {
                                LinearPasportNationality.Visibility = ViewStates.Visible;
                                txtPasportNationality.Text = ListDataNationality.Items[i].Nama;
                                break;
                            }
                        }
                    }

                }
                if (nilai.IndexOf("passportno", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LinearNoPassport.Visibility = ViewStates.Visible;
                }
                if (nilai.IndexOf("passportExpiryDate", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LinearPasportExpireDate.Visibility = ViewStates.Visible;
                    if (ListDataDetailPenumpangPesawat.Items[Position].PasportExpireDate=="")
                    {
                        // The default expiry is six months after the date in field 2 of the first
                        // flight's pipe-separated detail string. A departure on the 10th gives the
                        // 10th six months later. DateTime.Parse throws if that field is not a
                        // parseable date.
                        DateTime originalDate = DateTime.Parse(ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|')[2]);
                        txtPasportExpireDate.Text = originalDate.AddMonths(6).ToString("yyyy-MM-dd");
                        // The default is written to the entry right away, so reopening the screen
                        // shows the same value and skips this branch.
                        ListDataDetailPenumpangPesawat.Items[Position].PasportExpireDate = txtPasportExpireDate.Text;
                    }
                    else
                    {
                        txtPasportExpireDate.Text = ListDataDetailPenumpangPesawat.Items[Position].PasportExpireDate;
                    }
                }
                if (nilai.IndexOf("passportissueddate", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    LinearPasportIssuedDate.Visibility = ViewStates.Visible;
                    if (ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate == "")
                    {
                        // The default issue date is yesterday, taken from the device clock, in
                        // yyyy-MM-dd form.
                        txtPasportIssuedDate.Text = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                        ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate = txtPasportIssuedDate.Text;
                    }
                    else
                    {
                        txtPasportIssuedDate.Text = ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate;
                    }
                }
                if (nilai.IndexOf("passportissuing", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Same pattern as the nationality row: an empty value defaults to Indonesia
                    // with id "id", and otherwise the row appears only if the stored id is found.
                    if (ListDataDetailPenumpangPesawat.Items[Position].PasportIssuing.Equals(""))
                    {
                        LinearPasportIssuing.Visibility = ViewStates.Visible;
                        txtPasportIssuing.Text = "Indonesia";
                        ListDataDetailPenumpangPesawat.Items[Position].PasportIssuing = "id";
                    }
                    else
                    {
                        for (int i = 0; i < ListDataNationality.Items.Count; i++)
                        {

                            if (ListDataNationality.Items[i].id.Equals(ListDataDetailPenumpangPesawat.Items[Position].PasportIssuing))
                            {
                                LinearPasportIssuing.Visibility = ViewStates.Visible;
                                txtPasportIssuing.Text = ListDataNationality.Items[i].Nama;
                                break;
                            }
                        }
                    }
                }

                // Infants (Bayi) never get baggage rows, even when the baggage tokens are present.
                if (!ListDataDetailPenumpangPesawat.Items[Position].JenisPenumpang.Equals("Bayi"))
                {
                    if (nilai.IndexOf("dcheckinbaggage", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Field 11 of the outbound flight's pipe-separated detail string is used
                        // as the default baggage amount in kilograms.
                        var xx = ListDataJadwalPenerbanganFIX.Items[0].DetailPenerbangan.Split('|');
                        if (ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi.Equals(""))
                        {
                            BgsPergi = xx[11];
                            ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi = xx[11];
                            // The label wraps the amount, so a field 11 of 20 displays as "Bagasi
                            // 20 Kg".
                            txtBagasiPergi.Text = "Bagasi " + xx[11] + " Kg";
                        }
                        else
                        {
                            BgsPergi = ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi;
                            txtBagasiPergi.Text = "Bagasi " + ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi + " Kg";

                        }
                        LinearBagasiPergi.Visibility = ViewStates.Visible;
                    }
                    if (nilai.IndexOf("rcheckinbaggage", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The return leg reads the second schedule entry, so this branch needs
                        // ListDataJadwalPenerbanganFIX to hold at least two items.
                        var xx = ListDataJadwalPenerbanganFIX.Items[1].DetailPenerbangan.Split('|');
                        if (ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang.Equals(""))
                        {
                            BgsPulang = xx[11];
                            ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang = BgsPulang;
                            txtBagasiPulang.Text = "Bagasi " + xx[11] + " Kg";
                        }
                        else
                        {
                            BgsPulang = ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang;
                            txtBagasiPulang.Text = "Bagasi " + ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang + " Kg";
                        }
                        LinearBagasiPulang.Visibility = ViewStates.Visible;
                    }

                }
            }
            // Handlers are attached only after all rows and defaults are set up.
            ImgArrow.Click += ImgArrow_Click;
            btnSimpan.Click += BtnSimpan_Click;
            txtTglLahir.Click += TxtTglLahir_Click;
            txtPasportExpireDate.Click += TxtPasportExpireDate_Click;
            txtPasportIssuedDate.Click += TxtPasportIssuedDate_Click;
            txtPasportNationality.Click += TxtPasportNationality_Click;
            txtPasportIssuing.Click += TxtPasportIssuing_Click;
            txtBagasiPergi.Click += TxtBagasiPergi_Click;
            txtBagasiPulang.Click += TxtBagasiPulang_Click;
        }

        private void TxtBagasiPulang_Click(object sender, EventArgs e)
        {
            // Both baggage pickers share the country picker's popup and callback; the key string
            // tells handleclickNational which field was picked.
            Utils.PopUpNational(this, Position, "rcheckinbaggage", handleclickNational);
        }

        private void TxtBagasiPergi_Click(object sender, EventArgs e)
        {
            Utils.PopUpNational(this, Position, "dcheckinbaggage", handleclickNational);
        }

        private void TxtPasportIssuing_Click(object sender, EventArgs e)
        {
            Utils.PopUpNational(this, Position, "passportissuing", handleclickNational);
        }

        private void TxtPasportNationality_Click(object sender, EventArgs e)
        {
            Utils.PopUpNational(this, Position, "passportnationality", handleclickNational);
        }

        private void TxtPasportIssuedDate_Click(object sender, EventArgs e)
        {
            // The date popup gets a tag and the current text. handleclick gets the same tag back
            // and uses it to choose which field to update.
            Utils.PopUpTglLahirPst(this, "IssuedDate", txtPasportIssuedDate.Text, handleclick, Position);
        }

        private void TxtPasportExpireDate_Click(object sender, EventArgs e)
        {
            Utils.PopUpTglLahirPst(this, "ExpiredDate", txtPasportExpireDate.Text, handleclick, Position);
        }

        private void TxtTglLahir_Click(object sender, EventArgs e)
        {
            // For the birth date the tag is the passenger type itself (Dewasa, Anak or Bayi),
            // which handleclick treats as meaning the birth-date field.
            Utils.PopUpTglLahirPst(this, ListDataDetailPenumpangPesawat.Items[Position].JenisPenumpang, txtTglLahir.Text, handleclick, Position);
        }

        /// <summary>
        /// Updates only the visible text. The entry gets the new date when BtnSimpan_Click copies
        /// these text fields, so leaving without saving drops the change.
        /// </summary>
        private void handleclick(string tglLahir, string jenis)
        {
            if (jenis == "Dewasa" || jenis == "Anak" || jenis == "Bayi")
            {
                txtTglLahir.Text = tglLahir;
            }
            else if (jenis == "IssuedDate")
            {
                txtPasportIssuedDate.Text = tglLahir;
            }
            else if (jenis == "ExpiredDate")
            {
                txtPasportExpireDate.Text = tglLahir;
            }
        }
        /// <summary>
        /// pst is an index into the list the popup showed. For the nationality and issuing keys it
        /// indexes ListDataNationality and stores the id in the entry at once. For baggage it
        /// indexes ListDataBagasi and only updates the pending BgsPergi or BgsPulang. Negara is the
        /// display text shown in the row.
        /// </summary>
        private void handleclickNational(string Jenis, string Negara, int pst)
        {
            if (Jenis == "passportnationality")
            {
                ListDataDetailPenumpangPesawat.Items[Position].PasportNationality = ListDataNationality.Items[pst].id;
                txtPasportNationality.Text = Negara;
            }
            else if (Jenis == "passportissuing")
            {
                ListDataDetailPenumpangPesawat.Items[Position].PasportIssuing = ListDataNationality.Items[pst].id;
                txtPasportIssuing.Text = Negara;
            }else if(Jenis == "dcheckinbaggage")
            {
                BgsPergi = ListDataBagasi.Items[pst].id;
                txtBagasiPergi.Text = Negara;
            }else if (Jenis == "rcheckinbaggage")
            {
                BgsPulang = ListDataBagasi.Items[pst].id;
                txtBagasiPulang.Text = Negara;

            }
        }

        /// <summary>
        /// Checks run in order and the first failure shows its message and stops; nothing is
        /// written to the entry until every check passes.
        /// </summary>
        private void BtnSimpan_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtNamaDepan.Text))
            {
                Utils.PopUpReplay("Harap isi nama depan", this);
            }
            else if (!Utils.isAlfabet(txtNamaDepan.Text))
            {
                Utils.PopUpReplay("Nama depan hanya boleh huruf", this);
            }
            else if (string.IsNullOrEmpty(txtNamaBelakang.Text))
            {
                Utils.PopUpReplay("Harap isi nama belakang", this);
            }
            else if (!Utils.isAlfabet(txtNamaBelakang.Text))
            {
                Utils.PopUpReplay("Nama belakang hanya boleh huruf", this);
            }
            else if (LinearTglLahir.Visibility == ViewStates.Visible && string.IsNullOrEmpty(txtTglLahir.Text) || txtTglLahir.Text == "<Pilih Tanggal Lahir>")
            {
                Utils.PopUpReplay("Harap pilih tanggal lahir", this);
            }
            else if (LinearNoPassport.Visibility == ViewStates.Visible && string.IsNullOrEmpty(txtNoPassport.Text))
            {
                Utils.PopUpReplay("Harap isi No Passport", this);
            }
            else
            {
                // A visible baggage row needs a stored value in the entry before the pending
                // choice from the picker is copied over it.
                if (LinearBagasiPergi.Visibility == ViewStates.Visible)
                {
                    if (ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi == "")
                    {
                        Utils.PopUpReplay("Bagasi Pergi Belum Dipilih", this);
                        return;
                    }
                    ListDataDetailPenumpangPesawat.Items[Position].BagasiPergi = BgsPergi;
                }
                if (LinearBagasiPulang.Visibility == ViewStates.Visible)
                {
                    if (ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang == "")
                    {
                        Utils.PopUpReplay("Bagasi Pulang Belum Dipilih", this);
                        return;
                    }
                    ListDataDetailPenumpangPesawat.Items[Position].BagasiPulang = BgsPulang;
                }

                // The duplicate-name search runs only if the typed first or last name differs from
                // this entry, ignoring case. A case-only change such as "ana" for "Ana" skips it.
                bool Cek1, Cek2;
                Cek1 = txtNamaDepan.Text.Equals(ListDataDetailPenumpangPesawat.Items[Position].NamaDepan, StringComparison.OrdinalIgnoreCase);
                Cek2 = txtNamaBelakang.Text.Equals(ListDataDetailPenumpangPesawat.Items[Position].NamaBelakang, StringComparison.OrdinalIgnoreCase);
                if (!Cek1 || !Cek2)
                {
                    // All entries are searched, including this one; since this entry's stored name
                    // differs from the typed one, it cannot match itself. Another passenger with
                    // the same first and last name blocks the save.
                    for (int i = 0; i < ListDataDetailPenumpangPesawat.Items.Count; i++)
                    {
                        string a, b;
                        a = txtNamaDepan.Text;
                        b = txtNamaBelakang.Text;
                        Cek1 = a.Equals(ListDataDetailPenumpangPesawat.Items[i].NamaDepan, StringComparison.OrdinalIgnoreCase);
                        Cek2 = b.Equals(ListDataDetailPenumpangPesawat.Items[i].NamaBelakang, StringComparison.OrdinalIgnoreCase);
                        if (Cek1 && Cek2)
                        {
                            Utils.PopUpReplay("Nama Depan dan Nama Belakang Sudah Ada", this);
                            return;
                        }
                    }

                }
                // Nationality and issuing country are not copied here because handleclickNational
                // and the OnCreate defaults already wrote them to the entry.
                ListDataDetailPenumpangPesawat.Items[Position].NamaBelakang = txtNamaBelakang.Text;
                ListDataDetailPenumpangPesawat.Items[Position].NamaDepan = txtNamaDepan.Text;
                ListDataDetailPenumpangPesawat.Items[Position].NoPasport = txtNoPassport.Text;
                ListDataDetailPenumpangPesawat.Items[Position].PasportExpireDate = txtPasportExpireDate.Text;
                ListDataDetailPenumpangPesawat.Items[Position].PasportIssuedDate = txtPasportIssuedDate.Text;
                ListDataDetailPenumpangPesawat.Items[Position].TglLahir = txtTglLahir.Text;
                // The title is the spinner's current text, so it is always one of the titles
                // offered for this passenger type.
                ListDataDetailPenumpangPesawat.Items[Position].Titel = spinner.SelectedItem.ToString();
                // This static flag on PesanTiketActivity is set after a save and is not set when
                // the back arrow is used.
                PesanTiketActivity.snack = 1;
                // The keyboard is hidden before leaving so it does not stay open over the previous
                // screen.
                Utils.SetHideSoftKeyboard(txtNamaDepan);
                OnBackPressed();
            }
            
    
        }

        /// <summary>
        /// The back arrow leaves without saving. Values already written to the entry by OnCreate
        /// defaults or by the country picker stay in it.
        /// </summary>
        private void ImgArrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
    }
}
