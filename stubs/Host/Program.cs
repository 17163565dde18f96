// The start of the app on this machine, in place of the phone: the platform stand-in creates the
// real App and shows it; every page change and alert is printed. End of input saves the app's
// Properties, as a phone does when the app goes to sleep, and quits. An argument, if given, is the
// web service's address in place of API.BaseUrl's default.
using System;
using System.IO;
using Secretary_Info;
using Secretary_Info.Services;

if (args.Length > 0)
    API.BaseUrl = args[0];

using var platform = new Host.Platform(Path.Combine(AppContext.BaseDirectory, "appdata"));
var app = new App();
platform.Start(app);
while (Console.ReadLine() != null)
{
}
app.SendSleepAsync().Wait();
