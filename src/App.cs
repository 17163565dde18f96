using Secretary_Info.Views;
using Xamarin.Forms;

namespace Secretary_Info
{
    public class App : Application
    {
        public static bool IsLoggedIn { get; set; }

        public App()
        {
            // A login stored by LoginPage skips the login and goes straight to loading the members.
            IsLoggedIn = Properties.ContainsKey("usr");
            MainPage = new NavigationPage(IsLoggedIn ? (Page)new SplashPage() : new LoginPage());
        }
    }
}
