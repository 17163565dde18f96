/*
 * Popup for editing a user's posting: the page binds to the given users object. Saving sends that
 * user's service_id and the posting field's text as JSON to BasicInfo2.php. A reply not flagged as
 * an error closes the popup; any other outcome shows an alert and leaves it open.
 */
using Newtonsoft.Json;

using Rg.Plugins.Popup.Services;

using Secretary_Info.Models;
using Secretary_Info.Services;

using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Secretary_Info.Views.popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class posting_edit : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Kept so update can read service_id after construction; it also serves as the binding
        /// source.
        /// </summary>
        users user;
        public posting_edit(users usr)
        {

            InitializeComponent();
            user = usr;
            BindingContext = user;

        }

        private void Edit_Save(object sender, System.EventArgs e)
        {
            update();
        }

        protected async void update()
        {
             // The new text comes from the posting control, not from the bound user object.
             IdValueRequest<int, string> data = new IdValueRequest<int, string>(user.service_id,posting.Text);
            try
            {
                // Offline, nothing is sent and the same generic alert appears.
                if (NetworkCheck.IsInternet())
                {
                    var httpClient = new HttpClient();
                    string postData = JsonConvert.SerializeObject(data);
                    var uri =  API.BaseUrl + "BasicInfo2.php";
                    var response = await httpClient.PostAsync(uri, new StringContent(postData));
                    string content = await response.Content.ReadAsStringAsync();
                    // An empty body deserializes to null, but the content != "" test
                    // short-circuits before rtnmsg.error is read; a non-JSON body throws here and
                    // lands in the catch.
                    rmsg rtnmsg = JsonConvert.DeserializeObject<rmsg>(content);
                    // Success is judged by a non-empty body that the service does not mark as an
                    // error; the HTTP status code is not checked.
                    if (content != "" && !rtnmsg.error)
                    {
                        // Removes the topmost popup from the shared popup stack.
                        await PopupNavigation.Instance.PopAsync();

                        
                    }
                    else
                    {
                        await DisplayAlert("Message", "Error Occared", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Message", "Error Occared", "Ok");

                }

            }
            catch (Exception e)
            {
                // The popup stays open with the same alert as the other failures.
                Console.Write(e.Message);
                await DisplayAlert("Message", "Error Occared", "Ok");

            }
        }
    }
}
