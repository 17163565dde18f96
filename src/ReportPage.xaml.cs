/*
 * Fetches the designation list from the web API when the page is built and shows it in a list
 * view. The constructor starts the load without waiting for it, so the page appears with the
 * progress loader visible. If the device is offline, the body is empty or the request throws, an
 * alert is shown instead. The loader is hidden whenever the load finishes.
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
    public partial class ReportPage : ContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the data arrives.
            rpt_data();
        }

        protected async void rpt_data()
        {
            try
            {              
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var result = await client.GetAsync(API.BaseUrl + "allDesignation.php");
                    string apiresult = await result.Content.ReadAsStringAsync();
                    if (apiresult != "")
                    {
                        userinfo reportdata = JsonConvert.DeserializeObject<userinfo>(apiresult);
                        // An empty user list leaves the list view's items unset, with no alert.
                        if (reportdata.user.Count > 0)
                        {
                            ItemsListView.ItemsSource = reportdata.user;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "User id or Password Incorrect", "Ok");
                    }
                }
                else{
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
            }
            catch(Exception ex)
            {
                Console.Write(ex.Message);
                await DisplayAlert("Message", ex.Message, "Ok");
            }

            // Sits after the catch block, so it runs after success, every alert branch and any
            // exception.
            ProgressLoader.IsVisible = false;
        }
    }
}
