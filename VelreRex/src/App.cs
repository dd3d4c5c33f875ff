/*
 * Hosts the Xamarin.Forms application, which starts on the marketing page, and declares the
 * platform services that the app gets from DependencyService. It also declares the
 * completed-or-failed result that web calls return. UserInfo reads the local store on each access,
 * and CancelLogInProcess unwinds the modal stack down to the marketing page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Models;

namespace VelreRex
{
  public class App : Application
  {
    public MarketingData MarketingData;
    public int ResumeAtCounseledPodCast;
    public string ResumeAtCounseledVideoID;

    /// <summary>
    /// FirstOrDefault gives null while the UserInfo table is empty, so callers see no user until a
    /// row has been saved.
    /// </summary>
    public static UserInfo UserInfo => AppData.GetUser ();

    /// <summary>
    /// The platform's toast.
    /// </summary>
    public static IToast CustomToast => DependencyService.Get<IToast> ();

    public App ()
    {
      MainPage = new MarketingPage ();
    }

    /// <summary>
    /// Closes the modal pages that the login process opened, back to the marketing page.
    /// </summary>
    public async void CancelLogInProcess ()
    {
      var modals = MainPage.Navigation.ModalStack;
      // Each pop is awaited before the top is checked again, so Login and SignupStepOne pushed
      // over the marketing page are closed one after the other.
      while (modals.Count > 0 && !(modals [modals.Count - 1] is MarketingPage))
        await MainPage.Navigation.PopModalAsync ();
    }
  }

  public interface IToast
  {
    Task ShowMessage (string message);
  }

  public interface IHud
  {
    void Show (string message);
    void Dismiss ();
  }

  public interface IAnalytics
  {
    void trackPage (Page page);
    void trackScreen (string screen);
  }

  public class ResponseStatus
  {
    public Status status;
    public string message;
  }

  public enum Status
  {
    Completed,
    Failed
  }
}

namespace VelreRex.Messages
{
  public class CancelledMessage
  {
  }
}
