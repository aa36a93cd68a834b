/*
 * Handles deposit top-ups through virtual accounts, bank transfers and deposit tickets. Each
 * method fills a request object, calls Send, splits the reply on backslashes and branches on the
 * first field. A successful request saves a pending transaction through HelperALDERIX.SaveDataTrx
 * and opens a payment-info activity. Status checks and cancellations rewrite the stored record and
 * the ListDataTrx.Items row at the given position, then redraw TrxPage through its static
 * Instance. The first ListAgent entry supplies the agent code, and the agent database supplies the
 * PIN, device ID and key where they are needed.
 */
using System;
using Android.App;
using Android.Content;
using Jos.Client.AppJos.VirtualAccount;
using RenreTix.List;
using RenreTix.Adapter;
using RenreTix.DB;
using RenreTix.Deposit;
using RenreTix.FragmentCollection;
namespace RenreTix.Helper
{
    public class HelperVirtualAccount
    {
        /// <summary>
        /// Shared across calls, and reopened from PathDB.PathDBAgen on each successful status
        /// update.
        /// </summary>
        internal static data_agent dbAgent;
        /// <summary>
        /// Nominal must be whole-number text: Convert.ToInt32 throws FormatException on other text
        /// and returns 0 for null.
        /// </summary>
        internal static void getVirtualAccountTrx(ProgressDialog ProgressDialog, Android.App.Activity activity, string KodeBank, string Nominal, string NamaBank, string TipeBank)
        {
            // The braces after the constructor form a plain block, not an object initializer, so
            // the assignments run right after construction. ListAgent.Items must hold at least one
            // agent.
            var objOk = new Trx();
            {
                objOk.KodeAgen = ListAgent.Items[0].KodeAgent;
                objOk.KodeBank = KodeBank;
                objOk.Nominal = Convert.ToInt32(Nominal);
            };

            string result = objOk.Send();
            // Reply fields are used by index: 0 is the status and 1 is the failure message. On
            // success, 3 is NoVA, 4 is Nominal, 5 is Admin, 6 is Total and 7 is Expired.
            string[] repli = result.Split('\\', StringSplitOptions.None);

            // The status match here is exact and case-sensitive, unlike in the status checks
            // further down.
            if (repli[0] == "SUKSES")
            {
                Utils.CloseProgressDialog(ProgressDialog);

                // The list is cleared first, so it holds only this one account.
                ListDataVirtualAccount.Items.Clear();
                ListDataVirtualAccount.Items.Add(new VirtualAccount()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    NamaBank = NamaBank,
                    NoVA = repli[3],
                    Nominal = repli[4],
                    Admin = repli[5],
                    Total = repli[6],
                    Expired = repli[7]
                });
                var curTime = DateTime.Now.ToString();
                string id = null;
                // Saved as a pending VA record, with the VA number and the total, the raw reply,
                // and a message naming the bank and VA number.
                HelperALDERIX.SaveDataTrx(null, activity, "VA", curTime, "TopUp Deposit", repli[3], "", repli[6], "Pending",
                result, "TopUP deposit via " + NamaBank + " No. VA : " + repli[3], string.Empty, out id);

                Intent intent = new Intent(activity, typeof(InfoPembayaranDepositActivity));
                // The bank type is passed on as a string extra to the payment-info activity.
                intent.PutExtra("TipeBank", TipeBank);
                activity.StartActivity(intent);

            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay(repli[1], activity);
            }
        }

