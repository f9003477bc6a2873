/*
 * Entry cell renderer that masks the cell's native EditText with Android's password
 * transformation, so typed characters show as dots.
 */
using Xamarin.Forms.Platform.Android;

namespace Wedding.Droid.Renderers
{
    public class ExtendedEntryCellRenderer : EntryCellRenderer
    {
        protected override Android.Views.View GetCellCore(Xamarin.Forms.Cell item, Android.Views.View convertView, Android.Views.ViewGroup parent, Android.Content.Context context)
        {
            var cell = base.GetCellCore(item, convertView, parent, context);
            // When the cell is not an EntryCellView, editText is null and the cell is returned
            // unchanged.
            var editText = (cell as EntryCellView)?.EditText;
            // Reused convert views may already carry the masking, so it is only assigned when
            // absent.
            if (editText != null && editText.TransformationMethod != Android.Text.Method.PasswordTransformationMethod.Instance)
            {
                editText.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
            }

            return cell;
        }
    }
}
