/*
 * Popup page that edits a user's name and designation. Saving posts the user's service id with the
 * current name and desig text as JSON to the BasicInfo1.php endpoint, then closes the popup on an
 * accepted reply or shows one shared alert on any failure.
 */
using System;

using Xamarin.Forms;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

using Newtonsoft.Json;
using System.Net.Http;

namespace Secretary_Info.Views.popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class info_edit : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Models.users user;
        public info_edit(Models.users usr)
        {
            InitializeComponent();
            user = usr;
            // Exposes the passed user to the page's bindings; the same object supplies the service
            // id at save time.
            BindingContext = user;
        }

        void Edit_Save(System.Object sender, System.EventArgs e)
        {
            update();
        }

        protected async void update()
        {
            // Name and designation come from the controls rather than the user object, so whatever
            // is typed at send time is what gets posted.
            var register = new
            {
                service_id = user.service_id,
                name = name.Text,
                desig = desig.Text
            };
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient client = new HttpClient();
                    string jsonstring = JsonConvert.SerializeObject(register);
                    HttpResponseMessage response = await client.PostAsync(Services.API.BaseUrl + "BasicInfo1.php", new StringContent(jsonstring));
                    string returnmessage = await response.Content.ReadAsStringAsync();
                    // A reply that isn't valid JSON throws here and lands in the catch below,
                    // which shows the same alert.
                    Models.rmsg rmsg =
                          JsonConvert.DeserializeObject<Models.rmsg>(returnmessage);
                    // A non-empty reply closes the popup unless the service says it refused. An
                    // empty body, a refusal, or no network shows the alert and keeps the popup open.
                    if (returnmessage != "" && !rmsg.error)
                    {
                        await PopupNavigation.Instance.PopAsync();
                        return;
                    }
                    await DisplayAlert("Message", "Error Occared", "Ok");
                }
                else
                {
                    await DisplayAlert("Message", "Error Occared", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is written to the console before the alert.
                Console.Write(ex.Message);
                await DisplayAlert("Message", "Error Occared", "Ok");
            }
        }
    }
}
