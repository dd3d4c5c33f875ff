/*
 * Code-behind for a XAML page that stores three caller-supplied strings in private fields through
 * write-only properties, while the constructor only loads the XAML layout.
 */
using HashKeyGenerator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AchieveBronze : ContentPage
	{
        string brnz;
        string leftrp;
        string rightrp;
        /// <summary>
        /// Without a getter, the value can be assigned, for example in an object initializer, but
        /// cannot be read back through this property.
        /// </summary>
        public string hasAchieveBronze
        {
            set
            {
                brnz = value;
               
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
        public AchieveBronze()
        {
            InitializeComponent();
        }

    }
}
