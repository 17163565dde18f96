/*
 * Shows the signed-in user's profile, opens popups to edit parts of it, and uploads two images.
 * The constructor reads the saved login JSON from the application properties. Profile then posts
 * its service id to the server and, when the reply holds a positive service id, replaces the user
 * and binds its first record to the page. The edit buttons pass that first record to their popups.
 * The two image buttons store a picked photo in the shared mediaFile field, show it, and call
 * uploadimg, which sends that field.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Secretary_Info.ViewModels;
using Secretary_Info.Models;
using Secretary_Info.Services;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using Secretary_Info.Views.popup;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Holds the most recent pick from either image button; uploadimg reads it at call time.
        /// </summary>
        MediaFile mediaFile;
        /// <summary>
        /// Replaced by the saved JSON in the constructor and again by a valid server reply; every
        /// handler reads user[0] of whatever is here.
        /// </summary>
        userinfo user = new userinfo();
        public ProfilePage()
        {
            InitializeComponent();
            if (Application.Current.Properties.ContainsKey("usr"))
            {
                var data = (string)Application.Current.Properties["usr"];
                user = JsonConvert.DeserializeObject<userinfo>(data);
                // Profile is async void, so the constructor returns before the request completes
                // and the page starts without a binding context.
                Profile(user.user[0].service_id);
            }
        }
        protected async void Profile(int serviceid)
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    // Wraps the id in a request object that is serialized and posted as the JSON
                    // body.
                    IdRequest<int> data = new IdRequest<int>(serviceid);
                    string uri = API.BaseUrl + "Profile.php";
                    HttpClient httpClient = new HttpClient();
                    var json = JsonConvert.SerializeObject(data);
                    var response = await httpClient.PostAsync(uri, new StringContent(json));
                    string responsedata = await response.Content.ReadAsStringAsync();
                    // An empty response body is treated as a failed lookup; any non-empty body is
                    // parsed and must hold at least one user, or indexing [0] throws into the
                    // catch below and the edit buttons keep the stored login's record.
                    if (responsedata != "")
                    {
                        userinfo reply = JsonConvert.DeserializeObject<userinfo>(responsedata);
                        // A service_id of zero or less keeps the earlier user and binding and
                        // shows no message.
                        if (reply.user[0].service_id > 0)
                        {
                            user = reply;
                            BindingContext = user.user[0];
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
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                await DisplayAlert("Message", ex.Message, "Ok");
            }
            // Reached after success, either alert or a caught exception, so the loader is hidden
            // on every path that gets here.
            ProgressLoader.IsVisible = false;
        }
        private void info_Clicked(object sender, EventArgs e)
        {
            // Passes the record currently held, which is the stored login's one until Profile
            // succeeds.
            PopupNavigation.Instance.PushAsync(new info_edit(user.user[0]));
        }
        private void Posting_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new posting_edit(user.user[0]));
        }
        private void Address_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new address_edit(user.user[0]));
        }
        private void Child_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new children_edit(user.user[0]));
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Message", "Is not supported", "Ok");
                return;
            }
            mediaFile = await CrossMedia.Current.PickPhotoAsync();
            if (mediaFile == null)
                return;

            // Copying into a local keeps this image's stream factory on this photo even after the
            // other button replaces mediaFile.
            MediaFile picked = mediaFile;
            imgprofile.Source = ImageSource.FromStream(() =>
            {
                return picked.GetStream();
            });
            // Not awaited; uploadimg is async void and reports success or failure through its own
            // alerts.
            uploadimg(user.user[0].service_id, "ProfileImage1.php");
        }
        async void uploadimg(int sid, string url)
        {
            try
            {
                MultipartFormDataContent requestContent = new MultipartFormDataContent();
                // The form field name and the file name are wrapped in literal quotes, and the
                // file name is the picked file's full local path.
                requestContent.Add(new StreamContent(mediaFile.GetStream()), "\"file\"", $"\"{mediaFile.Path}\"");
                HttpClient httpClient = new HttpClient();
                // The service id travels in the query string, not in the form body.
                string uri = API.BaseUrl + url + "?sid=" + sid;
                var response = await httpClient.PostAsync(uri, requestContent);
                string responsedata = await response.Content.ReadAsStringAsync();
                // Shows whatever text the server returns, without checking the status code.
                await DisplayAlert("Message", responsedata, "Ok");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", ex.Message, "Ok");
            }
        }
        private async void Btnspimg_Clicked(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Message", "Is not supported", "Ok");
                return;
            }
            // Shares the mediaFile field with the profile picker, which uploadimg reads; each
            // image factory keeps its own pick.
            mediaFile = await CrossMedia.Current.PickPhotoAsync();
            if (mediaFile == null)
                return;

            MediaFile picked = mediaFile;
            imgspause.Source = ImageSource.FromStream(() =>
            {
                return picked.GetStream();
            });
            // Same upload path as the profile image, but to the second endpoint.
            uploadimg(user.user[0].service_id, "ProfileImage2.php");
        }
    }

}
