using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Host;
using Models;
using VelreRex;
using VelreRex.Messages;
using VelreRex.WebServices;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test runs the real pages on the stand-in phone against its own stand-in web service, with a
// user logged in: stored in the local store.
public class AppTests
{
  /// <summary>
  /// Static, so each new test instance takes the next port; earlier servers keep listening, and
  /// reusing a port would clash with them.
  /// </summary>
  static int port = 5180;
  readonly WebService server;
  readonly StringWriter output = new StringWriter ();

  public AppTests ()
  {
    Constants.BaseURL = "http://localhost:" + port++ + "/";
    server = new WebService (Constants.BaseURL);
    // Synchronized because the server and the pages print from background threads while the test
    // reads the text.
    Console.SetOut (TextWriter.Synchronized (output));
    // Leaves exactly one user row, Guid u1, which becomes the Uid in request bodies.
    AppData.Database.DeleteAll<UserInfo> ();
    AppData.Database.Insert (new UserInfo { Guid = "u1", Country_Code = "+1", Phone = "5550100" });
  }

  static App Start (params string [] lines)
  {
    // Joined with newlines, so each string is read back by ReadLine, in order, as one dialog
    // answer.
    Phone.Start (new StringReader (string.Join ("\n", lines)));
    var app = new App ();
    Phone.Show (app);
    return app;
  }

  static void Until (Func<bool> condition)
  {
    // Polls every 50 ms for at most 100 tries, about 5 seconds, then asserts once more so a
    // timeout fails the test.
    for (int i = 0; i < 100 && !condition (); i++)
      Thread.Sleep (50);
    Assert.True (condition ());
  }

  [Fact]
  public void StartShowsTheServedTitleAndOpensTheMarketingPages ()
  {
    var app = Start ();
    var page = (MarketingPage) app.MainPage;
    // The title arrives asynchronously from GetMarketingData; only one language's title may be
    // shown.
    Until (() => Phone.Screen (page).Contains ("Invite your friends to VelreRex"));
    Assert.DoesNotContain ("Приглашайте", Phone.Screen (page));
    foreach (var (button, type) in new [] { ("Sign up", typeof (SignupStepOne)), ("Log in", typeof (Login)), ("Privacy Policy", typeof (PrivacyAndPolicy)), ("Data Protection", typeof (DataProtection)) })
    {
      Assert.True (Phone.Tap (page, button));
      Assert.IsType (type, Phone.Top (app));
      app.MainPage.Navigation.PopModalAsync ();
    }
    // One of these taps must report the screen Join to analytics, which the phone prints.
    Assert.Contains ("analytics: screen Join", output.ToString ());
  }

  [Fact]
  public void MarketingPageWaitsBeforeAskingAgainAfterAnError ()
  {
    Constants.BaseURL = "http://localhost:" + port++ + "/";
    var listener = new HttpListener ();
    listener.Prefixes.Add (Constants.BaseURL);
    listener.Start ();
    int requests = 0;
    Task.Run (async () =>
    {
      while (true)
      {
        var context = await listener.GetContextAsync ();
        Interlocked.Increment (ref requests);
        // Every request fails with 500; after that first failure the page must not ask again
        // within the following second, so exactly one request is counted.
        context.Response.StatusCode = 500;
        using (var writer = new StreamWriter (context.Response.OutputStream))
          writer.Write ("{\"Error\":{\"Code\":\"SERVER_ERROR\",\"Message\":\"\"}}");
      }
    });
    Start ();
    Thread.Sleep (1000);
    Assert.Equal (1, requests);
  }

  [Fact]
  public async Task LoggedOutMarketingPageClosesTheLoginPagesOnCancel ()
  {
    var app = Start ();
    Settings.IsLogedIn = true;
    // Constructing MarketingPage with 1 must clear the logged-in flag.
    app.MainPage = new MarketingPage (1);
    Assert.False (Settings.IsLogedIn);
    await app.MainPage.Navigation.PushModalAsync (new Login ());
    await app.MainPage.Navigation.PushModalAsync (new SignupStepOne (false));
    // The cancel message must make the page close every modal over it, here Login and
    // SignupStepOne.
    MessagingCenter.Send (new CancelledMessage (), "CancelRequestMarketingPage");
    Until (() => app.MainPage.Navigation.ModalStack.Count == 0);
  }

  [Fact]
  public async Task TermsAgreeTicksTheSignUpBoxOrStoresTheMembership ()
  {
    var app = Start ();
    var signup = new SignupStepOne (false);
    await app.MainPage.Navigation.PushModalAsync (signup);
    Assert.True (Phone.Tap (signup, "Terms and Conditions"));
    // Disagree closes the terms page without ticking the box, so the checkbox image keeps no
    // source.
    Assert.True (Phone.Tap (Phone.Top (app), "Disagree"));
    Assert.Same (signup, Phone.Top (app));
    Assert.False (signup.alreadyAgreed);
    Assert.Null (signup.imgTerms.Source);
    Phone.Tap (signup, "Terms and Conditions");
    Phone.Tap (Phone.Top (app), "Agree");
    Assert.Same (signup, Phone.Top (app));
    Assert.True (signup.alreadyAgreed);
    Assert.Contains ("(checkbox.png)", Phone.Screen (signup));

    AppData.Database.InsertOrReplace (new BrarevelMembership { Id = 7 });
    // This TermsPage takes a membership row instead of a sign-up page; Agree must save isAgreed to
    // the store and close only that page.
    var terms = new TermsPage (AppData.Database.Get<BrarevelMembership> (7));
    await app.MainPage.Navigation.PushModalAsync (terms);
    Phone.Tap (terms, "Agree");
    Assert.True (AppData.Database.Get<BrarevelMembership> (7).isAgreed);
    Assert.Same (signup, Phone.Top (app));
  }

