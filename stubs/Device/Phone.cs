// The device: runs the app on the Android stand-in on its own UI thread, takes typed commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZXing.Mobile;

namespace RenreTix.Device
{
    /// <summary>One phone running the app. Phone.Open makes a fresh one in its own AppDomain (for tests);
    /// Run(command) does one command and returns what the device prints.</summary>
    public class Phone : MarshalByRefObject
    {
        static AppDomain domain;
        volatile bool running;
        int shown;
        Dictionary<View, string> fragments = new Dictionary<View, string>();

        public override object InitializeLifetimeService() => null;

        /// <summary>A fresh app in a new AppDomain (the previous one is unloaded), its data in dataDir, which must be
        /// the parent of the process's Personal folder (Mono reads HOME once, at process start).</summary>
        public static Phone Open(string dataDir, bool fresh)
        {
            if (domain != null) AppDomain.Unload(domain);
            domain = null;
            var data = Path.GetFullPath(dataDir).TrimEnd('/');
            if (data != Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd('/')))
                throw new InvalidOperationException("start the process with HOME=" + data + "/files");
            if (fresh && Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(data);
            var dir = Path.GetDirectoryName(new Uri(typeof(Phone).Assembly.CodeBase).LocalPath);
            domain = AppDomain.CreateDomain("phone", null, new AppDomainSetup { ApplicationBase = dir });
            var phone = (Phone)domain.CreateInstanceFromAndUnwrap(Path.Combine(dir, "Device.exe"), typeof(Phone).FullName);
            phone.Start(data);
            return phone;
        }

        /// <summary>Starts the app (its MainLauncher activity) on a new UI thread and waits for it to settle.</summary>
        public void Start(string dataDir)
        {
            // The culture is fixed to id-ID for the whole run, and the default-culture properties
            // carry it to the app's other threads as well, where a real phone would take the
            // locale from its user's settings.
            var phoneCulture = new CultureInfo("id-ID");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = phoneCulture;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = phoneCulture;
            var app = Assembly.Load("RenreTix");
            // The app's tasks (and the tests' in-process server) share the pool: threads start at once, so a
            // request waiting for one never looks like a settled app.
            ThreadPool.SetMinThreads(64, 64);
            int busy = Host.BusyWorkers;
            Host.UiThread = new Thread(Loop) { IsBackground = true, Name = "ui" };
            Host.Post(() => Host.Start(app, dataDir));
            Host.UiThread.Start();
            Settle(busy);
        }

        void Loop()
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            while (true)
            {
                if (Host.HasPending)
                {
                    running = true;
                    try { Host.RunPending(); }
                    catch (Exception e) { Crash(e); }
                    finally { running = false; }
                }
                Host.WaitForWork(50);
            }
        }

        // As on Android, `await` on the UI thread comes back to the UI thread.
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        static void Crash(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var at = (new StackTrace(e).GetFrames() ?? new StackFrame[0]).Select(f => f.GetMethod())
                .Where(m => m?.DeclaringType?.Namespace?.StartsWith("RenreTix") == true && m.DeclaringType.Namespace != "RenreTix.Device").Take(2)
                .Select(m => m.DeclaringType.Name + "." + m.Name).ToList();
            Host.Show("crash: " + e.GetType().Name + ": " + e.Message.Replace("\n", " ") + (at.Count == 0 ? "" : " (at " + string.Join(" < ", at) + ")"));
            Console.Error.WriteLine(e);
        }

