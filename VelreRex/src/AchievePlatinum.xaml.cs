/*
 * Code-behind for a XAML page that keeps three strings set through write-only properties in
 * private fields; construction only loads the XAML layout.
 */
using HashKeyGenerator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AchievePlatinum : ContentPage
	{
        string plat;
        string leftrp;
        string rightrp;
        /// <summary>
        /// Without a getter, callers can assign this value, for example in an object initializer,
        /// but not read it back.
        /// </summary>
        public string hasAchievePlatinum
        {
            set
            {
                plat = value;
                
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
        public AchievePlatinum()
		{
			InitializeComponent();
        }
        
	}
}
