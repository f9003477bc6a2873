// Stand-in for AiForms.Renderers.SettingsView (not served by any registry here): the entry and picker cells; the device types and picks through them.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    public abstract class CellBase : Cell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CellBase));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }

    public class EntryCell : CellBase
    {
        public static readonly BindableProperty ValueTextProperty = BindableProperty.Create(nameof(ValueText), typeof(string), typeof(EntryCell), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryCell), Keyboard.Default);
        public static readonly BindableProperty HintTextProperty = BindableProperty.Create(nameof(HintText), typeof(string), typeof(EntryCell));
        public static readonly BindableProperty HintTextColorProperty = BindableProperty.Create(nameof(HintTextColor), typeof(Color), typeof(EntryCell));
        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(EntryCell));

        /// <summary>
        /// The text typed in; set it to type.
        /// </summary>
        public string ValueText
        {
            get { return (string)GetValue(ValueTextProperty); }
            set { SetValue(ValueTextProperty, value); }
        }

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public Color HintTextColor
        {
            get { return (Color)GetValue(HintTextColorProperty); }
            set { SetValue(HintTextColorProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
    }

    public class PickerCell : CellBase
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerCell));
        public static readonly BindableProperty DisplayMemberProperty = BindableProperty.Create(nameof(DisplayMember), typeof(string), typeof(PickerCell));
        public static readonly BindableProperty MaxSelectedNumberProperty = BindableProperty.Create(nameof(MaxSelectedNumber), typeof(int), typeof(PickerCell));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList), typeof(PickerCell));
        public static readonly BindableProperty SelectedCommandProperty = BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(PickerCell));
        public static readonly BindableProperty KeepSelectedUntilBackProperty = BindableProperty.Create(nameof(KeepSelectedUntilBack), typeof(bool), typeof(PickerCell));
        public static readonly BindableProperty UsePickToCloseProperty = BindableProperty.Create(nameof(UsePickToClose), typeof(bool), typeof(PickerCell));
        public static readonly BindableProperty PageTitleProperty = BindableProperty.Create(nameof(PageTitle), typeof(string), typeof(PickerCell));

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        public int MaxSelectedNumber
        {
            get { return (int)GetValue(MaxSelectedNumberProperty); }
            set { SetValue(MaxSelectedNumberProperty, value); }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public ICommand SelectedCommand
        {
            get { return (ICommand)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public bool KeepSelectedUntilBack
        {
            get { return (bool)GetValue(KeepSelectedUntilBackProperty); }
            set { SetValue(KeepSelectedUntilBackProperty, value); }
        }

        public bool UsePickToClose
        {
            get { return (bool)GetValue(UsePickToCloseProperty); }
            set { SetValue(UsePickToCloseProperty, value); }
        }

        public string PageTitle
        {
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }

        /// <summary>
        /// The text shown for an item: its DisplayMember property, or the item itself.
        /// </summary>
        public string DisplayText(object item)
        {
            var value = string.IsNullOrEmpty(DisplayMember) ? item : item?.GetType().GetProperty(DisplayMember)?.GetValue(item);
            return value?.ToString();
        }

        /// <summary>
        /// What picking an item on the picker page does: with MaxSelectedNumber 1 the item replaces the selection,
        /// otherwise it is added; then SelectedCommand is executed with SelectedItems.
        /// </summary>
        public void Pick(object item)
        {
            if (SelectedItems == null)
            {
                SelectedItems = new ArrayList();
            }
            if (MaxSelectedNumber == 1)
            {
                SelectedItems.Clear();
            }
            // An item already selected stays selected, and with MaxSelectedNumber above 1 the
            // selection can grow past it; the library's picker page unchecks a checked item when
            // it is tapped again and stops at MaxSelectedNumber, where 0 means no limit.
            if (!SelectedItems.Contains(item))
            {
                SelectedItems.Add(item);
            }
            // UsePickToClose and KeepSelectedUntilBack are stored but never read here; in the
            // library UsePickToClose closes the picker page once an item is picked when
            // MaxSelectedNumber is 1.
            if (SelectedCommand?.CanExecute(SelectedItems) == true)
            {
                SelectedCommand.Execute(SelectedItems);
            }
        }
    }
}
