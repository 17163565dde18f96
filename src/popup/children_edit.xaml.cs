/*
 * Edits a child's details in a popup bound to a users object. Saving reads the entry fields, posts
 * them as JSON to BasicInfo4.php, and closes the popup when the reply's error flag is false. No
 * network, an error reply or any exception shows the same alert and leaves the popup open.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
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
    public partial class children_edit : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only service_id is read from this record when saving; every other value sent comes from
        /// the entry fields.
        /// </summary>
        users user;
        public children_edit(users usr)
        {
            InitializeComponent();
            user = usr;
            // Binding to the passed instance lets the XAML fields show its current values.
            this.BindingContext = user;
        }
        private void Edit_Save(object sender, EventArgs e)
        {
            update();
        }
        protected async void update()
        {
            // The anonymous object's property names become the JSON keys in the request body.
            var data = new
            {
                id = user.service_id,
                child_name = chname.Text,
                dow = dow.Text,
                email = email.Text,
                mobile_number = cellno.Text,
                blood_group = blood.Text
            };

            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    var json = JsonConvert.SerializeObject(data);

                    // StringContent built from a string alone is sent as text/plain, not
                    // application/json.
                    HttpResponseMessage response = await client.PostAsync(API.BaseUrl + "BasicInfo4.php", new StringContent(json));
                    var responseContent = await response.Content.ReadAsStringAsync();
                    // An empty reply deserializes to null, so the check below tests the text
                    // before reading model.error.
                    var model = JsonConvert.DeserializeObject<rmsg>(responseContent);
                    // A non-empty reply closes the popup unless the service says it refused.
                    if (responseContent != "" && !model.error)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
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
            catch (Exception ex)
            {
                // The popup stays open with the same alert as the other failures.
                System.Console.Write(ex.Message);
                await DisplayAlert("Message", "Error Occared", "Ok");
            }
        }
    }
}
