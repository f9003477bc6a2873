// The stand-in phone's screen: renders the current page of the running app as text lines and
// performs the user's commands on what it shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using AiForms.Renderers;
using CarouselView.FormsPlugin.Abstractions;
using Wedding.Controls;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using XamForms.Controls;
using ZXing.Net.Mobile.Forms;
using AndroidLog = Android.Util.Log;
using EntryCell = Xamarin.Forms.EntryCell;
using PickerCell = AiForms.Renderers.PickerCell;
using SettingsEntryCell = AiForms.Renderers.EntryCell;

namespace Device
{
    /// <summary>
    /// Render walks the topmost page, which is the last modal page or else a navigation page's
    /// current page. As it writes each line it records the taps, fields, pickers, pans and
    /// refreshes that Execute then looks up by name, and Execute renders first so those names match
    /// what is shown now. PrintIfChanged prints the text only when it differs from the last, then
    /// the toasts, intents and log lines added since its previous call. Unlike a touch screen,
    /// commands act on Forms directly: a tap raises the button's or recognizer's event without
    /// hit-testing.
    /// </summary>
    public class Screen
    {
        private readonly List<string> _lines = new List<string>();
        private readonly List<KeyValuePair<string, Action>> _taps = new List<KeyValuePair<string, Action>>();
        private readonly List<KeyValuePair<string, Action<string>>> _fields = new List<KeyValuePair<string, Action<string>>>();
        private readonly List<KeyValuePair<string, Func<string, bool>>> _pickers = new List<KeyValuePair<string, Func<string, bool>>>();
        private readonly List<Action<double>> _pans = new List<Action<double>>();
        private readonly List<Action> _refreshes = new List<Action>();
        private string _last;
        private int _toasts, _intents, _logs;

        public void PrintIfChanged()
        {
            var text = Render();
            if (text != _last)
            {
                Console.WriteLine(text);
                _last = text;
            }

            foreach (var toast in ShownDialogs.Toasts.Skip(_toasts))
                Console.WriteLine("toast: " + toast);
            _toasts = ShownDialogs.Toasts.Count;
            foreach (var intent in Android.App.Activity.StartedIntents.Skip(_intents))
                Console.WriteLine("intent: " + intent);
            _intents = Android.App.Activity.StartedIntents.Count;
            foreach (var log in AndroidLog.Lines.Skip(_logs))
                Console.WriteLine("log: " + log);
            _logs = AndroidLog.Lines.Count;
        }

        /// <summary>
        /// Runs one command; false when the device is to stop.
        /// </summary>
        public bool Execute(string command)
        {
            var verb = command.Trim().Split(' ')[0].ToLowerInvariant();
            var rest = command.Trim().Substring(verb.Length).Trim();
            Render();

            var dialog = ShownDialogs.Open.LastOrDefault();
            // An open dialog takes every command except quit and screen. After tap, only the
            // following words are passed as the answer; any other command passes the whole trimmed
            // line.
            if (dialog != null && verb != "quit" && verb != "screen")
            {
                if (!dialog.Answer(verb == "tap" ? rest : command.Trim()))
                    Console.WriteLine("? the dialog does not take: " + command);
                return true;
            }

            switch (verb)
            {
                case "quit":
                    return false;
                case "screen":
                    _last = null;
                    return true;
                case "tap":
                    return Do(Find(_taps, rest), act => act(), "nothing to tap named: " + rest);
                case "type":
                    return Do(FindByPrefix(_fields, rest, out var text), set => set(text), "no field for: " + rest);
                case "pick":
                    var picker = FindByPrefix(_pickers, rest, out var item);
                    return Do(picker, pick => { if (!pick(item)) Console.WriteLine("? no item: " + item); }, "no picker for: " + rest);
                case "refresh":
                    return Do(_refreshes.FirstOrDefault(), refresh => refresh(), "nothing to refresh");
                case "swipe":
                    // A swipe is a single pan of 200 units, or minus 200 when the word after swipe
                    // starts with l, sent to the first pan recognizer found. A finger on a phone
                    // sends many pan updates instead.
                    return Do(_pans.FirstOrDefault(), pan => pan(rest.StartsWith("l", StringComparison.OrdinalIgnoreCase) ? -200 : 200), "nothing to swipe");
                case "scan":
                    // Hands the typed text to the scanner page as a QR code result, where a
                    // phone's camera would read one.
                    return Do(CurrentPage() as ZXingScannerPage, page => page.RaiseScanResult(new ZXing.Result(rest, null, null, ZXing.BarcodeFormat.QR_CODE)), "no scanner on screen");
                case "back":
                    if (Application.Current.MainPage.SendBackButtonPressed())
                        return true;
                    Console.WriteLine("(the app leaves the screen)");
                    return false;
                default:
                    Console.WriteLine("? commands: tap, type, pick, refresh, back, scan, swipe, screen, quit, or a dialog's answer");
                    return true;
            }
        }

