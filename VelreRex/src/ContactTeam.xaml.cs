/*
 * Each time the page appears, waits for ContactOperations.GetContacts, then binds contactList to a
 * new collection holding only the res.Contacts entries whose Status is "4".
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;        // For Web
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Models;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContactTeam : ContentPage
  {
    public ObservableCollection<UserContacts> contacts;
    
    public ContactTeam ()
    {
      InitializeComponent ();
    }

    protected override async void OnAppearing()
    {
      base.OnAppearing ();

      IAnalytics analytics = DependencyService.Get<IAnalytics> ();
      analytics.trackPage (this);

      await Task.WhenAll (ContactOperations.GetContacts ());

      this.contacts = new ObservableCollection<UserContacts> ();

      // Only an exact string match on "4" is kept, so contacts with any other status, or with a
      // null status, are skipped.
      foreach (UserContacts contact in res.Contacts)
      {
        if (contact.Status == "4")
          this.contacts.Add (contact);
      }

      ContactOperations.Awake ();

      this.contactList.ItemsSource = this.contacts;
    }
  }
}
