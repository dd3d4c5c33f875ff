// Stand-in for the phone platform that Xamarin.Forms runs on (no renderer, no device): it shows
// pages the way a renderer does and prints them as text, answers dialogs from its input, and
// prints what the device's HUD, toast and analytics would show or send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VelreRex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
  public class Phone : IPlatformServices, ISystemResourcesProvider, IHud, IAnalytics, IToast
  {
    public static TextReader Input;

    static readonly Phone phone = new Phone ();

    static Phone ()
    {
      Device.PlatformServices = phone;
      DependencyService.RegisterSingleton<ISystemResourcesProvider> (phone);
      DependencyService.RegisterSingleton<IHud> (phone);
      DependencyService.RegisterSingleton<IAnalytics> (phone);
      DependencyService.RegisterSingleton<IToast> (phone);
      // Alerts and action sheets are answered from the next input line instead of a native dialog;
      // an alert counts as accepted only when that line equals its Accept text exactly.
      MessagingCenter.Subscribe<Page, AlertArguments> (phone, Page.AlertSignalName, (page, alert) =>
      {
        Console.WriteLine (alert.Title + ": " + alert.Message + " [" + alert.Accept + "] [" + alert.Cancel + "]");
        alert.SetResult (Input.ReadLine () == alert.Accept);
      });
      MessagingCenter.Subscribe<Page, ActionSheetArguments> (phone, Page.ActionSheetSignalName, (page, sheet) =>
      {
        Console.WriteLine (sheet.Title + ": [" + string.Join ("] [", sheet.Buttons.Append (sheet.Cancel)) + "]");
        sheet.SetResult (Input.ReadLine ());
      });
    }

    /// <summary>
    /// Takes the user's lines (button texts and dialog answers) from input.
    /// </summary>
    public static void Start (TextReader input) => Input = input;

    /// <summary>
    /// Shows the app's main page and each modal page pushed on it.
    /// </summary>
    public static void Show (Application app)
    {
      app.ModalPushed += (sender, e) => Show (e.Modal);
      Show (app.MainPage);
    }

    public static void Show (Page page)
    {
      page.IsPlatformEnabled = true;
      page.SendAppearing ();
    }

    public static Page Top (Application app) => app.MainPage.Navigation.ModalStack.LastOrDefault () ?? app.MainPage;

    /// <summary>
    /// The page as text: titles, visible labels, images as (file), buttons as [text], a web view's
    /// URL as <url>.
    /// </summary>
    public static string Screen (Page page)
    {
      var screen = new StringBuilder ();
      foreach (Element element in Visible (page))
      {
        if (element is Page shown)
          screen.AppendLine ("== " + shown.Title + " ==");
        else if (element is Label label)
          screen.AppendLine (label.Text);
        else if (element is Image image && image.Source is FileImageSource file)
          screen.AppendLine ("(" + file.File + ")");
        else if (element is WebView web && web.Source is UrlWebViewSource url)
          screen.AppendLine ("<" + url.Url + ">");
        else if (Text (element) != null)
          screen.AppendLine ("[" + Text (element) + "]");
      }
      return screen.ToString ();
    }

    /// <summary>
    /// Taps the visible button whose text is the given text; on a carousel its page is turned to
    /// first.
    /// </summary>
    public static bool Tap (Page page, string text)
    {
      Page shown = page;
      foreach (Element element in Visible (page))
      {
        if (element is Page child)
          shown = child;
        else if (Text (element) == text)
        {
          if (page is CarouselPage carousel)
            carousel.CurrentPage = (ContentPage) shown;
          ((IButtonController) element).SendClicked ();
          return true;
        }
      }
      return false;
    }

    static string Text (Element element) => element is Button button ? button.Text : (element as ImageButton)?.Source is FileImageSource image ? image.File : null;

    static IEnumerable<Element> Visible (Element element)
    {
      if (element is VisualElement visual && !visual.IsVisible)
        yield break;
      yield return element;
      IEnumerable<Element> children = element is ListView list
        ? ((ITemplatedItemsView<Cell>) list).TemplatedItems.Select (cell => ((ViewCell) cell).View)
        : ((IElementController) element).LogicalChildren;
      foreach (Element child in children.ToList ())
        foreach (Element shown in Visible (child))
          yield return shown;
    }

    public void Show (string message) => Console.WriteLine ("HUD: " + message);

    public void Dismiss () => Console.WriteLine ("HUD dismissed");

    public void trackPage (Page page) => Console.WriteLine ("analytics: page " + page.Title);

    public void trackScreen (string screen) => Console.WriteLine ("analytics: screen " + screen);

    public Task ShowMessage (string message)
    {
      Console.WriteLine ("toast: " + message);
      return Task.CompletedTask;
    }

    /// <summary>
    /// Returns an empty dictionary, so none of the device styles a real platform supplies exist
    /// here.
    /// </summary>
    public IResourceDictionary GetSystemResources () => new ResourceDictionary ();

    public bool IsInvokeRequired => false;

    public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

    /// <summary>
    /// Always reports Android, whatever machine this runs on.
    /// </summary>
    public string RuntimePlatform => Device.Android;

    /// <summary>
    /// Runs the action at once on the calling thread, whereas a real platform posts it to the UI
    /// thread and returns before it runs.
    /// </summary>
    public void BeginInvokeOnMainThread (Action action) => action ();

    public void StartTimer (TimeSpan interval, Func<bool> callback)
    {
      Timer timer = null;
      timer = new Timer (_ => { if (!callback ()) timer.Dispose (); }, null, interval, interval);
    }

    public Assembly[] GetAssemblies () => AppDomain.CurrentDomain.GetAssemblies ();

    /// <summary>
    /// These throw where a real platform implements them, so a page using named sizes or colors,
    /// tickers, opening URIs or isolated storage fails under this stub.
    /// </summary>
    public Ticker CreateTicker () => throw new NotSupportedException ();
    public string GetHash (string input) => throw new NotSupportedException ();
    public string GetMD5Hash (string input) => throw new NotSupportedException ();
    public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException ();
    public Color GetNamedColor (string name) => throw new NotSupportedException ();
    public Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException ();
    public IIsolatedStorageFile GetUserStoreForApplication () => throw new NotSupportedException ();
    public void OpenUriAction (Uri uri) => throw new NotSupportedException ();
    public void QuitApplication () => throw new NotSupportedException ();
    public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException ();
  }
}
