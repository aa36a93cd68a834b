/*
 * Binds a list of transaction records to history rows and gives each row a popup menu whose
 * entries depend on the record's type and status. GetView inflates a row once, wires its menu
 * button to a single click handler, and stores the looked-up views in a ViewHolderDataTrx tag.
 * Every bind after that only refreshes text, colors and button visibility, and writes the current
 * position into the button's tag. The click handler reads that tag to find its record, so a
 * recycled row acts on the item it currently shows. Menu actions either open a receipt, ticket or
 * detail activity with fields split from the record's backslash-delimited strings, or show a
 * progress dialog and start a status or cancel request on a background task through HelperALDERIX
 * or HelperVirtualAccount.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using System.Threading.Tasks;
using RenreTix.DB;
using RenreTix.Helper;
using RenreTix.Hotel;
using RenreTix.Pesawat;
using RenreTix.List;
using RenreTix.PrepaidActivity;
using RenreTix.PPOBActivity;

namespace RenreTix.Adapter
{
	/// <summary>
	/// List adapter over DataTrx records. The indexer and Count read straight from the list given
	/// to the constructor, so each call sees that list's current contents.
	/// </summary>
	public class CustomListDataTrxAdapter : BaseAdapter<DataTrx>
	{
		//deklarasi variabel
		List<DataTrx> items;
		/// <summary>
		/// Activity that owns the rows. It is the context for popups and progress dialogs, and it
		/// starts every activity the menu opens.
		/// </summary>
		Activity contex;
		string[] data;
		/// <summary>
		/// Shared out target for Int32.TryParse in GetView. After a failed parse it holds 0, and
		/// that 0 becomes the shown total.
		/// </summary>
		int ResultOut = 0;

		/// <summary>
		/// Keeps the caller's list reference rather than a copy, so later binds read whatever the
		/// caller has put in that list.
		/// </summary>
		public CustomListDataTrxAdapter (List<DataTrx> items, Activity contex): base ()
		{
			this.items = items;
			this.contex = contex;
		}

		//item berdasarkan posisi
		public override DataTrx this [int position] => items [position];

		//jumlah item
		public override int Count => items.Count;

		//mendapatkan posisi dari item
		public override long GetItemId (int position)
		{
			// Ids are just positions. They shift when items are inserted or removed, so they do
			// not identify a record.
			return position;
		}

		//metod view holder
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			// Inflation and click wiring happen only here, once per new row. Reused views skip
			// this block and keep the handler attached when they were created.
			if (view == null) { // no view to re-use, create new
				view = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.historyData, parent, false);

				var txtNama = view.FindViewById<TextView> (Resource.Id.txtHistroyProduk);
				var txtTgl = view.FindViewById<TextView> (Resource.Id.txtHistoryTgl);
				var txtPesan = view.FindViewById<TextView> (Resource.Id.txtHistoryPesan);
				var txtStatus = view.FindViewById<TextView> (Resource.Id.lblHistoryStatus);
				var btnMenu = view.FindViewById<ImageButton> (Resource.Id.btnMenu);

				// The handler does not capture position. It reads the position written into the
				// button's tag at the end of each bind, so after recycling it acts on the item
				// currently shown.
				btnMenu.Click += delegate (object sender, EventArgs e) {
					int pos = (int)((ImageButton)sender).GetTag (Resource.Id.btnMenu);
					// A fresh popup is built on every tap, so menu items and MenuItemClick
					// handlers do not pile up across taps.
					PopupMenu popup = new PopupMenu (contex, btnMenu);

					//Produk Prepaid class
					if (items [pos].Tipe.Equals ("pulsa", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("data", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("TokenPLN", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("V-GAME", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("E-MONEY", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("GJC", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("GJD", StringComparison.OrdinalIgnoreCase) ||
					    items [pos].Tipe.Equals ("GRC", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("TCH", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("B", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("TBT", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("TBM", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("K", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("TP", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("OVO", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDHP", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDEXCE", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDET", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDKFC", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDKB", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDLOT", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("VDBREAD", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("HBRZ", StringComparison.OrdinalIgnoreCase) ||
						items [pos].Tipe.Equals ("DANA", StringComparison.OrdinalIgnoreCase)) {
						
						// These are prepaid-style types, matched case-insensitively. Pending rows
						// offer only a status check, and Sukses rows offer a receipt and a status
						// check. Any other status adds no items and shows no popup.
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								// The dialog is shown on the UI thread before the background task
								// starts. It is handed to the helper together with this adapter
								// and the row position.
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								// For pending rows the inbox id is the second backslash-separated
								// field of PesanReplay, e.g. "a\123\b" gives "123".
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									// dbAgent[0] is the first stored agent record, and its Pin
									// goes with the status request.
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							// Group ids tell the two items apart in the click handler: group 0 is
							// the receipt and group 1 is the status check.
							popup.Menu.Add (0, 0, 0, "Lihat Struk");
							popup.Menu.Add (1, 1, 1, "Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								if (arg1.Item.GroupId == 0) { //struk
									string[] data = items [pos].PesanReplay.Split ('\\');
                                    string[] dataProduk = items[pos].NamaProduk.Split('\\');
                                    // The receipt payload joins five fields with backslashes: the
                                    // first field of NamaProduk, the date, the total, the second
                                    // field of PesanReplay and the customer id. E.g. NamaProduk
                                    // "Pulsa 10\x", Tanggal "d", Total "10500", PesanReplay "r\77"
                                    // and IDPelanggan "0812" give "Pulsa 10\d\10500\77\0812".
                                    string dataStruk = dataProduk[0] + @"\" + items[pos].Tanggal + @"\" + items[pos].Total + @"\" + data[1] + @"\" + items[pos].IDPelanggan;
                                    Intent i = new Intent (contex, typeof(StrukPembelianActivity));
									i.PutExtra ("Data", dataStruk);
									contex.StartActivity (i);
								} else {
									//request
									ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
									var dbAgent = new data_agent (PathDB.PathDBAgen ());
									// Successful rows are re-checked by TrxID, not by the inbox id
									// taken from PesanReplay.
									var idInbox = items [pos].TrxID;
									// With no TrxID, the dialog just opened is closed again and no
									// request is sent.
									if (string.IsNullOrEmpty (idInbox)) {
										Utils.CloseProgressDialog (dialog);
										return;
									}
									Task.Run (() => {
										HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox, this, pos, 0);
									});
								}
							};
							popup.Show ();
						}
					} else if (items [pos].Tipe.Equals ("HP Pascabayar", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("TV BERLANGGANAN", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("TELKOM GROUP", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("PLN Pascabayar", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("MULTIFINANCE", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("PDAM", StringComparison.OrdinalIgnoreCase) || 
						items [pos].Tipe.Equals ("BPJS", StringComparison.OrdinalIgnoreCase)) {
						
						// Postpaid bill types use the same pending/Sukses split as prepaid. Their
						// receipt item opens a payment proof screen instead of the purchase
						// receipt.
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add (0, 0, 0, "Lihat Struk");
							popup.Menu.Add (1, 1, 1, "Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								if (arg1.Item.GroupId == 0) { //struk
									string[] dataProduk = items [pos].NamaProduk.Split ('\\');
									Intent i = new Intent (contex, typeof(BuktiPembayaranActivity));
									// The whole PesanReplay goes as a string array split on
									// backslashes, sent along with the type, product name and
									// customer id. IsSee "1" is set here in the same way as on the
									// ticket screens.
									i.PutStringArrayListExtra ("Data", items [pos].PesanReplay.Split ('\\'));
									i.PutExtra ("Tipe", items [pos].Tipe);
									i.PutExtra ("Produk", dataProduk[0]);
									i.PutExtra ("IdPelanggan", items [pos].IDPelanggan);
									i.PutExtra ("IsSee", "1");
									contex.StartActivity (i);
								} else {
									//request
									ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
									var dbAgent = new data_agent (PathDB.PathDBAgen ());
									var idInbox = items [pos].TrxID;
									if (string.IsNullOrEmpty (idInbox)) {
										Utils.CloseProgressDialog (dialog);
										return;
									}
									Task.Run (() => {
										HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox, this, pos, 0);
									});
								}
							};
						}
						popup.Show ();
					} else if (items [pos].Tipe.Equals ("kai")) {
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add (0, 0, 0, "Lihat Tiket");
							popup.Menu.Add (1, 1, 1, "Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								if (arg1.Item.GroupId == 0) { //struk
									var onds = false;
									// For train rows, IDPelanggan holds the order id that is
									// looked up in the local ticket store.
									var id_order = items [pos].IDPelanggan;
									var data_tiket = new data_tiket (PathDB.PathDBTiket ());
									// Every stored ticket whose IdOrder matches starts its own
									// TiketActivity, so duplicate records start several. onds only
									// records whether any ticket matched, so the not-found message
									// can be shown.
									for (int i = 0; i < data_tiket.Count; i++) {
										if (data_tiket [i].IdOrder.Equals (id_order)) {
											onds = true;
											Intent x = new Intent (contex, typeof(KAI.TiketActivity));
											x.PutExtra ("Data", data_tiket [i].Stiket);
											x.PutExtra ("IsSee", "1");
											contex.StartActivity (x);
										}
									}
									if (!onds) {
										Utils.PopUpReplay ("Tiket tidak ditemukan,harap hubungi cs", contex);
									}
								} else {
									//request
									ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
									var dbAgent = new data_agent (PathDB.PathDBAgen ());
									var idInbox = items [pos].TrxID;
									if (string.IsNullOrEmpty (idInbox)) {
										Utils.CloseProgressDialog (dialog);
										return;
									}
									Task.Run (() => {
										HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox, this, pos, 0);
									});
								}
							};
							popup.Show ();
						}
					} else if (items [pos].Tipe.Equals ("htl")) {
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							// Successful hotel rows offer only the ticket view, so this handler
							// needs no group id check.
							popup.Menu.Add ("Lihat Tiket");
							popup.MenuItemClick += (s1, arg1) => {
								var exsist = false;
								var id_order = items [pos].IDPelanggan;
								var data_tiket = new data_tiket (PathDB.PathDBTiket ());
								for (int i = 0; i < data_tiket.Count; i++) {
									if (data_tiket [i].IdOrder.Equals (id_order)) {
										exsist = true;
										Intent x = new Intent (contex, typeof(Hotel.TiketActivity));
										x.PutExtra ("Data", data_tiket [i].Stiket);
										x.PutExtra ("IsSee", "1");
										contex.StartActivity (x);
									}
								}
								if (!exsist) {
									Utils.PopUpReplay ("Tiket tidak ditemukan,harap hubungi cs", contex);
								}
							};
							popup.Show ();
						}
					} else if (items [pos].Tipe.Equals ("hotdi")) {
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add (0, 0, 0, "Lihat Tiket");
							popup.Menu.Add (1, 1, 1, "Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								if (arg1.Item.GroupId == 0) { //struk
									var exsist = false;
									var id_order = items [pos].IDPelanggan;
									var data_tiket = new data_tiket (PathDB.PathDBTiket ());
									for (int i = 0; i < data_tiket.Count; i++) {
										if (data_tiket [i].IdOrder.Equals (id_order)) {
											exsist = true;
											// The intent is built on the application context but
											// started from the activity. Its payload is the stored
											// ticket, a backslash, and the second field of
											// PesanReplay, e.g. "T" and "r\55" give "T\55".
											var n = new Intent (Android.App.Application.Context, typeof(HotelRaldania.HotelTicketActivity));
											n.PutExtra ("Data", data_tiket [i].Stiket + "\\" + items [pos].PesanReplay.Split ('\\')[1]);
											n.PutExtra ("IsSee", "1");
											contex.StartActivity (n);
										}
									}
									if (!exsist) {
										Utils.PopUpReplay ("Tiket tidak ditemukan,harap hubungi cs", contex);
									}
								} else {
									//request
									ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
									var dbAgent = new data_agent (PathDB.PathDBAgen ());
									var idInbox = items [pos].TrxID;
									if (string.IsNullOrEmpty (idInbox)) {
										Utils.CloseProgressDialog (dialog);
										return;
									}
									Task.Run (() => {
										HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox, this, pos, 0);
									});
								}
							};
							popup.Show ();
						}
					} else if (items [pos].Tipe.Equals ("pst")) {
						if (items [pos].Status.Equals ("pending", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add ("Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								var dbAgent = new data_agent (PathDB.PathDBAgen ());
								string[] idInbox = items [pos].PesanReplay.Split ('\\');
								Task.Run (() => {
									HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox [1], this, pos, 0);
								});
							};
							popup.Show ();
						} else if (items [pos].Status.Equals ("Sukses", StringComparison.OrdinalIgnoreCase)) {
							popup.Menu.Add (0, 0, 0, "Lihat Tiket");
							popup.Menu.Add (1, 1, 1, "Cek Status");
							popup.MenuItemClick += (s1, arg1) => {
								if (arg1.Item.GroupId == 0) { //struk
									// Flight tickets use the same order-id lookup as train and
									// hotel tickets but open Pesawat.TiketActivity.
									var exsist = false;
									var id_order = items [pos].IDPelanggan;
									var data_tiket = new data_tiket (PathDB.PathDBTiket ());
									for (int i = 0; i < data_tiket.Count; i++) {
										if (data_tiket [i].IdOrder.Equals (id_order)) {
											exsist = true;
											Intent x = new Intent (contex, typeof(Pesawat.TiketActivity));
											x.PutExtra ("Data", data_tiket [i].Stiket);
											x.PutExtra ("IsSee", "1");
											contex.StartActivity (x);
										}
									}
									if (!exsist) {
										Utils.PopUpReplay ("Tiket tidak ditemukan,harap hubungi cs", contex);
									}
								} else {
									//request
									ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
									var dbAgent = new data_agent (PathDB.PathDBAgen ());
									var idInbox = items [pos].TrxID;
									if (string.IsNullOrEmpty (idInbox)) {
										Utils.CloseProgressDialog (dialog);
										return;
									}
									Task.Run (() => {
										HelperALDERIX.GetPrepaidStatus (dialog, contex, dbAgent [0].Pin, idInbox, this, pos, 0);
									});
								}
							};
							popup.Show ();
						}
					} else if (items [pos].Tipe.Equals ("VA")) {
						// Virtual account rows get Refresh and cancel whatever their status, and
						// the group id picks which one runs.
						popup.Menu.Add (0, 0, 0, "Refresh");
						popup.Menu.Add (1, 1, 1, "Batalkan Transaksi");
						popup.MenuItemClick += (s1, arg1) => {
							// If the customer id equals the first agent's KodeAgent, neither item
							// does anything and no dialog is opened.
							if (items [pos].IDPelanggan == ListAgent.Items [0].KodeAgent) {
								return;
							}
							ProgressDialog dialog = Utils.SetProgressDialog(contex, "", "Mohon Tunggu...", true, false);
							if (arg1.Item.GroupId == 0) {
								//status request
								Task.Run(() => 
								{
									// The split happens inside the task. The third and fifth
									// backslash fields go to the status request along with the
									// customer id, e.g. "a\b\C\d\E" passes "C" and "E".
									var data = items[pos].PesanReplay.Split('\\');
									HelperVirtualAccount.getVirtualAccountStatus(dialog, contex, data[2],
										items[pos].IDPelanggan, data[4],this, pos);
								});
							} else {
								//cancel request
								Task.Run(() =>
								{
									// The cancel request sends the row's customer id and its raw
									// Total string.
									HelperVirtualAccount.CancleVirtualAccount(dialog, contex, items[pos].IDPelanggan, items[pos].Total, this, pos);
								});
							}
						};
						popup.Show();
					} else if (items [pos].Tipe.Equals ("Transfer")) {
						// Transfer rows offer a status check and a detail screen whatever their
						// status.
						popup.Menu.Add (0, 0, 0, "Cek Status");
						popup.Menu.Add (1, 1, 1, "Lihat Detail");
						popup.MenuItemClick += (s1, arg1) => {
							if (arg1.Item.GroupId == 0) {
								//status request
								ProgressDialog dialog = Utils.SetProgressDialog (contex, "", "Mohon Tunggu...", true, false);
								Task.Run (() => {
									var data = items [pos].PesanReplay.Split ('\\');
									// The second field of PesanReplay must parse as an int, e.g.
									// "x\42\50000" gives 42. Unlike the other status calls, this
									// one does not receive the adapter.
									HelperVirtualAccount.getTiketDepositStatus (dialog, contex,Convert.ToInt32 (data [1]), pos, 1);
								});
							} else {
								//detail
								var data = items [pos].PesanReplay.Split ('\\');
								Intent i = new Intent (contex, typeof(Deposit.InfoTiketDepositActivity));
								i.PutExtra ("Nominal", data [2]);
								i.PutExtra ("IsDataTrx", "1");
								contex.StartActivity (i);
							}
						};
						popup.Show ();
					}
				};

				// The holder keeps the looked-up views so later binds skip FindViewById. It is
				// created only together with a new view.
				view.Tag = new ViewHolderDataTrx {
					NamaProduk = txtNama,
					Tanggal = txtTgl,
					Pesan = txtPesan,
					Status = txtStatus,
					btnMenu = btnMenu
				};
			}
			var holder = (ViewHolderDataTrx)view.Tag;
			// An empty or null Total shows 0, and a numeric string is shown as parsed. Anything
			// else fails TryParse, which leaves ResultOut at 0. E.g. "15000" gives
			// ToRupiah(15000), while "15.000" fails the default integer parse and gives
			// ToRupiah(0).
			var getTotal = !string.IsNullOrEmpty (items [position].Total) ? (Int32.TryParse (items [position].Total, out ResultOut) ? Utils.ToRupiah (Convert.ToInt32 (items [position].Total)) : Utils.ToRupiah (ResultOut)) : Utils.ToRupiah (0);
            var dataProduk = items[position].NamaProduk.Split('\\');
            // The row title is the first backslash field of NamaProduk, then " - ", then the
            // formatted total. E.g. "Pulsa 10\x" with 15000 gives "Pulsa 10 - " followed by
            // ToRupiah(15000).
            holder.NamaProduk.Text = dataProduk[0] + " - " + getTotal;
			holder.Status.Text = items [position].Status;
			holder.Tanggal.Text = items [position].Tanggal;
			holder.Pesan.Text = items [position].PesanTampilan;

			// Status checks here are case-sensitive, while the menu matches status
			// case-insensitively. A successful VA, TrfDeposit or Transfer row hides its button,
			// and Invisible still keeps the button's layout space.
			if (items [position].Status.Equals ("Sukses")) {
				if (items [position].Tipe.Equals ("VA") || items [position].Tipe.Equals ("TrfDeposit") || items [position].Tipe.Equals ("Transfer")) {
					holder.btnMenu.Visibility = ViewStates.Invisible;
				} else {
					holder.btnMenu.Visibility = ViewStates.Visible;
				}
				holder.Status.SetTextColor (Android.Graphics.Color.ParseColor ("#2CA749"));
			} else if (items [position].Status.Equals ("Pending")) {
				// Only the displayed text changes. The record's Status stays "Pending", which is
				// what the menu matches.
				holder.Status.Text = "Menunggu";
				holder.Status.SetTextColor (Android.Graphics.Color.ParseColor ("#F69249"));
				holder.btnMenu.Visibility = ViewStates.Visible;
			} else if (items [position].Status.Equals ("Gagal")) {
				holder.Status.SetTextColor (Android.Graphics.Color.ParseColor ("#FF0000"));
				holder.btnMenu.Visibility = ViewStates.Invisible;
			}
			// The tag is written on every bind, including reuse, so the click handler reads the
			// current position. The button's resource id doubles as the tag key.
			holder.btnMenu.SetTag (Resource.Id.btnMenu, position);
			return view;
		}
	}
}
