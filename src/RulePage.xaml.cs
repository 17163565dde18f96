/*
 * Loads a rule text from the web API into an HTML-capable label when the page is built, after
 * recoloring the navigation bar. The constructor starts the load without waiting for it. Any
 * exception, including one from a failed parse, is caught, logged to the console and shown in an
 * alert. The progress loader is hidden on every path.
 */
using LabelHtml.Forms.Plugin.Abstractions;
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
    public partial class RulePage : ContentPage
    {
        public RulePage()
        {
            InitializeComponent();

            NavigationPage navPage = Application.Current.MainPage as NavigationPage;


            // Changes the bar of the app's main navigation page, so the colors also apply to pages
            // shown after this one.
            navPage.BarBackgroundColor = Xamarin.Forms.Color.FromHex("#3b8b46");
            navPage.BarTextColor = Xamarin.Forms.Color.FromHex("#ffffff");
            LoadRule();
        }

        protected async void LoadRule()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var result = await client.GetAsync(API.BaseUrl + "Rule.php");

                    string apiresult = await result.Content.ReadAsStringAsync();
                    if (apiresult != "")
                    {
                        ruleL rule = JsonConvert.DeserializeObject<ruleL>(apiresult);
                        // Only the first rule's details are shown; an empty rule list throws here
                        // and falls into the catch.
                        hcontent.Text = rule.rule[0].details;
                    }
                }
                else
                {
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
                // Also reached when the body is empty, leaving the label unchanged.
                ProgressLoader.IsVisible = false;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                // Repeated here because an exception skips the hide call in the try block.
                ProgressLoader.IsVisible = false;
                await DisplayAlert("Message", ex.Message, "Ok");
            }
        }
    }
}
