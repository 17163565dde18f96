/*
 * Drives the app's menu actions end to end through an AppRun harness: changing the password, the
 * About popup, logging out, and the side-menu pages for welfare rules, committee and constitution.
 * Each test builds its own AppRun, starts it and logs in, while the helpers ChangePassword, Logout
 * and FromSideMenu hold the shared navigation steps. Results are read from the page the platform
 * reports as shown, from the alerts it records, and from controls found by name. WaitFor is used
 * wherever a page or value arrives later.
 */
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Secretary_Info.Models;
using Secretary_Info.Views;
using Xamarin.Forms;
using Xunit;

namespace Secretary_Info.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Logs in as member 1004, opens Change Password from the returned page's menu and submits
        /// the two entries. The page is returned so a caller can check that it is still shown or
        /// inspect its entries.
        /// </summary>
        static ChangepwdPage ChangePassword(AppRun run, string oldPassword, string newPassword)
        {
            AppRun.Activate(run.Login("1004", "jamal1004"), "Change Password");
            // The as cast gives null while any other page is shown, so the wait lasts until the
            // change-password page appears.
            var page = run.WaitFor(() => run.Platform.Shown as ChangepwdPage);
            page.FindByName<Entry>("oldpassword").Text = oldPassword;
            page.FindByName<Entry>("newpassword").Text = newPassword;
            AppRun.Find<Button>(page, b => b.Text == "Change Password").SendClicked();
            return page;
        }

        /// <summary>
        /// Starts from the directory page, because Logout is one of its items, and gives back the
        /// login page once it is shown.
        /// </summary>
        static LoginPage Logout(AppRun run)
        {
            AppRun.Activate(run.WaitFor(() => run.Platform.Shown as ItemsPage), "Logout");
            return run.WaitFor(() => run.Platform.Shown as LoginPage);
        }

        [Fact]
        public void ChangePassword_ClosesThePage_AndTheNextLoginNeedsTheNewPassword()
        {
            using var run = new AppRun();
            run.Start();
            ChangePassword(run, "jamal1004", "jamal2026");

            // A successful change closes the page, bringing back the directory, and records
            // exactly one alert.
            run.WaitFor(() => run.Platform.Shown as ItemsPage);
            Assert.Equal(new[] { "Message: Password Changed" }, run.Platform.Alerts);
            var login = Logout(run);
            login.FindByName<Entry>("userid").Text = "1004";
            login.FindByName<Entry>("password").Text = "jamal1004";
            AppRun.Find<Button>(login, b => b.Text == "Login").SendClicked();
            // Alerts accumulate, so the failed login with the old password is the second entry:
            // index 0 holds the success message and index 1 the rejection.
            Assert.Equal("Message: User id or Password Incorrect", run.WaitFor(() => run.Platform.Alerts.ElementAtOrDefault(1)));
            // The new password must now be accepted.
            run.Login("1004", "jamal2026");
        }

        [Fact]
        public void ChangePassword_WithAWrongOldPassword_AlertsAndStays()
        {
            using var run = new AppRun();
            run.Start();
            var page = ChangePassword(run, "jamal9999", "jamal2026");

            Assert.Equal("Message: Old Password Incorrect", run.WaitFor(() => run.Platform.Alerts.FirstOrDefault()));
            // A rejected old password leaves the very same change-password page on screen.
            Assert.Same(page, run.Platform.Shown);
        }

        [Fact]
        public void ChangePassword_WithAnEmptyEntry_TurnsItRed()
        {
            using var run = new AppRun();
            run.Start();
            var page = ChangePassword(run, "", "jamal2026");

            // An empty old password is marked red; the reverse case, a filled old and an empty new
            // password, then marks the new entry.
            Assert.Equal(Color.Red, page.FindByName<Entry>("oldpassword").BackgroundColor);
            page.FindByName<Entry>("oldpassword").Text = "jamal1004";
            page.FindByName<Entry>("newpassword").Text = "";
            AppRun.Find<Button>(page, b => b.Text == "Change Password").SendClicked();
            Assert.Equal(Color.Red, page.FindByName<Entry>("newpassword").BackgroundColor);
            // Neither empty case gets as far as the server check, so no alert is recorded.
            Assert.Empty(run.Platform.Alerts);
        }

        [Fact]
        public void About_OpensThePopup_AndCloseRemovesIt()
        {
            using var run = new AppRun();
            run.Start();
            AppRun.Activate(run.Login("1001", "rahim1001"), "About");
            var about = Assert.IsType<Views.popup.PopupPage>(run.Platform.Shown);

            AppRun.Find<Button>(about, b => b.Text == "Close").SendClicked();
            // Close must pop the popup off the popup navigation stack, leaving the directory page
            // shown.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.IsType<ItemsPage>(run.Platform.Shown);
        }

        [Fact]
        public void Logout_ForgetsTheLogin_AndLoggingInAgainWorks()
        {
            using var run = new AppRun();
            run.Start();
            run.Login("1001", "rahim1001");
            Logout(run);

            // Logout removes the stored login under "usr" and also clears the static login flag.
            Assert.False(run.App.Properties.ContainsKey("usr"));
            Assert.False(App.IsLoggedIn);
            // The phone's back button, as its platform sends it to the top root page.
            (run.App.MainPage.Navigation.ModalStack.LastOrDefault() ?? run.App.MainPage).SendBackButtonPressed();
            // Back on the login page must not navigate away from it.
            Assert.IsType<LoginPage>(run.Platform.Shown);
            run.Login("1002", "karim1002");
            // The stored login now carries the second member's id, so the earlier one was
            // replaced.
            Assert.Contains("\"service_id\":1002", (string)run.App.Properties["usr"]);
        }

        /// <summary>
        /// Logs in as member 1001, then takes the side menu, which is the current page of the main
        /// navigation page. It fires the only tap recognizer of the named label, and Single throws
        /// if there are none or several. Returns the page of type T once it is shown.
        /// </summary>
        static T FromSideMenu<T>(AppRun run, string label) where T : Page
        {
            run.Login("1001", "rahim1001");
            var menu = (MasterContentPage)((NavigationPage)run.App.MainPage).CurrentPage;
            var item = menu.FindByName<Label>(label);
            ((TapGestureRecognizer)item.GestureRecognizers.Single()).SendTapped(item);
            return run.WaitFor(() => run.Platform.Shown as T);
        }

        [Fact]
        public void WelfareRules_ShowTheServersRules()
        {
            using var run = new AppRun();
            run.Start();
            var page = FromSideMenu<RulePage>(run, "lrule");

            // The text arrives from the server later, so it is awaited; once it has come, the
            // loader must be hidden.
            Assert.StartsWith("<h3>Welfare Fund Rules</h3>", run.WaitFor(() => page.FindByName<Label>("hcontent").Text));
            Assert.False(page.FindByName<ActivityIndicator>("ProgressLoader").IsVisible);
        }

        [Fact]
        public void Committee_ShowsTheHeaderAndTheServersRows()
        {
            using var run = new AppRun();
            run.Start();
            var page = FromSideMenu<Committee>(run, "lcommittee");

            Assert.Contains("<b>", page.FindByName<Label>("thead").Text);
            // ItemsSource gives null through the cast until the rows load, and the rows must then
            // come in the server's order.
            var rows = run.WaitFor(() => page.FindByName<ListView>("ItemsListView").ItemsSource as IEnumerable<comitte>);
            Assert.Equal(new[] { "President", "General Secretary", "Treasurer" }, rows.Select(r => r.curret_post));
        }

        [Fact]
        public void Constitution_ShowsTheServersText()
        {
            using var run = new AppRun();
            run.Start();
            var page = FromSideMenu<ConstitutionPage>(run, "lConstitution");

            Assert.StartsWith("<h3>Constitution</h3>", run.WaitFor(() => page.FindByName<Label>("hcontent").Text));
        }
    }
}
