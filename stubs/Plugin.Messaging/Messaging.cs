// Stand-in for the Plugin.Messaging package (Xam.Plugins.Messaging), which NuGet does not serve here:
// the phone's dialer and mailer. Each writes what the phone would open as a line on standard output.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }

    public class Messaging
    {
        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }

    public class PhoneDialer
    {
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number, string name = null) => Console.WriteLine("tel:" + number);
    }

    public class EmailMessenger
    {
        public bool CanSendEmail => true;

        public void SendEmail(string to, string subject = null, string message = null) => Console.WriteLine("mailto:" + to);
    }
}
