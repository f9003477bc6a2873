// Stand-in for CarouselView.FormsPlugin (not served by any registry here): shows the item at Position, built from ItemTemplate, as its Content.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    /// <summary>
    /// The shown view is rebuilt from the template after each change of source, template, position
    /// or collection. A missing template or source, or a position outside the items, leaves no
    /// content. IsSwipeEnabled and Orientation are only stored, while the plugin uses them to
    /// control swiping.
    /// </summary>
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), propertyChanged: OnChanged);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnChanged);
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselViewControl), true);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public bool IsSwipeEnabled
        {
            get { return (bool)GetValue(IsSwipeEnabledProperty); }
            set { SetValue(IsSwipeEnabledProperty, value); }
        }

        public CarouselViewOrientation Orientation
        {
            get { return (CarouselViewOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= carousel.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += carousel.OnCollectionChanged;
            }
            carousel.ShowCurrent();
        }

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CarouselViewControl)bindable).ShowCurrent();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (ItemTemplate == null || items == null || Position < 0 || Position >= items.Count)
            {
                Content = null;
                return;
            }

            var item = items[Position];
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
