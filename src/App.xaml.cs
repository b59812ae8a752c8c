using Xamarin.Forms;

namespace CashCalculator
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // MainPage opens Settings with Navigation.PushAsync, and both pages use ToolbarItems.
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