  [Fact]
  public async Task PendingContactsAreReinvitedAndDeleted ()
  {
    // The answers traced in order: Anna's sheet picks Re-send Invite; Boris gets Delete user, then
    // No, which differs from the accept text and declines; Anna then gets Delete user and Yes;
    // Boris gets the last Delete user and Yes.
    var app = Start ("Re-send Invite", "Delete user", "No", "Delete user", "Yes", "Delete user", "Yes");
    bool updated = false;
    MessagingCenter.Subscribe<ContactPending> (this, "update", _ => updated = true);
    var pending = new ContactPending ();
    await app.MainPage.Navigation.PushModalAsync (pending);
    Until (() => Phone.Screen (pending).Contains ("[Manage Boris]"));
    Assert.Contains ("[Manage Anna]", Phone.Screen (pending));
    // Only pending contacts are listed; Chen shows on the team page instead.
    Assert.DoesNotContain ("Chen", Phone.Screen (pending));

    // Status is moved off 3 so that the server's Invite, which sets it to 3, can be seen.
    server.Contacts [0].Status = "1";
    Phone.Tap (pending, "Manage Anna");
    Until (() => output.ToString ().Contains ("toast: Invite resent"));
    Assert.Equal ("3", server.Contacts [0].Status);
    // The resent invite also goes out as an SMS built from the contact's name and the stored
    // user's country code and phone.
    Assert.Contains ("SMS to +15550101: Hello Anna,\n  My number is (+1)5550100", output.ToString ());

    Phone.Tap (pending, "Manage Boris");
    // Declining the confirmation keeps Boris on the server.
    Assert.Equal (2, server.Contacts [1].Id);

    // With Anna gone from the server, her delete gets the 404 message as a toast and her row stays
    // listed.
    server.Contacts.RemoveAt (0);
    Phone.Tap (pending, "Manage Anna");
    Until (() => output.ToString ().Contains ("toast: No contact has the Id 1."));
    Assert.Contains ("[Manage Anna]", Phone.Screen (pending));

    Phone.Tap (pending, "Manage Boris");
    // A successful delete must reach the server, the store and res.Contacts, remove the row, send
    // update and then close the page.
    Until (() => output.ToString ().Contains ("toast: Contact Deleted"));
    Assert.DoesNotContain (server.Contacts, c => c.Id == 2);
    Assert.Null (AppData.Database.Find<UserContacts> (2));
    Assert.DoesNotContain (res.Contacts, c => c.Id == 2);
    Assert.DoesNotContain ("Boris", Phone.Screen (pending));
    Assert.True (updated);
    Until (() => Phone.Top (app) == app.MainPage);
  }

  [Fact]
  public async Task TeamListsMembersAndContactsPageWakesTheUser ()
  {
    var app = Start ();
    await app.MainPage.Navigation.PushModalAsync (new ContactsPage ());
    // Merely showing ContactsPage must send Awake with Uid u1.
    Until (() => server.Active.ContainsKey ("u1"));
    var team = new ContactTeam ();
    await app.MainPage.Navigation.PushModalAsync (team);
    Until (() => Phone.Screen (team).Contains ("Chen"));
    Assert.DoesNotContain ("Anna", Phone.Screen (team));
  }

  [Fact]
  public void WelcomeSwitchTogglesNotificationsAndHomeSetsProgress ()
  {
    Start ();
    server.Notified.Add ("u1");
    Settings.IsNotifyOn = true;
    var welcome = new Welcome ();
    // An image button's file name is its tap text, so on.png turns notifications off through
    // DeRegisterNotification and off.png turns them back on.
    Phone.Tap (welcome, "btns/on.png");
    Until (() => !server.Notified.Contains ("u1"));
    Assert.False (Settings.IsNotifyOn);
    Phone.Tap (welcome, "btns/off.png");
    Until (() => server.Notified.Contains ("u1"));
    Assert.True (Settings.IsNotifyOn);
    Assert.Contains ("[btns/on.png]", Phone.Screen (welcome));
    // Home must set progress 1 both in memory and as the string setting.
    Phone.Tap (welcome, "Home");
    Assert.Equal (1, res.Progress);
    Assert.Equal ("1", Settings.Progress);
  }

  [Fact]
  public void AchievePagesOpen ()
  {
    Start ();
    foreach (Page page in new Page [] { new AchieveBronze (), new AchieveSilver (), new AchieveGold (), new AchievePlatinum () })
      Assert.Contains (page.Title + " achieved.", Phone.Screen (page));
  }

  [Fact]
  public async Task UnreachableServerAnswersNetworkError ()
  {
    // Assumes nothing listens on port 1, so the POST fails and the helper returns its own 503.
    Constants.BaseURL = "http://localhost:1/";
    var response = await WebServicesHelper.SetWebServicesAsync (Constants.REQUEST_AWAKE, "{}");
    Assert.Equal (HttpStatusCode.ServiceUnavailable, response.StatusCode);
    Assert.Equal (Constants.ErrorNetworkURLApp, response.RequestMessage.RequestUri.AbsoluteUri);
  }
}
