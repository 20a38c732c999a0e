// Stand-in for the phone itself: a small text device that starts the app's launcher activity, shows
// the app's screen (the top popup, else the open menu, else the current page) and takes the user's
// taps, typing and keys; alerts, notifications, opened addresses, the requested orientation and the
// Google and Facebook sign-in screens come through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarians.MediaPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Facebook.Login;
using Xamarin.Forms.Platform.Android;

namespace AndroidDevice
{
    public class TextDevice
    {
        readonly List<string> events = new List<string>();
        ActionSheetArguments actionSheet;

        public TextDevice()
        {
            SystemHost.ActivityForResult = SignIn;
            SystemHost.Notify = notification => Event($"NOTIFICATION {notification.Title}: {notification.Text}");
            SystemHost.OrientationRequested = orientation => Event("ORIENTATION " + orientation);
            // A phone draws the alert and waits for a button. Here the alert only joins the events
            // printed with the next screen.
            Host.ShowAlert = args =>
            {
                Event($"ALERT {args.Title}: {args.Message} [{args.Cancel}]");
                return false;
            };
            Host.ShowActionSheet = args =>
            {
                // Kept until a choose command answers it. A newer sheet replaces an unanswered
                // one.
                actionSheet = args;
                Event($"ACTION SHEET {args.Title}: [{string.Join("] [", args.Buttons.Where(b => !string.IsNullOrEmpty(b)).Concat(new[] { args.Cancel }))}]");
            };
            Host.OpenUri = uri => Event("OPEN " + uri.AbsoluteUri);
        }

        /// <summary>
        /// Starts the activity marked MainLauncher in the app, as the launcher does.
        /// </summary>
        public void Launch(Assembly app)
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            MainLooper.Instance.Run(() => Activity.Launch(launcher));
        }

        /// <summary>
        /// The sign-in screens of Google and Facebook: the account set in GOOGLE_ACCOUNT or
        /// FACEBOOK_ACCOUNT ("Given Family &lt;email&gt;") signs in; none set cancels.
        /// </summary>
        static Tuple<Result, Intent> SignIn(Intent intent)
        {
            var google = intent.Action == GoogleSignInApi.SignInAction;
            var account = Environment.GetEnvironmentVariable(google ? "GOOGLE_ACCOUNT" : intent.Action == LoginManager.LoginAction ? "FACEBOOK_ACCOUNT" : "");
            var match = Regex.Match(account ?? "", @"^\s*(\S+)\s*(.*?)\s*<(.+)>\s*$");
            if (!match.Success)
            {
                return Tuple.Create(Result.Canceled, (Intent)null);
            }
            var data = new Intent(intent.Action).PutExtra("email", match.Groups[3].Value);
            var family = match.Groups[2].Value.Length > 0 ? match.Groups[2].Value : null;
            if (google)
            {
                data.PutExtra("givenName", match.Groups[1].Value).PutExtra("familyName", family).PutExtra("displayName", (match.Groups[1].Value + " " + family).Trim());
            }
            else
            {
                data.PutExtra("first_name", match.Groups[1].Value).PutExtra("last_name", family);
            }
            return Tuple.Create(Result.Ok, data);
        }

        /// <summary>
        /// What happened since the last screen: alerts, action sheets, notifications, opened addresses.
        /// </summary>
        public void Event(string text)
        {
            lock (events)
            {
                events.Add(text);
            }
        }

