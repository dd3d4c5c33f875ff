/*
 * Lists the contacts whose Status is "3" and lets the user re-send an invite to one of them or
 * delete it. Each time the page appears, it waits for ContactOperations.GetContacts and then
 * rebuilds the bound collection from the shared res.Contacts. A row's button opens an action
 * sheet, and the chosen handler reads the contact from that button's BindingContext. A successful
 * delete updates the local store and res.Contacts, refilters the list, sends an "update" message
 * and closes the modal page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Linq;

using Models;

using System.Net.Http;        // For Web
using System.Threading.Tasks;

using Plugin.Messaging;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContactPending : ContentPage
  {
    /// <summary>
    /// This collection is the ItemsSource of contactList, so Clear and Add in Delete refresh the
    /// visible rows directly.
    /// </summary>
    public ObservableCollection<UserContacts> contacts;

    public ContactPending()
    {
      InitializeComponent ();
    }

    /// <summary>
    /// The contact is the row item bound to the tapped button. The SMS is attempted before the
    /// server invite and does not depend on its result. For example, country code "1" and phone
    /// "5551234" produce "My number is (1)5551234".
    /// </summary>
    async void Resend(object sender, EventArgs e)
    {
      IHud HUD = DependencyService.Get<IHud> ();

      UserContacts contact = (UserContacts) ((Button) sender).BindingContext;

      HUD.Show ("Resending Invite");

      ISmsTask smsDialerTask = CrossMessaging.Current.SmsTask;

      if (smsDialerTask.CanSendSms)
        smsDialerTask.SendSms (contact.Phone, "Hello " + contact.Name + ",\n  My number is (" + App.UserInfo.Country_Code + ")" + App.UserInfo.Phone);

      // The HUD stays shown until this server call returns, whether or not the SMS step ran.
      ResponseStatus responseStatus = await ContactOperations.Invite (contact);

      HUD.Dismiss ();
      
      if (responseStatus.status == Status.Completed)
        await App.CustomToast.ShowMessage ("Invite resent");
      else
        await App.CustomToast.ShowMessage (responseStatus.message);
    }

    async void Delete(object sender, EventArgs e)
    {
      IHud HUD = DependencyService.Get<IHud> ();

      UserContacts contact = (UserContacts) ((Button) sender).BindingContext;

      bool toContinue = await App.Current.MainPage.DisplayAlert ("Delete", "Are you sure you want to remove " + contact.Name + " from your added person?", "Yes", "No");

      // Declining the prompt returns before the HUD is shown or any server call is made.
      if (toContinue == false)
        return;

      HUD.Show ("Deleting Contact");

      ResponseStatus responseStatus = await ContactOperations.Delete (contact.Id);

      HUD.Dismiss ();

      if (responseStatus.status == Status.Completed)
      {
        AppData.DeleteUser (contact);
        res.Contacts.Remove (contact);

        // The list is rebuilt from the remaining res.Contacts and filtered again on Status "3",
        // instead of removing the single item from the bound collection.
        contacts.Clear ();
        // ToList iterates over a snapshot, so res.Contacts is not enumerated directly while the
        // bound collection is being refilled.
        foreach (UserContacts remainingContact in res.Contacts.ToList ())
        {
          if (remainingContact.Status == "3")
            contacts.Add (remainingContact);
        }

        // Subscribers to "update" can refresh their own views of the contact data after the
        // deletion.
        MessagingCenter.Send<ContactPending>(this, "update");

        await App.CustomToast.ShowMessage ("Contact Deleted");

        await Navigation.PopModalAsync ();
      }
      else
        await App.CustomToast.ShowMessage (responseStatus.message);
    }

    /// <summary>
    /// The original sender is forwarded so Resend or Delete can find the row's contact. Cancel, or
    /// dismissing the sheet, matches neither button, so nothing runs.
    /// </summary>
    async void DisplayActionSheet(object sender, EventArgs e)
    {
      var buttons = new string[] { "Re-send Invite", "Delete user" };

      var result = await DisplayActionSheet ("Select Operation", "Cancel", null, buttons);
      
      if (result == buttons [0])
      {
        Resend (sender, e);
      }
      else if (result == buttons [1])
      
      {
        Delete (sender, e);
      }
    }

    /// <summary>
    /// This runs on every appearance and replaces the collection with a new one each time, so the
    /// list always reflects the latest GetContacts result.
    /// </summary>
    protected override async void OnAppearing ()
    {
      base.OnAppearing ();

      IAnalytics analytics = DependencyService.Get<IAnalytics> ();
      analytics.trackPage (this);

      // WhenAll over a single task simply waits for the contact fetch before res.Contacts is read.
      await Task.WhenAll (ContactOperations.GetContacts ());

      this.contacts = new ObservableCollection<UserContacts> ();
      
      foreach (UserContacts contact in res.Contacts.ToList())
      {
        if (contact.Status == "3")
          this.contacts.Add (contact);
      }

      ContactOperations.Awake ();

      this.contactList.ItemsSource = this.contacts;
    }
  }
}
