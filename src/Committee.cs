/*
 * Fetches a committee list from a web endpoint and shows it in a list view beneath a fixed
 * introductory text, after styling the app's navigation bar. The constructor starts LoadCommittee
 * without awaiting it, so the page opens while the request runs. The progress loader is hidden
 * after the list is bound, when no network is found, or when any step fails.
 */
using System;

using Xamarin.Forms;
using System.Net.Http;
using Xamarin.Forms.Xaml;

using Secretary_Info.Services;
using Secretary_Info.Models;
using Newtonsoft.Json;

namespace Secretary_Info.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Committee : ContentPage
    {
        public Committee()
        {
            InitializeComponent();
            // The colours are set on the app's main NavigationPage, not on this page, so they stay
            // in effect after leaving it.
            NavigationPage navPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
            navPage.BarBackgroundColor = Color.FromHex("#3b8b46");
            navPage.BarTextColor = Color.FromHex("#ffffff");

            thead.Text = "২৪তম বিসিএস প্রশাসন ক্যাডারে কর্মরত সদস্যদের নিয়ে গঠিত আমাদের প্রাণ প্রিয় এসোসিয়েশন <b>২৪তম বিসিএস প্রশাসন এসোসিয়েশন</b>। সদস্যদের মধ্যে পারস্পরিক সহযোগিতা, সহমর্মিতা ও একাত্ববোধ জাগ্রত করা, আইন ও ন্যায়সংগত অধিকার আদায়ে পরস্পরের পাশে দাড়ানো, দেশ ও জাতির কল্যাণে সদস্যগণের পেশাগত দক্ষতা উন্নয়নে কার্যকর ব্যবস্থা গ্রহণসহ বিভিন্ন লক্ষ্যকে সামনে রেখে এই এসোসিয়েশনের যাত্রা শুরু। ইতোমধ্যে ২৪তম ব্যাচের সদস্যগণ তাদের নিজ নিজ কর্মক্ষেত্রে সততা, দক্ষতা, আন্তরিকতা দিয়ে সরকারের আস্থাভাজন একটি ব্যাচে পরিণত হয়েছে। এই ব্যাচের সদস্যগণের পারস্পরিক বন্ধন, ঐব্যবদ্ধ প্রচেষ্টা, সরকারের নীতি ও আদর্শের প্রতি একাগ্রতা, সর্বোপরি গণতান্ত্রিক মূল্যবোধের চর্চার মাধ্যমে প্রশাসন পরিবারে একটি স্বতন্ত্র ব্যাচের নাম বিসিএস প্রশাসন ২৪তম ব্যাচ। গত ১৩ সেপ্টেম্বর ২০১৯ তারিখে ০২ (দুই) বছর মেয়াদী কার্যনির্বাহী কমিটির নির্বাচন অনুষ্ঠিত হয়। অত্যন্ত উৎসব মুখর পরিবেশে স্বশরীরে এবং Online Voting System এর মাধ্যমে এ নির্বাচন অনুষ্ঠিত হয়। বিভিন্ন পদে মোট ৩১ জন সদস্য নির্বাচিত হয়। পরবর্তীতে কার্যনির্বাহী কমিটির প্রথম সভার সর্বসম্মতিক্রমে আরও ০৪ জন সদস্যকে কমিটিতে অন্তর্ভূক্ত করা হয়। ৩৫ সদস্য বিশিষ্ট কার্যনির্বাহী কমিটির তালিকা নিম্নরূপ:";

            // Constructors cannot await, so this async void call runs unawaited and relies on its
            // own catch block for errors.
            LoadCommittee();
        }
        protected async void LoadCommittee()
        {
            try
            {
                if (NetworkCheck.IsInternet())
                {
                    HttpClient httpClient = new HttpClient();
                    var response = await httpClient.GetAsync(API.BaseUrl + "Comitee.php");
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    // An empty body skips binding, leaving the list empty while the loader is
                    // still hidden below.
                    if (jsonResult != "")
                    {
                        // The JSON is read into a comitteL wrapper, and its comitte member becomes
                        // the list's item source.
                        comitteL committee = JsonConvert.DeserializeObject<comitteL>(jsonResult);
                        ItemsListView.ItemsSource = committee.comitte;
                    }
                }
                else
                {
                    await DisplayAlert("JSONParsing", "No network is available.", "Ok");
                }
                ProgressLoader.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Any failure in the request, the read or the parse lands here; the loader is
                // hidden before the alert so it never stays on screen behind it.
                Console.Write(ex.Message);
                ProgressLoader.IsVisible = false;
                await DisplayAlert("Message", ex.Message, "Ok");
            }
        }

    }
}