        // Waits until the UI queue is empty, no request to the server is in flight and the thread pool is
        // back to where it was (or its count stays the same a while: a polling loop), at most a few
        // seconds, or 20 while a request is in flight (the app gives its slowest, a hotel search, 16).
        void Settle(int busyBefore)
        {
            var clock = Stopwatch.StartNew();
            long quiet = 0, stable = 0;
            int last = -1;
            while (clock.ElapsedMilliseconds < (Volatile.Read(ref Jos.Client.Transaction.InFlight) > 0 ? 20000 : 6000))
            {
                long now = clock.ElapsedMilliseconds;
                bool ui = running || Host.HasPending || Volatile.Read(ref Jos.Client.Transaction.InFlight) > 0;
                int busy = Host.BusyWorkers;
                if (ui || busy > busyBefore) quiet = now;
                if (ui || busy != last) { stable = now; last = busy; }
                if (now - quiet >= 150 || now - stable >= 1500) return;
                Thread.Sleep(10);
            }
        }

        T OnUi<T>(Func<T> work)
        {
            if (Host.IsUiThread) return work();
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Host.Post(() => { try { result = work(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            if (!done.Wait(10000)) throw new TimeoutException("the app is not responding");
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }

        /// <summary>Does one command line and returns what it prints: a message if any, then the screen.</summary>
        public string Run(string command)
        {
            string message;
            try
            {
                int busy = Host.BusyWorkers;
                message = Do(command.Trim());
                Settle(busy);
            }
            catch (Exception e) { message = "error: " + e.Message; }
            try { return (message == null ? "" : message + "\n") + OnUi(Screen); }
            catch (Exception e) { return (message == null ? "" : message + "\n") + "error: " + e.Message + "\n"; }
        }

        string Do(string line)
        {
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            sp = arg.IndexOf(' ');
            string first = sp < 0 ? arg : arg.Substring(0, sp), rest = sp < 0 ? "" : arg.Substring(sp + 1);
            switch (verb)
            {
                case "": case "show": return null;
                case "type":
                    return OnUi(() =>
                    {
                        if (!(Find(first) is EditText e)) return "no text field " + first;
                        if (!e.Enabled) return "disabled: " + first;
                        e.Text = rest;
                        return null;
                    });
                case "click": return OnUi(() => Click(arg));
                case "item": case "tab": return OnUi(() => Item(first, int.Parse(rest)));
                case "check": return OnUi(() => !(Find(arg) is CompoundButton c) ? "no check box " + arg : c.PerformClick() ? null : "disabled: " + arg);
                case "nav":
                    return OnUi(() =>
                    {
                        var nav = Roots().SelectMany(Visible).OfType<BottomNavigationView>().FirstOrDefault();
                        int id = LayoutInflater.IdValue(arg);
                        if (nav?.Menu.FindItem(id) == null) return "no navigation item " + arg;
                        nav.SelectedItemId = id;
                        return null;
                    });
                case "date":
                    var date = DateTime.ParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    return OnUi(() =>
                    {
                        var picker = Dialogs().OfType<DatePickerDialog>().LastOrDefault();
                        picker?.SetDate(date);
                        return picker == null ? "no date picker open" : null;
                    });
                case "scan": return MobileBarcodeScanner.Answer(arg == "" ? null : arg) ? null : "no scanner open";
                case "pick": return Host.Pick(arg == "" ? null : arg) ? null : "no contacts picker open";
                case "back": return OnUi(Back);
                case "start":
                    var words = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    var extras = words.Skip(1).Select(w => w.Split(new[] { '=' }, 2)).ToDictionary(kv => kv[0], kv => (object)(kv.Length > 1 ? kv[1] : ""));
                    Host.StartActivity(words[0], extras);
                    return null;
                case "notify":
                    int n = int.Parse(arg);
                    lock (Host.Notifications) if (n < 0 || n >= Host.Notifications.Count) return "no notification " + n;
                    Host.Tap(n);
                    return null;
                case "wait":
                    var end = DateTime.UtcNow.AddSeconds(double.Parse(arg, CultureInfo.InvariantCulture));
                    for (var now = DateTime.UtcNow; now < end; now = DateTime.UtcNow)
                    {
                        Host.RunAlarms();
                        Thread.Sleep(Math.Min(100, Math.Max(1, (int)(end - now).TotalMilliseconds)));
                    }
                    Host.RunAlarms();
                    return null;
                default: return "unknown command: " + verb;
            }
        }

        string Click(string arg)
        {
            var view = LayoutInflater.IdValue(arg) != 0 || arg.Contains(':') || int.TryParse(arg, out _) ? Find(arg) : null;
            if (view != null) return Tap(view);
            foreach (var d in Dialogs().AsEnumerable().Reverse())
                if (d.PressButton(arg)) return null;
            var menu = PopupMenu.Current;
            var item = (menu?.Menu as MenuBuilder)?.Items.Find(i => i.TitleFormatted?.ToString() == arg);
            if (item != null) { menu.PerformItemClick(item); return null; }
            view = Roots().SelectMany(Visible).FirstOrDefault(v => v is TextView t && t.Text == arg);
            return view != null ? Tap(view) : "nothing to click: " + arg;
        }

        // A touch goes to the view, or up to the nearest parent that takes clicks (a list row: the list's item click).
        static string Tap(View view)
        {
            for (var v = view; v != null; v = v.Parent)
            {
                if (!v.Enabled) return "disabled: " + Name(v);
                if (v.PerformClick()) return null;
                if (v is EditText || v is Button) return null;
                if (v is AbsSpinner) return "a spinner: use item " + Name(v) + " N";
                if (v.Parent is AdapterView list && !(list is AbsSpinner)) return list.PerformItemClick(list.Children.IndexOf(v)) ? null : "no row";
            }
            return "not clickable: " + Name(view);
        }

        string Item(string id, int n)
        {
            switch (Find(id))
            {
                case AdapterView list: return list.PerformItemClick(n) ? null : "no row " + n;
                case ViewPager pager when pager.Adapter != null && n >= 0 && n < pager.Adapter.Count: pager.CurrentItem = n; return null;
                case TabLayout tabs when tabs.GetChildAt(n) != null: tabs.GetChildAt(n).PerformClick(); return null;
                case null: return "no view " + id;
                default: return "no item " + n + " in " + id;
            }
        }

        static string Back()
        {
            if (PopupMenu.Current != null) PopupMenu.Current.Dismiss();
            else if (MobileBarcodeScanner.Open != null) MobileBarcodeScanner.Answer(null);
            else if (Host.AwaitingResult.Count == 0 && Dialogs().LastOrDefault() is Dialog d) { if (d.Cancelable) d.Cancel(); }
            else Host.Back();
            return null;
        }

        // The open dialogs of the activity on screen, oldest first.
        static List<Dialog> Dialogs()
        {
            lock (Dialog.Showing) return Dialog.Showing.Where(d => !(d.Context is Activity a) || a == Host.Top).ToList();
        }

        // Where a touch can land: the dialogs, topmost first, then the activity.
        static IEnumerable<View> Roots() =>
            Dialogs().AsEnumerable().Reverse().Select(d => d.ContentView).Concat(new[] { Host.Top?.ContentView }).Where(v => v != null);

        static IEnumerable<View> Visible(View v)
        {
            if (v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            var children = v is ViewPager p ? new[] { p.CurrentView } : v is ViewGroup g ? g.Children.ToArray() : new View[0];
            foreach (var c in children.Where(c => c != null))
                foreach (var x in Visible(c)) yield return x;
        }

        // ID, or LIST:N:ID for a view in row N of a list.
        static View Find(string spec)
        {
            var parts = spec.Split(':');
            var scope = Roots();
            if (parts.Length == 3)
            {
                var row = (Find(parts[0]) as ViewGroup)?.GetChildAt(int.Parse(parts[1]));
                scope = row == null ? new View[0] : new[] { row };
            }
            int id = LayoutInflater.IdValue(parts.Last());
            if (id == 0) int.TryParse(parts.Last(), out id);
            return id == 0 ? null : scope.SelectMany(Visible).FirstOrDefault(v => v.Id == id);
        }

        // A layout's id by name; an id the app sets in code (a number) as that number.
        static string Name(View v) => (v.Id != 0 && v.Id != -1 ? LayoutInflater.IdName(v.Id) ?? v.Id.ToString() : null) ?? "-";

        string Screen()
        {
            var lines = new List<string>();
            var top = Host.Top;
            lines.Add(top == null ? "(no activity)" : "activity " + top.GetType().Name);
            fragments = top?.Fragments.Where(f => f.View != null).ToDictionary(f => f.View, f => f.GetType().Name) ?? fragments;
            if (top?.ContentView != null) Tree(lines, top.ContentView, 1);
            foreach (var d in Dialogs())
            {
                lines.Add("dialog " + d.Describe());
                if (d.ContentView != null) Tree(lines, d.ContentView, 1);
            }
            if (PopupMenu.Current?.Menu is MenuBuilder menu) lines.Add("menu " + string.Join(" | ", menu.Items.Select(i => i.TitleFormatted)));
            if (MobileBarcodeScanner.Open != null) lines.Add("scanner open");
            lock (Host.AwaitingResult) lines.AddRange(Host.AwaitingResult.Select(w => "awaiting result: " + w.Intent));
            lock (Host.Shown) for (; shown < Host.Shown.Count; shown++) lines.Add(Host.Shown[shown]);
            return string.Join("\n", lines) + "\n";
        }

        // One line per visible view: id or '-', type, text or hint, state; unnamed layouts give only their children.
        void Tree(List<string> lines, View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var name = Name(v);
            var about = new StringBuilder(fragments.TryGetValue(v, out var fragment) ? " (fragment " + fragment + ")" : "");
            if (v is TextView t)
            {
                if (t.Text != "" || t is EditText) about.Append(" \"" + t.Text.Replace("\n", "\\n") + "\"");
                if (t.Text == "" && !string.IsNullOrEmpty(t.Hint)) about.Append(" hint \"" + t.Hint + "\"");
            }
            if (v is ImageView iv && (iv.ImageUrl != null || iv.ImageBitmap != null)) about.Append(" " + (iv.ImageUrl ?? "[bitmap]"));
            if (v is WebView web) about.Append(" " + web.Url);
            if (v is RatingBar rating) about.Append(" rating " + rating.Rating);
            if (v is ViewPager pager) about.Append(" page " + pager.CurrentItem + "/" + (pager.Adapter?.Count ?? 0));
            if (v is AdapterView list) about.Append(" (" + list.Count + ")");
            if (!v.Enabled) about.Append(" [disabled]");
            if (v is CompoundButton cb && cb.Checked) about.Append(" [checked]");
            if (v.Activated) about.Append(" [selected]");
            bool layout = v is ViewGroup && !(v is AdapterView || v is ViewPager || v is WebView);
            if (name != "-" || about.Length > 0 || !layout && (v is Button || v is ProgressBar || v is WebView || v is AdapterView || v is ViewPager))
                lines.Add(new string(' ', 2 * depth) + name + " " + v.GetType().Name + about);
            else if (!layout) return;
            else depth--;
            if (v is ViewPager p) { if (p.CurrentView != null) Tree(lines, p.CurrentView, depth + 1); return; }
            if (!(v is ViewGroup g) || v is WebView) return;
            for (int i = 0; i < g.ChildCount; i++)
            {
                if (!(v is AdapterView)) { Tree(lines, g.GetChildAt(i), depth + 1); continue; }
                var row = new List<string>();
                Tree(row, g.GetChildAt(i), depth + 1);
                var label = new string(' ', 2 * depth + 2) + "[" + (v is AbsSpinner s ? s.SelectedItemPosition : i) + "]";
                lines.Add(row.Count == 0 ? label : label + " " + row[0].TrimStart());
                lines.AddRange(row.Skip(1).Select(r => "    " + r));
            }
        }
    }
}
