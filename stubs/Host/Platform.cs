// Stand-in for the phone's Xamarin.Forms platform, which can't be had here (no phone, no Xamarin
// platform package). It gives Xamarin.Forms the device services it asks for, marks every page shown
// as rendered (IsPlatformEnabled, as a renderer would; until then a page's alerts wait), answers
// alerts with their first button, and prints each alert and each change of the page shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Platform : IPlatformServices, ISystemResourcesProvider, IDisposable
    {
        readonly AppFolder folder;
        readonly object watchLock = new object();
        Timer watch;
        Page mainPage;
        string shown;

        public Platform(string folder)
        {
            this.folder = new AppFolder(folder);
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDeserializer>(this.folder);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Title + ": " + alert.Message);
                Console.WriteLine("alert: " + alert.Title + ": " + alert.Message);
                alert.SetResult(true);
            });
        }

        /// <summary>Every alert shown so far, as "title: message".</summary>
        public List<string> Alerts { get; } = new List<string>();

        /// <summary>The page a person would see: the top popup, else the top modal page, else the
        /// main page, each followed down through its navigation stack, detail and current tab.</summary>
        public Page Shown => Chain().Last();

        public void Start(Application app)
        {
            app.SendStart();
            watch = new Timer(_ => Watch(), null, 0, 20);
        }

        IEnumerable<Page> Chain()
        {
            var main = Application.Current.MainPage;
            var page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? main.Navigation.ModalStack.LastOrDefault() ?? main;
            for (; page != null; page = page is NavigationPage n ? n.CurrentPage : page is FlyoutPage f ? f.Detail : (page as TabbedPage)?.CurrentPage)
                yield return page;
        }

        void Watch()
        {
            lock (watchLock)
            {
                try
                {
                    var main = Application.Current.MainPage;
                    // A new main page replaces everything shown before it, modal pages included.
                    if (main != mainPage)
                    {
                        mainPage = main;
                        while (main.Navigation.ModalStack.Count > 0)
                            main.Navigation.PopModalAsync(false).Wait();
                    }
                    foreach (var page in main.Navigation.ModalStack.Concat(PopupNavigation.Instance.PopupStack).Append(main))
                        Enable(page);
                    var now = string.Join(" > ", Chain().Select(p => p.GetType().Name));
                    if (now != shown)
                        Console.WriteLine("page: " + (shown = now));
                }
                catch (Exception)
                {
                    // The app changed its pages while they were read: the next look sees them.
                }
            }
        }

        static void Enable(Element element)
        {
            if (element is Page page)
                page.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                Enable(child);
        }

        public void Dispose()
        {
            watch?.Dispose();
            lock (watchLock)
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        }

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => folder;

        // Nothing in the app reaches the members below without a renderer.

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
