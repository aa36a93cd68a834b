/*
 * Launcher splash screen that, on each resume, prepares the local databases, sets the transaction
 * client's base URL and routes to the next screen. When the log table has no rows, it records a
 * first-launch entry and opens the welcome screen. Otherwise SimulateStartup, running on a
 * separate task, opens OTP when no agent is stored, login when the stored Pin is empty, and
 * MainActivity otherwise. NoHistory drops the splash from the back stack once the next activity
 * starts.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Content.PM;
using Android.Content;
using Android.Widget;
using Android.Text;
using RenreTix.FragmentCollection;
using RenreTix.DB;
using Java.Interop;
using System.Threading.Tasks;
using static Android.Provider.Settings;

namespace RenreTix
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        static data_log m_dbLog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            
            PathDB.MakeDB();

            Jos.Client.Transaction.Url = "http://transaction-server.example:13000/"; // PRODUCTION;

            m_dbLog = new data_log(PathDB.DBLog);
            data_agent dbAgent = new data_agent(PathDB.DBAgen);

            if (m_dbLog.Count == 0)
            {
                DB.Log logAdd = new DB.Log(1);
                logAdd.IsFirst = 1;

                m_dbLog.Add(logAdd);

                StartActivity(new Intent(Application.Context, typeof(Welcome.WelcomeActivity)));
            }
            else
            {
                new Task(new Action(() => SimulateStartup(dbAgent))).Start();

                // Sleeping blocks the UI thread for three seconds, keeping the splash on screen
                // while the task waits 50 ms and starts the next activity.
                System.Threading.Thread.Sleep(3000);
            }
        }

        #region Simulate Startup

        async void SimulateStartup(data_agent dbAgent)
        {
            await Task.Delay(50);

            if (dbAgent.Count == 0)
            {
                StartActivity(new Intent(Application.Context, typeof(OTP.OTP_Home)));
            }
            else
            {
                // Only an exact empty string routes to login; a null Pin goes to MainActivity.
                if (dbAgent[0].Pin == "")
                {
                    StartActivity(new Intent(Application.Context, typeof(LoginActivity)));
                }
                else
                    StartActivity(new Intent(Application.Context, typeof(MainActivity)));
            }
            
        }
        #endregion
    }
}
