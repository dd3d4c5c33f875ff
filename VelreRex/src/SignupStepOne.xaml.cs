/*
 * First sign-up page: it keeps whether the terms are agreed and opens TermsPage modally, passing
 * itself so that page can set the flag.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SignupStepOne : ContentPage
  {
    public bool alreadyAgreed;

    public SignupStepOne (bool agreed)
    {
      InitializeComponent ();
      alreadyAgreed = agreed;
    }

    async void terms(object sender, EventArgs e)
    {
      await Navigation.PushModalAsync (new TermsPage (this));
    }
  }
}
