/*
 * Three plain pages, each only a title and one label, for the login, privacy policy and data
 * protection screens that the marketing page opens.
 */
using Xamarin.Forms;

namespace VelreRex
{
  public class Login : ContentPage
  {
    public Login ()
    {
      Title = "Login";
      Content = new Label { Text = "Log in with your phone number." };
    }
  }

  public class PrivacyAndPolicy : ContentPage
  {
    public PrivacyAndPolicy ()
    {
      Title = "Privacy Policy";
      Content = new Label { Text = "How VelreRex handles your data." };
    }
  }

  public class DataProtection : ContentPage
  {
    public DataProtection ()
    {
      Title = "Data Protection";
      Content = new Label { Text = "How VelreRex protects your data." };
    }
  }
}
