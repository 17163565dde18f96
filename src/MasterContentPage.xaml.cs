/*
 * Builds the side menu page. On construction it hides the navigation bar and, if a signed-in
 * member was saved under the "usr" application property, reads that JSON back into userinfo to
 * show the member's photo and name. It then wires taps on three labels to push RulePage, Committee
 * or ConstitutionPage onto the navigation stack.
 */
using Secretary_Info.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using LabelHtml.Forms.Plugin.Abstractions;
using Plugin.Messaging;
using Secretary_Info.Models;
using Newtonsoft.Json;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterContentPage : MasterDetailPage
    {
        /// <summary>
        /// Stays an empty userinfo, with a null list, when nothing is saved, so the header keeps
        /// whatever the XAML sets.
        /// </summary>
        userinfo user = new userinfo();
        public MasterContentPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            if (Application.Current.Properties.ContainsKey("usr"))
            {
                // The stored value must be a JSON string. Only the first list entry is used, so
                // the saved JSON needs at least one member.
                string json = (string)Application.Current.Properties["usr"];
                user = JsonConvert.DeserializeObject<userinfo>(json);
                imgprofile.Source = user.user[0].profile;
                lname.Text = user.user[0].name;
            }

           
            lrule.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    // PushAsync is not awaited, so the tap command returns before the new page is
                    // shown.
                    Navigation.PushAsync(new RulePage());
                })
            });
            lcommittee.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    Navigation.PushAsync(new Committee());
                })
            });
            lConstitution.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    Navigation.PushAsync(new ConstitutionPage());
                })
            });
        }


    }

}
