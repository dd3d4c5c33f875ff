/*
 * A carousel of marketing pages whose visible language section depends on marketing data. That
 * data is cached on App: construction reuses it when present, and otherwise fetches it from the
 * web service on a background task. On success the task stores the result on App and fills the
 * page on the main thread. On failure it retries every five seconds unless the error code is
 * INVALID_USER_STATUS. The int overload also marks the user logged out and cancels login when a
 * "CancelRequestMarketingPage" message arrives.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelreRex.WebServices;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Models;
using VelreRex.Messages;
using Xamarin.Forms.StyleSheets;
using Newtonsoft.Json;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MarketingPage : CarouselPage
  {
    UserInfo userInfo;

    public MarketingPage ()
    {
      ((App) App.Current).ResumeAtCounseledPodCast = -1;
      ((App) App.Current).ResumeAtCounseledVideoID = "-1";

      InitializeComponent ();

      // InitializeComponent has to run first because FillMarketingData writes to the labels and
      // stacks defined in XAML.
      if (((App) App.Current).MarketingData != null)
        FillMarketingData ();
      else
        GetWebserviceResponse();
    }

    public MarketingPage(int pgID)
    {
      Settings.IsLogedIn = false;
      // The handler is posted to the main thread because the message may be sent from a background
      // thread.
      MessagingCenter.Subscribe<VelreRex.Messages.CancelledMessage>(this, "CancelRequestMarketingPage", (message) => {
        Device.BeginInvokeOnMainThread(() => {
          ((App)App.Current).CancelLogInProcess();
        });
      });


      ((App)App.Current).ResumeAtCounseledPodCast = -1;
      ((App)App.Current).ResumeAtCounseledVideoID = "-1";

      InitializeComponent();

      if (((App)App.Current).MarketingData != null)
        FillMarketingData();
      else
        GetWebserviceResponse();
    }

    async void signup(object sender, EventArgs e)
    {
      await Navigation.PushModalAsync (new SignupStepOne(false));
    }

    async void login(object sender, EventArgs e)
    {
      await Navigation.PushModalAsync (new Login ());
    }

    /// <summary>
    /// Visibility is reset for every item, so the last item's Lang decides which stack shows. "en"
    /// shows stck_else and "ru" shows stck_ru, while any other value shows stck_vi. For example,
    /// items "en" then "ru" leave stck_ru visible, while lbl_else still holds the "en" title.
    /// </summary>
    void FillMarketingData()
    {
      foreach (var item in ((App) App.Current).MarketingData.Items)
      {
        if (item.Lang == "en")
        {
          lbl_else.Text = item.Title;
          stck_else.IsVisible = true;
          stck_ru.IsVisible = false;
          stck_vi.IsVisible = false;
        }
        else if (item.Lang == "ru")
        {
          lbl_ru.Text = item.Title;
          stck_else.IsVisible = false;
          stck_ru.IsVisible = true;
          stck_vi.IsVisible = false;
        }
        else
        {
          stck_else.IsVisible = false;
          stck_ru.IsVisible = false;
          stck_vi.IsVisible = true;
        }
      }
    }

    /// <summary>
    /// Reports the title of the visible child page.
    /// </summary>
    protected override void OnCurrentPageChanged()
    {
      base.OnCurrentPageChanged();

      IAnalytics analytics = DependencyService.Get<IAnalytics>();

      for (int i = 0; i < Children.Count; i++)
      {
        if (Children[i] == CurrentPage)
        {
          analytics.trackScreen(Children[i].Title);
        }
      }
    }
    
    async void PrivacyAndPolicy(object sender, EventArgs e)
    {
      await Navigation.PushModalAsync (new PrivacyAndPolicy ());
    }

    async void DataProtection(object sender, EventArgs e)
    {
      await Navigation.PushModalAsync (new DataProtection ());
    }

    /// <summary>
    /// The method returns at once and the request runs on a thread-pool task, so every UI change
    /// inside it is posted back with BeginInvokeOnMainThread.
    /// </summary>
    protected void GetWebserviceResponse()
    {
      Task.Run(async () =>
     {
       // When userInfo is null, the request sends an empty Uid.
       String Uid = userInfo == null ? "" : userInfo.Guid;
       // On Android with no user, the body is
       // {"Platform":"Android","Limit":20,"Offset":1,"Uid":""}.
       HttpResponseMessage response = await WebServicesHelper.SetWebServicesAsync(Constants.REQUEST_GET_MARKETINGDATA, "{\"Platform\":\"" + Device.OS + "\",\"Limit\":20,\"Offset\":1,\"Uid\":\"" + Uid + "\"}");
       // A response whose request URI equals ErrorNetworkURLApp marks the user logged out, and the
       // status check below still runs on that response.
       if (response.RequestMessage.RequestUri.AbsoluteUri == Constants.ErrorNetworkURLApp)
       {
#pragma warning disable CS0618
         Settings.IsLogedIn = false;
#pragma warning restore CS0618
       }
       if (response.StatusCode == HttpStatusCode.OK)
       {
         ((App)App.Current).MarketingData = JsonConvert.DeserializeObject<MarketingData>(response.Content.ReadAsStringAsync().Result);
         Device.BeginInvokeOnMainThread(() =>
         {
           FillMarketingData();
         });
       }
       else
       {
         // Because the error code is read through null-conditionals, a body with no Error object
         // compares as null and therefore leads to a retry.
         String json = response.Content.ReadAsStringAsync().Result;
         ResponseErrorDataActivateAccount errorActivating = JsonConvert.DeserializeObject<ResponseErrorDataActivateAccount>(json);
         // Only INVALID_USER_STATUS ends the retries; any other error starts the request again
         // after five seconds.
         if (errorActivating?.Error?.Code == "INVALID_USER_STATUS")
         {
         }
         else
         {
           await Task.Delay(5000);
           // Each retry starts a fresh background task through a new call to this method.
           GetWebserviceResponse();
         }
       }
     });

    }

  }
}
