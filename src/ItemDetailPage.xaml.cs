/*
 * Shows one user's details, binding the page to that user and formatting the birth date; the two
 * tap handlers open the device's phone dialer or email composer through Plugin.Messaging, using
 * the number or address shown on screen.
 */
using System;
using System.ComponentModel;
using Secretary_Info.Models;
using Secretary_Info.ViewModels;
using Plugin.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        ItemDetailViewModel viewModel;
        public ItemDetailPage(users user)
        {
            InitializeComponent();
            BindingContext = user;

            // A zero date is skipped because Convert.ToDateTime cannot parse it.
            if(user.dob != "0000-00-00")
            {
                // For example, "1985-03-07" becomes "07 March", with the month name taken from the
                // current culture.
                tdob.Text = Convert.ToDateTime(user.dob).ToString("dd MMMM");
            }
        }

        public ItemDetailPage()
        {
            InitializeComponent();

            var item = new Item
            {
                Text = "Item 1",
                Description = "This is an item description."
            };

            viewModel = new ItemDetailViewModel(item);
            // The list must already hold at least one user, or indexing fails.
            BindingContext = userinfo.user_list[0];
        }

        private void Make_Clicked(object sender, EventArgs e)
        {
            var phoneCallTask = CrossMessaging.Current.PhoneDialer;
            if (phoneCallTask.CanMakePhoneCall)
            {
                // Does nothing when the device reports it cannot call.
                phoneCallTask.MakePhoneCall(mcall.Text.Trim(), null);
            }
        }

        private void Mail_Clicked(object sender, EventArgs e)
        {
            var emailMessenger = CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
            {
                emailMessenger.SendEmail(mail.Text.Trim(), null, null);
            }
        }
    }
}
