using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Secretary_Info.Models;
using Secretary_Info.Views;
using Xamarin.Forms;
using Xunit;

namespace Secretary_Info.Tests
{
    public class DirectoryTests
    {
        static IEnumerable<string> Names(ListView list) => ((IEnumerable<users>)list.ItemsSource).Select(u => u.name);

        [Fact]
        public void Search_FiltersByNameOrDesignationInAnyCase_AndBlankRestoresAll()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.Login("1001", "rahim1001");
            var search = page.FindByName<SearchBar>("searchFor");
            var list = page.FindByName<ListView>("ItemsListView");

            // An upper-case query matches the members' designations, which shows the search
            // ignores case. Assert.Equal also checks the order of the two names.
            search.Text = "SECRETARY";
            Assert.Equal(new[] { "Rahim Uddin", "Jamal Ahmed" }, Names(list));
            search.Text = "salma";
            Assert.Equal(new[] { "Salma Begum" }, Names(list));
            // A query of a single space counts as blank and restores all four members.
            search.Text = " ";
            Assert.Equal(4, Names(list).Count());
        }

        [Fact]
        public void Search_ThatMatchesNothing_ShowsNoMember()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.Login("1001", "rahim1001");

            // Names would throw on a null ItemsSource, so this also shows that a search with no
            // match binds an empty list rather than null.
            page.FindByName<SearchBar>("searchFor").Text = "Minister";
            Assert.Empty(Names(page.FindByName<ListView>("ItemsListView")));
        }

        static ItemDetailPage Select(AppRun run, ItemsPage page, string name)
        {
            var list = page.FindByName<ListView>("ItemsListView");
            // Setting SelectedItem stands in for a tap on a member taken from the shared
            // userinfo.user_list; the details page is then awaited.
            list.SelectedItem = userinfo.user_list.Single(u => u.name == name);
            return run.WaitFor(() => run.Platform.Shown as ItemDetailPage);
        }

        [Fact]
        public void Details_ShowTheSelectedMember_WithTheBirthdayAsDayAndMonth()
        {
            using var run = new AppRun();
            run.Start();
            var page = run.Login("1001", "rahim1001");

            var details = Select(run, page, "Salma Begum");
            Assert.Equal("Zindabazar, Sylhet", ((users)details.BindingContext).paddress);
            // The stored birth date is shown as day and month only, for example "21 November".
            Assert.Equal("21 November", details.FindByName<Label>("tdob").Text);
            // After the details page opens, the list's selection is cleared.
            Assert.Null(page.FindByName<ListView>("ItemsListView").SelectedItem);

            // The pop is not awaited; Select then waits until the next member's details page is
            // shown.
            _ = details.Navigation.PopAsync();
            // A birth date of 0000-00-00 is shown exactly as stored, not as a day and month.
            Assert.Equal("0000-00-00", Select(run, page, "Karim Hossain").FindByName<Label>("tdob").Text);
        }

        [Fact]
        public void Details_CallAndMail_HandTheMembersNumberAndAddressToThePhone()
        {
            using var run = new AppRun();
            run.Start();
            var details = Select(run, run.Login("1001", "rahim1001"), "Jamal Ahmed");
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                AppRun.Find<ImageButton>(details, b => ((FileImageSource)b.Source).File == "cell.png").SendClicked();
                AppRun.Find<ImageButton>(details, b => ((FileImageSource)b.Source).File == "email.png").SendClicked();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("tel:01700000004", printed.ToString());
            Assert.Contains("mailto:jamal@mail.example", printed.ToString());
        }

        [Fact]
        public void Report_ListsTheDesignationAndNameOfEveryMember()
        {
            using var run = new AppRun();
            run.Start();
            run.Login("1001", "rahim1001");
            // The report page sits somewhere under the main page's current page, and Single
            // requires exactly one of it.
            var report = AppRun.All<ReportPage>(((NavigationPage)run.App.MainPage).CurrentPage).Single();

            // The report fills its list on its own schedule, so the test waits until ItemsSource
            // is a sequence of users.
            var rows = run.WaitFor(() => report.FindByName<ListView>("ItemsListView").ItemsSource as IEnumerable<users>);
            Assert.Contains(rows, u => u.designation == "Upazila Nirbahi Officer" && u.name == "Karim Hossain");
            // Four rows: one for every member in the seed data.
            Assert.Equal(4, rows.Count());
        }
    }
}
