using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Wedding.ViewModels
{
    /// <summary>
    ///     BindableBase implements INotifyPropertyChanged.
    ///     Change Notification implemented according to MVVM Pattern.
    ///     For Details look at:
    ///     https://github.com/xamarin/PrismForms
    /// </summary>
    public abstract class BindableBase : BindableObject
    {
        #region Methods

        /// <summary>
        ///     Checks if a property already matches the desired value.  Sets the property and
        ///     notifies listeners only when necessary.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="backingStore">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="onChanged">Action to be executed if property value has changed.</param>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        /// <returns>True if value was changed, false if the existing value matched the desired value.</returns>
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged = null,
            [CallerMemberName] string propertyName = "")
        {
            // Equal values return early, so neither onChanged nor the notification runs. The
            // default comparer uses the type's Equals, so equal but distinct instances also count
            // as unchanged.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            // The field is written before onChanged and the notification, so both see the new
            // value. onChanged runs before listeners hear of the change.
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion Methods
    }
}
