/*
 * Validates the two entry fields when login is clicked, then posts them as JSON to the login
 * endpoint and reads the reply twice: first as an error flag, then as user data. On success with a
 * positive service id, the raw reply is stored under the "usr" application property and the main
 * page is replaced by a navigation page starting at the splash page. Failures show an alert, and
 * the progress loader is hidden at the end.
 */
using System;
using System.Net.Http;
using Secretary_Info.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Secretary_Info.Services;
using Rg.Plugins.Popup;


namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        public LoginPage()
        {
            InitializeComponent();

        }
        public void OnLoginClicked(object sender, EventArgs args)
        {
            App.IsLoggedIn = true;
            // Only the first empty field is marked red, and no request is sent.
            if (string.IsNullOrEmpty(userid.Text))
            {
                userid.BackgroundColor = Color.Red;
                return;
            }
            else if (string.IsNullOrEmpty(password.Text))
            {
                password.BackgroundColor = Color.Red;
                return;
            }
            else
            {
            login();

            }


        }

        protected async void login()
            {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient httpClient = new HttpClient();
                    var body = new { userid = userid.Text, password = password.Text };
                    string jsonStringify = JsonConvert.SerializeObject(body);
                    var response = await httpClient.PostAsync(API.BaseUrl + "login.php", new StringContent(jsonStringify));
                    string jsonData = await response.Content.ReadAsStringAsync();
                    // The same JSON string is deserialized into both rmsg and userinfo, so one
                    // reply carries both the flag and the user list.
                    rmsg error=JsonConvert.DeserializeObject<rmsg>(jsonData);
                    if (!error.error)
                    {
                        userinfo user = JsonConvert.DeserializeObject<userinfo>(jsonData);
                        // Only the first user's service_id is checked; zero or negative gives
                        // neither navigation nor an alert.
                        if (user.user[0].service_id > 0)
                        {
                            Application.Current.Properties.Add("usr", jsonData);
                            Application.Current.MainPage = new NavigationPage(new SplashPage());
                        }
       
                    }
                    else
                    {
                        await DisplayAlert("Message", "User id or Password Incorrect", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
            }
            catch(Exception ex)
            {
                Console.Write(ex.Message);
                await DisplayAlert("Message", ex.Message, "Ok");
            }
            // Runs after every branch, including the catch.
            ProgressLoader.IsVisible = false;
        }
    }
}
