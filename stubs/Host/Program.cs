// The start of the app on this machine, in place of the phone: the platform stand-in creates the
// real App and shows it; every page change and alert is printed. End of input saves the app's
// Properties, as a phone does when the app goes to sleep, and quits.
using System;
using System.IO;
using Secretary_Info;

using var platform = new Host.Platform(Path.Combine(AppContext.BaseDirectory, "appdata"));
var app = new App();
platform.Start(app);
while (Console.ReadLine() != null)
{
}
app.SendSleepAsync().Wait();
