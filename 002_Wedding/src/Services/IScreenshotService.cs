namespace Wedding.Services
{
    public interface IScreenshotService
    {
        /// <summary>
        /// The current screen as PNG bytes.
        /// </summary>
        byte[] Capture();
    }
}
