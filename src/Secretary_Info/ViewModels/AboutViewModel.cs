/*
 * View model that sets a fixed page title and exposes a command which opens a fixed web address
 * through Device.OpenUri.
 */
using Secretary_Info.Models;

using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Secretary_Info.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "প্রোফাইল ";
            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
