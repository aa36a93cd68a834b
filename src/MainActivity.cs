/*
 * Hosts the main screen, where a bottom navigation bar swaps the Home, History and Profile
 * fragments into one container. OnCreate starts BackgroundService while its static IsRunning flag
 * is false. It then picks the first fragment from the IsNotif intent extra, clears the shared
 * ListAgent list and calls AutoLogin. AutoLogin reads the stored agent row and, when a Pin is
 * present, shows a progress dialog and runs GetAgent on a worker thread. GetAgent fetches the
 * agent, closes the dialog and starts the storage-permission request; if ListAgent then has items,
 * it shows the agent name and sets IsLogin. OnResume reads IsNotif and IsLogin to decide whether
 * to switch fragments again.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Content.Res;
using Android.Support;
using Android;
using Android.Support.Design.Widget;
using Android.Support.Design.Internal;
using Android.Text;
using RenreTix;
using RenreTix.List;
using RenreTix.DB;
using RenreTix.FragmentCollection;

namespace RenreTix
{
    [Activity(Label = "JOS",  Theme = "@style/MyTheme.Base", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Android.Support.V4.App.FragmentActivity, Android.Support.V4.App.ActivityCompat.IOnRequestPermissionsResultCallback
    {
        /// <summary>
        /// These statics are assigned only inside GetAgent's argument list. AutoLogin declares
        /// same-named locals that shadow them.
        /// </summary>
        static string NoHandphone;
        static string Pin;
        /// <summary>
        /// Opened by AutoLogin. Both AutoLogin and GetAgent read row 0, so it must hold at least
        /// one agent row by then.
        /// </summary>
        internal static data_agent dbAgent;
        private BottomNavigationView bottomNavigation;
        private TextView txtUser;
        private ProgressDialog ProgressDialog;

        /// <summary>
        /// Static so they outlive this activity instance: IsLogin stays true once set, and IsNotif
        /// carries the launch extra from OnCreate into OnResume.
        /// </summary>
        public static Boolean IsLaunched;
        public static Boolean IsLogin;
        public static String IsNotif;

        //Permission
        const int RequestStorageId = 1;
        /// <summary>
        /// Both storage permissions are always requested together under RequestStorageId, so the
        /// result callback receives entries for both.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);
            txtUser = FindViewById<TextView>(Resource.Id.txtUser);
            bottomNavigation = FindViewById<BottomNavigationView>(Resource.Id.bottomNavigation);
            // Runs before the selection listener is attached and turns shift mode off for the bar
            // and for each item.
            SetShiftMode(bottomNavigation, false, false);
            bottomNavigation.NavigationItemSelected += BottomNavigation_NavigationItemSelected;

            // The flag is set before StartService, so a later OnCreate in the same process skips
            // starting the service again.
            if (!BackgroundService.IsRunning)
            {
                BackgroundService.IsRunning = true;
                StartService(new Intent(this, typeof(BackgroundService)));
            }

            Utils.ChangeColorStatusBar(this);

            IsNotif = Intent.GetStringExtra("IsNotif") ?? null;

            // Null means a normal launch and shows Home. "1" opens History and selects its tab.
            // Any other value shows nothing here and is left to OnResume, which handles "2".
            if(IsNotif == null)
            {
                IsLaunched = true;
                TampilFragment.TampilHome(this);
            }
            else
            {
                if (IsNotif.Equals("1"))
                {
                    TampilFragment.TampilTRX(this);
                    // Setting SelectedItemId behaves like a tap, so the selection handler also
                    // runs and replaces the History fragment a second time.
                    this.bottomNavigation.SelectedItemId = Resource.Id.iv_history;
                }
            }

            // Emptied before the login fetch so that the count check in GetAgent reflects what
            // this launch's fetch adds.
            ListAgent.Items.Clear();
            AutoLogin();
        }

        async Task TryGetStorageAsync()
        {
            // Below API 23, storage permissions are granted at install time, so there is nothing
            // to request.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                return;
            }
            await GetStoragePermissionAsync();
        }
        async Task GetStoragePermissionAsync()
        {
            if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Permission.Granted &&
                CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Permission.Granted)
            {
                return;
            }
            // When the system says a rationale should be shown, a yes/no popup explains the
            // purpose first. Only its confirm action sends the request; declining sends nothing.
            if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) != Permission.Granted &&
                ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
            {
                Utils.PopUpYesNo("Izin Akses", "JOS Ingin Mengakses Storage Anda Untuk Menyimpan Struk", "Izinkan", "Tidak", this, () => 
                RequestPermissions(PermissionsStorage, RequestStorageId), null);
                return;
            }
            if (CheckSelfPermission(Manifest.Permission.ReadExternalStorage) != Permission.Granted &&
                ShouldShowRequestPermissionRationale(Manifest.Permission.WriteExternalStorage))
            {
                Utils.PopUpYesNo("Izin Akses","JOS Ingin Mengakses Storage Anda Untuk Menampilkan Struk",
                    "Izinkan", "Tidak", this, () => RequestPermissions(PermissionsStorage, RequestStorageId), null);
                return;
            }
            // When no rationale is due, for example on the first ask, both permissions are
            // requested directly.
            RequestPermissions(PermissionsStorage, RequestStorageId);
        }

        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestStorageId:
                    // Each denied entry raises its own popup, so denying both storage permissions
                    // shows the message twice.
                    for (int i = 0; i < permissions.Length; i++)
                    {
                        if (grantResults[i] != Permission.Granted)
                        {
                            Utils.PopUpReplay("Permintaan storage dibatalkan", this);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnResume()
        {
            // Value "2" opens History and selects its tab, then IsNotif is cleared so later
            // resumes do not repeat it.
            if(IsNotif != null && IsNotif.Equals("2"))
            {
                TampilFragment.TampilTRX(this);
                this.bottomNavigation.SelectedItemId = Resource.Id.iv_history;
                IsNotif = null;
            }
            
            else if (IsLogin == false && IsNotif == null)
            {
                // With no login yet and no pending notification, Home is shown and its tab
                // selected. Because OnResume follows OnCreate, a fresh launch replaces the Home
                // fragment that OnCreate has just shown.
                TampilFragment.TampilHome(this);
                this.bottomNavigation.SelectedItemId = Resource.Id.iv_home;
            }
            base.OnResume();
        }

        private void BottomNavigation_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            Intent pos = new Intent(this, typeof(POS));

            // Maps each tab id to a fresh fragment swap; ids not listed change nothing.
            switch (e.Item.ItemId)
            {
                case Resource.Id.iv_home:
                    TampilFragment.TampilHome(this);
                    break;
                case Resource.Id.iv_history:
                    TampilFragment.TampilTRX(this);
                    break;
                case Resource.Id.iv_profile:
                    TampilFragment.TampilProfile(this);
                    break;
            }
        }

        private void AutoLogin()
        {
            // Row 0 is read without a count check. SplashActivity launches this activity only when
            // the agent table has a row whose Pin is not "".
            dbAgent = new data_agent(PathDB.PathDBAgen());

            string NoHandphone = dbAgent[0].NoHP;
            string Pin = dbAgent[0].Pin;

            // With the non-short-circuit |, the test passes whenever Pin is neither null nor
            // empty. Null or "" fails both checks, while a whitespace-only Pin such as " " passes
            // because IsNullOrEmpty is false for it.
            if(!string.IsNullOrEmpty(Pin) | !string.IsNullOrWhiteSpace(Pin))
            {
                ProgressDialog = Utils.SetProgressDialog(this, "", "Mohon Tunggu...", true, false);
                // GetAgent runs on a thread-pool thread, so the helper call does not block the UI
                // thread while the dialog is shown.
                Task.Run(() => GetAgent());
            }
        }

        private void GetAgent()
        {
            // Appends "-23" to the stored phone number and writes both statics inside the argument
            // list. The callback passed last finishes this activity.
            Helper.HelperALDERIX.GetAgent(NoHandphone = dbAgent[0].NoHP + "-23", Pin = dbAgent[0].Pin, this, () => this.Finish());
            Utils.CloseProgressDialog(ProgressDialog);
            // Not awaited, so the permission flow starts and GetAgent goes on to the agent check
            // without waiting for it.
            TryGetStorageAsync();

            if (ListAgent.Items.Count > 0)
            {
                // Views may only be touched on the UI thread, so the name update is posted there;
                // IsLogin is set straight away on this worker thread.
                this.RunOnUiThread(() =>
                {
                    txtUser.Text = ListAgent.Items[0].NamaAgent;
                });
                IsLogin = true;
            }
        }

        public static void SetShiftMode(BottomNavigationView bottomNavigationView, bool enableShiftMode, bool enableItemShiftMode)
        {
            try
            {
                // The bar's first child is expected to be its BottomNavigationMenuView; if it is
                // anything else, there is nothing to change.
                var menuView = bottomNavigationView.GetChildAt(0) as BottomNavigationMenuView;
                if (menuView == null)
                {
                    return;
                }

                // mShiftingMode is a private field of the support library's menu view, reached
                // through Java reflection. If the field is absent, GetDeclaredField throws and the
                // empty catch leaves the bar with its default behavior.
                var shiftingMode = menuView.Class.GetDeclaredField("mShiftingMode");
                shiftingMode.Accessible = true;
                shiftingMode.SetBoolean(menuView, enableShiftMode);
                shiftingMode.Accessible = false;
                shiftingMode.Dispose();

                for (int i = 0; i < menuView.ChildCount; i++)
                {
                    var item = menuView.GetChildAt(i) as BottomNavigationItemView;
                    if (item != null)
                    {
                        item.SetShiftingMode(enableItemShiftMode);
                        // Re-applies each item's current checked state so its display stays
                        // correct after the shift mode change.
                        item.SetChecked(item.ItemData.IsChecked);
                    }
                }
                // Rebuilds the menu view so the new modes take effect.
                menuView.UpdateMenuView();
            }
            catch (Exception)
            {
            }
        }
    }
}
