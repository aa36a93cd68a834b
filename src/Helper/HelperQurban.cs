/*
 * Qurban helpers that take the device ID, key and phone number from the first row of the local
 * agent database and send them with the Alderix NQ login and registration requests. On success,
 * login opens the ID screen with the raw response, and registration sends the form values held in
 * ListDataQurbanID and ListDataQurbanSpec before showing a success dialog. On failure both show
 * the server message on the UI thread, and an unauthorized reply leads to OTP.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Alderix.Client.AppAlderix.NQ;
using RenreTix.DB;
using RenreTix.List;
using RenreTix.Qurban;
using System;
using Android.Gms.Tasks;
namespace RenreTix.Helper
{
    public class HelperQurban
    {
        internal static void QurbanLogin(ProgressDialog ProgressDialog, Activity activity)
        {
            // sqlData[0] must exist, so an agent row must already be stored in the local database.
            data_agent sqlData = new data_agent(PathDB.PathDBAgen());

            Alderix.Client.AppAlderix.NQ.Login Login = new Alderix.Client.AppAlderix.NQ.Login();
            Login.DeviceId = sqlData[0].DeviceID;
            Login.Keys = sqlData[0].Keys;
            Login.NoHp = sqlData[0].NoHP;
            string Response = Login.Send();
            string[] StsRes = Response.Split('\\');

            Utils.CloseProgressDialog(ProgressDialog);

            if (StsRes[0] == "SUKSES")
            {

                Intent IDActivity = new Intent(activity, typeof(Qurban_Daftar_ID));
                // The whole raw response is passed as the "ID" extra for the next screen to parse.
                IDActivity.PutExtra("ID", Response);
                activity.StartActivity(IDActivity);
            }
            else
            {
                // Pop-ups are posted with RunOnUiThread so they can be shown even when this method
                // runs off the UI thread.
                activity.RunOnUiThread(() =>
                {
                    // "Unautorized" is matched case-insensitively as the server sends it;
                    // dismissing that message leads to the OTP flow.
                    if (StsRes[1].Equals("Unautorized", StringComparison.OrdinalIgnoreCase))
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", activity, () => HelperALDERIX.GotoOTP(activity));
                    else
                        Utils.PopUpReplay(StsRes[1], activity);
                });
            }
        }

        internal static void QurbanRegistrasi(ProgressDialog ProgressDialog, Activity activity)
        {
            data_agent sqlData = new data_agent(PathDB.PathDBAgen());

            Registrasi Registrasi = new Registrasi();
            Registrasi.DeviceId = sqlData[0].DeviceID;
            Registrasi.Keys = sqlData[0].Keys;
            Registrasi.NoHp = sqlData[0].NoHP;
            // ListDataQurbanID and ListDataQurbanSpec must each hold an item at index 0, filled by
            // the form screens beforehand.
            Registrasi.DKM = ListDataQurbanID.Items[0].NamaDKM;
            Registrasi.Nama = ListDataQurbanID.Items[0].Nama;
            Registrasi.NoKTP = ListDataQurbanID.Items[0].NoKTP;
            Registrasi.Alamat = ListDataQurbanID.Items[0].AlamatKTP;
            Registrasi.Email = ListDataQurbanID.Items[0].Email;
            Registrasi.Kontak = ListDataQurbanID.Items[0].NoHP;
            Registrasi.JenisQurban = ListDataQurbanSpec.Items[0].JenisQurban;
            Registrasi.Tahun = ListDataQurbanSpec.Items[0].TahunPelaksanaan;
            Registrasi.Bobot = ListDataQurbanSpec.Items[0].BobotSapi;
            Registrasi.CaraBayar = ListDataQurbanSpec.Items[0].CaraBayar;
            Registrasi.MetodePembayaran = ListDataQurbanSpec.Items[0].MetodePembayaran;
            Registrasi.AlamatKirim = ListDataQurbanSpec.Items[0].AlamatPengiriman;
            string Response = Registrasi.Send();
            string[] StsRes = Response.Split('\\');
            Utils.CloseProgressDialog(ProgressDialog);

            if (StsRes[0] == "SUKSES")
            {
                HelperQurban.PopUpQurbanSukses(activity);
            }
            else
            {
                activity.RunOnUiThread(() =>
                {
                    if (StsRes[1].Equals("Unautorized", StringComparison.OrdinalIgnoreCase))
                        Utils.PopUpReplay("Akun anda berjalan diperangkat lain", activity, () => HelperALDERIX.GotoOTP(activity));
                    else
                        Utils.PopUpReplay(StsRes[1], activity);
                });
            }
        }

        public static void PopUpQurbanSukses(Activity act)
        {
            act.RunOnUiThread(() =>
            {
                // The FormHarga layout is used as the success view, and its tombolSimpan button
                // acts as OK.
                View dialogView = act.LayoutInflater.Inflate(Resource.Layout.FormHarga, null);

                AlertDialog TestPowerPopUp = new AlertDialog.Builder(act).Create();
                Button btnOK = dialogView.FindViewById<Button>(Resource.Id.tombolSimpan);
                
                TestPowerPopUp.SetView(dialogView);
                // Touching outside does not dismiss the dialog, so the OK button that returns to
                // the main screen is the route out.
                TestPowerPopUp.SetCanceledOnTouchOutside(false);

                btnOK.Click += (a, b) =>
                {
                    Utils.BackToMain(act, true);
                };

                // Showing a dialog on a finishing activity would fail, so it is skipped in that
                // case.
                if (!act.IsFinishing)
                    TestPowerPopUp.Show();
                
            });
        }
    }
}
