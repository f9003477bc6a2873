/*
 * Android renderer for CircleBox that paints the box as a filled, anti-aliased rounded rectangle
 * in the element's background color. CornerRadius is given in Xamarin.Forms units, so Draw scales
 * it to pixels by the ratio of the view's pixel width to the element's width. A redraw is
 * requested when the element is attached and whenever CornerRadius changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Wedding.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BoxRenderer = Xamarin.Forms.Platform.Android.BoxRenderer;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(CircleBox), typeof(Wedding.Droid.Renderers.CircleBoxRenderer))]
namespace Wedding.Droid.Renderers
{
    public class CircleBoxRenderer : BoxRenderer
    {
        public CircleBoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);
            // The renderer is a view group, and clearing this flag makes Android call the Draw
            // override.
            SetWillNotDraw(false);
            Invalidate();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == CircleBox.CornerRadiusProperty.PropertyName)
            {
                Invalidate();
            }
        }

        public override void Draw(Canvas canvas)
        {
            var element = Element as CircleBox;
            var rect = new Rect();
            var paint = new Paint
            {
                Color = element.BackgroundColor.ToAndroid(),
                AntiAlias = true
            };
            this.GetDrawingRect(rect);
            // For example, a drawing rect 300 px wide, an element Width of 100 and a CornerRadius
            // of 50 give 3 × 50 = 150 px.
            var cornerRadius = (float)((rect.Width() / element.Width) * element.CornerRadius);
            canvas.DrawRoundRect(new RectF(rect), cornerRadius, cornerRadius, paint);
        }

    }
}
