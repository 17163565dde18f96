/*
 * A popup for editing a user's present address, spouse name and date of birth, bound to the users
 * object it is given. Saving reads the entry fields, adds the user's service_id, and posts the
 * result as JSON. A reply without an error flag closes the popup; any other outcome shows one
 * alert.
 */
using Secretary_Info.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Secretary_Info.Services;
using Plugin.Connectivity;

namespace Secretary_Info.Views.popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class address_edit : Rg.Plugins.Popup.Pages.PopupPage
    {
        users user;
        public address_edit( users usr)
        {
            this.InitializeComponent();
            this.user = usr;
            // Setting the binding context lets the XAML bindings read the fields of the passed
            // user.
            BindingContext = user;
        }
      
        private void Edit_Save(Object sender, EventArgs e)
        {
            update();
        }

        /// <summary>
        /// Because this is async void, Edit_Save returns before the request finishes, and failures
        /// surface only through the alerts below.
        /// </summary>
        protected async void update()
        {           
            // These property names become the JSON keys sent to the service, so renaming one
            // changes the request.
            var account = new
            {
                service_id = user.service_id,
                present_address = address.Text,   
                sp_name = Spause.Text,
                dob = dob.Text
                
            };

            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient httpClient = new HttpClient();
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(account);
                    // The JSON body is posted to BasicInfo3.php under API.BaseUrl, and the reply
                    // is read as plain text.
                    HttpResponseMessage response = await httpClient.PostAsync(API.BaseUrl + "BasicInfo3.php", new StringContent(json));
                    string textResult = await response.Content.ReadAsStringAsync();
                                                         
                    // A non-empty reply closes the popup unless the service says it refused.
                    if (textResult != "" && !JsonConvert.DeserializeObject<rmsg>(textResult).error)
                    {                       
                    // PopAsync(true) removes this popup with animation.
                    await PopupNavigation.Instance.PopAsync(true);                    
                    }

                    else
                    {                       
                        await DisplayAlert("Message", "Error Occared", "Ok");
                    }
                }
                else
                {                    
                    // With no connection, no request is sent.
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
