/*
 * Lets the signed-in member change their password. OnChangeClicked checks both fields: the first
 * empty one turns red and nothing is sent. Otherwise change() posts the stored member's service id
 * with the old and new passwords to ChangePassword.php. The reply's error flag picks either a
 * success alert followed by leaving the page, or a wrong-password alert. No network, or any
 * exception, gives its own alert instead, and ProgressLoader is hidden in every case.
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
    public partial class ChangepwdPage : ContentPage
    {
        public ChangepwdPage()
        {
            InitializeComponent();
        }

        public void OnChangeClicked(object sender, EventArgs args)
        {
            // The old password is checked first, so with both fields empty only oldpassword turns
            // red. Nothing in this file sets a red field's colour back, even after it is filled.
            if (string.IsNullOrEmpty(oldpassword.Text))
            {
                oldpassword.BackgroundColor = Color.Red;
                return;
            }
            else if (string.IsNullOrEmpty(newpassword.Text))
            {
                newpassword.BackgroundColor = Color.Red;
                return;
            }
            else
            {
                change();
            }
        }

        /// <summary>
        /// Runs as async void, so OnChangeClicked returns before the request ends, and every
        /// failure has to be handled by the catch below.
        /// </summary>
        protected async void change()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    // The signed-in member is the one LoginPage stored under "usr".
                    userinfo user = JsonConvert.DeserializeObject<userinfo>((string)Application.Current.Properties["usr"]);
                    HttpClient httpClient = new HttpClient();
                    // Takes the first entry of the stored login's user list; an empty or missing
                    // list throws here and ends in the catch's alert.
                    var body = new { service_id = user.user[0].service_id, old_password = oldpassword.Text, new_password = newpassword.Text };
                    string jsonStringify = JsonConvert.SerializeObject(body);
                    // StringContent without a media type is sent as text/plain, though the body is
                    // JSON.
                    var response = await httpClient.PostAsync(API.BaseUrl + "ChangePassword.php", new StringContent(jsonStringify));
                    string jsonData = await response.Content.ReadAsStringAsync();
                    // Only the error flag is read. An empty reply deserializes to null, so reading
                    // error throws and the exception's message is shown instead.
                    rmsg error = JsonConvert.DeserializeObject<rmsg>(jsonData);
                    if (!error.error)
                    {
                        await DisplayAlert("Message", "Password Changed", "Ok");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Every refusal from the service gets this message, whatever its cause.
                        await DisplayAlert("Message", "Old Password Incorrect", "Ok");
                    }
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
