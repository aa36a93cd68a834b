/*
 * Edits the guest details for one room in the shared room list, chosen by the index in the
 * intent's "Position" extra. OnCreate fills the form from that room entry and from the hotel's
 * special-request data. It hides the second guest for a "Single" room, and hides the request
 * picker when there is no request data. BtnSimpan_Click validates the form, then writes email,
 * note, smoking flag, guest string and chosen special request back into the same static list entry
 * before returning. The guest string separates guests with '&' and fields with '*', and loading
 * and saving both depend on that layout.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Animation;
using Android.Util;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Text.Style;
using Java.Util;

using RenreTix.Adapter;
using RenreTix.List;

namespace RenreTix.HotelRaldania
{
    /// <summary>
    /// Keeps the soft keyboard shown on entry, since the screen is mostly text fields.
    /// </summary>
    [Activity(Label = "HotelDataTamuWisataActivity", Theme = "@style/MyTheme.Base", WindowSoftInputMode = SoftInput.StateAlwaysVisible)]
    public class HotelDataTamuWisataActivity : Activity
    {
        CheckBox cbSmoking;
        EditText txtEmail;
        EditText txtRequest;
        EditText txtFirstName1;
        EditText txtLastName1;
        EditText txtFirstName2;
        EditText txtLastName2;
        Spinner SpinTitle1;
        Spinner SpinTitle2;
        Spinner SpinSpecial;
        LinearLayout linearTamu2;
        Button btnSimpan;
        /// <summary>
        /// Index into ListDataJumlahKamarRaldania.Items for the room being edited; OnCreate and
        /// BtnSimpan_Click both read and write that same entry.
        /// </summary>
        int Position;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HotelDataTamu);

            ImageButton imgBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            cbSmoking = FindViewById<CheckBox>(Resource.Id.cbSmoking);
            txtEmail = FindViewById<EditText>(Resource.Id.txtEmail);
            txtRequest = FindViewById<EditText>(Resource.Id.txtRequest);
            SpinTitle1 = FindViewById<Spinner>(Resource.Id.spinnerTitle1);
            txtFirstName1 = FindViewById<EditText>(Resource.Id.txtFirstName1);
            txtLastName1 = FindViewById<EditText>(Resource.Id.txtLastName1);
            linearTamu2 = FindViewById<LinearLayout>(Resource.Id.linearTamu2);
            SpinTitle2 = FindViewById<Spinner>(Resource.Id.spinnerTitle2);
            txtFirstName2 = FindViewById<EditText>(Resource.Id.txtFirstName2);
            txtLastName2 = FindViewById<EditText>(Resource.Id.txtLastName2);
            btnSimpan = FindViewById<Button>(Resource.Id.btnSimpan);
            SpinSpecial = FindViewById<Spinner>(Resource.Id.spinnerSpecialRequest);
            LinearLayout linearSpecial = FindViewById<LinearLayout>(Resource.Id.linearSpecial);
            Utils.ChangeColorStatusBar(this);
            // A missing extra gives null, which Convert.ToInt32 turns into 0, so the first room is
            // edited; a non-numeric value throws.
            Position = Convert.ToInt32(Intent.GetStringExtra("Position") ?? null);

            // Only the exact text "Single" hides the second guest row; any other room type shows
            // both guests.
            if (ListDataJumlahKamarRaldania.Items[Position].JenisKamar == "Single")
            {
                linearTamu2.Visibility = ViewStates.Gone;
            }

            cbSmoking.Checked = ListDataJumlahKamarRaldania.Items[Position].Merokok;
            txtEmail.Text = ListDataJumlahKamarRaldania.Items[Position].Email;
            txtRequest.Text = ListDataJumlahKamarRaldania.Items[Position].Catatan;

            // SpecialRequestData is a '#'-separated list of 'code|label' pairs, for example
            // "01|A#02|B". Only the labels A and B go into the spinner, in the same order, and
            // saving maps the chosen label back to its code.
            if (ListDataDetailHotelRaldania.Items[0].SpecialRequestData != "")
            {
                string[] items = ListDataDetailHotelRaldania.Items[0].SpecialRequestData.Split('#');
                string[] Special = new string[items.Length];

                for (int i = 0; i < items.Length; i++)
                {
                    string[] AccessCode = items[i].Split('|');
                    // Each pair needs a '|', or element 1 does not exist and this throws.
                    Special[i] = AccessCode[1];
                }
                var SpecialAdapter = new ArrayAdapter(this, Resource.Layout.Spinner_item1, Special);
                SpecialAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleListItem1);
                SpinSpecial.Adapter = SpecialAdapter;
            }
            else
            {
                linearSpecial.Visibility = ViewStates.Gone;
            }

            // One array backs both title spinners, and loading matches stored titles against it by
            // exact text, so it must stay in step with what saving writes.
            var titles = new string[] { "Mr.", "Ms.", "Miss.", "Mrs." };
            var titlesAdapter = new ArrayAdapter(this, Resource.Layout.Spinner_item1, titles);
            titlesAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleListItem1);

            SpinTitle1.Adapter = titlesAdapter;
            SpinTitle2.Adapter = titlesAdapter;

            // Stored guest text looks like "Mr.*First*Last&Ms.*First*Last"; anything after a '#'
            // is ignored when loading.
            String dataTamu = ListDataJumlahKamarRaldania.Items[Position].Tamu;

            if (dataTamu != "")
            {
                String[] tamu = dataTamu.Split('#')[0].Split('&');
                String[] Tamu1 = tamu[0].Split('*');
                // A stored title that is not in the array leaves the spinner on its first item.
                for (int i = 0; i < titlesAdapter.Count; i++)
                {
                    if (Tamu1[0].Equals(titles[i]))
                    {
                        SpinTitle1.SetSelection(i);
                    }
                }

                // Each guest part needs three '*'-separated fields, or this indexing throws.
                txtFirstName1.Text = Tamu1[1];
                txtLastName1.Text = Tamu1[2];
                // The second guest is filled only when an '&' part exists, which saving writes
                // only for rooms that are not "Single".
                if (tamu.Length > 1)
                {
                    String[] Tamu2 = tamu[1].Split('*');
                    for (int i = 0; i < titlesAdapter.Count; i++)
                    {
                        if (Tamu2[0].Equals(titles[i]))
                        {
                            SpinTitle2.SetSelection(i);
                        }
                    }

                    txtFirstName2.Text = Tamu2[1];
                    txtLastName2.Text = Tamu2[2];
                }
            }
            /* Execute Function Save */
            btnSimpan.Click += BtnSimpan_Click;

            /* btn Back Event */
            imgBack.Click += delegate
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// Checks run in order, and the first failure shows a message and stops with the stored
        /// entry unchanged. The fields are copied back only when every check passes.
        /// </summary>
        private void BtnSimpan_Click(object sender, EventArgs e)
        {
            // Email is optional: an empty field skips the format check and is stored empty.
            if (!string.IsNullOrEmpty(txtEmail.Text))
            {
                if (isEmailValid(txtEmail.Text) == false)
                {
                    Utils.PopUpReplay("Email tidak valid", this);
                    return;
                }
            }

            // Names are required only for the first guest, and whitespace-only text counts as
            // empty; the second guest's names are saved as typed, even when blank.
            if (string.IsNullOrWhiteSpace(txtFirstName1.Text))
            {
                Utils.PopUpReplay("Nama depan tidak boleh kosong", this);
                return;
            }
            else if (string.IsNullOrWhiteSpace(txtLastName1.Text))
            {
                Utils.PopUpReplay("Nama belakang tidak boleh kosong", this);
                return;
            }
            else
            {
                ListDataJumlahKamarRaldania.Items[Position].Email = txtEmail.Text;
                ListDataJumlahKamarRaldania.Items[Position].Catatan = txtRequest.Text;
                ListDataJumlahKamarRaldania.Items[Position].Merokok = cbSmoking.Checked;

                // Builds "Title*First*Last", the same layout OnCreate splits when the screen is
                // reopened.
                String T1 = SpinTitle1.SelectedItem + "*" + txtFirstName1.Text + "*" + txtLastName1.Text;
                String T2 = "";
                // A Single room stores only the first guest, so any earlier second guest is
                // dropped; other rooms append "&Title*First*Last".
                if (ListDataJumlahKamarRaldania.Items[Position].JenisKamar == "Single")
                {
                    ListDataJumlahKamarRaldania.Items[Position].Tamu = T1;
                }
                else
                {
                    T2 = "&" + SpinTitle2.SelectedItem + "*" + txtFirstName2.Text + "*" + txtLastName2.Text;
                    ListDataJumlahKamarRaldania.Items[Position].Tamu = T1 + T2;
                }

                // Matches the selected label back to its pair and stores it as "code*label", e.g.
                // "01*A". If no label matches, the earlier SpecialRequest value stays.
                if (ListDataDetailHotelRaldania.Items[0].SpecialRequestData != "")
                {
                    string[] items = ListDataDetailHotelRaldania.Items[0].SpecialRequestData.Split('#');
                    string[] Special = new string[items.Length];

                    for (int i = 0; i < items.Length; i++)
                    {
                        string[] AccessCode = items[i].Split('|');
                        if (SpinSpecial.SelectedItem.ToString().Equals(AccessCode[1]))
                        {
                            ListDataJumlahKamarRaldania.Items[Position].SpecialRequest = AccessCode[0] + "*" + AccessCode[1];
                        }
                    }
                }

                // Sets the static snack flag on HotelDetailPesananActivity to 1 before leaving.
                HotelDetailPesananActivity.snack = 1;
                // Hides the keyboard first, since the activity attribute keeps it visible.
                Utils.SetHideSoftKeyboard(txtEmail);
                OnBackPressed();
            }
        }
        /// <summary>
        /// Returns true only when the whole string matches Android's built-in email address
        /// pattern.
        /// </summary>
        public bool isEmailValid(string email)
        {
            var matcher = Android.Util.Patterns.EmailAddress.Matcher(email);
            return matcher.Matches();
        }
    }
}