        /// <summary>
        /// Finds the bank code for NamaBank and asks the server for the VA's status. Known outcomes
        /// are passed to UpdateDBVA, whose position must index the same row in ListDataTrx.Items.
        /// </summary>
        internal static void getVirtualAccountStatus(ProgressDialog ProgressDialog, Android.App.Activity activity, string NamaBank, string NomorVA, string Nominal, CustomListDataTrxAdapter adapter, int position)
        {
            string kodebank = string.Empty;

            _ = ListDataBankVA.Items;
            _ = ListDataOtherVA.Items;

            // ListDataBankVA is matched by name ignoring case first. ListDataOtherVA is the
            // fallback and needs an exact, case-sensitive match. With no match, kodebank stays
            // empty and is still sent.
            for (int i = 0; i < ListDataBankVA.Items.Count; i++)
            {
                if (ListDataBankVA.Items[i].Bank.Equals(NamaBank, StringComparison.InvariantCultureIgnoreCase))
                {
                    kodebank = ListDataBankVA.Items[i].KodeBank;
                    break;
                }
            }
            if (kodebank == string.Empty)
            {
                for (int i = 0; i < ListDataOtherVA.Items.Count; i++)
                {
                    if (ListDataOtherVA.Items[i].Bank.Equals(NamaBank))
                    {
                        kodebank = ListDataOtherVA.Items[i].KodeBank;
                        break;
                    }
                }
            }

            var cek = new CekStatus();
            {
                cek.KodeAgen = ListAgent.Items[0].KodeAgent;
                cek.KodeBank = kodebank;
                cek.NoVa = NomorVA;
                cek.Nominal = Nominal;
            };

            string hasiltopup = cek.Send();

            string[] ret = hasiltopup.Split('\\', StringSplitOptions.None);

            // Status words are compared ignoring case, so SUKSES and sukses both match. Each
            // branch passes a capitalised status to UpdateDBVA.
            if (ret[0].Equals("sukses", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateDBVA(NomorVA, "Sukses", hasiltopup, position);
                Utils.CloseProgressDialog(ProgressDialog);
            }
            else if (ret[0].Equals("gagal", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateDBVA(NomorVA, "Gagal", hasiltopup, position);

                Utils.CloseProgressDialog(ProgressDialog);
            }
            else if (ret[0].Equals("proses", StringComparison.InvariantCultureIgnoreCase))
            {
                // UpdateDBVA leaves the record unchanged for Proses and only redraws the page.
                UpdateDBVA(NomorVA, "Proses", hasiltopup, position);
                Utils.CloseProgressDialog(ProgressDialog);
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);

                // The popup appears only when an adapter is passed, so callers that pass null get
                // no message.
                if (adapter != null)
                {
                    Utils.PopUpReplay("Transaksi Virtual Account tidak bisa dilakukan saat ini", activity);
                }
            }

            Utils.CloseProgressDialog(ProgressDialog);
        }

        /// <summary>
        /// Cancels a VA top-up. On success, the stored record and the in-memory row at position are
        /// marked Gagal with TopUp Dibatalkan; any other reply is shown whole in a popup.
        /// </summary>
        internal static void CancleVirtualAccount(ProgressDialog ProgressDialog, Android.App.Activity activity, string NomorVA, string Nominal, CustomListDataTrxAdapter adapter, int position)
        {
            var trans = new Cancel();
            {
                trans.NoVa = NomorVA;
                trans.Nominal = Convert.ToInt32(Nominal);
            };

            string hasilcancel = trans.Send();

            string[] retcancel = hasilcancel.Split('\\', StringSplitOptions.None);

            if (retcancel[0] == "SUKSES")
            {     
                // The record ID comes from the row at position, so position must still point at
                // the transaction being cancelled.
                HelperALDERIX.EditDataTrx(null, null, ListDataTrx.Items[position].ID, NomorVA, "Gagal", hasilcancel, 
                    "TopUp Dibatalkan", string.Empty);

                ListDataTrx.Items[position].PesanTampilan = "TopUp Dibatalkan";
                ListDataTrx.Items[position].Status = "Gagal";

                Utils.CloseProgressDialog(ProgressDialog);
                // The page is redrawn only on success; a failed cancel leaves the list as it was.
                TrxPage.Instance.NotifDataChange();
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay(hasilcancel, activity);
            }
        }

        /// <summary>
        /// Follows the same flow as getVirtualAccountTrx for a plain bank transfer, but the reply
        /// layout differs. Field 1 is the transfer id, 4 is Nominal, 5 is Total and 7 is Expired,
        /// and Admin is fixed at 0.
        /// </summary>
        internal static void getTransferViaBank(ProgressDialog ProgressDialog, Android.App.Activity activity, string KodeBank, string Nominal, string NamaBank, string TipeBank)
        {
            var objOk = new Jos.Client.AppJos.Transfer.Trx();
            {
                objOk.KodeAgen = ListAgent.Items[0].KodeAgent;
                objOk.KodeBank = KodeBank;
                objOk.Nominal = Convert.ToInt32(Nominal);
            };

            string result = objOk.Send();
            string[] repli = result.Split('\\', StringSplitOptions.None);

            string norek = string.Empty;
            string namabank = string.Empty;
            if (repli[0] == "SUKSES")
            {
                // The account number and company name come from the ListDataTransferBank entry
                // with exactly this KodeBank. With no match, both stay empty in the saved message.
                for (int i = 0; i < ListDataTransferBank.Items.Count; i++)
                {
                    if (KodeBank.Equals(ListDataTransferBank.Items[i].KodeBank))
                    {
                        norek = ListDataTransferBank.Items[i].NoRek;
                        namabank = ListDataTransferBank.Items[i].NamaPT;
                        break;
                    }
                }

                Utils.CloseProgressDialog(ProgressDialog);

                ListDataVirtualAccount.Items.Clear();
                ListDataVirtualAccount.Items.Add(new VirtualAccount()
                {
                    KodeAgen = ListAgent.Items[0].KodeAgent,
                    NamaBank = NamaBank,
                    NoVA = norek,
                    Nominal = repli[4],
                    Admin = "0",
                    Total = repli[5],
                    Expired = repli[7]
                });
                var curTime = DateTime.Now.ToString();
                string id = null;
                // Stores repli[1] in the slot where the VA flow stores the VA number. The message
                // lists the bank, amount, account, holder and deadline on lines joined by CRLF.
                HelperALDERIX.SaveDataTrx(null, activity, "Transfer", curTime, "TopUp Deposit", repli[1], "", repli[5],
                    "Pending",
                    result, "TopUP deposit via " + NamaBank + "\r\nNominal Transfer : " + repli[5] + "\r\nNo Rekening : " + norek + "\r\nAtas Nama " + namabank + "\r\nBatas Waktu Pembayaran : " + repli[7], string.Empty, out id);

                Intent intent = new Intent(activity, typeof(InfoPembayaranDepositActivity));
                intent.PutExtra("TipeBank", TipeBank);
                activity.StartActivity(intent);

            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay(repli[1], activity);
            }
        }

        /// <summary>
        /// Checks a transfer by its server ID. Sukses and gagal go to UpdateDBTransfer. Proses only
        /// closes the dialog and leaves the row unchanged, and any other reply shows a fixed
        /// message.
        /// </summary>
        internal static void getTransferViaBankStatus(ProgressDialog ProgressDialog, Android.App.Activity activity, string ID, CustomListDataTrxAdapter adapter, int position)
        {
            var cek = new Jos.Client.AppJos.Transfer.CekStatus();
            {
                cek.Id = ID;
            };

            string hasilcekstatus = cek.Send();

            string[] ret = hasilcekstatus.Split('\\', StringSplitOptions.None);

            if (ret[0].Equals("sukses", StringComparison.InvariantCultureIgnoreCase))
            {
                // UpdateDBTransfer receives the record ID from the row at position, not the server
                // ID that was passed in.
                UpdateDBTransfer(ListDataTrx.Items[position].ID, "Sukses", hasilcekstatus, position);
                Utils.CloseProgressDialog(ProgressDialog);
            }
            else if (ret[0].Equals("gagal", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateDBTransfer(ListDataTrx.Items[position].ID, "Gagal", hasilcekstatus, position);

                Utils.CloseProgressDialog(ProgressDialog);
            }
            else if (ret[0].Equals("proses", StringComparison.InvariantCultureIgnoreCase))
            {
                Utils.CloseProgressDialog(ProgressDialog);
            }
            else
            {

                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay("Transfer Deposit tidak bisa dilakukan saat ini", activity);
            }
        }

        /// <summary>
        /// Unlike CancleVirtualAccount, this method redraws the page on both outcomes.
        /// </summary>
        internal static void CancleTransferDeposit(ProgressDialog ProgressDialog, Android.App.Activity activity, string ID, CustomListDataTrxAdapter adapter, int position)
        {
            var trans = new Jos.Client.AppJos.Transfer.Cancel();
            {
                trans.Id = ID;
            };

            string hasilcancel = trans.Send();

            string[] retcancel = hasilcancel.Split('\\', StringSplitOptions.None);

            // A successful cancel marks both the stored record and the in-memory row at position
            // as Gagal with TopUp Dibatalkan.
            if (retcancel[0] == "SUKSES")
            {
                HelperALDERIX.EditDataTrx(null, null, ListDataTrx.Items[position].ID, ID, "Gagal", hasilcancel,
                   "TopUp Dibatalkan", string.Empty);

                ListDataTrx.Items[position].PesanTampilan = "TopUp Dibatalkan";
                ListDataTrx.Items[position].Status = "Gagal";

                Utils.CloseProgressDialog(ProgressDialog);
            }
            else
            {
                Utils.CloseProgressDialog(ProgressDialog);
                Utils.PopUpReplay(hasilcancel, activity);
            }
            TrxPage.Instance.NotifDataChange();
        }

        /// <summary>
        /// Used by both the transfer and deposit-ticket status checks. Sukses keeps the stored
        /// messages and refreshes the balance. Any status other than sukses or proses is stored as
        /// failed with the raw reply. Proses changes nothing but still triggers a redraw.
        /// </summary>
        internal static void UpdateDBTransfer(string ID, string status, string replay, int position)
        {
            if (status.Equals("sukses", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the status changes here; the record's existing reply and display text are
                // written back unchanged.
                HelperALDERIX.EditDataTrx(null, null, ID, "", status, ListDataTrx.Items[position].PesanReplay,
                    ListDataTrx.Items[position].PesanTampilan, string.Empty);

                ListDataTrx.Items[position].Status = "Sukses";

                // Reopens the agent database on each success to read the first row's PIN for
                // HelperALDERIX.GetSaldo.
                dbAgent = new data_agent(PathDB.PathDBAgen());
                HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);

            }
            else if (!status.Equals("proses", StringComparison.InvariantCultureIgnoreCase))
            {
                string[] ret = replay.Split('\\', StringSplitOptions.None);

                // The whole reply goes into the record's reply field, with the fixed display text
                // Topup Gagal.
                HelperALDERIX.EditDataTrx(null, null, ID, "", status, replay, "Topup Gagal", string.Empty);

                ListDataTrx.Items[position].Status = "Gagal";
                ListDataTrx.Items[position].PesanTampilan = "Topup Gagal";
            }

            // The background sweep can get here before the transaction page exists.
            if (TrxPage.Instance != null)
            {
                TrxPage.Instance.NotifDataChange();
            }
        }

        /// <summary>
        /// Handles the same three outcomes as UpdateDBTransfer for VA top-ups. On failure, it
        /// stores the fixed text Gagal as the reply and builds the display text from the reply's
        /// third field.
        /// </summary>
        internal static void UpdateDBVA(string NomorVA, string status, string replay, int position)
        {
            if (status.Equals("sukses", StringComparison.InvariantCultureIgnoreCase))
            {
                HelperALDERIX.EditDataTrx(null, null, ListDataTrx.Items[position].ID, "", "Sukses",
                    ListDataTrx.Items[position].PesanReplay, ListDataTrx.Items[position].PesanTampilan, string.Empty);

                ListDataTrx.Items[position].Status = "Sukses";

                dbAgent = new data_agent(PathDB.PathDBAgen());
                HelperALDERIX.GetSaldo(ListAgent.Items[0].KodeAgent, dbAgent[0].Pin);

            }
            else if (!status.Equals("proses", StringComparison.InvariantCultureIgnoreCase))
            {
                // A failure reply needs at least three backslash-separated fields; fewer throw
                // IndexOutOfRangeException. For GAGAL\x\y, ret[2] is y and the row reads Topoup
                // Gagal, y.
                string[] ret = replay.Split('\\', StringSplitOptions.None);

                HelperALDERIX.EditDataTrx(null, null, ListDataTrx.Items[position].ID, "", status, "Gagal",
                    "Topoup Gagal, " + ret[2], string.Empty);

                ListDataTrx.Items[position].Status = "Gagal";
                ListDataTrx.Items[position].PesanTampilan = "Topoup Gagal, " + ret[2];
            }
            if (TrxPage.Instance != null)
            {
                TrxPage.Instance.NotifDataChange();
            }
        }

        /// <summary>
        /// Opens a deposit ticket using the PIN, device ID and key from the first row of the agent
        /// database. The local dbAgent hides the static field.
        /// </summary>
        internal static void getTiketDeposit(ProgressDialog ProgressDialog, Android.App.Activity activity, string Nominal)
        {
            data_agent dbAgent = new data_agent(PathDB.PathDBAgen());

            var trans = new Jos.Client.Agen.TiketDeposit();
            {
                trans.KodeAgen = ListAgent.Items[0].KodeAgent;
                trans.Nominal = Convert.ToInt32(Nominal);
                trans.Pin = dbAgent[0].Pin;
                trans.DeviceId = dbAgent[0].DeviceID;
                trans.Key = dbAgent[0].Keys;
            };

            string hasilopen = trans.Send();

            string[] repli = hasilopen.Split('\\', StringSplitOptions.None);
            // The dialog is closed before the branch, so both outcomes run without it.
            Utils.CloseProgressDialog(ProgressDialog);
            if (repli[0] == "SUKSES")
            {
                var curTime = DateTime.Now.ToString();
                string id = null;
                // Reply field 1 is stored as the record's number and field 2 as the amount; the
                // same amount is also passed to InfoTiketDepositActivity.
                HelperALDERIX.SaveDataTrx(null, activity, "Transfer", curTime, "TopUp Deposit", repli[1], "", repli[2],
                    "Pending",
                    hasilopen, "TopUP deposit via bank" + "\r\nNominal Transfer : " + repli[2], string.Empty, out id);

                Intent intent = new Intent(activity, typeof(InfoTiketDepositActivity));
                // Both extras are strings, so the receiving activity has to read them as strings.
                intent.PutExtra("Nominal", repli[2]);
                intent.PutExtra("IsDataTrx", "0");
                activity.StartActivity(intent);
            }
            else
            {
                Utils.PopUpReplay(repli[1], activity);
            }
        }

        /// <summary>
        /// Checks a deposit ticket by inbox ID and records GAGAL or SUKSES, matched ignoring case,
        /// through UpdateDBTransfer. Any other reply is shown only when tipe is 1; every other tipe
        /// value stays silent.
        /// </summary>
        internal static void getTiketDepositStatus(ProgressDialog ProgressDialog, Android.App.Activity activity, int idInbox, int position, int tipe)
        {
            data_agent dbAgent = new data_agent(PathDB.PathDBAgen());

            var trans = new Jos.Client.Agen.TiketDepositCekStatus();
            {
                trans.IdInbox = idInbox;
            };

            string hasilopen = trans.Send();

            string[] repli = hasilopen.Split('\\', StringSplitOptions.None);
            Utils.CloseProgressDialog(ProgressDialog);
            if (repli[0].Equals("GAGAL", StringComparison.InvariantCultureIgnoreCase))
            {
                // The full reply is passed on, and UpdateDBTransfer stores it whole on failure.
                UpdateDBTransfer(ListDataTrx.Items[position].ID, "Gagal", hasilopen, position);
            }
            else if (repli[0].Equals("SUKSES", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateDBTransfer(ListDataTrx.Items[position].ID, "Sukses", hasilopen, position);
            }
            else
            {
                if(tipe == 1)
                    Utils.PopUpReplay(hasilopen, activity);
            }
        }
    }
}
