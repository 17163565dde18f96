/*
 * Popup page built from its compiled XAML; its OnClose handler closes it by popping the topmost
 * popup from the shared PopupNavigation stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Secretary_Info.Views.popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupPage()
        {
            InitializeComponent();
        }

        private async void OnClose(object sender, System.EventArgs e)
        {

            await PopupNavigation.Instance.PopAsync();

        }

       
    }
}
