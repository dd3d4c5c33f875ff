/*
 * A welcome carousel that shows and toggles the notification setting. The constructor reads the
 * saved source, user and notification flag from Settings and AppData and picks the on or off
 * switch image. Each toggle registers or deregisters that user with NotificationsService, stores
 * the new flag in Settings and swaps the image.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelreRex.WebServices;
using Models;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class Welcome : CarouselPage
  {
    string from;
    UserInfo user;
    /// <summary>
    /// This mirrors Settings.IsNotifyOn and is updated together with it on every toggle, so the
    /// image and the stored setting stay in step.
    /// </summary>
    bool switch_state;

    public Welcome ()
    {
      InitializeComponent ();
      LoadSwitchState ();
    }

    void Home(object sender, EventArgs e)
    {
      // Progress is set both in res and in Settings so that both hold "1".
      res.Progress = 1;
      Settings.Progress = "1";
    }

    public string isAndroid { set
      {
      }}
    

    public void LoadSwitchState()
    {
      from = Settings.From;
      user = AppData.GetUser ();
      this.switch_state = Settings.IsNotifyOn;
      if (switch_state == true)
      {
        switch_toggle.Source = "btns/on.png";
      }
      else
      {
        switch_toggle.Source = "btns/off.png";        
      }
    }

    public void ToggleSwitch(object sender, EventArgs e)
    {

      if (this.switch_state == true)
      {
       
        // The user passed here is the one loaded in LoadSwitchState at construction, not a freshly
        // read one.
        NotificationsService.DeRegister (user);

        Settings.IsNotifyOn = false;
        switch_state = false;
        switch_toggle.Source = "btns/off.png";
      }
      else
      {
        
        NotificationsService.Register (user);

        Settings.IsNotifyOn = true;
        switch_state = true;
        switch_toggle.Source = "btns/on.png";
      }
    }

  }
}