        /// <summary>
        /// Runs one command and returns when the work it started is done; false for an unknown one.
        /// </summary>
        public bool Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1] : "";
            Action action;
            switch (parts[0])
            {
                case "tap": action = () => Tap(rest); break;
                case "type": action = () => Type(rest); break;
                case "pick": action = () => Pick(rest); break;
                case "choose": action = () => Choose(rest); break;
                case "back": action = Back; break;
                case "fullscreen": action = () => Items().Select(i => i.Element).OfType<VideoPlayer>().FirstOrDefault()?.ToggleFullScreen(); break;
                case "network": action = () => CrossConnectivity.Current.IsConnected = rest == "on"; break;
                default: return false;
            }
            MainLooper.Instance.Run(action);
            return true;
        }

        public Page CurrentPage
        {
            get
            {
                var popups = PopupNavigation.PopupStack;
                if (popups.Count > 0)
                {
                    return popups[popups.Count - 1];
                }
                Page page = Application.Current?.MainPage;
                while (true)
                {
                    if (page is NavigationPage navigation)
                    {
                        page = navigation.CurrentPage;
                    }
                    else if (page is MasterDetailPage masterDetail)
                    {
                        page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                    }
                    else
                    {
                        return page;
                    }
                }
            }
        }

        public string Screen()
        {
            var text = new StringBuilder();
            lock (events)
            {
                events.ForEach(e => text.AppendLine(e));
                events.Clear();
            }
            var page = CurrentPage;
            if (page == null)
            {
                return text.Append("(no screen)").AppendLine().ToString();
            }
            text.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title));
            foreach (var item in Items())
            {
                text.AppendLine(new string(' ', item.Depth) + item.Shown);
            }
            return text.ToString();
        }

        class Item
        {
            public Element Element;
            public string Text;
            public string Shown;
            public int Depth;
            public Action Tap;
        }

        List<Item> Items()
        {
            var items = new List<Item>();
            var page = CurrentPage;
            if (page != null)
            {
                // The platform's drawer toggle in the navigation bar of the menu's detail pages.
                if (page.Parent is NavigationPage navigation && navigation.Parent is MasterDetailPage menu && !menu.IsPresented && NavigationPage.GetHasNavigationBar(page))
                {
                    items.Add(new Item { Text = "menu", Shown = "(menu)", Tap = () => menu.IsPresented = true });
                }
                Walk(page is ContentPage content ? content.Content : page, null, 0, items);
            }
            return items;
        }

        static void Walk(Element element, Action tap, int depth, List<Item> items)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }
            if (element is View view)
            {
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    tap = () => gesture.SendTapped(view);
                }
            }
            string text = null;
            string shown = null;
            switch (element)
            {
                case Button button:
                    text = button.Text;
                    shown = "[" + text + "]" + (button.IsEnabled ? "" : " (disabled)");
                    tap = button.IsEnabled ? (Action)(() => ((IButtonController)button).SendClicked()) : null;
                    break;
                case Label label:
                    text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    shown = string.IsNullOrEmpty(text) ? null : tap != null ? "(" + text + ")" : text;
                    break;
                case Entry entry:
                    shown = "<" + entry.Placeholder + " " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + ">";
                    break;
                case Picker picker:
                    shown = "<" + picker.Title + " " + picker.SelectedItem + ">";
                    break;
                // Unlike a phone screen, which shows every image, this lists an image only when it
                // can be tapped.
                case Image image when tap != null:
                    text = image.Source is FileImageSource file ? file.File : image.Source is StreamImageSource stream ? stream.ClassId?.Replace("DalroVia.Images.", "") : image.Source is UriImageSource uri ? System.IO.Path.GetFileName(uri.Uri.AbsolutePath) : null;
                    shown = "(" + text + ")";
                    break;
                case ActivityIndicator spinner when spinner.IsRunning:
                    shown = "busy";
                    break;
                case ProgressBar progress:
                    shown = "progress " + Math.Round(progress.Progress * 100) + "%";
                    break;
                case CarouselView.FormsPlugin.Abstractions.CarouselViewControl carousel:
                    shown = "carousel of " + (carousel.ItemsSource?.Cast<object>().Count() ?? 0) + " banners";
                    break;
                case VideoPlayer player:
                    shown = "video " + player.State + " " + (player.Source == null ? "" : System.IO.Path.GetFileName(new Uri(player.Source).AbsolutePath));
                    break;
                case WebView web:
                    shown = "web " + (web.Source as UrlWebViewSource)?.Url;
                    break;
                case TextCell cell:
                    text = cell.Text;
                    shown = "(" + text + ")";
                    break;
            }
            if (shown != null)
            {
                items.Add(new Item { Element = element, Text = text, Shown = shown, Depth = depth, Tap = tap });
            }
            if (element is ListView list)
            {
                Walk(list.HeaderElement, tap, depth + 1, items);
                var cells = list.TemplatedItems;
                for (int i = 0; i < cells.Count; i++)
                {
                    var index = i;
                    var cell = cells[i];
                    Action select = () => list.NotifyRowTapped(index, cell);
                    Walk(cell is ViewCell viewCell ? viewCell.View : cell, select, depth + 1, items);
                }
                Walk(list.FooterElement, tap, depth + 1, items);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, tap, depth + (shown != null ? 1 : 0), items);
            }
        }

        void Tap(string text)
        {
            var items = Items().Where(i => i.Tap != null && i.Text != null).ToList();
            var item = items.FirstOrDefault(i => i.Text.Trim() == text.Trim()) ?? items.FirstOrDefault(i => i.Text.Contains(text));
            if (item == null)
            {
                Event("nothing to tap: " + text);
                return;
            }
            item.Tap();
        }

        void Type(string rest)
        {
            var entry = Items().Select(i => i.Element).OfType<Entry>().FirstOrDefault(e => rest.StartsWith(e.Placeholder + " "));
            if (entry == null)
            {
                Event("no entry: " + rest);
                return;
            }
            entry.Text = rest.Substring(entry.Placeholder.Length + 1);
        }

        void Pick(string rest)
        {
            var picker = Items().Select(i => i.Element).OfType<Picker>().FirstOrDefault(p => rest.StartsWith(p.Title + " "));
            if (picker == null)
            {
                Event("no picker: " + rest);
                return;
            }
            picker.SelectedItem = rest.Substring(picker.Title.Length + 1);
        }

        void Choose(string button)
        {
            var sheet = actionSheet;
            if (sheet == null)
            {
                Event("no action sheet");
                return;
            }
            actionSheet = null;
            Host.Choose(sheet, button);
        }

        void Back()
        {
            if (PopupNavigation.PopupStack.Count > 0)
            {
                Application.Current.MainPage.Navigation.PopPopupAsync();
                return;
            }
            // On a phone, a back press that nothing handles closes the app. Here it is only
            // reported, and the screen stays as it was.
            if (Application.Current?.MainPage?.SendBackButtonPressed() != true)
            {
                Event("app closed");
            }
        }
    }
}
