using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Rg.Plugins.Popup.Services;
using Secretary_Info.Services;
using Secretary_Info.Views;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Secretary_Info.Tests
{
    /// <summary>
    /// The app as the Host starts it, on the platform stand-in, against a fresh web-service stand-in
    /// on a free loopback port.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; server.Urls holds the actual address once
        /// StartAsync has finished.
        /// </summary>
        readonly WebApplication server = Server.Create("http://127.0.0.1:0");
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public AppRun()
        {
            server.StartAsync().Wait();
            // The address in Urls has no trailing slash, and the pages append script names
            // directly to BaseUrl, so the slash is added here.
            API.BaseUrl = server.Urls.First() + "/";
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync().Wait();
        }

        public Host.Platform Platform { get; private set; }

        public App App { get; private set; }

        public void Start()
        {
            // Disposing the old platform stops its page watcher and its alert subscription, so
            // only the new platform watches pages and answers alerts.
            Platform?.Dispose();
            Platform = new Host.Platform(folder);
            App = new App();
            Platform.Start(App);
        }

        /// <summary>Closes the app as a phone does (Properties saved) and starts it again.</summary>
        public void Restart()
        {
            App.SendSleepAsync().Wait();
            Start();
        }

        public ItemsPage Login(string userid, string password)
        {
            // Fills the login page's fields and clicks its Login button. If ItemsPage never
            // appears, WaitFor fails the test after ten seconds.
            LoginPage page = WaitFor(() => Platform.Shown as LoginPage);
            page.FindByName<Entry>("userid").Text = userid;
            page.FindByName<Entry>("password").Text = password;
            Find<Button>(page, b => b.Text == "Login").SendClicked();
            return WaitFor(() => Platform.Shown as ItemsPage);
        }

        /// <summary>Waits up to ten seconds for found to give something other than null or false.</summary>
        public T WaitFor<T>(Func<T> found)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                try
                {
                    T value = found();
                    // default(T) is null for references and false for bool, so either result means
                    // "not there yet" and the loop tries again after 20 ms.
                    if (!EqualityComparer<T>.Default.Equals(value, default(T)))
                        return value;
                }
                catch (Exception)
                {
                    // The pages are still changing.
                }
                Thread.Sleep(20);
            }
            // Assert.Fail throws, so the return below is not reached.
            Assert.Fail("Not reached; shown: " + Platform.Shown);
            return default(T);
        }

        /// <summary>
        /// Depth-first walk over logical children that yields a parent before its descendants, so
        /// Find returns the first match in tree order.
        /// </summary>
        public static IEnumerable<T> All<T>(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (var below in All<T>(child))
                    yield return below;
            }
        }

        public static T Find<T>(Element root, Func<T, bool> match) => All<T>(root).First(match);

        /// <summary>
        /// Activates the toolbar item as a tap would; First throws if no item has that text.
        /// </summary>
        public static void Activate(Page page, string toolbarItem) =>
            ((IMenuItemController)page.ToolbarItems.First(t => t.Text == toolbarItem)).Activate();

        public void Dispose()
        {
            Platform?.Dispose();
            server.StopAsync().Wait();
            // Deletes recursively, which also removes the properties.json that Restart wrote.
            Directory.Delete(folder, true);
        }
    }
}
