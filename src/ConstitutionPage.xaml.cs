/*
 * Builds a page that recolors the app's navigation bar, then fetches rule text over HTTP and shows
 * the first rule's details in a label. The progress indicator is hidden once the fetch succeeds,
 * returns empty or fails; with no network an alert appears instead.
 */
using Newtonsoft.Json;
using Secretary_Info.Models;
using Secretary_Info.Services;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConstitutionPage : ContentPage
    {
        public ConstitutionPage()
        {
            InitializeComponent();

            // The cast gives null if the main page isn't a NavigationPage.
            var navpg = Application.Current.MainPage as NavigationPage;
            navpg.BarBackgroundColor = Color.FromHex("#3b8b46"); //navbar bg color
            navpg.BarTextColor = Color.FromHex("#ffffff"); //navbar text color         
            // Async void: the constructor returns before the fetch finishes.
            LoadRule();

            
        }
        
        protected async void LoadRule()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    

                    HttpClient hc = new HttpClient();

                    var uri = API.BaseUrl + "Rule1.php";
                    var RuleResult = await hc.GetAsync(uri);
                    string content = await RuleResult.Content.ReadAsStringAsync();

                    // An empty body leaves the label unchanged.
                    if (content != "")
                    {
                        ruleL rules = JsonConvert.DeserializeObject<ruleL>(content);


                        // An empty rule list throws here and reaches the catch, which shows the
                        // error.
                        hcontent.Text = rules.rule[0].details;


                    }
                }
                else
                {
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
                ProgressLoader.IsVisible = false;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
                ProgressLoader.IsVisible = false;
                await DisplayAlert("Message", e.Message, "Ok");
            }
        }


    }
}
