using Xamarin.Forms;

namespace Wedding.Controls
{
    /// <summary>
    /// A round button showing only its image, filled with ButtonColor.
    /// </summary>
    public class FloatingActionButton : Button
    {
        public static readonly BindableProperty ButtonColorProperty =
            BindableProperty.Create(nameof(ButtonColor), typeof(Color), typeof(FloatingActionButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((FloatingActionButton)bindable).BackgroundColor = (Color)newValue);

        public FloatingActionButton()
        {
            CornerRadius = 28;
        }

        public Color ButtonColor
        {
            get { return (Color)GetValue(ButtonColorProperty); }
            set { SetValue(ButtonColorProperty, value); }
        }
    }
}
