/*
 * Hosts a web page in a WebView with JavaScript enabled and shows a progress bar while each page
 * loads. MMWebViewClient keeps link navigation inside the WebView. It toggles the bar by adding it
 * to or removing it from the ll_progress layout and by calling SetActivityIndicator, which swaps
 * visibility between the bar and the page. The back key walks the WebView history before the
 * activity handles it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RenreTix.Helper;
using System.Net.NetworkInformation;
using Android.Graphics;
using Android.Webkit;

namespace RenreTix
{
    [Activity(Label = "POS", Theme = "@style/MyTheme.Base")]
    public class POS : Activity, View.IOnTouchListener
    {
        WebView web;
        private GestureDetector _gestureDetector;
        RelativeLayout _llprogress;
        ProgressBar _pbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_POS);
            _llprogress = FindViewById<RelativeLayout>(Resource.Id.ll_progress);
            web = FindViewById<WebView>(Resource.Id.web);
            _pbar = FindViewById<ProgressBar>(Resource.Id.pbar);

            // Runs while _pbar is still attached, so the WebView stays hidden until the first
            // OnPageFinished reveals it.
            SetActivityIndicator(true);    
            Utils.ChangeColorStatusBar(this);
         
            web.Settings.JavaScriptEnabled = true;
            web.SetWebViewClient(new MMWebViewClient(this));
            web.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
            web.Settings.SetSupportZoom(true);
            // Detached right after setup; OnPageStarted adds it back when a load begins.
            _llprogress.RemoveView(_pbar);
            try
            {
                web.LoadUrl("");
                web.Reload();
            }
            catch (Exception)
            {

            }
        }

        class MMWebViewClient : WebViewClient
        {
            private POS _act;

            public MMWebViewClient(POS act)
            {
                _act = act;
            }

            /// <summary>
            /// Loading the URL in the same view and returning true keeps navigation inside this
            /// WebView instead of handing it to another app.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                view.LoadUrl(url);
                return true;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // Adds the bar only when it is not already the last child, so a repeated
                // OnPageStarted before a finish does not add it twice; Android throws when a view
                // that already has a parent is added again.
                if (_act._llprogress.GetChildAt(_act._llprogress.ChildCount - 1) != _act._pbar)
                {
                    _act._llprogress.AddView(_act._pbar);
                }
                _act.SetActivityIndicator(true);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                // Detaches the bar, then SetActivityIndicator hides it and shows the page; _pbar
                // stays non-null, so the visibility swap still runs.
                _act._llprogress.RemoveView(_act._pbar);
                _act.SetActivityIndicator(false);
             
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Returning true consumes the key. With no history, the key falls through to the
            // default handling, which leaves the activity.
            if (keyCode == Keycode.Back && web.CanGoBack() == true)
            {
                web.GoBack();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }
      
        public bool OnTouch(View v, MotionEvent e)
        {
            _gestureDetector.OnTouchEvent(e);

            return false;
        }
        public void SetActivityIndicator(bool vis)
        {
            
            // Does nothing if the bar was not found. Invisible keeps the bar's space in the
            // layout, while the page switches between Gone and Visible.
            if (_pbar != null)
            {
                if (vis)
                {
                    _pbar.Activated = true;
                    _pbar.Visibility = ViewStates.Visible;
                    web.Visibility = ViewStates.Gone;
                }
                else
                {
                    _pbar.Activated = false;
                    _pbar.Visibility = ViewStates.Invisible;
                    web.Visibility = ViewStates.Visible;
                }
            }
           
        }
    }
}
