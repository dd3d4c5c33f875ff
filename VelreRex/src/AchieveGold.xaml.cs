/*
 * Code-behind for a XAML page that keeps three strings set through write-only properties in
 * private fields; construction only loads the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AchieveGold : ContentPage
	{
        string gld;
        string leftrp;
        string rightrp;
        /// <summary>
        /// Without a getter, callers can assign this value but never read it back through the
        /// property.
        /// </summary>
        public string hasAchieveGold
        {
            set
            {
                gld = value;
                
            }
        }
        public string Left_RP
        {
            set
            {
                leftrp = value;
                
            }
        }
        public string Right_RP
        {
            set
            {
                rightrp = value;
                
            }
        }
        public AchieveGold()
		{
			InitializeComponent();
        }
	}
}
