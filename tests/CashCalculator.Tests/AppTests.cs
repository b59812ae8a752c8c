/*
 * Drives Cash Calculator end to end through the console Platform host and checks its pages and its
 * stored file. Platform.Start builds a new App each time and writes alerts to a StringWriter,
 * which the tests search for expected text. Toolbar items, buttons and tapped images are fired
 * through the Xamarin.Forms controller interfaces, as a renderer would fire them. Controls are
 * found by their x:Name with FindByName, and the main page's rows are the RowCtl children of
 * stkMain. Saved data is read back as JSON from myCurrency.txt in a temporary folder made for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CashCalculator.Host;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace CashCalculator.Tests
{
    // Helper and Application.Current are process-wide, so every test stays in this one class and
    // gets a Documents folder of its own.
    public class AppTests
    {
        /// <summary>
        /// The denominations, in order, that the main page and the settings list show when nothing
        /// has been saved.
        /// </summary>
        static readonly int[] Defaults = { 2000, 1000, 500, 200, 100, 50, 20, 10, 5 };
        readonly StringWriter alerts = new StringWriter();
        readonly string documents = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public AppTests()
        {
            // xUnit creates a new instance for each test, so each test gets an empty folder of its
            // own; the tests expect myCurrency.txt to be written in the folder this variable
            // names.
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);
        }

        string StoredFile => Path.Combine(documents, "myCurrency.txt");

        List<CurrencyObj> Stored() => JsonConvert.DeserializeObject<List<CurrencyObj>>(File.ReadAllText(StoredFile));

        static List<RowCtl> Rows(Page main) => main.FindByName<StackLayout>("stkMain").Children.Cast<RowCtl>().ToList();

        static IEnumerable<int> Denominations(Page main) => Rows(main).Select(row => int.Parse(row.FindByName<Label>("lblDenomination").Text));

        static string RowValue(RowCtl row) => row.FindByName<Label>("lblValue").Text;

        static List<Grid> Listed(Page settings) =>
            ((ITemplatedItemsView<Cell>)settings.FindByName<ListView>("listview")).TemplatedItems.Cast<ViewCell>().Select(cell => (Grid)cell.View).ToList();

        static int Denomination(Grid listed) => int.Parse(listed.Children.OfType<Label>().Single().Text);

        static void Activate(Page page, string text) => ((IMenuItemController)page.ToolbarItems.Single(item => item.Text == text)).Activate();

        /// <summary>
        /// Yields the element first and then every logical descendant, depth first, so images
        /// inside nested or templated views are found too.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        static void TapImage(Page page, string file)
        {
            // Single fails the test unless exactly one image shows that file and it has exactly
            // one tap recognizer.
            var image = Descendants(page).OfType<Image>().Single(found => ((FileImageSource)found.Source).File == file);
            image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image);
        }

        Page OpenSettings()
        {
            var navigation = Platform.Start(alerts);
            Activate(navigation.CurrentPage, "Settings");
            return navigation.CurrentPage;
        }

        [Fact]
        public void CountingCashShowsEachRowsValueAndTheTotal()
        {
            var main = Platform.Start(alerts).CurrentPage;
            var rows = Rows(main);
            Assert.Equal(Defaults, Denominations(main));

            // Worked values: 3 × 2000 gives 6000 and 2 × 500 gives 1000, so the total is 7000;
            // clearing the second count makes its value 0 and drops the total to 6000.
            rows[0].FindByName<Entry>("txtCount").Text = "3";
            rows[2].FindByName<Entry>("txtCount").Text = "2";
            Assert.Equal("6000", RowValue(rows[0]));
            Assert.Equal("1000", RowValue(rows[2]));
            Assert.Equal("7000", main.FindByName<Label>("lblTotal").Text);

            rows[2].FindByName<Entry>("txtCount").Text = "";
            Assert.Equal("0", RowValue(rows[2]));
            Assert.Equal("6000", main.FindByName<Label>("lblTotal").Text);
        }

        [Fact]
        public async Task SwitchedOffDenominationIsSavedAndLeavesTheMainPage()
        {
            var settings = OpenSettings();
            var listed = Listed(settings);
            Assert.Equal(Defaults, listed.Select(Denomination));
            Assert.All(listed, row => Assert.True(row.Children.OfType<Switch>().Single().IsToggled));

            // Switching off 1000 and tapping save.png must store IsRequired false for that
            // denomination.
            listed[1].Children.OfType<Switch>().Single().IsToggled = false;
            TapImage(settings, "save.png");
            Assert.Contains("Alert: Info: Data saved successfully.", alerts.ToString());
            Assert.False(Stored().Single(stored => stored.Denomination == 1000).IsRequired);

            // After the pop, the host's Popped handler sends the main page its appearing event,
            // and the last check needs the rows rebuilt without 1000.
            await settings.Navigation.PopAsync();
            var main = Application.Current.MainPage.Navigation.NavigationStack.Single();
            Assert.Equal(Defaults.Where(value => value != 1000), Denominations(main));
        }

        [Fact]
        public void AddingDenominationStoresAndListsItAndRejectsBadValues()
        {
            var settings = OpenSettings();
            var popup = settings.FindByName<ContentView>("cntAdd");
            var entry = settings.FindByName<Entry>("txtDenomination");
            var save = (IButtonController)settings.FindByName<Button>("btnSave");

            // An empty entry gives an error alert and keeps the popup open, while a valid 7 closes
            // it and must show up both in the file and in the listed rows.
            Activate(settings, "Add");
            Assert.True(popup.IsVisible);
            save.SendClicked();
            Assert.Contains("Alert: Error: Please enter denomination value", alerts.ToString());
            Assert.True(popup.IsVisible);

            entry.Text = "7";
            save.SendClicked();
            Assert.False(popup.IsVisible);
            Assert.Contains(7, Stored().Select(stored => stored.Denomination));
            Assert.Contains(7, Listed(settings).Select(Denomination));

            // A duplicate and a non-integer value each give an error alert and leave the popup
            // open; close.png hides it, and saving afterwards still keeps 7.
            Activate(settings, "Add");
            entry.Text = "7";
            save.SendClicked();
            Assert.Contains("Alert: Error: Denomination value already exists.", alerts.ToString());
            entry.Text = "12.5";
            save.SendClicked();
            Assert.Contains("Alert: Error: Unable to add denomination", alerts.ToString());
            Assert.True(popup.IsVisible);

            TapImage(settings, "close.png");
            Assert.False(popup.IsVisible);

            TapImage(settings, "save.png");
            Assert.Contains(7, Stored().Select(stored => stored.Denomination));
        }

        [Fact]
        public void StoredListFallsBackToDefaultsButAnEmptyFileGivesNone()
        {
            // With no file the defaults come back, and an empty JSON array or unparseable text
            // gives them too; only an empty file gives an empty list.
            Assert.Equal(Defaults, Helper.getInstance.GetData().Select(stored => stored.Denomination));
            File.WriteAllText(StoredFile, "[]");
            Assert.Equal(Defaults, Helper.getInstance.GetData().Select(stored => stored.Denomination));
            File.WriteAllText(StoredFile, "[{");
            Assert.Equal(Defaults, Helper.getInstance.GetData().Select(stored => stored.Denomination));
            File.WriteAllText(StoredFile, "");
            Assert.Empty(Helper.getInstance.GetData());
        }
    }
}
