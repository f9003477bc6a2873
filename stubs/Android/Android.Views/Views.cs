// Stand-in for Android.Views, Android.Widget and Android.Text.Method (the Android host): views
// that have a size and accept the calls, and draw nothing.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
        }

        public int Width { get; internal set; }

        public int Height { get; internal set; }

        public View RootView => this;

        public virtual void Draw(Canvas canvas)
        {
        }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Left = 0;
            outRect.Top = 0;
            outRect.Right = Width;
            outRect.Bottom = Height;
        }

        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public void Invalidate()
        {
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// The activity's window: its decor view fills the 1080 x 1920 screen.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new View(null) { Width = 1080, Height = 1920 };
    }
}

namespace Android.Widget
{
    public class ImageView : Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; }
    }

    public class TextView : Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Left, top, right and bottom; a view that draws nothing has none.</summary>
        public Drawable[] GetCompoundDrawables() => new Drawable[4];
    }

    public class EditText : Views.View
    {
        public EditText(Context context) : base(context)
        {
        }

        public ITransformationMethod TransformationMethod { get; set; }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}
