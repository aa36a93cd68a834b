/*
 * Displays the details of one pending deposit payment, with collapsible payment instructions below
 * them. OnCreate copies the first entry of List.ListDataVirtualAccount into the amount, deadline,
 * number and bank fields. FnGetListData then builds header and step lists keyed by that entry's
 * NamaBank, and these are bound to the expandable list through CustomExpListAdapter. The TipeBank
 * intent extra decides which bank list supplies the icon and which views are hidden. The list's
 * pixel height is set by hand: SetDefaultExp fixes the collapsed height, and the expand and
 * collapse handlers grow or reset it, collapsing the previously opened group on each expand.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using RenreTix.Adapter;
using RenreTix.Helper;

namespace RenreTix.Deposit
{
    /// <summary>
    /// Runs in portrait only and uses the app's base theme.
    /// </summary>
    [Activity(Label = "InfoPembayaranDepositActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/MyTheme.Base")]
    public class InfoPembayaranDepositActivity : Activity
    {
        ImageView ImgBack, IconBank;
        TextView txtNominal, txtAdmin, txtTotalBayar, txtWaktuPembayaran, txtNoVirtualAccount, txtNamaBank, txtSalin, txtKeterangan, txtTotal, txtTransfer;
        ExpandableListView ExpPetunjukPembayaran;
        CustomExpListAdapter listAdapter;
        LinearLayout LinearAdmin, LinearNominal;
        View Line;

        /// <summary>
        /// Group titles in display order. Each title is also the key into listDataChild for that
        /// group's steps, so titles must be distinct within one bank's set.
        /// </summary>
        List<string> listDataHeader;
        Dictionary<string, List<string>> listDataChild;
        /// <summary>
        /// TipeBank chooses the layout branch in OnCreate and gates the child-click handler.
        /// Position is the index into List.ListDataTransferBank and is read only when TipeBank is
        /// "3".
        /// </summary>
        string TipeBank, Position;
        /// <summary>
        /// Pixel heights for sizing the expandable list by hand. totalHeight sums the header
        /// heights, defaultheigh is the collapsed height and headerheigh is the last header's
        /// height. previousHeigh holds the summed child heights of the open group, and
        /// previousGroup is the group last expanded, which stays 0 until the first expand.
        /// </summary>
        int totalHeight, previousHeigh, previousGroup, defaultheigh, headerheigh;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_info_pembayaran_deposit);

            // All views are looked up here, before any of them is used below.
            ImgBack = FindViewById<ImageView>(Resource.Id.img_back);
            txtNominal = FindViewById<TextView>(Resource.Id.txt_nominal);
            txtAdmin = FindViewById<TextView>(Resource.Id.txt_admin);
            txtTotalBayar = FindViewById<TextView>(Resource.Id.txt_total_bayar);
            IconBank = FindViewById<ImageView>(Resource.Id.icon_bank);
            txtWaktuPembayaran = FindViewById<TextView>(Resource.Id.txt_tgl_dibuat);
            txtNoVirtualAccount = FindViewById<TextView>(Resource.Id.txt_no_virtual_account);
            txtNamaBank = FindViewById<TextView>(Resource.Id.txt_nama_bank);
            ExpPetunjukPembayaran = FindViewById<ExpandableListView>(Resource.Id.exp_petunjuk_pembayaran);
            txtSalin = FindViewById<TextView>(Resource.Id.txt_salin);
            txtKeterangan = FindViewById<TextView>(Resource.Id.txt_keterangan);
            LinearAdmin = FindViewById<LinearLayout>(Resource.Id.linear_admin);
            LinearNominal = FindViewById<LinearLayout>(Resource.Id.linear_nominal);
            Line = FindViewById<View>(Resource.Id.line);
            txtTotal = FindViewById<TextView>(Resource.Id.txt_total);
            txtTransfer = FindViewById<TextView>(Resource.Id.txt_transfer);

            Utils.ChangeColorStatusBar(this);
            // Both extras are strings. TipeBank is compared to "0", "1" and "3" below. Position
            // becomes a list index through Convert.ToInt32, which returns 0 for a null string.
            TipeBank = Intent.GetStringExtra(@"TipeBank");
            Position = Intent.GetStringExtra(@"Position") ?? null;

            // Amounts arrive as strings and are parsed with double.Parse under the current
            // culture, so a non-numeric value throws here. The n0 format adds group separators and
            // drops decimals: 150000 shows as 150,000 under an English culture or 150.000 under an
            // Indonesian one. Items[0] must exist because all of these fields read the first
            // entry.
            txtNominal.Text = string.Format("{0:n0}", double.Parse(List.ListDataVirtualAccount.Items[0].Nominal));
            txtAdmin.Text = string.Format("{0:n0}", double.Parse(List.ListDataVirtualAccount.Items[0].Admin));
            txtTotalBayar.Text = string.Format("{0:n0}", double.Parse(List.ListDataVirtualAccount.Items[0].Total));
            // Deadline, account number and bank name are shown as given, with no formatting.
            txtWaktuPembayaran.Text = List.ListDataVirtualAccount.Items[0].Expired;
            txtNoVirtualAccount.Text = List.ListDataVirtualAccount.Items[0].NoVA;
            txtNamaBank.Text = List.ListDataVirtualAccount.Items[0].NamaBank;

            // The instruction data must exist before the adapter, which receives the header list
            // and the dictionary. The adapter must be set before SetDefaultExp, because that
            // method measures the adapter's group views.
            FnGetListData();

            listAdapter = new CustomExpListAdapter(this, listDataHeader, listDataChild);
            ExpPetunjukPembayaran.SetAdapter(listAdapter);
            SetDefaultExp();

            // Handlers are attached before the TipeBank branch. As a result, ExpandGroup(0) in the
            // "3" branch fires the expand handler and grows the list to fit the first group.
            FnClickEvents();

            // For "0" and "1", the logo is looked up in that type's own bank list by the payment
            // entry's bank name. The first equal name wins and the loop stops there. If no name
            // matches, the icon keeps its layout image. Any other TipeBank value leaves the views
            // exactly as set above.
            if (TipeBank == "0")
            {
                txtTransfer.Visibility = ViewStates.Gone;
                for (int i = 0; i < List.ListDataBankVA.Items.Count; i++)
                {
                    if (List.ListDataBankVA.Items[i].NamaBank.Equals(List.ListDataVirtualAccount.Items[0].NamaBank))
                    {
                        IconBank.SetImageResource(List.ListDataBankVA.Items[i].LogoBank);
                        break;
                    }
                }

            }
            else if (TipeBank == "1")
            {
                txtTransfer.Visibility = ViewStates.Gone;
                // Replaces the caption above the number. Apart from that, this branch differs from
                // "0" only in which list it searches.
                txtKeterangan.Text = "Nomor pembayaran anda ";
                for (int i = 0; i < List.ListDataOtherVA.Items.Count; i++)
                {
                    if (List.ListDataOtherVA.Items[i].NamaBank.Equals(List.ListDataVirtualAccount.Items[0].NamaBank))
                    {
                        IconBank.SetImageResource(List.ListDataOtherVA.Items[i].LogoBank);
                        break;
                    }
                }
            }
            else if (TipeBank == "3")
            {
                // Bank transfer: the admin and nominal rows, their separator and the caption are
                // hidden. Only the total remains, relabelled as the transfer total. The logo, bank
                // name and account-holder line come from the transfer-bank entry at Position.
                LinearAdmin.Visibility = ViewStates.Gone;
                LinearNominal.Visibility = ViewStates.Gone;
                Line.Visibility = ViewStates.Gone;
                txtTotal.Text = "Total Transfer";
                txtKeterangan.Visibility = ViewStates.Gone;

                IconBank.SetImageResource(List.ListDataTransferBank.Items[Convert.ToInt32(Position)].LogoBank);
                txtNamaBank.Text = List.ListDataTransferBank.Items[Convert.ToInt32(Position)].NamaBank;
                txtTransfer.Text = "Atas Nama " + List.ListDataTransferBank.Items[Convert.ToInt32(Position)].NamaPT;
                // A plain transfer has no payment deadline, so fixed text replaces the Expired
                // value set above.
                txtWaktuPembayaran.Text = "Tidak ditentukan";
                // Opens the first instruction group at start. The handlers are already attached,
                // so this also resizes the list.
                ExpPetunjukPembayaran.ExpandGroup(0);
                txtTotalBayar.Text = string.Format("{0:n0}", double.Parse(List.ListDataVirtualAccount.Items[0].Total));
            }


            // Click handlers are attached last; nothing earlier in OnCreate depends on them.
            ImgBack.Click += ImgBack_Click;
            txtSalin.Click += TxtSalin_Click;
        }

        /// <summary>
        /// Sets the collapsed height of the instruction list. Each group header is inflated through
        /// the adapter without a reused view and measured with spec 0, which is UNSPECIFIED with
        /// size 0, so it reports its natural height. The sum, plus one divider between each pair of
        /// headers, becomes defaultheigh. Example: four 50 px headers and a 2 px divider give 200 +
        /// 2 × 3 = 206. totalHeight is a field that is never reset, so this relies on running once.
        /// headerheigh keeps only the last header's height.
        /// </summary>
        private void SetDefaultExp()
        {
            for (int i = 0; i < listDataHeader.Count; i++)
            {
                View groupItem = listAdapter.GetGroupView(i, false, null, ExpPetunjukPembayaran);
                groupItem.Measure(0, 0);
                totalHeight = totalHeight + groupItem.MeasuredHeight;
                headerheigh = groupItem.MeasuredHeight;
            }
            defaultheigh = totalHeight + (ExpPetunjukPembayaran.DividerHeight * (listDataHeader.Count - 1));
            ExpPetunjukPembayaran.LayoutParameters.Height = defaultheigh;
        }

        /// <summary>
        /// Grows the list to fit the expanded group. previousHeigh is reset, then each child view
        /// is measured like the headers and adds its height plus 5 px. maxheigh multiplies the
        /// divider height by the group count and then subtracts 1. Example: seven 40 px children, 4
        /// groups, 2 px dividers, defaultheigh 206 and headerheigh 50 give 7 × 45 = 315 and
        /// maxheigh 8 − 1 = 7, for a height of 315 + 206 + 50 + 7 = 578.
        /// </summary>
        private void SetChildExp(int ChildCount, int GroupPosition)
        {
            previousHeigh = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View listItem = listAdapter.GetChildView(GroupPosition, i, false, null, ExpPetunjukPembayaran);
                listItem.Measure(0, 0);
                previousHeigh = previousHeigh + listItem.MeasuredHeight + 5;
            }
            int maxheigh = ExpPetunjukPembayaran.DividerHeight * listDataHeader.Count - 1;
            ExpPetunjukPembayaran.LayoutParameters.Height = previousHeigh + defaultheigh + headerheigh + maxheigh;
        }

        /// <summary>
        /// Wires the instruction list's events. Expand and collapse keep the list height in step
        /// with what is open. A child click can start a support request from specific steps of the
        /// transfer instructions.
        /// </summary>
        private void FnClickEvents()
        {
            ExpPetunjukPembayaran.GroupExpand += (sender, e) =>
            {
                // Collapsing the earlier group keeps a single group open. The check skips the case
                // where the same group is expanded again, which would otherwise close it at once.
                // Because previousGroup starts at 0, the first expand of group 0 collapses
                // nothing.
                if (e.GroupPosition != previousGroup)
                {
                    // This collapse raises GroupCollapse, which resets the height to defaultheigh.
                    // SetChildExp below then sets the height for the newly expanded group.
                    ExpPetunjukPembayaran.CollapseGroup(previousGroup);
                }
                previousGroup = e.GroupPosition;
                SetChildExp(listAdapter.GetChildrenCount(e.GroupPosition), e.GroupPosition);
            };

            // Any collapse, including the one raised from the expand handler, returns the list to
            // the height computed by SetDefaultExp.
            ExpPetunjukPembayaran.GroupCollapse += (sender, e) =>
            {
                ExpPetunjukPembayaran.LayoutParameters.Height = defaultheigh;
            };

            ExpPetunjukPembayaran.ChildClick += (sender, e) =>
            {

                // Only the transfer layout reacts to child clicks. The bank's KodeBank chooses
                // which child index starts a support request. Each checked index is the position
                // of the last, contact-support step in a single ATM group of that length built by
                // FnGetListData: 6 in a seven-step list, 8 in the nine-step list and 5 in the
                // six-step list.
                if (TipeBank == "3")
                {
                    // Position is converted again on every click, so the same transfer-bank entry
                    // used in OnCreate is read.
                    if (List.ListDataTransferBank.Items[Convert.ToInt32(Position)].KodeBank == "103" || List.ListDataTransferBank.Items[Convert.ToInt32(Position)].KodeBank == "100")
                    {
                        if (e.ChildPosition == 6)
                        {
                            // The wait dialog is created on the UI thread before the work starts.
                            // It is passed, with this activity, to HelperALDERIX.GetSupport, which
                            // Task.Run places on a thread-pool thread so the click handler returns
                            // at once.
                            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon tunggu", true, false);
                            System.Threading.Tasks.Task.Run(() => HelperALDERIX.GetSupport(ProgressDialog, this, 0));
                        }
                    }
                    // Same support request as above, for a different code and step index.
                    if (List.ListDataTransferBank.Items[Convert.ToInt32(Position)].KodeBank == "009")
                    {
                        if (e.ChildPosition == 8)
                        {
                            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon tunggu", true, false);
                            System.Threading.Tasks.Task.Run(() => HelperALDERIX.GetSupport(ProgressDialog, this, 0));
                        }
                    }
                    // Same support request again, for its own code and step index.
                    if (List.ListDataTransferBank.Items[Convert.ToInt32(Position)].KodeBank == "002")
                    {
                        if (e.ChildPosition == 5)
                        {
                            ProgressDialog ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon tunggu", true, false);
                            System.Threading.Tasks.Task.Run(() => HelperALDERIX.GetSupport(ProgressDialog, this, 0));
                        }
                    }
                }


            };
        }

        private void setListViewHeight(ExpandableListView listView, int group)
        {
            int totalItemsHeight = 0;
            int itemWidth = View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Exactly);
            for (int i = 0; i < listAdapter.GetChildrenCount(group); i++)
            {
                View item = listAdapter.GetGroupView(i, false, null, listView);
                item.Measure(itemWidth, 0);

                totalItemsHeight += item.MeasuredHeight;
                if ((listView.IsGroupExpanded(i) && i != group) || (!listView.IsGroupExpanded(i) && i == group))
                {
                    for (int j = 0; j < listAdapter.GetChildrenCount(i); j++)
                    {
                        View subitem = listAdapter.GetChildView(i, j, false, null, listView);
                        subitem.Measure(itemWidth, 0);

                        totalItemsHeight += subitem.MeasuredHeight;
                    }

                }
            }
        }

        /// <summary>
        /// Copies the text of the number field to the clipboard through the cross-platform
        /// clipboard plugin, then confirms with a long toast.
        /// </summary>
        private void TxtSalin_Click(object sender, EventArgs e)
        {
            Plugin.Clipboard.CrossClipboard.Current.SetText(txtNoVirtualAccount.Text);
            Toast.MakeText(this, "Berhasil Disalin", ToastLength.Long).Show();
        }

        /// <summary>
        /// Returns to MainActivity with ClearTop. If MainActivity is already in the task, the
        /// activities above it, this one included, are cleared from the task.
        /// </summary>
        private void ImgBack_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Application.Context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        /// <summary>
        /// Back is routed to Utils.BackToMain. base.OnBackPressed is not called, so closing this
        /// screen is left to that helper.
        /// </summary>
        public override void OnBackPressed()
        {
            Utils.BackToMain(this, true);
        }


        /// <summary>
        /// Builds the instruction groups for the bank name of the first payment entry, replacing
        /// both fields with new collections on each call. Each branch compares NamaBank with a
        /// distinct name by exact, case-sensitive equality, so at most one branch runs. A name
        /// matching none leaves both collections empty, and the list then shows no groups. Within a
        /// branch, each steps list is added under listDataHeader[i], which pairs titles and steps
        /// by index.
        /// </summary>
        private void FnGetListData()
        {
            listDataHeader = new List<string>();
            listDataChild = new Dictionary<string, List<string>>();

            // Virtual-account branch with four groups: ATM, mobile app, internet banking and
            // teller, each with its own ordered steps.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BCA Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("m-BCA (BCA Mobile)");
                listDataHeader.Add("KlikBCA");
                listDataHeader.Add("Bank BCA");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM BCA & PIN");
                data.Add("Pilih menu Transaksi Lainnya > Transfer > ke Rekening BCA Virtual Account");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Di halaman konfirmasi, pastikan detil pembayaran sudah sesuai seperti No VA, Nama, Perus/Produk dan Total Tagihan");
                data.Add("Masukkan Jumlah Transfer sesuai dengan Total Tagihan");
                data.Add("Ikuti instruksi untuk menyelesaikan transaksi");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");

                List<string> data1 = new List<string>();
                data1.Add("Lakukan log in pada aplikasi BCA Mobile");
                data1.Add("Pilih menu m-BCA, kemudian masukkan kode akses m-BCA");
                data1.Add("Pilih m-Transfer > BCA Virtual Account");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("Masukkan jumlah yang ingin dibayarkan");
                data1.Add("Masukkan pin m-BCA");
                data1.Add("Pembayaran selesai. Simpan notifikasi yang muncul sebagai bukti pembayaran");

                List<string> data2 = new List<string>();
                data2.Add("Lakukan log in pada aplikasi KlikBCA Individual (https://ibank.klikbca.com/)");
                data2.Add("Masukkan User ID dan PIN");
                data2.Add("Pilih Transfer Dana > Transfer ke BCA Virtual Account");
                data2.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data2.Add("Masukkan jumlah yang ingin dibayarkan");
                data2.Add("Validasi pembayaran");
                data2.Add("Cetak nomor referensi sebagai bukti transaksi Anda");

                List<string> data3 = new List<string>();
                data3.Add("Ambil nomor antrian transaksi Teller dan isi slip setoran");
                data3.Add("Serahkan slip dan jumlah setoran kepada Teller BCA");
                data3.Add("Teller BCA akan melakukan validasi transaksi");
                data3.Add("Simpan slip setoran hasil validasi sebagai bukti pembayaran");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
                listDataChild.Add(listDataHeader[2], data2);
                listDataChild.Add(listDataHeader[3], data3);
            }
            // Four groups again; here the ATM list has eight steps and the internet-banking list
            // nine.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BNI Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("Mobile Banking BNI");
                listDataHeader.Add("iBank Personal");
                listDataHeader.Add("Sms Banking");

                List<string> data = new List<string>();
                data.Add("Masukkan kartu dan pin ATM Anda");
                data.Add("Pilih Menu Lainnya");
                data.Add("Pilih Transfer");
                data.Add("Pilih Rekening Tabungan");
                data.Add("Pilih Ke Rekening BNI");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Masukkan jumlah pembayaran sesuai tagihan");
                data.Add("Pilih 'Ya' untuk memproses pembayaran");

                List<string> data1 = new List<string>();
                data1.Add("Akses BNI Mobile Banking melalui handphone");
                data1.Add("Masukkan User ID dan password");
                data1.Add("Pilih menu Transfer");
                data1.Add("Pilih Antar Rekening BNI, lalu pilih Input Rekening Baru");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("Cek detail pembayaran dan masukkan password mobile banking Anda");

                List<string> data2 = new List<string>();
                data2.Add("Akses https://ibank.bni.co.id");
                data2.Add("Masukkan User ID dan password");
                data2.Add("Klik menu Transfer, lalu pilih Tambah Rekening Favorit. Jika menggunakan desktop untuk menambah rekening, pada menu Transaksi klik Info & Administrasi Transfer. Pilih Atur Rekening Tujuan, lalu pilih Tambah Rekening Tujuan");
                data2.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data2.Add("Masukkan Kode Otentikasi Token. Nomor rekening tujuan berhasil ditambahkan");
                data2.Add("Kembali ke menu Transfer. Pilih Transfer Antar Rekening BNI, lalu pilih rekening tujuan");
                data2.Add("Pilih Rekening Debit, lalu tentukan jumlah pembayaran");
                data2.Add("Masukkan Kode Otentikasi Token");
                data2.Add("Anda akan menerima notifikasi bahwa transaksi berhasil");

                List<string> data3 = new List<string>();
                data3.Add("Buka aplikasi SMS Banking BNI");
                data3.Add("Pilih menu Transfer");
                data3.Add("Pilih menu Transfer rekening BNI");
                data3.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data3.Add("Masukkan nominal transfer");
                data3.Add("Pilih Proses, kemudian Setuju");
                data3.Add("Balas sms dengan mengetik pin sesuai dengan instruksi BNI");
                data3.Add("Anda akan menerima notif bahwa transaksi berhasil");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
                listDataChild.Add(listDataHeader[2], data2);
                listDataChild.Add(listDataHeader[3], data3);

            }
            // Plain account transfer with a single ATM group of nine steps. The last step, at
            // index 8, asks the user to contact support; that is the index the child-click handler
            // checks for KodeBank "009".
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BNI"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan kartu dan pin ATM Anda");
                data.Add("Pilih Menu Lainnya");
                data.Add("Pilih Transfer");
                data.Add("Pilih Rekening Tabungan");
                data.Add("Pilih Ke Rekening BNI");
                data.Add("Masukkan nomor Rekening yang telah diberikan");
                data.Add("Masukkan jumlah pembayaran sesuai tagihan");
                data.Add("Pilih 'Ya' untuk memproses pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // A single ATM group of six steps. Its last step, the contact-support one, sits at
            // index 5, the index checked for KodeBank "002".
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BRI"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Lakukan pembayaran melalui ATM Bank BRI");
                data.Add("Pilih menu Transaksi Lain");
                data.Add("Pilih menu Transfer");
                data.Add("Masukkan nomor rekening tujuan yang telah diberikan");
                data.Add("Pilih 'Ya' untuk memproses pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Four groups: ATM, mobile banking, internet banking and teller.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BRI Virtual Account (BRIVA)"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("Mobile Banking BRI");
                listDataHeader.Add("Internet Banking BRI");
                listDataHeader.Add("Teller BRI");

                List<string> data = new List<string>();
                data.Add("Lakukan pembayaran melalui ATM Bank BRI");
                data.Add("Pilih menu Transaksi Lain");
                data.Add("Pilih menu Pembayaran");
                data.Add("Pilih menu Lainnya");
                data.Add("Pilih menu BRIVA");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Pilih 'Ya' untuk memproses pembayaran");

                List<string> data1 = new List<string>();
                data1.Add("Masuk ke aplikasi BRI Mobile dan pilih Mobile Banking BRI");
                data1.Add("Pilih menu Info");
                data1.Add("Pilih menu BRIVA");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX) dan masukkan jumlah");
                data1.Add("Masukkan PIN Mobile/SMS Banking BRI");
                data1.Add("Anda akan mendapatkan notifikasi pembayaran melalui SMS");

                List<string> data2 = new List<string>();
                data2.Add("Login pada halaman Internet Banking BRI");
                data2.Add("Pilih menu Pembayaran");
                data2.Add("Pilih menu BRIVA");
                data2.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX) dan masukkan jumlah");
                data2.Add("Masukkan password Internet Banking BRI");
                data2.Add("Masukkan mToken Internet Banking BRI");
                data2.Add("Anda akan mendapatkan notifikasi pembayaran");

                List<string> data3 = new List<string>();
                data3.Add("Ambil nomor antrian transaksi Teller dan isi slip setoran");
                data3.Add("Serahkan slip dan jumlah setoran kepada Teller BRI");
                data3.Add("Teller BRI akan melakukan validasi transaksi");
                data3.Add("Simpan slip setoran hasil validasi sebagai bukti pembayaran");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
                listDataChild.Add(listDataHeader[2], data2);
                listDataChild.Add(listDataHeader[3], data3);
            }
            // Two groups, ATM and online banking, with seven steps each.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Mandiri Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("Mandiri Online");

                List<string> data = new List<string>();
                data.Add("Masukkan kartu ATM dan Pin");
                data.Add("Pilih Menu Bayar/Beli");
                data.Add("Pilih menu Lainnya, hingga menemukan menu Multipayment");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Masukkan Angka 1 untuk memilih tagihan, lalu pilih tombol Ya");
                data.Add("Akan muncul konfirmasi pembayaran, lalu pilih tombol Ya");
                data.Add("Simpan struk sebagai bukti pembayaran anda");

                List<string> data1 = new List<string>();
                data1.Add("Login Mandiri Online dengan memasukkan username dan password");
                data1.Add("Pilih menu Pembayaran");
                data1.Add("Pilih menu Multipayment");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("setelah muncul tagihan, pilih Konfirmasi");
                data1.Add("Masukkan PIN/ challange code token");
                data1.Add("Transaksi selesai, simpan bukti bayar anda");


                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
            }
            // Two groups; the ATM list has six steps and the mobile list four.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Danamon Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("D-mobile (Mobile Banking)");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM Danamon & PIN.");
                data.Add("Pilih menu Pembayaran > menu Lainnya > menu Virtual Account");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Di halaman konfirmasi, pastikan detil pembayaran sudah sesuai seperti No VA, Nama, Institusi, dan Total Tagihan.");
                data.Add("Pilih Ya untuk memproses transaksi.");
                data.Add("Simpan struk sebagai bukti pembayaran anda");


                List<string> data1 = new List<string>();
                data1.Add("Akses D-mobile melalui handphone Anda.");
                data1.Add("Masukkan User ID dan password.");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("Akan muncul rincian pembayaran Anda. Jika sudah benar, masukan Pin transaksi Anda.");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
            }
            // Three groups, ATM, internet banking and mobile banking, with five, six and eight
            // steps.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Permata Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("Internet Banking");
                listDataHeader.Add("Mobile Banking");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM Permata & PIN.");
                data.Add("pilih menu Transaksi Lainnya. Setelah itu klik menu Transfer lalu klik menu Rek NSB Lain Permata");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Kemudian masukkan jumlah nominal transaksi sesuai dengan invoice yang ditagihkan pada anda. Setelah itu pilih Benar");
                data.Add("Lalu pilih rekening anda. Tunggu sebentar hingga muncul konfirmasi pembayaran. Kemudian pilih Ya");

                List<string> data1 = new List<string>();
                data1.Add("Login internet banking kemudian pilih Menu Pembayaran");
                data1.Add("Lalu pilih sub menu Pembayaran Tagihan dan klik Virtual Account");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("Masukkan jumlah nominal tagihan pada bagian Total Pembayaran sesuai dengan invoice yang dikirimkan. Kemudian klik Submit");
                data1.Add("Tunggu sebentar hingga anda memperoleh SMS notifikasi yang berisi sebuah KODE. Nah, setelah itu masukkan KODE tersebut");
                data1.Add("Proses transfer internet banking telah selesai");

                List<string> data2 = new List<string>();
                data2.Add("Silahkan login mobile banking yang dimiliki Permata Bank");
                data2.Add("Lalu klik Menu Pembayaran Tagihan dan pilih Menu Virtual Account");
                data2.Add("Kemudian pilih Tagihan Anda dan pilih Daftar Tagihan Baru");
                data2.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data2.Add("Masukkan Nama Pengingat setelah itu klik Lanjut. Apabila selesai silahkan klik Konfirmasi");
                data2.Add("Masukkan jumlah nominal tagihan sesuai dengan invoice. Apabila selesai silahkan klik Konfirmasi");
                data2.Add("Masukkan Response Code dan klik Konfirmasi apabila telah selesai");
                data2.Add("Proses transfer telah selesai");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
                listDataChild.Add(listDataHeader[2], data2);
            }
            // Same three group titles as the branch above but different steps. Titles can repeat
            // across branches without conflict because only one branch fills the dictionary.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Maybank Virtual Account"))
            {
                listDataHeader.Add("ATM");
                listDataHeader.Add("Internet Banking");
                listDataHeader.Add("Mobile Banking");

                List<string> data = new List<string>();
                data.Add("Silahkan pilih menu Pembayaran/ Topup Pulsa");
                data.Add("Setelah itu, pilih menu Virtual Account");
                data.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data.Add("Tunggu sebentar hingga muncul konfirmasi pembayaran. Lalu masukkan jumlah pembayaran.");
                data.Add("Proses transfer telah selesai");

                List<string> data1 = new List<string>();
                data1.Add("Masuk ke situs https://m2u.maybank.co.id.");
                data1.Add("Lakukan log in dengan akun Maybank Internet Banking Agan.");
                data1.Add("Pilih tab Rekening dan Transaksi.");
                data1.Add("Klik Maybank Virtual Account.");
                data1.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data1.Add("Masukkan jumlah sesuai dengan tagihan Agan.");
                data1.Add("Masukkan SMS Token atau TAC, kemudian klik Setuju");
                data1.Add("Transaksi Selesai.");

                List<string> data2 = new List<string>();
                data2.Add("Buka Aplikasi Maybank Mobile Banking.");
                data2.Add("Lakukan log in pada Maybank Mobile Banking.");
                data2.Add("Pilih menu Transfer.");
                data2.Add("Klik Virtual Account");
                data2.Add("Masukkan nomor Virtual Account yang telah diberikan (lihat di data TRX)");
                data2.Add("Masukkan jumlah sesuai dengan tagihan Agan");
                data2.Add("Masukkan perintah yang diberikan lewat SMS.");
                data2.Add("Transaksi Selesai");

                listDataChild.Add(listDataHeader[0], data);
                listDataChild.Add(listDataHeader[1], data1);
                listDataChild.Add(listDataHeader[2], data2);

            }
            // A single ATM group of seven steps ending with the contact-support step at index 6.
            // That is the index the child-click handler checks for KodeBank "103" or "100".
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BCA"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM BCA & PIN");
                data.Add("Pilih menu Transaksi Lainnya > Transfer ");
                data.Add("Masukkan nomor rekening BCA tujuan yang akan ditransfer");
                data.Add("Masukkan jumlah nominal uang yang akan dikirim");
                data.Add("Layar ATM menampilkan data transaksi yang akan diproses. Baca dengan teliti dan tekan YA bila semua sudah benar.");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Same seven-step shape as the branch above, so its contact-support step is also at
            // index 6.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Mandiri"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan kartu ATM dan Pin");
                data.Add("Pilih menu Transaksi Lainnya > Transfer ");
                data.Add("Masukkan nomor rekening Mandiri tujuan yang akan ditransfer");
                data.Add("Masukkan jumlah nominal uang yang akan dikirim");
                data.Add("Layar ATM menampilkan data transaksi yang akan diproses. Baca dengan teliti dan tekan YA bila semua sudah benar.");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Store-counter payment: a single group of five steps with no contact-support step.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Alfa Group"))
            {
                listDataHeader.Add("Alfamart");

                List<string> data = new List<string>();
                data.Add("Kunjungi Alfamart Terdekat");
                data.Add("Informasikan kepada kasir bahwa anda ingin bayar JAMPI");
                data.Add("Tunjukkan kode pembayaran diatas kepada kasir (xxxxxxxxxxxxxxxx) 16 digit");
                data.Add("Kasir akan mengkonfirmasi jumlah Total Pembayaran");
                data.Add("Top up anda akan diproses secara otomatis dalam beberapa menit kedepan");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Another single counter-payment group of five steps.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Indomart Virtual Account"))
            {
                listDataHeader.Add("Indomart");

                List<string> data = new List<string>();
                data.Add("Kunjungi Indomart Terdekat");
                data.Add("Tanyakan Pada Kasir Untuk Melakukan Pembayaran");
                data.Add("Beri Nomor Virtual Account yang telah diberikan (lihat di data TRX),Kepada Kasir");
                data.Add("Bayar Sesuai Tagihan Anda");
                data.Add("Proses transfer telah selesai");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Seven-step ATM group whose last step, at index 6, is the contact-support step.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Muamalat"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM kedalam mulut mesin ATM");
                data.Add("Pilih bahasa yang ingin anda gunakan untuk panduan");
                data.Add("Masukan PIN");
                data.Add("Pilih menu Transaksi Lain > Transfer ");
                data.Add("Pilih transaksi yang akan digunakan");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // The same steps as the branch above, matched under a different bank name.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("BRI Syariah"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM kedalam mulut mesin ATM");
                data.Add("Pilih bahasa yang ingin anda gunakan untuk panduan");
                data.Add("Masukan PIN");
                data.Add("Pilih menu Transaksi Lain > Transfer ");
                data.Add("Pilih transaksi yang akan digunakan");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }
            // Again the same seven steps; these three branches differ only in the name they match.
            if (List.ListDataVirtualAccount.Items[0].NamaBank.Equals("Mega Syariah"))
            {
                listDataHeader.Add("ATM");

                List<string> data = new List<string>();
                data.Add("Masukkan Kartu ATM kedalam mulut mesin ATM");
                data.Add("Pilih bahasa yang ingin anda gunakan untuk panduan");
                data.Add("Masukan PIN");
                data.Add("Pilih menu Transaksi Lain > Transfer ");
                data.Add("Pilih transaksi yang akan digunakan");
                data.Add("Simpan struk transaksi sebagai bukti pembayaran");
                data.Add("Konfirmasi pembayaran dengan menghubungi cs kami (klik disini)  ");
                listDataChild.Add(listDataHeader[0], data);
            }

        }
    }
}
