/*
 * Page that tracks an active flag and raises IsActiveChanged with the new value.
 */
using System;
using Wedding.Infrastructure;
using Xamarin.Forms;

namespace Wedding.Views
{
    public class LazyLoadedContentPage : ViewPage, IActiveAware
    {
        private bool _isActive;

        public event EventHandler<ActiveChangedEventArgs> IsActiveChanged;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Assigning the current value returns early, so repeated sets raise no event.
                if (_isActive == value)
                    return;

                _isActive = value;
                IsActiveChanged?.Invoke(this, new ActiveChangedEventArgs(value));
            }
        }
    }
}
