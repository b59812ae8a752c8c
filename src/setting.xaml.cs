/*
 * Shows and edits the stored currency denominations through the Helper singleton. On each
 * appearance it loads them, largest first, into lst and binds that to the list view. The add panel
 * checks the input before saving it and reloading the list. A separate save tap writes lst back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CashCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class setting : ContentPage
    {
        ObservableCollection<CurrencyObj> lst = new ObservableCollection<CurrencyObj>();
        public setting()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Reloaded every time the page appears, so edits made elsewhere show up;
            // OrderByDescending puts 500 before 100 before 10.
            lst = new ObservableCollection<CurrencyObj>(Helper.getInstance.GetData().OrderByDescending(x => x.Denomination));
            listview.ItemsSource = lst;
        }
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            string s = txtDenomination.Text.Trim();
            if (string.IsNullOrEmpty(s))
            {
                await DisplayAlert("Error", "Please enter denomination value", "OK");
                return;
            }
            try
            {
                // Text that is not a whole number, or is out of range, such as "12a", throws here
                // and ends at the generic alert in the catch.
                var denomination = int.Parse(s);
                if (Helper.getInstance.DataExists(denomination))
                {
                    await DisplayAlert("Error", "Denomination value already exists.", "OK");
                    return;
                }

                Helper.getInstance.SaveData(denomination);
                // Reloads stored data so the new entry appears, and keeps lst the same collection
                // the list view shows.
                listview.ItemsSource = lst = Helper.getInstance.GetData();
                cntAdd.IsVisible = false;
            }
            catch
            {
                await DisplayAlert("Error", "Unable to add denomination", "OK");
            }
        }

        private void TapGestureClose_Tapped(object sender, EventArgs e)
        {
            txtDenomination.Text = "";
            cntAdd.IsVisible = false;
        }

        private void ToolbarAddItem_Clicked(object sender, EventArgs e)
        {
            txtDenomination.Text = "";
            cntAdd.IsVisible = true;
        }

        private async void TapGestureSave_Tapped(object sender, EventArgs e)
        {
            // Writes the collection that was last bound, whether it came from appearing or from an
            // add.
            Helper.getInstance.SaveList(lst);
            await DisplayAlert("Info", "Data saved successfully.", "OK");
        }
        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
        }
    }
}
