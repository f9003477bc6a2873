// Stand-in for Xamarin.Forms.Platform.Android's renderers (the Android host): the bases the Droid
// head's renderers derive from. No platform builds renderers here, so they draw nothing.
using System.ComponentModel;
using Android.Content;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    using AColor = global::Android.Graphics.Color;
    using AView = global::Android.Views.View;
    using AViewGroup = global::Android.Views.ViewGroup;

    /// <summary>
    /// BoxRenderer's Element is never set and its two hooks are never called here, whereas
    /// Xamarin.Forms assigns the element and calls them as it changes.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : System.EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class BoxRenderer : AViewGroup
    {
        public BoxRenderer(Context context) : base(context)
        {
        }

        public BoxView Element { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class EntryCellView : AView
    {
        public EntryCellView(Context context) : base(context)
        {
            EditText = new EditText(context);
        }

        public EditText EditText { get; }
    }

    public class EntryCellRenderer
    {
        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, Context context) => new EntryCellView(context);
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => new AColor((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
    }
}
