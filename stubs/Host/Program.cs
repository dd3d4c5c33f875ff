// Start of the app on the stand-in phone: starts the stand-in web service on Constants.BaseURL,
// shows the app's main page and prints the top page after each line that taps a button.
using System;
using System.Threading;
using Host;
using VelreRex;

new WebService (Constants.BaseURL);
Phone.Start (Console.In);
var app = new App ();
Phone.Show (app);
string line = "";
while (line != null)
{
  Thread.Sleep (500);
  Console.Write (Phone.Screen (Phone.Top (app)));
  while ((line = Phone.Input.ReadLine ()) != null && !Phone.Tap (Phone.Top (app), line))
    Console.WriteLine ("No button reads \"" + line + "\".");
}
