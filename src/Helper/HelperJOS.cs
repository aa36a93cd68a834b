/*
 * Signs an agent in, loads products, balances, commission, points, downlines, transaction records
 * and a few other services by building Jos.Client request objects and calling Send(), which
 * returns a reply string. Each reply is split on backslash into records or fields and on '|' into
 * columns, then copied into the static lists under RenreTix.List before an activity is started or
 * a popup is shown. The static dbAgent field holds the stored device record: most methods reload
 * it from PathDB.PathDBAgen() and read record 0 for device ID, key, phone, agent code and PIN.
 * ListAgent.Items[0], added by GetAgent, supplies the agent code and phone number that many later
 * requests read, so GetAgent must succeed first. Prepaid purchases go through SaveDataTrx, then
 * the recharge request, then EditDataTrx; GetDataTrx and GetPrepaidStatus later re-check and
 * update those saved records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.App;
using Android.Graphics;
using RenreTix.DB;
using RenreTix.List;
using RenreTix.Adapter;
using RenreTix.OTP;
using RenreTix.PrepaidActivity;
using RenreTix.Setting;
using RenreTix.Web;
using RenreTix.PPOBActivity;
using RenreTix.FragmentCollection;

namespace RenreTix.Helper {
    /// <summary>
    /// JOS HELPER.
    /// </summary>
    public class HelperALDERIX {
        /// <summary>
        /// The db agent.
        /// </summary>
        internal static data_agent dbAgent = new data_agent(PathDB.PathDBAgen());

        /// <summary>
        /// Gets the agent async.
        /// </summary>
        /// <returns>The agent async.</returns>
        /// <param name="NoHandphone">No handphone.</param>
        /// <param name="Pin">Pin.</param>
        /// <param name="activity">Activity.</param>
        internal static void GetAgent(string NoHandphone, string Pin, Activity activity ,Action act ) {
            // Logs in with the phone number and PIN plus the device ID and key from stored record
            // 0, so a device record must exist, as OtpAktivasi creates. The reply is split on
            // backslash; a reply with at least seven fields counts as a successful login and
            // anything shorter is treated as an error message.
            string saldo = new Jos.Client.Agen.Login() {

                NoHp = NoHandphone,
                Pin = Pin,
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys,
                IsAutoLogin = true,
                IsLoginWeb = false
            }.Send();
            // On success, field 1 is the agent code, field 2 the name, field 3 the registration
            // date as a tick count and field 4 the address. For example
            // "x\A01\Name\637000000000000000\Street\..." gives agent code "A01".
            string[] split = saldo.Split('\\');
            if (split.Length>=7) {
                // Field 3 is read as a raw DateTime tick count; a non-numeric value makes
                // Convert.ToInt64 throw, which aborts the login before anything is added to the
                // list.
                DateTime date = new DateTime(Convert.ToInt64(split[3]));
                // A second request fetches the balance for the code returned by the login. Its
                // reply fields 0, 1 and 2 are Saldo, Point and Komisi, the same layout that
                // GetSaldo reads.
                string[] items = new Jos.Client.Agen.SaldoAgen() {

                    KodeAgen = split[1],
                    Pin = Pin
                }.Send().Split('\\');


                // The agent is appended, not replacing earlier entries, while every other method
                // reads Items[0]. NoHandphone is filled with the agent code from field 1, and
                // SaveDataTrx and GetDataTrx later send it as NoHp.
                List.ListAgent.Items.Add(new DataAgent {

                    KodeAgent = split[1],
                    NamaAgent = split[2],
                    TanggalTerdaftar = date.ToString("dd-MM-yyyy"),
                    Alamat = split[4],
                    Saldo = items[0],
                    NoHandphone = split[1],
                    Point = items[1],
                    Komisi = items[2]
                });



                // Commission and point history load on thread-pool tasks with no progress dialog
                // and today's date. Passing tipe 0 makes GetHistoryKomisi call GetHistoryPoin in
                // turn once it finishes.
                Task.Run(()=> HelperALDERIX.GetHistoryKomisi(null, activity, DateTime.Now.ToString("yyyy-MM-dd"), 0));
                Task.Run(()=> HelperALDERIX.GetHistoryPoin(null, activity, DateTime.Now.ToString("yyyy-MM-dd")));


                // The toast has to be shown from the UI thread, and it greets the first agent in
                // the list.
                activity.RunOnUiThread(() => {

                    Toast.MakeText(activity, "Hallo, " + List.ListAgent.Items[0].NamaAgent, ToastLength.Short).Show();
                });

            }else{
                // Error replies are handled on the UI thread, and each branch expects the message
                // in field 1. The checks run in order, and each matching branch returns so only
                // one reaction happens.
                activity.RunOnUiThread(() => {

                    // "Unautorized" is compared without regard to case, in the spelling the reply
                    // uses. Confirming the popup runs GotoOTP, which drops the stored device
                    // record so the phone must be activated again.
                    if (split[1].Equals("Unautorized",StringComparison.InvariantCultureIgnoreCase)) {

                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", activity, () =>  HelperALDERIX.GotoOTP(activity));

                        return;
                    }
                    // IndexOf with no comparison type is case-sensitive and culture-sensitive, so
                    // only a message containing "Pembaharuan" in that exact case sends the user to
                    // the store page.
                    if (split[1].IndexOf("Pembaharuan") >= 0) {
                        Utils.PopUpReplay(split[1], activity,()=>HelperALDERIX.GotoStore(activity));
                        return;
                    }
                    // A wrong PIN shows no popup; GotoLogin blanks the stored PIN and returns to
                    // the login screen.
                    if (split[1].Equals("PIN salah",StringComparison.InvariantCultureIgnoreCase)) {

                        HelperALDERIX.GotoLogin(activity);

                        return;
                    }
                    // Any other message is shown as a plain popup with no follow-up action.
                    Utils.PopUpReplay(split[1], activity);
                });

            }
        }
        /// <summary>
        /// Gotos the store.
        /// </summary>
        /// <param name="act">Act.</param>
        internal static void GotoStore(Activity act) {
            // The market: scheme opens the store app directly. If no app on the device handles it,
            // StartActivity throws ActivityNotFoundException and the same listing is opened as a
            // web address instead.
            try {
                act.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=jos.myralvetec")));
            } catch (ActivityNotFoundException) {
                act.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=jos.myralvetec")));
            }
        }
        /// <summary>
        /// Gotos the login.
        /// </summary>
        /// <param name="act">Act.</param>
        internal static void GotoLogin(Activity act) {

            // Reloads the device database and writes back record 0 with the same phone, agent
            // code, device ID and key but an empty PIN. GetProduct treats an empty stored PIN as
            // not logged in, so this acts as a logout.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            Agent agent = new Agent("", "", "", dbAgent[0].DeviceID, dbAgent[0].Keys);
            agent.NoHP = dbAgent[0].NoHP;
            agent.Pin ="";
            agent.KodeAgen = dbAgent[0].KodeAgen;
            agent.DeviceID = dbAgent[0].DeviceID;
            agent.Keys = dbAgent[0].Keys;
            dbAgent[0] = agent;

            // ClearTop means that if LoginActivity is already in the task, the activities above it
            // are finished rather than a second login screen being stacked.
            Intent mainIntent = new Intent(act, typeof(LoginActivity));
            mainIntent.AddFlags(ActivityFlags.ClearTop);
            act.StartActivity(mainIntent);
        }
        /// <summary>
        /// Gotos the OTP.
        /// </summary>
        /// <param name="act">Act.</param>
        internal static void GotoOTP(Activity act){
            // Removes the first record from the list held by MainActivity.dbAgent, which drops the
            // stored device ID and key. OtpAktivasi adds a new record after a successful
            // activation.
            MainActivity.dbAgent.RemoveAt(0);

            Intent mainIntent = new Intent(act, typeof(OTP_Home));
            mainIntent.AddFlags(ActivityFlags.ClearTop);
            act.StartActivity(mainIntent);
        }
        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="ctx">Ctx.</param>
        /// <param name="act">Act.</param>
        /// <param name="type">Type.</param>
        internal static void GetProduct(ProgressDialog ProgressDialog, Activity activity,Context ctx, Action act,int type) {
            // Sends the stored agent code and PIN only when a PIN is stored; otherwise IsLogin
            // stays 0 and empty credentials are sent.
            dbAgent = new data_agent(PathDB.PathDBAgen());

            int IsLogin = 0;
            string KodeAgen="";
            string Pin = "";
            // The non-short-circuit | evaluates both tests, and the condition is true whenever the
            // PIN is non-empty. For example "" gives false | false, so IsLogin stays 0, while " "
            // gives true | false, so it becomes 1.
            if (!string.IsNullOrEmpty(dbAgent[0].Pin) | !string.IsNullOrWhiteSpace(dbAgent[0].Pin)) {
                IsLogin = 1;
                KodeAgen = dbAgent[0].KodeAgen;
                Pin = dbAgent[0].Pin;
            }

            string data = new Jos.Client.Product.Prepaid{
                KodeAgen = KodeAgen,
                Pin = Pin,
                IsLogin = IsLogin,
                IsMyJos = 1,
            }.Send();



            // Records are separated by backslash and columns by '|'. Only records with exactly
            // seven columns are kept and column 4 is not used, so a malformed record is skipped
            // without any message.
            string[] dataspl = data.Split('\\');

            foreach (string i in dataspl) {

                string[] spl = i.Split('|');

                if (spl.Length.Equals(7)) {
                    // Products are appended to ListProduct.Items; nothing here clears the list
                    // first, so calling this again adds the same products a second time.
                    List.ListProduct.Items.Add(new Produk {
                        KodeOperator = spl[0],
                        kodeProduk = spl[1],
                        NamaProduk = spl[2],
                        HargaJual = spl[3],
                        Promo = spl[5],
                        Status = spl[6],
                    });
                }
            }
            // Type 1, 2, 6 and 7 each pass a different operator code to
            // AlderixUtils.AddProductPrepaid before the screen is chosen; the other types pass
            // none.
            if (type == 1) {
                AlderixUtils.AddProductPrepaid("PLN");
            }
            if (type == 2) {
                AlderixUtils.AddProductPrepaid("V-GAME");
            }
            if (type == 6) {
                AlderixUtils.AddProductPrepaid("B");
            }
            if (type == 7) {
                AlderixUtils.AddProductPrepaid("TB");
            }

            // Types 1, 2 and 6 open PrepaidBuyActivity, types 3 to 5 and 7 to 10 open
            // ProdukListActivity, and any other value, including 0, falls through to
            // PulsaDataActivity. For example type 7 first adds "TB" products and then opens the
            // list with "Saldo Bioskop".
            if (type == 1 || type == 2 || type == 6) {
                Intent i = new Intent(ctx, typeof(PrepaidActivity.PrepaidBuyActivity));
                ctx.StartActivity(i);

                return;
            }
            else if (type == 3 || type == 4 || type == 5 || type == 7 ||type == 8 || type == 9 || type == 10) {
                // The "Produk" extra tells the list screen which category to show: 3 "E-TOLL", 4
                // "Go-Jek", 5 "Grab", 7 "Saldo Bioskop", 8 "Voucher TV", 9 "Voucher Deal", 10
                // "Other".
                Intent i = new Intent(ctx, typeof(PrepaidActivity.ProdukListActivity));
                if (type == 3) {

                    i.PutExtra("Produk", "E-TOLL");
                }
                if (type == 4) {

                    i.PutExtra("Produk", "Go-Jek");
                }
                if (type == 5) {

                    i.PutExtra("Produk", "Grab");
                }
                if (type == 7) {

                    i.PutExtra("Produk", "Saldo Bioskop");
                }
                if (type == 8) {

                    i.PutExtra("Produk", "Voucher TV");
                }
                if (type == 9) {

                    i.PutExtra("Produk", "Voucher Deal");
                }
                if (type == 10) {

                    i.PutExtra("Produk", "Other");
                }


                ctx.StartActivity(i);
                return;
            } else {
                Intent i = new Intent(ctx, typeof(PrepaidActivity.PulsaDataActivity));
                ctx.StartActivity(i);

                return;
            }
        }
        /// <summary>
        /// Gets the prepaid status.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="PIN">PIN.</param>
        /// <param name="InboxID">Inbox I.</param>
        /// <param name="adapter">Adapter.</param>
        /// <param name="position">Position.</param>
        /// <param name="tipe">Tipe.</param>
        internal static void GetPrepaidStatus(ProgressDialog ProgressDialog, Activity activity,string PIN, string InboxID,CustomListDataTrxAdapter adapter, int position,int tipe) {
            // TrxPrepaid saves NamaProduk as "name\code", so index 1 is the product code sent with
            // the check. For "Pulsa 10K\S10" KodeProduk becomes "S10"; a record with no backslash
            // sends an empty code.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string[] TransactionID = List.ListDataTrx.Items[position].NamaProduk.Split('\\');
            string KodeProduk = string.Empty;
            if (TransactionID.Length > 1) {
                KodeProduk = TransactionID[1];
            }



            // The check uses the agent code from ListAgent.Items[0], the PIN argument, InboxID as
            // the transaction ID and the entry's customer number as the destination.
            string cek = new Jos.Client.Trx.CekStatus {

                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = PIN,
                TrxId = InboxID,
                Tujuan = List.ListDataTrx.Items[position].IDPelanggan,
                KodeProduk=KodeProduk

            }.Send();

            // Field 0 of the reply selects the outcome: SUKSES, GAGAL or Pending, compared without
            // regard to case, and anything else is handled by the final else.
            string[] CheckStatus = cek.Split('\\');

            if (CheckStatus[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {
                // These types share one success rule: field 1 of the reply is the serial number
                // and field 3 the destination, so the reply needs at least four fields.
                if (List.ListDataTrx.Items[position].Tipe.Equals("pulsa", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("data", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TokenPLN", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("V-GAME", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("E-MONEY", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GJC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GJD", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GRC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TCH", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("B", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TBT", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TBM", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("K", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("OVO", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDHP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDEXCE", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDET", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDKFC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDKB", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDLOT", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDBREAD", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("HBRZ", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("DANA", StringComparison.InvariantCultureIgnoreCase)
                   ) {
                    // The stored display message labels field 3 as "Id.Pelanggan" for TokenPLN and
                    // as "Tujuan" for every other type in this group.
                    if (!List.ListDataTrx.Items[position].Tipe.Equals("TokenPLN", StringComparison.InvariantCultureIgnoreCase))
                        HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, "SN: " + CheckStatus[1] + ", Tujuan: " + CheckStatus[3], List.ListDataTrx.Items[position].TrxID);
                    else
                        HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, "SN: " + CheckStatus[1] + ", Id.Pelanggan : " + CheckStatus[3], List.ListDataTrx.Items[position].TrxID);

                    // The balance is refreshed with the stored PIN, not the PIN argument, and the
                    // list entry is then updated in place so the transaction page refresh at the
                    // end shows the new status without fetching again.
                    HelperALDERIX.GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);

                    List.ListDataTrx.Items[position].Status = "Sukses";
                    List.ListDataTrx.Items[position].PesanTampilan = "SN: " + CheckStatus[1] + " ,Tujuan: " + CheckStatus[3];
                    List.ListDataTrx.Items[position].PesanReplay = cek;


                }
                else if (List.ListDataTrx.Items[position].Tipe.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("PDAM", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("BPJS", StringComparison.InvariantCultureIgnoreCase)
                       )
                {

                    // Bill payments build their message from the product name in TransactionID[0]
                    // and the customer number. For example "PDAM" and "123" give "Pembayaran PDAM
                    // Ke Nomor 123 Berhasil".
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, "Pembayaran " + TransactionID[0] + " Ke Nomor " + List.ListDataTrx.Items[position].IDPelanggan + " Berhasil", List.ListDataTrx.Items[position].TrxID);
                    HelperALDERIX.GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Sukses";
                    List.ListDataTrx.Items[position].PesanTampilan = "Pembayaran " + TransactionID[0] + " Ke Nomor " + List.ListDataTrx.Items[position].IDPelanggan + " Berhasil";
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                } else if (List.ListDataTrx.Items[position].Tipe.Equals("pst", StringComparison.InvariantCultureIgnoreCase)) {

                    // Flight bookings keep their existing display message, and the mail is sent by
                    // HelperPesawat on a background task while the balance refresh continues here.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek,List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    Task.Run(() => HelperPesawat.SendMailPesawat(null,activity));

                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Sukses";
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                } else if (List.ListDataTrx.Items[position].Tipe.Equals("kai", StringComparison.InvariantCultureIgnoreCase)||
                    List.ListDataTrx.Items[position].Tipe.Equals("htl", StringComparison.InvariantCultureIgnoreCase)) {

                    // Train and hotel bookings keep their existing display message; only the
                    // status and raw reply are replaced.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Sukses";
                    List.ListDataTrx.Items[position].PesanReplay = cek;



                }
                else if (List.ListDataTrx.Items[position].Tipe.Equals("htl", StringComparison.InvariantCultureIgnoreCase)) {

                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Sukses";
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                }else if (List.ListDataTrx.Items[position].Tipe.Equals("hotdi", StringComparison.InvariantCultureIgnoreCase)) {

                    // This type also keeps its existing display message; the raw reply and status
                    // are updated after the balance refresh.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Sukses", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                    List.ListDataTrx.Items[position].Status = "Sukses";
                }

            } else if (CheckStatus[0].Equals("GAGAL",StringComparison.InvariantCultureIgnoreCase)) {
                // When the reply asks the user to contact customer service, the record is left
                // unchanged both on the server and in the list.
                if (CheckStatus[1].Equals("Mohon Hubungi Customer Service...",StringComparison.InvariantCultureIgnoreCase)) {
                    Utils.CloseProgressDialog(ProgressDialog);

                    Utils.PopUpReplay("Cek Status Gagal " + CheckStatus[1],activity);
                    return;
                }
                // A failed prepaid item is stored as "Tujuan <customer> <reason>" with the reason
                // from field 1; no balance refresh happens in this group.
                if (List.ListDataTrx.Items[position].Tipe.Equals("pulsa", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("data", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TokenPLN", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("V-GAME", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("E-MONEY", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GJC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GJD", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("GRC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TCH", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("B", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TBT", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TBM", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("K", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("OVO", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDHP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDEXCE", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDET", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDKFC", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDKB", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDLOT", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("VDBREAD", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("HBRZ", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("DANA", StringComparison.InvariantCultureIgnoreCase)
                    ) {

                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", cek, "Tujuan " + List.ListDataTrx.Items[position].IDPelanggan + " " + CheckStatus[1], List.ListDataTrx.Items[position].TrxID);

                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = "Tujuan " + List.ListDataTrx.Items[position].IDPelanggan + " " + CheckStatus[1];
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                    Utils.PopUpReplay("Gagal " + CheckStatus[1], activity);
                } else if (List.ListDataTrx.Items[position].Tipe.Equals("HP Pascabayar", StringComparison.InvariantCultureIgnoreCase) ||
                       List.ListDataTrx.Items[position].Tipe.Equals("TV BERLANGGANAN", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("TELKOM GROUP", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("PLN Pascabayar", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("MULTIFINANCE", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("PDAM", StringComparison.InvariantCultureIgnoreCase) ||
                        List.ListDataTrx.Items[position].Tipe.Equals("BPJS", StringComparison.InvariantCultureIgnoreCase)
                       )
                {
                    // For bill payments the stored message puts the reason first, as in "<reason>
                    // Ke Nomor 123".
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", cek, CheckStatus[1] + " Ke Nomor " + List.ListDataTrx.Items[position].IDPelanggan, List.ListDataTrx.Items[position].TrxID);
                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = CheckStatus[1] + " Ke Nomor " + List.ListDataTrx.Items[position].IDPelanggan;
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                    Utils.PopUpReplay("Gagal " + CheckStatus[1], activity);
                }
                else if (List.ListDataTrx.Items[position].Tipe.Equals("KAI", StringComparison.InvariantCultureIgnoreCase)) {
                    // Train bookings refresh the balance on failure too, and keep their existing
                    // display message.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = List.ListDataTrx.Items[position].PesanTampilan;
                    List.ListDataTrx.Items[position].PesanReplay = cek;
                    Utils.PopUpReplay("Gagal " + CheckStatus[1], activity);
                }
                else if (List.ListDataTrx.Items[position].Tipe.Equals("pst", StringComparison.InvariantCultureIgnoreCase)) {
                    // Flight bookings are marked failed with no popup, unlike the other failure
                    // branches.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = List.ListDataTrx.Items[position].PesanTampilan;
                    List.ListDataTrx.Items[position].PesanReplay = cek;

                }
                else if (List.ListDataTrx.Items[position].Tipe.Equals("hotdi", StringComparison.InvariantCultureIgnoreCase)) {
                    // This type refreshes the balance, keeps its display message and shows the
                    // reason in a popup.
                    HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", cek, List.ListDataTrx.Items[position].PesanTampilan, List.ListDataTrx.Items[position].TrxID);
                    GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);

                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = List.ListDataTrx.Items[position].PesanTampilan;
                    List.ListDataTrx.Items[position].PesanReplay = cek;


                    Utils.PopUpReplay("Gagal " + CheckStatus[1], activity);

                }

            } else if (CheckStatus[0].Equals("Pending",StringComparison.InvariantCultureIgnoreCase)) {
                // Pending changes nothing. The popup appears only for tipe 0; GetDataTrx passes 1
                // while it re-checks many entries, so a batch check does not show one popup per
                // pending record.
                Utils.CloseProgressDialog(ProgressDialog);
                if (tipe == 0)
                    Utils.PopUpReplay("Pending " + CheckStatus[1], activity);
              }else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                // Here the whole reply, not one field, is compared with "Transaksi tidak
                // ditemukan". The server record is edited only if the entry is not already
                // "Gagal", so the repeated re-checks in GetDataTrx do not rewrite it, and the
                // earlier raw reply is kept.
                if (cek.Equals("Transaksi tidak ditemukan", StringComparison.InvariantCultureIgnoreCase)) {
                    if (!List.ListDataTrx.Items[position].Status.Equals("Gagal"))
                        HelperALDERIX.EditDataTrx(null, null, List.ListDataTrx.Items[position].ID, List.ListDataTrx.Items[position].IDPelanggan, "Gagal", List.ListDataTrx.Items[position].PesanReplay, "Transaksi " + List.ListDataTrx.Items[position].IDPelanggan + " tidak ditemukan, harap hubungi CS", List.ListDataTrx.Items[position].TrxID);

                    List.ListDataTrx.Items[position].Status = "Gagal";
                    List.ListDataTrx.Items[position].PesanTampilan = "Transaksi " + List.ListDataTrx.Items[position].IDPelanggan + " tidak ditemukan, harap hubungi CS";

                }
            }




            // Every path that reaches here refreshes the transaction page once it exists. The early
            // return on a customer-service reply does not.
            Utils.CloseProgressDialog(ProgressDialog);
            if (FragmentCollection.TrxPage.Instance != null) {
                FragmentCollection.TrxPage.Instance.NotifDataChange();
            }


        }
        /// <summary>
        /// Gets the pasca PDAM products.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        internal static void GetPascaPDAM(ProgressDialog ProgressDialog, Activity activity) {


            // The progress dialog is closed before the request is sent.
            Utils.CloseProgressDialog(ProgressDialog);

            var rResult = new Jos.Client.Product.PDAM().Send().Split('\\');
            if (rResult.Length != 0) {

                // The list is cleared before the reply is parsed, so entries from an earlier call
                // do not remain.
                List.ListProdukPasca.Items.Clear();

                for (int i = 0; i < rResult.Length; i++) {
                    var item = rResult[i].Split('|');
                    // Only two-column records "code|name" are kept. The first kept record is
                    // marked Checked and the rest are not, so one item starts selected; for
                    // "P1|A\P2|B" item A is checked.
                    if (item.Length.Equals(2)) {
                        if (List.ListProdukPasca.Items.Count == 0) {

                            List.ListProdukPasca.Items.Add(new ProdukPasca {
                                NamaProduk = item[1],
                                Checked = true,
                                Image = Resource.Drawable.round_white,
                                Kode=item[0]

                            });
                        }
                        else{
                            List.ListProdukPasca.Items.Add(new ProdukPasca {
                                NamaProduk = item[1],
                                Checked = false,
                                Image = Resource.Drawable.round_white,
                                Kode=item[0]

                            });
                        }
                    }

                }

                // The PDAM screen opens after the list is filled, reading its entries from
                // ListProdukPasca.
                Intent intent = new Intent(activity, typeof(ProdukPascaActivity));
                intent.PutExtra("Produk", "PDAM");
                activity.StartActivity(intent);



            }
            else
            {
                Utils.PopUpReplay(rResult[1], activity);
            }
        }

        /// <summary>
        /// Gets the saldo.
        /// </summary>
        /// <param name="KodeAgen">Kode agen.</param>
        /// <param name="Pin">Pin.</param>
        internal static void GetSaldo(string KodeAgen, string Pin) {

            // Reply fields 0, 1 and 2 overwrite Saldo, Point and Komisi of ListAgent.Items[0]. The
            // agent list must not be empty and the reply needs at least three fields. No view is
            // refreshed here; callers such as TukarKomisi copy the new values into their views.
            var saldoagen = new Jos.Client.Agen.SaldoAgen {
                KodeAgen = KodeAgen,
                Pin = Pin
            }.Send().Split('\\');



            List.ListAgent.Items[0].Saldo = saldoagen[0];
            List.ListAgent.Items[0].Point = saldoagen[1];
            List.ListAgent.Items[0].Komisi = saldoagen[2];

        }



        /// <summary>
        /// Gets the down line.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        internal static void GetDownLine(ProgressDialog ProgressDialog, Activity activity,bool IsAgen) {
            // Requests the downlines of the first agent using the stored PIN; the list is cleared
            // before parsing, so an error reply leaves it empty.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            //menampilkan data member
            var Saldoagen = new Jos.Client.Agen.DataDownline {
                KodeAgen = List.ListAgent.Items[0].KodeAgent,
                Pin = dbAgent[0].Pin,
            }.Send();

            Utils.CloseProgressDialog(ProgressDialog);

            List.ListDataDownline.Items.Clear();

            // An empty reply, or one that starts with '<' (an error page rather than data), leaves
            // the list empty.
            if (Saldoagen == "" || Saldoagen[0] == '<') {
                Saldoagen = null;
            }

            if (Saldoagen != null) {
                // Each record must have at least five '|' columns: code, name, address, balance
                // and markup.
                var item = Saldoagen.Split('\\');
                if (item.Length != 0) {

                    for (int i = 0; i < item.Length; i++) {
                        var dataDownline = item[i].Split('|');

                        List.ListDataDownline.Items.Add(new Downline {
                            KodeAgen = dataDownline[0],
                            NamaAgen = dataDownline[1],
                            Alamat = dataDownline[2],
                            Saldo = dataDownline[3],
                            Markup = dataDownline[4]
                        });

                    }

                }
            }

            // RegisterDownline passes false so only the list is refreshed; true also opens the
            // DaftarAgen screen.
            if (IsAgen) {
                Intent i = new Intent(activity, typeof(DaftarAgen));
                activity.StartActivity(i);
            }
        }
        /// <summary>
        /// Trxs the prepaid.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeAgen">Kode agen.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="noTujuan">No tujuan.</param>
        /// <param name="kodeProduk">Kode produk.</param>
        /// <param name="type">Type.</param>
        /// <param name="namaProduk">Nama produk.</param>
        /// <param name="harga">Harga.</param>
        internal static void TrxPrepaid(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pin, string noTujuan, string kodeProduk, string type, string namaProduk, string harga) {
            // The transaction ID is whole seconds since year 1: ticks divided by 10,000,000. For
            // example 638,000,000,000,000,000 ticks give "63800000000", so two purchases in the
            // same second get the same ID.
            string TransactionId = (DateTime.Now.Ticks / 10000000).ToString();

            string ID="";

           
            // A Pending record is saved before the recharge is sent, so a record exists even if
            // the recharge reply never arrives. Its reply text "Pending\<id>\..." puts the
            // transaction ID in field 1, which GetDataTrx later reads to check the status.
            if (!SaveDataTrx(null, activity, type, DateTime.Now.ToString(), namaProduk + "\\" + kodeProduk, noTujuan, "", harga, "Pending", "Pending\\" + TransactionId + "\\Transaksi menunggu, silahkan cek status transaksi", "Transaksi menunggu, No.Tujuan : " + noTujuan, TransactionId,out ID)) {

                Utils.CloseProgressDialog(ProgressDialog);
                return;
            }

            // An empty ID from SaveDataTrx means no record was created, so no recharge is sent and
            // the user is told to try again later.
            if (!string.IsNullOrEmpty(ID)) {
               
                // The price goes through Convert.ToInt32, so a non-numeric or out-of-range price
                // throws. Device ID and key come from whatever record dbAgent last loaded, because
                // this method does not reload it.
                string recharges = new Jos.Client.Trx.Prepaid.Recharges {
                    KodeAgen = kodeAgen,
                    KodeProduk = kodeProduk,
                    Tujuan = noTujuan,
                    Pin = pin,
                    TotalHargaTiket = Convert.ToInt32(harga),
                    DeviceId = dbAgent[0].DeviceID,
                    Key = dbAgent[0].Keys,
                    TrxId = TransactionId
                }.Send();
                Utils.CloseProgressDialog(ProgressDialog);

                string[] spltrx = recharges.Split('\\');

                // A reply with no backslash marks the record "Unknown" and shows the raw reply.
                if (spltrx.Length == 1) {
                    HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Unknown", recharges, " Id.Pelanggan : " + noTujuan, TransactionId);
                    Utils.PopUpReplay(recharges, activity, null);
                }

                // A three-field reply whose status is not pending is an error: the record becomes
                // "Unknown", field 2 is shown and the method stops. A pending three-field reply
                // continues below.
                if (spltrx.Length == 3) {
                    if (!spltrx[0].Equals("pending",StringComparison.InvariantCultureIgnoreCase)) {
                        HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Unknown", recharges, " Id.Pelanggan : " + noTujuan, TransactionId);
                        Utils.PopUpReplay(spltrx[2], activity, null);
                        return;
                    }
                }

                string TransactionDate = DateTime.Now.ToString();
                // The balance is refreshed before the outcome is read, so it is current on every
                // screen that follows.
                HelperALDERIX.GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
                if (spltrx[0].Equals("sukses",StringComparison.InvariantCultureIgnoreCase))
                {
                    if(type=="TokenPLN")
                        HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Sukses", recharges, "SN: " + spltrx[1] + " Id.Pelanggan : " + noTujuan, TransactionId);
                    else
                        HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Sukses", recharges, "SN: " + spltrx[1] + " No.Tujuan : " + noTujuan, TransactionId);

                    // The receipt screen gets name, date, price, serial number (field 1) and
                    // destination joined by backslash, for example "Pulsa
                    // 10K\<date>\10000\SN123\0812...".
                    string data = namaProduk + "\\" + TransactionDate + "\\" + harga + "\\" + spltrx[1] + "\\" + noTujuan;

                    Intent i = new Intent(activity, typeof(StrukPembelianActivity));
                    i.PutExtra("Data", data);
                    i.PutExtra("Clear", "0");
                    activity.StartActivity(i);

                } else if (spltrx[0].Equals("pending", StringComparison.InvariantCultureIgnoreCase)) {
                    // A pending purchase keeps the Pending record saved earlier, which a later
                    // GetDataTrx call re-checks; the popup then returns to the main screen.
                    Utils.PopUpReplay(spltrx[2],activity,()=>Utils.BackToMain(activity,true));

                } else {
                    // An unauthorized reply marks the record "Unknown" and sends the user through
                    // GotoOTP once the popup is confirmed.
                    if (spltrx[1].Equals("Unautorized", StringComparison.InvariantCultureIgnoreCase)) {
                        HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Unknown", recharges, " Id.Pelanggan : " + noTujuan, TransactionId);

                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", activity, () => HelperALDERIX.GotoOTP(activity));
                        return;
                    }
                    else{
                        HelperALDERIX.EditDataTrx(null, null, ID, noTujuan, "Unknown", recharges, "Id.Pelanggan : " + noTujuan, TransactionId);

                    }


                    Utils.PopUpReplay(spltrx[0] + " " + spltrx[1], activity, null);
                }
            } else {

                Utils.PopUpReplay("Mohon coba beberapa saat lagi", activity, null);

            }
        }
        /// <summary>
        /// Registers the downline.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="nama">Nama.</param>
        /// <param name="alamat">Alamat.</param>
        /// <param name="noHP">No H.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="kodeUpline">Kode upline.</param>
        /// <param name="markup">Markup.</param>
        internal static void RegisterDownline(ProgressDialog ProgressDialog, Activity activity, string nama, string alamat, string noHP, string pin, string kodeUpline, string markup) {
            // The upline PIN is taken from stored record 0. Markup is converted with
            // Convert.ToInt32, so a non-numeric value throws before anything is sent.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string result = new Jos.Client.Agen.RegistrasiDownline {
                Nama = nama,
                Alamat = alamat,
                NoHp = noHP,
                PinUpline = dbAgent[0].Pin,
                KodeUpline = kodeUpline,
                JumlahMarkup = Convert.ToInt32(markup),
            }.Send();



            Utils.CloseProgressDialog(ProgressDialog);
            // Success is detected by substring, and Contains is case-sensitive: any reply
            // containing "Berhasil" or "Pin" counts.
            if (result.Contains("Berhasil") || result.Contains("Pin")) {

                // The downline list is reloaded without opening DaftarAgen, and the popup's action
                // then goes back to the previous screen.
                HelperALDERIX.GetDownLine(ProgressDialog, activity,false);

                Utils.PopUpReplay(result, activity, activity.OnBackPressed);
                return;
            } else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay(result, activity);
            }
        }
        /// <summary>
        /// Markups the downline.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeAgen">Kode agen.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="kodeDownline">Kode downline.</param>
        /// <param name="nominal">Nominal.</param>
        /// <param name="adapter">Adapter.</param>
        /// <param name="position">Position.</param>
        internal static void MarkUpDownline(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pin, string kodeDownline, string nominal, CustomListDaftarAgenAdapter adapter, int position) {
            // The nominal is sent as an Int32. On "sukses", field 0 compared without regard to
            // case, the entry at position gets the new markup and the adapter is notified on the
            // UI thread. Field 1 is always shown as the message.
            string result = new Jos.Client.Agen.MarkupDownline {
                KodeAgen = kodeAgen,
                Pin = pin,
                KodeDownline = kodeDownline,
                NominalMarkup = Convert.ToInt32(nominal)
            }.Send();


            var Data = result.Split('\\');
            if (Data.Length != 0) {
                if (Data[0].Equals("sukses",StringComparison.InvariantCultureIgnoreCase)) {


                    List.ListDataDownline.Items[position].Markup = nominal;
                    activity.RunOnUiThread(() => adapter.NotifyDataSetChanged());
                    GetSaldo(kodeAgen, pin);
                    Utils.PopUpReplay(Data[1], activity);

                } else {
                    Utils.PopUpReplay(Data[1], activity);

                }



            }

            Utils.CloseProgressDialog(ProgressDialog);


        }
        /// <summary>
        /// Transfers the deposit.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeAgen">Kode agen.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="kodeDownline">Kode downline.</param>
        /// <param name="nominal">Nominal.</param>
        /// <param name="position">Position.</param>
        /// <param name="act">Act.</param>
        /// <param name="NamaAgen">Nama agen.</param>
        internal static void TransferDeposit(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pin, string kodeDownline, string nominal, int position, Action act, string NamaAgen) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string tanggaltrx = DateTime.Now.ToString();
            string trxid;
            string result = new Jos.Client.Agen.TransferDeposit {
                KodeAgen = kodeAgen,
                KodeDownline = kodeDownline,
                Nominal = Convert.ToInt32(nominal),
                Pin = pin,
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();

            var Data = result.Split('\\');
            if (Data.Length != 0) {
                // Success is any reply containing "sukses" anywhere, in any case.
                if (result.IndexOf("sukses",StringComparison.InvariantCultureIgnoreCase) != -1) {

                    // The downline's local balance is raised by the amount: "50000" plus "10000"
                    // becomes "60000". Both values go through Convert.ToInt32, so a total above
                    // 2,147,483,647 throws OverflowException.
                    int JmlnyaSaldo = Convert.ToInt32(List.ListDataDownline.Items[position].Saldo) + Convert.ToInt32(nominal);
                    List.ListDataDownline.Items[position].Saldo = JmlnyaSaldo.ToString();
                    GetSaldo(kodeAgen, pin);
                    //simpan ke DB Transfer Deposit
                    string TransactionId=""; // tidak digunakan
                    // The transfer is recorded as a "TrfDeposit" transaction with an empty
                    // transaction ID; the returned record ID is not used afterwards.
                    HelperALDERIX.SaveDataTrx(null, null, "TrfDeposit",
                                      tanggaltrx,
                                      "Transfer Deposit",
                                      kodeDownline, "",
                                      nominal,
                                      "Sukses",
                                      result,
                                      "Transfer Deposit Ke Agen " + NamaAgen + " (" + kodeDownline + ")  Berhasil", TransactionId,out trxid);

                    Utils.PopUpReplay(result, activity, act);
                } else {

                    Utils.PopUpReplay(result, activity);
                }
            }

            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Transfers the deposit member.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeAgen">Kode agen.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="kodeDownline">Kode downline.</param>
        /// <param name="nominal">Nominal.</param>
        /// <param name="NamaAgen">Nama agen.</param>
        internal static void TransferDepositMember(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pin, string kodeDownline, string nominal, string NamaAgen) {
            // Same transfer request as TransferDeposit, but no downline list entry is updated, and
            // confirming the popup returns to the main screen.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string result = new Jos.Client.Agen.TransferDeposit {
                KodeAgen = kodeAgen,
                KodeDownline = kodeDownline,
                Nominal = Convert.ToInt32(nominal),
                Pin = pin,
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();


            var Data = result.Split('\\');
            if (Data.Length != 0) {
                if (result.IndexOf("sukses",StringComparison.InvariantCultureIgnoreCase) != -1) {

                    HelperALDERIX.GetSaldo(kodeAgen, pin);

                    string tanggaltrx = DateTime.Now.ToString();
                    string trxid;
                    string TransactionId = "";
                    // Logged like TransferDeposit, with "Transfer Saldo" as the product name.
                    HelperALDERIX.SaveDataTrx(null, null, "TrfDeposit",
                                      tanggaltrx,
                                      "Transfer Saldo",
                                      kodeDownline, "",
                                      nominal,
                                      "Sukses",
                                      result,
                                      "Transfer Deposit Ke " + NamaAgen + " (" + kodeDownline + ")  Berhasil", TransactionId,out trxid);

                    Utils.PopUpReplay(result, activity, () => Utils.BackToMain(activity, true));



                } else {

                    Utils.PopUpReplay(result, activity);
                }
            }

            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Gantis the PIN.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeAgen">Kode agen.</param>
        /// <param name="pinLama">Pin lama.</param>
        /// <param name="pinBaru">Pin baru.</param>
        internal static void GantiPIN(ProgressDialog ProgressDialog, Activity activity, string kodeAgen, string pinLama, string pinBaru) {
            // The old PIN argument authenticates the change, together with the stored device ID
            // and key.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            var result = new Jos.Client.Agen.GantiPin {
                KodeAgen = kodeAgen,
                Pin = pinLama,
                PinBaru = pinBaru,
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();

            var Data = result.Split('\\');

            // Only this exact reply, compared without regard to case, counts as success.
            if (result.Equals("PIN berhasil diperbaharui",StringComparison.InvariantCultureIgnoreCase)) {

                // Record 0 is rewritten with the new PIN, so every later method that reads
                // dbAgent[0].Pin sends the new one. The popup's action closes the screen.
                Agent data = new Agent(dbAgent[0].NoHP, dbAgent[0].Pin, dbAgent[0].KodeAgen, dbAgent[0].DeviceID, dbAgent[0].Keys);
                data.NoHP = dbAgent[0].NoHP;
                data.Pin = pinBaru;
                data.KodeAgen = dbAgent[0].KodeAgen;
                data.DeviceID = dbAgent[0].DeviceID;
                data.Keys = dbAgent[0].Keys;
                dbAgent[0] = data;

                Utils.PopUpReplay(result, activity, () => activity.Finish());


            } else {

                Utils.PopUpReplay(result, activity);
            }

            Utils.CloseProgressDialog(ProgressDialog);

        }
        /// <summary>
        /// Mutasis the saldo.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="TglTrx">Tgl trx.</param>
        /// <param name="tipe">If set to <c>true</c> tipe.</param>
        /// <param name="adapter">Adapter.</param>
        /// <param name="TvMid">Tv mid.</param>
        internal static void MutasiSaldo(ProgressDialog ProgressDialog, Activity activity, string TglTrx, bool tipe, CustomListMutasiHistorySaldoAdapter adapter, TextView TvMid) {
            // Uses the stored agent code and PIN with a yyyyMMdd date.
            dbAgent = new data_agent(PathDB.PathDBAgen());


            string saldoagen = new Jos.Client.Agen.MutasiSaldo {
                KodeAgen = dbAgent[0].KodeAgen,
                Pin = dbAgent[0].Pin,
                TglTrxYYYYMMDD = TglTrx
            }.Send();

            // As in GetDownLine, an empty reply or one starting with '<' is treated as no data.
            if (saldoagen == "" || saldoagen[0] == '<') {
                saldoagen = string.Empty;
            }

            if (saldoagen != "") {

                // The list is cleared only when data arrived, so an error reply keeps the previous
                // entries. Each record needs four '|' columns: date, amount, description and
                // remaining balance.
                List.ListDataMutasiDeposit.Items.Clear();

                var item = saldoagen.Split('\\');
                if (item.Length != 0) {

                    for (int i = 0; i < item.Length; i++) {
                        var datamutasi = item[i].Split('|');

                        List.ListDataMutasiDeposit.Items.Add(new MutasiDeposit {

                            Tanggal = datamutasi[0],
                            Jumlah = datamutasi[1],
                            Keterangan = datamutasi[2],
                            SisaSaldo = datamutasi[3]

                        });

                    }

                }
            }

            // With tipe false the adapter is refreshed on the UI thread and the empty-state text
            // is shown only when the adapter has no rows.
            if (!tipe) {
                activity.RunOnUiThread(() => {
                    adapter.NotifyDataSetChanged();
                    if (adapter.Count > 0) {
                        TvMid.Visibility = ViewStates.Gone;

                    } else {
                        TvMid.Visibility = ViewStates.Visible;

                    }
                });
            }
            // DepositPage.Instance is used without a null check, so the deposit page must have
            // been created before this runs.
            FragmentCollection.DepositPage.Instance.NotifDataChange();
            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Gets the support.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="tipe">Tipe.</param>
        internal static void GetSupport(ProgressDialog ProgressDialog, Activity activity, int tipe) {
            // The reply is used as the support contact number.
            string ReadAppOpt = new Jos.Client.AppJos.KontakSupport().Send();

            Utils.CloseProgressDialog(ProgressDialog);


            // Tipe 0 passes the number to SupportActivity in the "wa" extra; tipe 1 opens a chat
            // link to that number through LaunchApp.
            if (tipe == 0) {

                Intent i = new Intent(activity, typeof(SupportActivity));
                i.PutExtra("wa", ReadAppOpt);
                activity.StartActivity(i);
            }

            if (tipe == 1) {

                HelperALDERIX.LaunchApp(activity, "https://api.whatsapp.com/send?phone=" + ReadAppOpt);
            }


        }
        /// <summary>
        /// Gets the history komisi.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="tgl">Tgl.</param>
        /// <param name="tipe">Tipe.</param>
        internal static void GetHistoryKomisi(ProgressDialog ProgressDialog, Activity activity, string tgl, int tipe) {
            // Reads commission history for the first agent with the stored PIN and a yyyy-MM-dd
            // date.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string results = new Jos.Client.Agen.MutasiKomisi {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = dbAgent[0].Pin,
                TglTrxYYYYMMDD = tgl
            }.Send();

            // An error reply starting with '<' is turned into an empty string, so it clears the
            // list below.
            if (results == "" || results[0] == '<') {
                results = string.Empty;
            }

            // A whitespace-only reply passes this test and is parsed as one record. Every record
            // needs three '|' columns: commission, description and status.
            if (!string.IsNullOrEmpty(results) | !string.IsNullOrWhiteSpace(results)) {

                string[] result = results.Split('\\');

                List.ListDataHistoryKomisi.Items.Clear();

                for (int i = 0; i < result.Length; i++) {
                    string[] strSplit = result[i].Split('|');
                    List.ListDataHistoryKomisi.Items.Add(new HistoryKomisi {
                        Komisi = strSplit[0],
                        Keterangan = strSplit[1],
                        Status = strSplit[2]
                    });
                }
            } else if (results=="") {
                List.ListDataHistoryKomisi.Items.Clear();

            }
            // Tipe 0 chains into GetHistoryPoin, which closes the dialog and notifies both the
            // commission and point pages. Tipe 1 notifies the commission page only, if it exists.
            if (tipe == 0) {
                HelperALDERIX.GetHistoryPoin(ProgressDialog, activity,DateTime.Now.ToString("yyyy-MM-dd"));
            } else {

                FragmentCollection.KomisiPage.Instance?.NotifDataChange();
                Utils.CloseProgressDialog(ProgressDialog);
                return;
            }



        }
        /// <summary>
        /// Otps the request.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="NoHP">No H.</param>
        /// <param name="IsResend">If set to <c>true</c> is resend.</param>
        internal static void OtpRequest(ProgressDialog ProgressDialog, Activity activity, string NoHP, bool IsResend) {

            // Asks for an OTP for the phone number; field 0 "SUKSES" means the code was sent.
            string[] result = new Jos.Client.AppJos.OtpRequest {
                NoHp = NoHP

            }.Send().Split('\\');

            if (result[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {
                // A resend only shows the server message, because OTP_Code is already open; the
                // first request opens OTP_Code with the phone number.
                if (IsResend) {
                    Utils.PopUpReplay(result[1], activity);
                } else {
                    Intent i = new Intent(activity, typeof(OTP_Code));
                    i.PutExtra("NoHP", NoHP);
                    activity.StartActivity(i);
                }
            } else {
                Utils.PopUpReplay(result[1], activity);
            }


            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Otps the aktivasi.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="NoHP">No H.</param>
        /// <param name="KodeOTP">Kode O.</param>
        /// <param name="DeviceID">Device I.</param>
        internal static void OtpAktivasi(ProgressDialog ProgressDialog, Activity activity, string NoHP, string KodeOTP, string DeviceID) {
            // Activation sends the phone number, the OTP code and the device ID.
            string send = new Jos.Client.AppJos.OtpAktivasi {
                NoHp = NoHP,
                KodeOtp = KodeOTP,
                DeviceId = DeviceID
            }.Send();
            if (!string.IsNullOrEmpty(send) | !string.IsNullOrWhiteSpace(send)) {

                var result = send.Split('\\');

                if (result[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {

                    // The key from reply field 1 is stored together with the device ID; PIN and
                    // agent code stay empty until login.
                    Agent agent = new Agent("", "", "", DeviceID, result[1]);
                    agent.NoHP = NoHP;
                    agent.Pin = "";
                    agent.KodeAgen = "";
                    agent.DeviceID = DeviceID;
                    agent.Keys = result[1];

                    // An empty database gets its first record and otherwise record 0 is replaced,
                    // so there is one device record.
                    if (dbAgent.Count == 0) {
                        dbAgent.Add(agent);

                    } else {
                        dbAgent[0] = agent;
                    }

                    // Finish only marks the activity to close, so the LoginActivity start on the
                    // following lines still goes through.
                    activity.Finish();
                    Intent i = new Intent(activity, typeof(LoginActivity));
                    activity.StartActivity(i);


                } else {

                    Utils.PopUpReplay(result[1], activity);



                }
            }

            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Saves the data trx.
        /// </summary>
        /// <returns><c>true</c>, if data trx was saved, <c>false</c> otherwise.</returns>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="Tipe">Tipe.</param>
        /// <param name="TglTrx">Tgl trx.</param>
        /// <param name="Produk">Produk.</param>
        /// <param name="Tujuan">Tujuan.</param>
        /// <param name="idOrder">Identifier order.</param>
        /// <param name="TotalBayar">Total bayar.</param>
        /// <param name="Status">Status.</param>
        /// <param name="Pesan">Pesan.</param>
        /// <param name="Tampilan">Tampilan.</param>
        /// <param name="TrxID">Trx I.</param>
        internal static bool SaveDataTrx(ProgressDialog ProgressDialog, Activity activity, string Tipe, string TglTrx, string Produk, string Tujuan, string idOrder, string TotalBayar, string Status, string Pesan, string Tampilan, string TrxID,out string id) {
            // Tgl is today's date in yyyy-MM-dd, while TglTrx is the caller's timestamp text. NoHp
            // is ListAgent.Items[0].NoHandphone, which GetAgent filled with the agent code.
            // TotalBayar goes through Convert.ToInt32, so a non-numeric amount throws.
            string done = new Jos.Client.Agen.DataTrx.Save {
                NoHp = List.ListAgent.Items[0].NoHandphone,
                Tgl = DateTime.Now.ToString("yyyy-MM-dd"),
                Tipe = Tipe,
                TglTrx = TglTrx,
                Produk = Produk,
                Tujuan = Tujuan,
                IdOrder = idOrder,
                TotalBayar = Convert.ToInt32(TotalBayar),
                Status = Status,
                PesanTampilan = Tampilan,
                Pesan = Pesan,
                TrxId = TrxID
            }.Send();

            if (!string.IsNullOrEmpty(done) | !string.IsNullOrWhiteSpace(done)) {
                var result = done.Split('\\');
                // On "SUKSES" field 1 is the new record ID, which TrxPrepaid passes to
                // EditDataTrx. Any other reply closes the dialog and shows field 1.
                if (result[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {


                    id = result[1];

                    return true;

                } else {
                    id = null;
                    Utils.CloseProgressDialog(ProgressDialog);
                    Utils.PopUpReplay(result[1], activity);

                    return false;
                }
            } else {
                // An empty reply returns false without a popup.
                id = null;

                return false;
            }
        }
        /// <summary>
        /// Gets the data trx.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="tgl">Tgl.</param>
        internal static void GetDataTrx(ProgressDialog ProgressDialog, Activity activity, string tgl) {
            // Transaction records are separated by '?' instead of backslash.
            string send = new Jos.Client.Agen.DataTrx.Read {
                NoHp = List.ListAgent.Items[0].NoHandphone,
                TglYYYYMMDD = tgl
            }.Send();

            if (send == "" || send[0] == '<') {
                send = string.Empty;
            }

            if (!string.IsNullOrEmpty(send) | !string.IsNullOrWhiteSpace(send)) {
                string[] result = send.Split('?');

                for (int i = 0; i < result.Length; i++) {
                    // Each record needs at least 13 '|' columns: 0 ID, 3 type, 4 date, 5 product,
                    // 8 total, 9 status, 10 raw reply, 11 display text and 12 transaction ID.
                    // Records with status "Unknown" are skipped, and entries are appended to
                    // ListDataTrx.Items.
                    string[] pesanMv = result[i].Split('|');
                    if (pesanMv[9] != "Unknown") {
                        if (!pesanMv[3].Equals("kai",StringComparison.InvariantCultureIgnoreCase) || !pesanMv[3].Equals("htl",StringComparison.InvariantCultureIgnoreCase) || !pesanMv[3].Equals("pst",StringComparison.InvariantCultureIgnoreCase)) {
                            List.ListDataTrx.Items.Add(new List.DataTrx {
                                ID = pesanMv[0],
                                Tipe = pesanMv[3],
                                Tanggal = pesanMv[4],
                                NamaProduk = pesanMv[5],
                                IDPelanggan = pesanMv[6],
                                Total = pesanMv[8],
                                Status = pesanMv[9],
                                PesanReplay = pesanMv[10],
                                PesanTampilan = pesanMv[11],
                                TrxID = pesanMv[12]
                            });
                        } else {
                            List.ListDataTrx.Items.Add(new DataTrx {
                                ID = pesanMv[0],
                                Tipe = pesanMv[3],
                                Tanggal = pesanMv[4],
                                NamaProduk = pesanMv[5],
                                IDPelanggan = pesanMv[7],
                                Total = pesanMv[8],
                                Status = pesanMv[9],
                                PesanReplay = pesanMv[10],
                                PesanTampilan = pesanMv[11],
                                TrxID = pesanMv[12]
                            });
                        }
                    }
                }
            }
            // Second pass: every pending entry is checked again against the server, by index i.
            for (int i = 0; i < List.ListDataTrx.Items.Count; i++) {
                if (List.ListDataTrx.Items[i].Status.Equals("pending",StringComparison.InvariantCultureIgnoreCase)) {
                    // "VA" is an ordinal, case-sensitive match. Virtual-account checks read fields
                    // 2 and 4 of the saved reply, and "Transfer" checks parse field 1 as an
                    // integer ticket number.
                    if (List.ListDataTrx.Items[i].Tipe.Equals("VA")) {
                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');


                        HelperVirtualAccount.getVirtualAccountStatus(null, activity, pesanMv[2], List.ListDataTrx.Items[i].IDPelanggan, pesanMv[4], null, i);
                    } else if (List.ListDataTrx.Items[i].Tipe.Equals("Transfer")) {

                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');


                        HelperVirtualAccount.getTiketDepositStatus(null, activity, Convert.ToInt32(pesanMv[1]), i, 0);
                    } else {
                        data_agent agentDb = new data_agent(PathDB.PathDBAgen());
                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');
                        // For other types, field 1 of the saved reply is the transaction ID, as
                        // TrxPrepaid's "Pending\<id>\..." shows. Tipe 1 suppresses pending popups,
                        // and each call closes ProgressDialog, so the dialog goes away after the
                        // first check.
                        GetPrepaidStatus(ProgressDialog, activity, agentDb[0].Pin, pesanMv[1], null, i,1);

                    }
                }
                // Entries failed with "tidak ditemukan" are re-checked the same way;
                // GetPrepaidStatus skips the server write when such an entry is still not found.
                if (List.ListDataTrx.Items[i].Status.Equals("Gagal",StringComparison.InvariantCultureIgnoreCase) && List.ListDataTrx.Items[i].PesanTampilan.IndexOf("tidak ditemukan",StringComparison.InvariantCultureIgnoreCase) != -1) {
                    if (List.ListDataTrx.Items[i].Tipe.Equals("VA")) {
                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');


                        HelperVirtualAccount.getVirtualAccountStatus(null, activity, pesanMv[2], List.ListDataTrx.Items[i].IDPelanggan, pesanMv[4], null, i);
                    } else if (List.ListDataTrx.Items[i].Tipe.Equals("Transfer")) {

                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');


                        HelperVirtualAccount.getTiketDepositStatus(null, activity, Convert.ToInt32(pesanMv[1]), i, 0);
                    } else {
                        data_agent agentDb = new data_agent(PathDB.PathDBAgen());
                        string[] pesanMv = List.ListDataTrx.Items[i].PesanReplay.Split('\\');

                        GetPrepaidStatus(ProgressDialog, activity, agentDb[0].Pin, pesanMv[1], null, i, 1);


                    }
                }
            }

            // Closes the dialog and refreshes the transaction page only if it has been created.
            Utils.CloseProgressDialog(ProgressDialog);
            if (FragmentCollection.TrxPage.Instance != null) {
                FragmentCollection.TrxPage.Instance.NotifDataChange();
            }

        }
        /// <summary>
        /// Edits the data trx.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="ID">I.</param>
        /// <param name="IdVa">Id va.</param>
        /// <param name="Status">Status.</param>
        /// <param name="Replay">Replay.</param>
        /// <param name="Tampilan">Tampilan.</param>
        /// <param name="TrxID">Trx I.</param>
        internal static void EditDataTrx(ProgressDialog ProgressDialog, Activity activity, string ID, string IdVa, string Status, string Replay, string Tampilan, string TrxID) {
            // The edit reply is discarded, so callers cannot tell whether the server record
            // changed; GetPrepaidStatus updates the in-memory list on its own.
            new Jos.Client.Agen.DataTrx.Edit {
                Id = ID,
                Tujuan = IdVa,
                StatusTrx = Status,
                Pesan = Replay,
                PesanTampilan = Tampilan,
                TrxId = TrxID
            }.Send();
        }
        /// <summary>
        /// Deletes the data trx.
        /// </summary>
        /// <param name="ID">I.</param>
        internal static void DeleteDataTrx(string ID) {
            // Sends the delete request; the reply is assigned but not checked.
            var result = new Jos.Client.Agen.DataTrx.Delete {
                Id = ID
            }.Send();


        }
        /// <summary>
        /// Gets the history poin.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        internal static void GetHistoryPoin(ProgressDialog ProgressDialog, Activity activity,string tgl) {
            // Same empty and '<' handling as GetHistoryKomisi. Each record needs five '|' columns:
            // exchange date, points, gift, handover date and note.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string results = new Jos.Client.Agen.MutasiPoin {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = dbAgent[0].Pin,
                TglTrxYYYYMMDD = tgl
            }.Send();

            if (results == "" || results[0] == '<') {
                results = string.Empty;
            }

            if (!string.IsNullOrEmpty(results) | !string.IsNullOrWhiteSpace(results)) {

                string[] result = results.Split('\\');

                // Cleared only when data arrived, so an error reply keeps the previous point
                // history.
                List.ListDataPoin.Items.Clear();

                for (int i = 0; i < result.Length; i++) {
                    string[] strSplit = result[i].Split('|');
                    List.ListDataPoin.Items.Add(new Poin {
                        tglTukar = strSplit[0],
                        jmlPoin = strSplit[1],
                        namaHadiah = strSplit[2],
                        tglSerah = strSplit[3],
                        keterangan = strSplit[4]
                    });
                }
            }

            // The ?. calls skip pages that have not been created.
            FragmentCollection.KomisiPage.Instance?.NotifDataChange();
            FragmentCollection.PoinPage.Instance?.NotifDataChange();

            Utils.CloseProgressDialog(ProgressDialog);

        }
        /// <summary>
        /// Gets the hadiah poin.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        internal static void GetHadiahPoin(ProgressDialog ProgressDialog, Activity activity) {

            // Unlike the history methods there is no '<' check. Each record needs four columns:
            // code, points, gift name and URL.
            string results = new Jos.Client.Agen.HadiahPoin().Send();

            Utils.CloseProgressDialog(ProgressDialog);

            if (!string.IsNullOrEmpty(results) | !string.IsNullOrWhiteSpace(results)) {

                string[] result = results.Split('\\');

                List.ListDataHadiahPoin.Items.Clear();

                for (int i = 0; i < result.Length; i++) {
                    string[] strSplit = result[i].Split('|');
                    List.ListDataHadiahPoin.Items.Add(new HadiahPoin {
                        Kode = strSplit[0],
                        jmlPoin = strSplit[1],
                        namaHadiah = strSplit[2],
                        Url = strSplit[3]
                    });
                }

                // The gift screen opens only when the reply is non-empty; otherwise the dialog
                // just closes.
                var intents = new Intent(activity, typeof(ALDERIX_Poin));
                activity.StartActivity(intents);


            }

            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Tukars the komisi.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="PIN">PIN.</param>
        /// <param name="Nominal">Nominal.</param>
        /// <param name="txtKomisi">Text komisi.</param>
        internal static void TukarKomisi(ProgressDialog ProgressDialog, Activity activity, string PIN, string Nominal, TextView txtKomisi) {
            // The commission amount goes through Convert.ToInt32. Any non-empty reply is shown and
            // followed by a balance refresh.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string results = new Jos.Client.Agen.TukarKomisi {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = PIN,
                Nominal = Convert.ToInt32(Nominal),
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();

            Utils.CloseProgressDialog(ProgressDialog);

            if (!string.IsNullOrEmpty(results) | !string.IsNullOrWhiteSpace(results)) {

                Utils.PopUpReplay(results, activity);
                GetSaldo(List.ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);
            }

            // Tipe 1 reloads only the commission history without chaining, and the text view then
            // shows the Komisi value that GetSaldo just wrote.
            GetHistoryKomisi(null, activity, DateTime.Now.ToString("yyyy-MM-dd"), 1);
            txtKomisi.Text = List.ListAgent.Items[0].Komisi;
        }
        /// <summary>
        /// Tukars the hadiah.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="PIN">PIN.</param>
        /// <param name="KodeHadiah">Kode hadiah.</param>
        /// <param name="txtPoint">Text point.</param>
        internal static void TukarHadiah(ProgressDialog ProgressDialog, Activity activity, string PIN, string KodeHadiah, TextView txtPoint) {
            // Balance and point history are refreshed whatever the reply says; GetHistoryPoin also
            // closes the dialog.
            dbAgent = new data_agent(PathDB.PathDBAgen());
            string results = new Jos.Client.Agen.TukarPoin {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = PIN,
                KodeHadiah = KodeHadiah,
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();

            GetSaldo(ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);

            GetHistoryPoin(ProgressDialog, activity,DateTime.Now.ToString("yyyy-MM-dd"));

            Utils.CloseProgressDialog(ProgressDialog);

            if (!string.IsNullOrEmpty(results) | !string.IsNullOrWhiteSpace(results)) {

                Utils.PopUpReplay(results, activity);
                // The point text is set from ListAgent.Items[0] after GetSaldo has updated it.
                txtPoint.Text = List.ListAgent.Items[0].Point;
            }
        }
        /// <summary>
        /// Launchs the app.
        /// </summary>
        /// <returns>The task.</returns>
        /// <param name="activity">Activity.</param>
        /// <param name="uri">URI.</param>
        internal static Task<bool> LaunchApp(Activity activity, string uri) {
            // Runs synchronously and wraps the outcome in a completed task: true once
            // StartActivity returns, false when no app can open the URI.
            bool launched = false;
            try {
                Android.Net.Uri UriResult = Android.Net.Uri.Parse(uri.ToString());
                Intent Build = new Intent(Intent.ActionView, UriResult);
                activity.StartActivity(Build);
                launched = true;
            } catch (ActivityNotFoundException) {
                // The alert is built on the UI thread, so this can be called from a background
                // task.
                activity.RunOnUiThread(() => {
                    AlertDialog.Builder alert = new AlertDialog.Builder(activity);
                    alert.SetTitle("Error !");
                    alert.SetMessage("Aplikasi Tidak Ditemukan ");
                    alert.SetCancelable(true);
                    alert.Show();
                });
                launched = false;
            }
            return Task.FromResult(launched);
        }
        /// <summary>
        /// Transfers the deposit agen.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="NoTujuan">No tujuan.</param>
        internal static void TransferDepositAgen(Activity activity, ProgressDialog ProgressDialog, string NoTujuan) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // Looks up the profile of the target phone number with the stored credentials.
            string results = new Jos.Client.Agen.Profile {
                KodeAgen = dbAgent[0].KodeAgen,
                Pin = dbAgent[0].Pin,
                NoHpTujuanProfile = NoTujuan,
                DeviceId = dbAgent[0].DeviceID,
                Keys = dbAgent[0].Keys
            }.Send();


            Utils.CloseProgressDialog(ProgressDialog);

            // A reply with more than one backslash field is taken as profile data and passed whole
            // as the "Data" extra to the confirmation screen; a single field is shown as an error.
            if (results.Split('\\').Length > 1) {
                Intent intent = new Intent(activity, typeof(ALDERIX_Transfer_Deposit_Konfirmasi));
                intent.PutExtra("Data", results);
                activity.StartActivity(intent);
            } else {
                Utils.PopUpReplay(results, activity);
            }
        }
        /// <summary>
        /// Dkms the get data.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="from">From.</param>
        internal static void DKMGetData(ProgressDialog ProgressDialog, Activity activity, int from) {
            var data = new Jos.Client.AppJos.DKM.GetData().Send();

            // The list is cleared before parsing.
            ListDataDKM.Items.Clear();

            if (!string.IsNullOrEmpty(data) | !string.IsNullOrWhiteSpace(data)) {

                var spl = data.Split('\\');
                foreach (var item in spl) {

                    var item2 = item.Split('|');

                    // Every record must have exactly three columns. Any other record aborts with a
                    // popup, leaving the records added so far; a trailing backslash also yields an
                    // empty last record and aborts.
                    if (item2.Length == 3) {
                        ListDataDKM.Items.Add(new List.DKM {
                            Kode = item2[0],
                            Nama = item2[1],
                            Alamat = item2[2],
                        });
                    } else {

                        Utils.CloseProgressDialog(ProgressDialog);
                        Utils.PopUpReplay("DKM Tidak Tersedia", activity);
                        return;

                    }
                }

                // From 0 opens the search screen with From "0", from 1 opens SedekahActivity, and
                // other values open nothing.
                if (from == 0) {

                    Intent i = new Intent(activity, typeof(DKM.CariDKMActivity));
                    i.PutExtra("From", "0");
                    activity.StartActivity(i);
                }
                if (from == 1) {

                    Intent i = new Intent(activity, typeof(DKM.SedekahActivity));
                    activity.StartActivity(i);

                }

            } else {

                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("DKM Tidak Tersedia", activity);
                return;
            }
            Utils.CloseProgressDialog(ProgressDialog);
        }
        /// <summary>
        /// Dkms the regis downline.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="nama">Nama.</param>
        /// <param name="alamat">Alamat.</param>
        /// <param name="noHP">No H.</param>
        /// <param name="pin">Pin.</param>
        /// <param name="kodeDKM">Kode dkm.</param>
        /// <param name="tipe">Tipe.</param>
        internal static void DKMRegisDownline(ProgressDialog ProgressDialog, Activity activity, string nama, string alamat, string noHP, string pin, string kodeDKM, int tipe) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // Registers a new agent with the chosen code, the stored device ID and key, and tipe
            // passed as IsDKM.
            var regis = new Jos.Client.AppJos.DKM.RegistrasiAgen {
                Nama = nama,
                Alamat = alamat,
                NoHp = noHP,
                Pin = pin,
                KodeDKMEndorse = kodeDKM,
                DeviceId = dbAgent[0].DeviceID,
                Keys = dbAgent[0].Keys,
                IsDKM = tipe

            }.Send();
            Utils.CloseProgressDialog(ProgressDialog);
            // Success is any reply containing "sukses" or "berhasil" in any case; the popup then
            // closes the screen. Otherwise field 1 is shown if present, or else the whole reply.
            if (regis.IndexOf("sukses",StringComparison.InvariantCultureIgnoreCase) != -1 || regis.IndexOf("berhasil",StringComparison.InvariantCultureIgnoreCase) != -1) {
                Utils.PopUpReplay(regis, activity, activity.Finish);
            } else {
                var Msg = regis.Split('\\');
                if (Msg.Length > 1)
                    Utils.PopUpReplay(Msg[1], activity);
                else
                    Utils.PopUpReplay(regis, activity);
            }
        }
        /// <summary>
        /// Dkms the sedekah.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="kodeDKM">Kode dkm.</param>
        /// <param name="nominal">Nominal.</param>
        /// <param name="pin">Pin.</param>
        internal static void DKMSedekah(ProgressDialog ProgressDialog, Activity activity, string kodeDKM, string nominal, string pin) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // The nominal goes through Convert.ToInt32; the agent code comes from
            // ListAgent.Items[0].
            var send = new Jos.Client.AppJos.DKM.Sedekah {
                KodeAgen = ListAgent.Items[0].KodeAgent,
                Pin = pin,
                KodeDKM = kodeDKM,
                Nominal = Convert.ToInt32(nominal),
                DeviceId = dbAgent[0].DeviceID,
                Key = dbAgent[0].Keys
            }.Send();

            Utils.CloseProgressDialog(ProgressDialog);

            if (!string.IsNullOrEmpty(send) | !string.IsNullOrWhiteSpace(send)) {

                // Success is detected by the case-sensitive substring "Alhamdullilah". The balance
                // refresh runs after PopUpReplay returns and uses the PIN argument.
                if (send.Contains("Alhamdullilah")) {

                    Utils.PopUpReplay(send, activity,()=>Utils.BackToMain(activity,true));
                    HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, pin);
                } else {
                    Utils.PopUpReplay(send, activity);
                }

            }
        }

        /// <summary>
        /// Logins the web.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        /// <param name="qr">Qr.</param>
        internal static void LoginWeb(ProgressDialog ProgressDialog, Activity activity, string qr) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // Sends the scanned code with the stored phone number and PIN.
            var action = new Jos.Client.AppJos.WebReport.LoginAndroidQRCode {
                Barcode = qr,
                NoHp = dbAgent[0].NoHP,
                Pin = dbAgent[0].Pin

            }.Send();

            Utils.CloseProgressDialog(ProgressDialog);

            if (!string.IsNullOrEmpty(action) | !string.IsNullOrWhiteSpace(action)) {
                var i = action.Split('\\');
                // On "SUKSES" fields 1 and 2, the code and user, are added to the web login
                // database at PathDB.DBWeb before WebActivity opens.
                if (i[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {
                    data_logweb dbb = new data_logweb(PathDB.DBWeb);

                    LogWeb lw = new LogWeb(i[1], i[2]);
                    lw.KodeBarcode = i[1];
                    lw.UserAgen = i[2];

                    dbb.Add(lw);

                    Intent intent = new Intent(activity, typeof(WebActivity));
                    activity.StartActivity(intent);

                } else {

                    Utils.PopUpReplay(i[1], activity);
                }
            } else {

                Utils.PopUpReplay(action, activity);
            }
        }
        /// <summary>
        /// Exits the web.
        /// </summary>
        /// <param name="ProgressDialog">Progress dialog.</param>
        /// <param name="activity">Activity.</param>
        internal static void ExitWeb(ProgressDialog ProgressDialog, Activity activity) {
            dbAgent = new data_agent(PathDB.PathDBAgen());
            // Asks the server to end web sessions for the stored phone number.
            var exit = new Jos.Client.AppJos.WebReport.ExitAllDevice {
                NoHp = dbAgent[0].NoHP
            }.Send();
            Utils.CloseProgressDialog(ProgressDialog);
            if (!string.IsNullOrEmpty(exit) | !string.IsNullOrWhiteSpace(exit)) {
                var i = exit.Split('\\');
                // On "SUKSES" the first web login record is removed and the app returns to the
                // main screen. A failure also returns to main, but only after the popup is
                // confirmed.
                if (i[0].Equals("SUKSES",StringComparison.InvariantCultureIgnoreCase)) {

                    data_logweb dbb = new data_logweb(PathDB.DBWeb);

                    dbb.RemoveAt(0);

                    Utils.BackToMain(activity, true);


                } else {

                    Utils.PopUpReplay(i[1], activity, () => Utils.BackToMain(activity, true));
                }
            } else {

                Utils.PopUpReplay(exit, activity);
            }
        }
    }
}
