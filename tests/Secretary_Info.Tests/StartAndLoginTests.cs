/*
 * Covers start-up and login: the first screen, the checks on the login form, what a successful
 * login stores and shows, and the member directory. Each test starts its own AppRun. Login signs
 * in with a member id and password and returns the page that lists the members.
 */
using System.Linq;
using Secretary_Info.Models;
using Secretary_Info.Views;
using Xamarin.Forms;
using Xunit;

namespace Secretary_Info.Tests
{
    public class StartAndLoginTests
    {
        [Fact]
        public void Start_ShowsLoginPage_AndWithAStoredLoginGoesToTheDirectory()
        {
            using var run = new AppRun();
            run.Start();
            run.WaitFor(() => run.Platform.Shown as LoginPage);
            run.Login("1001", "rahim1001");

            // Restarting keeps the stored login, so the app opens on the splash page and goes on
            // to the directory without showing the login page.
            run.Restart();
            Assert.IsType<SplashPage>(((NavigationPage)run.App.MainPage).CurrentPage);
            run.WaitFor(() => run.Platform.Shown as ItemsPage);
        }

        [Fact]
        public void Login_WithAnEmptyEntry_TurnsItRedAndStaysOnTheLoginPage()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.WaitFor(() => run.Platform.Shown as LoginPage);
            var login = AppRun.Find<Button>(page, b => b.Text == "Login");

            // With both entries empty only the user id is marked; once it is filled, the next
            // click marks the password.
            login.SendClicked();
            Assert.Equal(Color.Red, page.FindByName<Entry>("userid").BackgroundColor);
            page.FindByName<Entry>("userid").Text = "1001";
            login.SendClicked();
            Assert.Equal(Color.Red, page.FindByName<Entry>("password").BackgroundColor);

            // Empty entries keep the same login page shown and record no alert.
            Assert.Same(page, run.Platform.Shown);
            Assert.Empty(run.Platform.Alerts);
        }

        [Fact]
        public void Login_WithAWrongPassword_Alerts()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.WaitFor(() => run.Platform.Shown as LoginPage);
            page.FindByName<Entry>("userid").Text = "1001";
            page.FindByName<Entry>("password").Text = "karim1002";
            AppRun.Find<Button>(page, b => b.Text == "Login").SendClicked();

            Assert.Equal("Message: User id or Password Incorrect", run.WaitFor(() => run.Platform.Alerts.FirstOrDefault()));
            // A rejected pair leaves nothing stored under "usr".
            Assert.False(run.App.Properties.ContainsKey("usr"));
        }

        [Fact]
        public void Login_WithTheRightPair_StoresItAndShowsTheTabsUnderTheSideMenu()
        {
            using var run = new AppRun();
            run.Start();
            run.Login("1002", "karim1002");

            // The stored login is JSON text that carries the member's service_id.
            Assert.Contains("\"service_id\":1002", (string)run.App.Properties["usr"]);
            var menu = Assert.IsType<MasterContentPage>(((NavigationPage)run.App.MainPage).CurrentPage);
            // The tab page sits under the side menu, and its tabs must appear in exactly this
            // order.
            var tabs = AppRun.All<MainPage>(menu).Single();
            Assert.Equal(new[] { "Info", "Report", "Profile" }, tabs.Children.Select(t => t.Title));
        }

        [Fact]
        public void SideMenuHeader_ShowsTheSignedInMembersPhotoAndName()
        {
            using var run = new AppRun();
            run.Start();
            run.Login("1001", "rahim1001");

            var menu = (MasterContentPage)((NavigationPage)run.App.MainPage).CurrentPage;
            Assert.Equal("Rahim Uddin", menu.FindByName<Label>("lname").Text);
            var photo = (UriImageSource)menu.FindByName<Image>("imgprofile").Source;
            // The header photo is loaded by URI from the member's photo path on the local server.
            Assert.Equal("http://localhost:5080/photos/1001.png", photo.Uri.ToString());
        }

        [Fact]
        public void Directory_ListsEveryMember()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.Login("1003", "salma1003");

            var shown = (System.Collections.Generic.IEnumerable<users>)page.FindByName<ListView>("ItemsListView").ItemsSource;
            // Member 1003 is signed in here, yet the list holds all four members in the server's
            // order.
            Assert.Equal(new[] { "Rahim Uddin", "Karim Hossain", "Salma Begum", "Jamal Ahmed" }, shown.Select(u => u.name));
        }
    }
}
