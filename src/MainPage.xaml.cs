/*
 * Each time the page appears, it builds one row control per required denomination, largest first.
 * Each row gets the page, and Calculate sums the rows' values into the total label.
 */
using System;
using System.Linq;

using Xamarin.Forms;

namespace CashCalculator
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            this.Title = "Cash Calculator";
        }

        protected override void OnAppearing()
        {
            ConfigureData();
        }

        private void ConfigureData()
        {
            // OnAppearing runs again after returning from Settings, so clearing stops duplicate
            // rows.
            stkMain.Children.Clear();
            var lst = Helper.getInstance.GetData().Where(x => x.IsRequired).OrderByDescending(x => x.Denomination).ToList();
            foreach (var item in lst)
            {
                RowCtl ctl = new RowCtl();
                ctl.SetData(item, this);
                stkMain.Children.Add(ctl);
            }
        }

        public void Calculate()
        {
            int t = 0;
            // The cast holds because ConfigureData adds only RowCtl children to stkMain.
            foreach (RowCtl control in stkMain.Children)
            {
                t = t + control.GetData();
            }
            lblTotal.Text = t.ToString();
        }

        async void ToolbarSettingItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new setting() { Title = "Settings" });
        }
    }
}
