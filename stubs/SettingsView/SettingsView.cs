// Stand-in for AiForms.Renderers.SettingsView (not served by any registry here): a view holding sections of cells, with the look the app's style sets; nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    [ContentProperty(nameof(Sections))]
    public class SettingsView : View
    {
        /// <summary>
        /// These properties only store values, with no change handlers; in the library they drive
        /// how the platform renderer draws the rows, headers, footers and separators.
        /// </summary>
        public static readonly BindableProperty HasUnevenRowsProperty = Create<bool>(nameof(HasUnevenRows));
        public static readonly BindableProperty SeparatorColorProperty = Create<Color>(nameof(SeparatorColor));
        public static readonly BindableProperty HeaderBackgroundColorProperty = Create<Color>(nameof(HeaderBackgroundColor));
        public static readonly BindableProperty HeaderTextColorProperty = Create<Color>(nameof(HeaderTextColor));
        public static readonly BindableProperty HeaderHeightProperty = Create<double>(nameof(HeaderHeight));
        public static readonly BindableProperty FooterTextColorProperty = Create<Color>(nameof(FooterTextColor));
        public static readonly BindableProperty FooterFontSizeProperty = Create<double>(nameof(FooterFontSize));
        public static readonly BindableProperty CellBackgroundColorProperty = Create<Color>(nameof(CellBackgroundColor));
        public static readonly BindableProperty CellTitleColorProperty = Create<Color>(nameof(CellTitleColor));
        public static readonly BindableProperty CellTitleFontSizeProperty = Create<double>(nameof(CellTitleFontSize));
        public static readonly BindableProperty CellValueTextColorProperty = Create<Color>(nameof(CellValueTextColor));
        public static readonly BindableProperty CellValueTextFontSizeProperty = Create<double>(nameof(CellValueTextFontSize));
        public static readonly BindableProperty CellDescriptionColorProperty = Create<Color>(nameof(CellDescriptionColor));
        public static readonly BindableProperty CellDescriptionFontSizeProperty = Create<double>(nameof(CellDescriptionFontSize));
        public static readonly BindableProperty CellAccentColorProperty = Create<Color>(nameof(CellAccentColor));
        public static readonly BindableProperty SelectedColorProperty = Create<Color>(nameof(SelectedColor));

        public SettingsView()
        {
            Sections = new ChildList<Section>(this);
        }

        public IList<Section> Sections { get; }

        public bool HasUnevenRows
        {
            get { return (bool)GetValue(HasUnevenRowsProperty); }
            set { SetValue(HasUnevenRowsProperty, value); }
        }

        public Color SeparatorColor
        {
            get { return (Color)GetValue(SeparatorColorProperty); }
            set { SetValue(SeparatorColorProperty, value); }
        }

        public Color HeaderBackgroundColor
        {
            get { return (Color)GetValue(HeaderBackgroundColorProperty); }
            set { SetValue(HeaderBackgroundColorProperty, value); }
        }

        public Color HeaderTextColor
        {
            get { return (Color)GetValue(HeaderTextColorProperty); }
            set { SetValue(HeaderTextColorProperty, value); }
        }

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public Color FooterTextColor
        {
            get { return (Color)GetValue(FooterTextColorProperty); }
            set { SetValue(FooterTextColorProperty, value); }
        }

        public double FooterFontSize
        {
            get { return (double)GetValue(FooterFontSizeProperty); }
            set { SetValue(FooterFontSizeProperty, value); }
        }

        public Color CellBackgroundColor
        {
            get { return (Color)GetValue(CellBackgroundColorProperty); }
            set { SetValue(CellBackgroundColorProperty, value); }
        }

        public Color CellTitleColor
        {
            get { return (Color)GetValue(CellTitleColorProperty); }
            set { SetValue(CellTitleColorProperty, value); }
        }

        public double CellTitleFontSize
        {
            get { return (double)GetValue(CellTitleFontSizeProperty); }
            set { SetValue(CellTitleFontSizeProperty, value); }
        }

        public Color CellValueTextColor
        {
            get { return (Color)GetValue(CellValueTextColorProperty); }
            set { SetValue(CellValueTextColorProperty, value); }
        }

        public double CellValueTextFontSize
        {
            get { return (double)GetValue(CellValueTextFontSizeProperty); }
            set { SetValue(CellValueTextFontSizeProperty, value); }
        }

        public Color CellDescriptionColor
        {
            get { return (Color)GetValue(CellDescriptionColorProperty); }
            set { SetValue(CellDescriptionColorProperty, value); }
        }

        public double CellDescriptionFontSize
        {
            get { return (double)GetValue(CellDescriptionFontSizeProperty); }
            set { SetValue(CellDescriptionFontSizeProperty, value); }
        }

        public Color CellAccentColor
        {
            get { return (Color)GetValue(CellAccentColorProperty); }
            set { SetValue(CellAccentColorProperty, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var section in Sections)
            {
                SetInheritedBindingContext(section, BindingContext);
            }
        }

        private static BindableProperty Create<T>(string name)
        {
            return BindableProperty.Create(name, typeof(T), typeof(SettingsView), default(T));
        }
    }

    /// <summary>
    /// Children of a settings view or section: each added one gets the owner as its Parent, and so its BindingContext.
    /// </summary>
    internal class ChildList<T> : ObservableCollection<T> where T : Element
    {
        private readonly Element _owner;

        public ChildList(Element owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }
}
