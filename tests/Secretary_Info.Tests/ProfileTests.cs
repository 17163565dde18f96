/*
 * Tests the Profile tab of a logged-in member: showing the stored record, the four edit popups and
 * the photo uploads. ProfileTab logs in and waits for the tab's record. Edit opens the popup
 * behind one edit button, fills it and saves. Reloaded opens Profile again from the directory, so
 * each assertion reads a freshly loaded record. The two tests that upload a photo steer the pick
 * through the PICK_PHOTO environment variable, setting it to a temporary file and clearing it in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Secretary_Info.Models;
using Secretary_Info.Views;
using Secretary_Info.Views.popup;
using Xamarin.Forms;
using Xunit;

namespace Secretary_Info.Tests
{
    public class ProfileTests
    {
        /// <summary>Logs in as member 1001 and gives the Profile tab once its record has loaded.</summary>
        static ProfilePage ProfileTab(AppRun run)
        {
            run.Login("1001", "rahim1001");
            // The tab page sits inside the side menu's content, so it is searched for under the
            // current page; Single requires exactly one match.
            var tab = AppRun.All<ProfilePage>(((NavigationPage)run.App.MainPage).CurrentPage).Single();
            // BindingContext becomes a users record only after loading, so waiting on the cast
            // means callers always get the loaded record.
            run.WaitFor(() => tab.BindingContext as users);
            return tab;
        }

        /// <summary>Loads the profile again, as the toolbar item "Profile" does.</summary>
        static users Reloaded(AppRun run)
        {
            // Profile is an item of the directory page, so the helper waits for that page first.
            AppRun.Activate(run.WaitFor(() => run.Platform.Shown as ItemsPage), "Profile");
            var page = run.WaitFor(() => run.Platform.Shown as ProfilePage);
            return run.WaitFor(() => page.BindingContext as users);
        }

        /// <summary>Opens the popup of the n-th edit button, fills it and saves it.</summary>
        static void Edit<T>(AppRun run, int button, Action<T> fill) where T : Page
        {
            var tab = ProfileTab(run);
            // Edit buttons are told apart by their edit.png image and chosen by position. The
            // tests use 0 for info, 1 for posting, 2 for address and 3 for children. ElementAt
            // throws if fewer buttons exist.
            AppRun.All<ImageButton>(tab).Where(b => ((FileImageSource)b.Source).File == "edit.png").ElementAt(button).SendClicked();
            // IsType fails unless the shown page is exactly the expected popup type.
            var popup = Assert.IsType<T>(run.Platform.Shown);
            fill(popup);
            AppRun.Find<Button>(popup, b => b.Text == "Save").SendClicked();
            // Saving closes the popup, and waiting for an empty popup stack makes sure the save
            // finished before the record is reloaded.
            run.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0);
        }

        [Fact]
        public void Profile_ShowsTheSignedInMembersFullRecord()
        {
            using var run = new AppRun();
            run.Start();
            var member = (users)ProfileTab(run).BindingContext;
            Assert.Equal(1001, member.service_id);
            Assert.Equal("Ministry of Land, Dhaka", member.post_name);
            Assert.Equal("http://localhost:5080/photos/1001-family.png", member.family);

            // Loading the profile a second time must give the same record, checked here through
            // the spouse field.
            Assert.Equal("Nasrin Akter", Reloaded(run).sp_name);
        }

        [Fact]
        public void InfoEdit_ChangesNameAndDesignation()
        {
            using var run = new AppRun();
            run.Start();
            Edit<info_edit>(run, 0, popup =>
            {
                popup.FindByName<Entry>("name").Text = "Rahim Uddin Khan";
                popup.FindByName<Entry>("desig").Text = "Joint Secretary";
            });

            var member = Reloaded(run);
            Assert.Equal("Rahim Uddin Khan", member.name);
            Assert.Equal("Joint Secretary", member.designation);
        }

        [Fact]
        public void PostingEdit_ChangesThePresentPosting()
        {
            using var run = new AppRun();
            run.Start();
            Edit<posting_edit>(run, 1, popup => popup.FindByName<Entry>("posting").Text = "Finance Division, Dhaka");

            Assert.Equal("Finance Division, Dhaka", Reloaded(run).post_name);
        }

        [Fact]
        public void AddressEdit_ChangesAddressBirthDateAndSpouse()
        {
            using var run = new AppRun();
            run.Start();
            Edit<address_edit>(run, 2, popup =>
            {
                popup.FindByName<Entry>("address").Text = "Sadar Road, Barishal";
                popup.FindByName<Entry>("dob").Text = "1978-03-06";
                popup.FindByName<Entry>("Spause").Text = "Nasrin Sultana";
            });

            var member = Reloaded(run);
            // Putting the three fields in one array reports them together if any of them differs.
            Assert.Equal(new[] { "Sadar Road, Barishal", "1978-03-06", "Nasrin Sultana" }, new[] { member.paddress, member.dob, member.sp_name });
        }

        [Fact]
        public void ChildrenEdit_ChangesChildrenAnniversaryBloodGroupCellAndEmail()
        {
            using var run = new AppRun();
            run.Start();
            Edit<children_edit>(run, 3, popup =>
            {
                popup.FindByName<Entry>("chname").Text = "Arif, Tania, Samir";
                popup.FindByName<Entry>("dow").Text = "2005-12-02";
                popup.FindByName<Entry>("blood").Text = "B-";
                popup.FindByName<Entry>("cellno").Text = "01711111111";
                popup.FindByName<Entry>("email").Text = "rahim.uddin@mail.example";
            });

            var member = Reloaded(run);
            Assert.Equal(new[] { "Arif, Tania, Samir", "2005-12-02", "B-", "01711111111", "rahim.uddin@mail.example" },
                new[] { member.child_name, member.dow, member.blood_group, member.mobile_number, member.email });
        }

        [Fact]
        public async Task Upload_SendsThePickedPhotos_AndPointsProfileAndFamilyAtThem()
        {
            using var run = new AppRun();
            run.Start();
            var tab = ProfileTab(run);
            var photo = Path.GetTempFileName();
            // Three known bytes let the last assertion compare the downloaded photo with the
            // picked file.
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            // In these tests the photo pick takes its file path from this variable.
            Environment.SetEnvironmentVariable("PICK_PHOTO", photo);
            try
            {
                AppRun.Find<ImageButton>(tab, b => ((FileImageSource)b.Source).File == "upload.png").SendClicked();
                // Each finished upload records one alert, so counts of 1 and then 2 mark the end
                // of the profile upload and then of the family upload.
                run.WaitFor(() => run.Platform.Alerts.Count == 1);
                tab.FindByName<ImageButton>("btnspimg").SendClicked();
                run.WaitFor(() => run.Platform.Alerts.Count == 2);
            }
            finally
            {
                // Clearing the variable and deleting the file in finally stops later tests from
                // picking this photo, even if a wait above fails.
                Environment.SetEnvironmentVariable("PICK_PHOTO", null);
                File.Delete(photo);
            }

            var member = Reloaded(run);
            // The family photo keeps the picked file's extension. GetTempFileName gives a .tmp
            // file, so for member 1001 the stored URL ends in photos/1001-family.tmp under
            // BaseUrl.
            Assert.Equal(Services.API.BaseUrl + "photos/1001-family.tmp", member.family);
            // Both alerts quote the URLs that the reloaded record now holds, in upload order.
            Assert.Equal(new[] { "Message: Photo saved: " + member.profile, "Message: Photo saved: " + member.family }, run.Platform.Alerts);
            // Downloading the profile URL must return the three bytes written above.
            Assert.Equal(new byte[] { 1, 2, 3 }, await new HttpClient().GetByteArrayAsync(member.profile));
        }

        [Fact]
        public void Upload_WhenTheServiceCannotBeReached_AlertsTheFailure()
        {
            using var run = new AppRun();
            run.Start();
            var tab = ProfileTab(run);
            var photo = Path.GetTempFileName();
            // GetTempFileName creates an empty file, which is enough here because the upload is
            // meant to fail.
            Environment.SetEnvironmentVariable("PICK_PHOTO", photo);
            // Nothing listens on port 1 of the loopback address, so the upload cannot connect;
            // only the alert's prefix is checked.
            Services.API.BaseUrl = "http://127.0.0.1:1/";
            try
            {
                AppRun.Find<ImageButton>(tab, b => ((FileImageSource)b.Source).File == "upload.png").SendClicked();
                Assert.StartsWith("Message: ", run.WaitFor(() => run.Platform.Alerts.FirstOrDefault()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PICK_PHOTO", null);
                File.Delete(photo);
            }
        }

        [Fact]
        public void Upload_WithNoPhotoPicked_SendsNothing()
        {
            using var run = new AppRun();
            run.Start();
            var tab = ProfileTab(run);

            // With PICK_PHOTO unset no file is picked, so the profile URL keeps its seeded value
            // and no alert is recorded.
            AppRun.Find<ImageButton>(tab, b => ((FileImageSource)b.Source).File == "upload.png").SendClicked();

            Assert.Equal("http://localhost:5080/photos/1001.png", Reloaded(run).profile);
            Assert.Empty(run.Platform.Alerts);
        }
    }
}
