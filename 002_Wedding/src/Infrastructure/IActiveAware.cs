using System;

namespace Wedding.Infrastructure
{
    /// <summary>
    /// An object that knows whether it is the active one, and tells when that changes.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler<ActiveChangedEventArgs> IsActiveChanged;
    }
}