        private static bool Do<T>(T target, Action<T> act, string missing) where T : class
        {
            if (target == null)
                Console.WriteLine("? " + missing);
            else
                act(target);
            return true;
        }

        private static T Find<T>(List<KeyValuePair<string, T>> targets, string name) where T : class =>
            targets.FirstOrDefault(t => string.Equals(t.Key, name, StringComparison.OrdinalIgnoreCase)).Value
            ?? targets.FirstOrDefault(t => t.Key.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Value;

        /// <summary>
        /// The target named by the longest leading words of the input; the words after it are the
        /// value ("type Phone number 0611112222").
        /// </summary>
        private static T FindByPrefix<T>(List<KeyValuePair<string, T>> targets, string input, out string value) where T : class
        {
            var words = input.Split(' ');
            for (int n = words.Length; n > 0; n--)
            {
                var name = string.Join(" ", words.Take(n));
                var target = targets.FirstOrDefault(t => string.Equals(t.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
                if (target != null)
                {
                    value = string.Join(" ", words.Skip(n));
                    return target;
                }
            }
            value = null;
            return null;
        }

        private static Page CurrentPage()
        {
            var page = Application.Current?.MainPage;
            while (page != null)
            {
                if (page.Navigation.ModalStack.Count > 0)
                    page = page.Navigation.ModalStack.Last();
                else if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else
                    break;
            }
            return page;
        }

        private string Render()
        {
            _lines.Clear();
            _taps.Clear();
            _fields.Clear();
            _pickers.Clear();
            _pans.Clear();
            _refreshes.Clear();

            var page = CurrentPage();
            _lines.Add($"=== {page?.Title} ===");
            if (page != null)
            {
                var items = page.ToolbarItems.Select(item =>
                {
                    var name = item.Text ?? SourceName(item.IconImageSource);
                    if (name != null && item.IsEnabled)
                        _taps.Add(new KeyValuePair<string, Action>(name, ((IMenuItemController)item).Activate));
                    return name == null ? null : $"[{name}{(item.IsEnabled ? "" : " disabled")}]";
                }).Where(v => v != null);
                if (items.Any())
                    _lines.Add("toolbar: " + string.Join(" ", items));
                Walk(page, _lines);
            }

            foreach (var dialog in ShownDialogs.Open)
            {
                _lines.Add($"dialog: {dialog.Title} - {dialog.Message} {string.Join(" ", dialog.Buttons.Select(b => $"[{b}]"))}"
                           + (dialog.TakesText ? " (type the answer)" : ""));
            }
            if (ShownDialogs.Loading != null)
                _lines.Add("loading: " + ShownDialogs.Loading);
            foreach (var posted in Android.App.NotificationManager.Posted.OrderBy(p => p.Key))
                _lines.Add($"notification: {posted.Value.Title} - {posted.Value.Text}");

            return string.Join(Environment.NewLine, _lines);
        }

        private void Walk(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            if (element is View view)
            {
                foreach (var pan in view.GestureRecognizers.OfType<PanGestureRecognizer>())
                {
                    _pans.Add(dx =>
                    {
                        var controller = (IPanGestureController)pan;
                        controller.SendPanStarted(view, 1);
                        controller.SendPan(view, dx, 0, 1);
                        controller.SendPanCompleted(view, 1);
                    });
                }
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1))
                {
                    var texts = new List<string>();
                    WalkChildren(view, texts);
                    _taps.Add(new KeyValuePair<string, Action>(string.Join(" | ", texts), () => tap.SendTapped(view)));
                }
            }

            switch (element)
            {
                case Badge badge:
                    lines.Add($"<{badge.Text} {ColorName(badge.BoxColor)}>");
                    return;
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text))
                        lines.Add(label.Text);
                    return;
                case Entry entry:
                    AddField(lines, entry.Placeholder, entry.Text, text => { entry.Text = text; ((IEntryController)entry).SendCompleted(); });
                    return;
                case Editor editor:
                    AddField(lines, editor.Placeholder, editor.Text, text => editor.Text = text);
                    return;
                case SearchBar search:
                    AddField(lines, search.Placeholder, search.Text, text => { search.Text = text; ((ISearchBarController)search).OnSearchButtonPressed(); });
                    return;
                case Button button:
                    var name = string.IsNullOrEmpty(button.Text) ? SourceName(button.ImageSource) : button.Text;
                    lines.Add($"({name}){(button.IsEnabled ? "" : " disabled")}");
                    if (button.IsEnabled)
                        _taps.Add(new KeyValuePair<string, Action>(name, ((IButtonController)button).SendClicked));
                    return;
                case Switch toggle:
                    lines.Add($"<switch {(toggle.IsToggled ? "on" : "off")}>");
                    return;
                case Picker picker:
                    lines.Add($"{{{picker.Title}: {picker.Items.ElementAtOrDefault(picker.SelectedIndex)}}}");
                    Func<string, bool> choose = item =>
                    {
                        var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase)));
                        if (index >= 0)
                            picker.SelectedIndex = index;
                        return index >= 0;
                    };
                    _pickers.Add(new KeyValuePair<string, Func<string, bool>>(picker.Title ?? "", choose));
                    foreach (var sibling in (picker.Parent as Layout<View>)?.Children.OfType<Label>() ?? Enumerable.Empty<Label>())
                        _pickers.Add(new KeyValuePair<string, Func<string, bool>>(sibling.Text ?? "", choose));
                    return;
                case ListView list:
                    WalkList(list, lines);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                            lines.Add("# " + section.Title);
                        foreach (var cell in section)
                            AddCell(cell, lines, () => ((ITableViewController)table).Model.RowSelected(cell));
                    }
                    return;
                case SettingsView settings:
                    foreach (var section in settings.Sections)
                    {
                        lines.Add("# " + section.Title);
                        foreach (var cell in section.Cells)
                            AddCell(cell, lines, null);
                    }
                    return;
                case Map map:
                    var camera = map.CameraPosition;
                    if (camera != null)
                        lines.Add($"map: camera {camera.Target.Latitude:0.######}, {camera.Target.Longitude:0.######} zoom {camera.Zoom}");
                    foreach (var pin in map.Pins)
                        lines.Add($"pin: {pin.Label} ({pin.Position.Latitude:0.######}, {pin.Position.Longitude:0.######})");
                    return;
                case Calendar calendar:
                    lines.Add($"calendar: starts {calendar.StartDate:yyyy-MM-dd}, selected {calendar.SelectedDate:yyyy-MM-dd}, special "
                              + string.Join(", ", (calendar.SpecialDates ?? Enumerable.Empty<SpecialDate>()).Select(d => d.Date.ToString("yyyy-MM-dd"))));
                    return;
                case CarouselViewControl carousel:
                    lines.Add($"carousel: {carousel.Position + 1} of {carousel.ItemsSource?.Cast<object>().Count() ?? 0}");
                    break;
                case ZXingBarcodeImageView barcode:
                    lines.Add($"<{barcode.BarcodeFormat}: {barcode.BarcodeValue}>");
                    return;
                case Image image:
                    var source = SourceName(image.Source);
                    if (source != null)
                        lines.Add($"<image: {source}>");
                    return;
            }

            WalkChildren(element, lines);
        }

        private void WalkChildren(Element element, List<string> lines)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, lines);
        }

        private void AddField(List<string> lines, string name, string value, Action<string> set)
        {
            lines.Add($"[{name}: {value}]");
            _fields.Add(new KeyValuePair<string, Action<string>>(name ?? "", set));
        }

        private void WalkList(ListView list, List<string> lines)
        {
            if (list.IsPullToRefreshEnabled && list.RefreshCommand != null)
                _refreshes.Add(((IListViewController)list).SendRefreshing);

            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var index = i;
                    AddCell(items[i], lines, () => list.NotifyRowTapped(index, items[index]), "- ");
                }
                return;
            }

            for (int g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                AddCell(group.HeaderContent, lines, null, "# ");
                for (int i = 0; i < group.Count; i++)
                {
                    int groupIndex = g, index = i;
                    AddCell(group[i], lines, () => list.NotifyRowTapped(groupIndex, index, group[index]), "- ");
                }
            }
        }

        /// <summary>
        /// One line for a cell; a tappable cell is tapped by its line's text.
        /// </summary>
        private void AddCell(Cell cell, List<string> lines, Action tap, string prefix = "")
        {
            string text;
            switch (cell)
            {
                case TextCell textCell:
                    text = string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(v => !string.IsNullOrEmpty(v)));
                    break;
                case EntryCell entryCell:
                    text = $"[{entryCell.Label}: {entryCell.Text}]";
                    _fields.Add(new KeyValuePair<string, Action<string>>(entryCell.Label ?? "", value => entryCell.Text = value));
                    break;
                case SwitchCell switchCell:
                    text = $"<{switchCell.Text}: {(switchCell.On ? "on" : "off")}>";
                    _taps.Add(new KeyValuePair<string, Action>(switchCell.Text ?? "", () => switchCell.On = !switchCell.On));
                    break;
                case SettingsEntryCell settingsEntry:
                    text = $"[{settingsEntry.Title}: {settingsEntry.ValueText}]";
                    _fields.Add(new KeyValuePair<string, Action<string>>(settingsEntry.Title ?? "", value => settingsEntry.ValueText = value));
                    break;
                case PickerCell pickerCell:
                    text = $"{{{pickerCell.Title}: {string.Join(", ", (pickerCell.SelectedItems ?? new object[0]).Cast<object>().Select(pickerCell.DisplayText))}}}";
                    _pickers.Add(new KeyValuePair<string, Func<string, bool>>(pickerCell.Title ?? "", name =>
                    {
                        var item = (pickerCell.ItemsSource ?? new object[0]).Cast<object>()
                            .FirstOrDefault(i => string.Equals(pickerCell.DisplayText(i), name, StringComparison.OrdinalIgnoreCase));
                        if (item != null)
                            pickerCell.Pick(item);
                        return item != null;
                    }));
                    break;
                case ViewCell viewCell:
                    var texts = new List<string>();
                    Walk(viewCell.View, texts);
                    text = string.Join(" | ", texts);
                    break;
                default:
                    text = cell?.ToString();
                    break;
            }

            if (string.IsNullOrEmpty(text))
                return;
            lines.Add(prefix + text);
            if (tap != null)
                _taps.Add(new KeyValuePair<string, Action>(text, tap));
        }

        private static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return string.IsNullOrEmpty(file.File) ? null : System.IO.Path.GetFileName(file.File);
                case UriImageSource uri:
                    return uri.Uri == null ? null : System.IO.Path.GetFileName(uri.Uri.LocalPath);
                case null:
                    return null;
                default:
                    return source.GetType().Name;
            }
        }

        private static string ColorName(Color color)
        {
            var field = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(Color) && ((Color)f.GetValue(null)).Equals(color));
            return field?.Name ?? color.ToHex();
        }
    }
}
