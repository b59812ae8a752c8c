using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CashCalculator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RowCtl : ContentView
    {
        CurrencyObj currencyObj;
        MainPage page;
        public RowCtl()
        {
            InitializeComponent();
        }
        public void SetData(CurrencyObj obj, MainPage pg)
        {
            page = pg;
            currencyObj = obj;
            lblDenomination.Text = currencyObj.Denomination.ToString();
            lblValue.Text = currencyObj.Value.ToString();
            // Assigning Text raises txtCount_TextChanged, which reads page and currencyObj, so both
            // must be set before this line.
            txtCount.Text = currencyObj.Count.ToString();
        }

        void txtCount_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Empty or non-numeric text counts as zero, so the row adds nothing to the total.
            int.TryParse(e.NewTextValue, out var x);
            currencyObj.Value = currencyObj.Denomination * x;
            lblValue.Text = currencyObj.Value.ToString();
            page.Calculate();
        }
        public int GetData()
        {
            return currencyObj.Value;
        }
    }
}
