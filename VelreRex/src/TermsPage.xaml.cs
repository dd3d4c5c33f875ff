/*
 * Shows the terms web page and records the user's agreement for whichever caller opened it, either
 * a membership record or a signup step, then closes the modal page.
 */
using System;

using Xamarin.Forms;

namespace VelreRex
{
    public partial class TermsPage : TabbedPage
    {
        /// <summary>
        /// Set only by the signup constructor; btnAgree uses its null state to choose which caller
        /// to update.
        /// </summary>
        SignupStepOne supObj;
        BrarevelMembership memberObj;

        public TermsPage(BrarevelMembership member)
        {
            InitializeComponent();
            memberObj = member;
            termWeb.Source = Constants.TermsURL;
        }

        public TermsPage(SignupStepOne sup)
        {
            InitializeComponent();
            supObj = sup;
            termWeb.Source = Constants.TermsURL;
        }

        void btnDisagree(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        void btnAgree(object sender, EventArgs e)
        {
            if (supObj == null)
            {
                // The membership change is saved through AppData right away.
                memberObj.isAgreed = true;
                AppData.UpdateMembership(memberObj);
            }
            else
            {
                supObj.alreadyAgreed = true;
                supObj.imgTerms.Source = "checkbox.png";
            }
            // Both buttons close the page by popping the modal stack.
            Navigation.PopModalAsync();

        }


    }
}
