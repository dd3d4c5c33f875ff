/*
 * Loads the page's XAML layout, then calls ContactOperations.Awake once per construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContactsPage : ContentPage
  {
    public ContactsPage ()
    {
      InitializeComponent ();
      
      ContactOperations.Awake ();
    }
  }
}
