namespace Wedding.Services
{
    /// <summary>
    /// Local notifications of the device.
    /// </summary>
    public interface IAlertService
    {
        void Send(Notification notification, string channelId = null);

        void CancelAll();

        void Cancel(int notificationId);
    }
}
