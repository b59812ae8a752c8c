// Stand-in for the phone platform (Android/iOS) that hosts Cash Calculator, which cannot run here.
// Like a platform project it starts the app's own App class; like a renderer it shows the page on top
// of the NavigationPage, as plain text, and passes typed commands to its controls. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CashCalculator.Host
{
    public static class Platform
    {
        static readonly object alertSubscriber = new object();
        static TextWriter output = Console.Out;
        static Page shown;
        static readonly List<Entry> entries = new List<Entry>();
        static readonly List<Switch> switches = new List<Switch>();
        static readonly Dictionary<string, Action> taps = new Dictionary<string, Action>();

        static Platform()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Each alert is written as one line and answered at once with false, the result a
            // cancel button gives; a phone platform shows a dialog and completes the alert only
            // when the user taps a button.
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                output.WriteLine($"Alert: {alert.Title}: {alert.Message}");
                alert.SetResult(false);
            });
        }

        /// <summary>Starts the app as a platform project does; alerts are written to the given writer.</summary>
        public static NavigationPage Start(TextWriter writer)
        {
            output = writer;
            var navigation = (NavigationPage)new App().MainPage;
            navigation.IsPlatformEnabled = true;
            navigation.Pushed += (sender, e) => Show(navigation.CurrentPage);
            navigation.Popped += (sender, e) => Show(navigation.CurrentPage);
            Show(navigation.CurrentPage);
            return navigation;
        }

        static void Show(Page page)
        {
            shown?.SendDisappearing();
            shown = page;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        public static void Main()
        {
            var navigation = Start(Console.Out);
            Print(navigation.CurrentPage);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var command = line.Trim().Split(new[] { ' ' }, 2);
                var rest = command.Length > 1 ? command[1] : "";
                var args = rest.Split(new[] { ' ' }, 2);
                int.TryParse(args[0], out var n);
                if (command[0] == "tap" && taps.TryGetValue(rest, out var tap))
                    tap();
                else if (command[0] == "type" && n >= 1 && n <= entries.Count)
                    entries[n - 1].Text = args.Length > 1 ? args[1] : "";
                else if (command[0] == "toggle" && n >= 1 && n <= switches.Count)
                    switches[n - 1].IsToggled = !switches[n - 1].IsToggled;
                else if (command[0] == "back")
                    navigation.PopAsync();
                else
                    output.WriteLine($"Unknown command or number: {line}");
                Print(navigation.CurrentPage);
            }
        }

        static void Print(Page page)
        {
            entries.Clear();
            switches.Clear();
            taps.Clear();
            foreach (var item in page.ToolbarItems)
                taps[item.Text] = ((IMenuItemController)item).Activate;
            output.WriteLine($"== {page.Title} == " + string.Join(" ", page.ToolbarItems.Select(item => $"[{item.Text}]")));
            // Only a ContentPage's content is printed, and any other kind of page fails this cast,
            // whereas a phone platform renders every page type.
            foreach (var line in Lines(((ContentPage)page).Content))
                output.WriteLine(line);
            output.WriteLine();
        }

        // The lines a view shows: one for each grid row or horizontal stack whose views fit on one line.
        static List<string> Lines(View view)
        {
            var lines = new List<string>();
            if (view == null || !view.IsVisible)
                return lines;
            switch (view)
            {
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text))
                        lines.Add(label.Text.Trim());
                    break;
                case Entry entry:
                    entries.Add(entry);
                    lines.Add($"#{entries.Count}[{entry.Text}]");
                    break;
                case Switch toggle:
                    switches.Add(toggle);
                    lines.Add($"#{switches.Count} {(toggle.IsToggled ? "on" : "off")}");
                    break;
                case Button button:
                    taps[button.Text] = ((IButtonController)button).SendClicked;
                    lines.Add($"[{button.Text}]");
                    break;
                case Image image:
                    var file = ((FileImageSource)image.Source).File;
                    foreach (var tap in image.GestureRecognizers.OfType<TapGestureRecognizer>())
                        taps[file] = () => tap.SendTapped(image);
                    lines.Add(file);
                    break;
                case ContentView content:
                    lines.AddRange(Lines(content.Content));
                    break;
                case ScrollView scroll:
                    lines.AddRange(Lines(scroll.Content));
                    break;
                case ListView list:
                    foreach (ViewCell cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                        lines.AddRange(Lines(cell.View));
                    break;
                case Grid grid:
                    foreach (var row in grid.Children.GroupBy(Grid.GetRow).OrderBy(row => row.Key))
                        lines.AddRange(OneLine(row.OrderBy(Grid.GetColumn)));
                    break;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    lines.AddRange(OneLine(stack.Children));
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                        lines.AddRange(Lines(child));
                    break;
            }
            return lines;
        }

        static IEnumerable<string> OneLine(IEnumerable<View> views)
        {
            var lines = views.Select(Lines).ToList();
            var all = lines.SelectMany(viewLines => viewLines).ToList();
            if (all.Count == 0 || lines.Any(viewLines => viewLines.Count > 1))
                return all;
            return new[] { string.Join(" ", all) };
        }
    }
}
