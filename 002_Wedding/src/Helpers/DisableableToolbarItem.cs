/*
 * Hides a toolbar item's icon while it is disabled and shows it again when enabled: on disable the
 * icon moves into _iconImageSource, and when IsEnabled turns true it is restored from there.
 */
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace Wedding.Helpers
{
    public class DisableableToolbarItem : ToolbarItem
    {
        ImageSource _iconImageSource;

        protected override void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                if (IsEnabled)
                {
                    IconImageSource = _iconImageSource;
                }
                else
                {
                    _iconImageSource = IconImageSource;
                    // Setting null re-enters this method for IconImageSource, but the null check
                    // in the branch below keeps it from stashing again.
                    IconImageSource = null;
                }
            }
            else if (propertyName == IconImageSourceProperty.PropertyName && !IsEnabled && IconImageSource != null)
            {
                // An icon given while disabled is kept for the enable, and stays hidden until then.
                _iconImageSource = IconImageSource;
                IconImageSource = null;
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
