/*
 * Shows the users held in the shared Models.userinfo.user_list and lets the user filter them, open
 * one, or reach profile, password, about and logout actions. The list is bound once at
 * construction, and search text swaps ItemsSource between that list and a filtered query over it.
 * Logout clears the stored "usr" property and replaces the main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Secretary_Info.Models;
using Secretary_Info.Views.popup;
using Rg.Plugins.Popup.Services;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            InitializeComponent();
            get_users();

        }
        protected void get_users()
        {
            // Binds the shared list itself rather than a copy, and hides the loader at once
            // because nothing is fetched here.
            ItemsListView.ItemsSource = Models.userinfo.user_list;

            ProgressLoader.IsVisible = false;
        }



        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as users;
            // Clearing SelectedItem after navigation raises this handler again with null, which
            // this check ignores.
            if (item == null)
                return;

            await Navigation.PushAsync(new ItemDetailPage(item));

            // Manually deselect item.
            ItemsListView.SelectedItem = null;
        }

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ProfilePage());
        }

        void Logout_clicked(object sender, EventArgs e)
        {
            Application.Current.Properties.Remove("usr");
            App.IsLoggedIn = false;
            // The login page replaces the signed-in stack, so the back button can't return to it.
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }


        async void Changepwd_clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangepwdPage());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


        }
        private void SearchFor_TextChanged(object sender, TextChangedEventArgs e)
        {
            ItemsListView.BeginRefresh();
            // Blank or whitespace text restores the full list; otherwise it matches a
            // case-insensitive substring of name or designation, so "sec" matches a designation of
            // "Secretary".
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
                ItemsListView.ItemsSource = Models.userinfo.user_list;
            else
                ItemsListView.ItemsSource = Models.userinfo.user_list.Where(i =>
                    i.name.ToLower().Contains(e.NewTextValue.ToLower()) ||
                    i.designation.ToLower().Contains(e.NewTextValue.ToLower()));
            ItemsListView.EndRefresh();

        }

        private void SearchFor_SearchButtonPressed(object sender, EventArgs e)
        {

        }

        private void About_clicked(object sender, EventArgs e)
        {
            // Shown through the Rg.Plugins.Popup stack, not Navigation, so the page stack is left
            // unchanged.
            PopupNavigation.Instance.PushAsync(new popup.PopupPage());
        }
    }
}
