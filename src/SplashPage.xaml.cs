/*
 * Loading screen that App shows when a login is already stored. Its constructor starts get_users,
 * which calls allUser.php and stores the reply's user list in the static userinfo.user_list. It
 * then replaces the whole main page. If there is no network, or a request or parse fails, the app
 * stays on this page with an alert.
 */
using System;
using System.Net.Http;
using Secretary_Info.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Secretary_Info.Services;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
            // Not awaited: the constructor returns at once, and the page shows while the request
            // runs.
            get_users();
        }

        /// <summary>
        /// Fills userinfo.user_list with every member, which the directory binds, then shows the
        /// side menu with its tabs.
        /// </summary>
        protected async void get_users()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient httpClient = new HttpClient();
                    var response = await httpClient.GetAsync(API.BaseUrl + "allUser.php");
                    string jsonData = await response.Content.ReadAsStringAsync();
                    userinfo.user_list = JsonConvert.DeserializeObject<userinfo>(jsonData).user;
                    // The main page is replaced rather than pushed onto the navigation stack, so
                    // there is no way back to this splash page.
                    Application.Current.MainPage = new NavigationPage(new MasterContentPage());
                }
                else
                {
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                await DisplayAlert("Message", ex.Message, "Ok");
            }
            ProgressLoader.IsVisible = false;
        }
    }
}
