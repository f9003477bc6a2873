namespace Wedding.Services
{
    public interface INativeFont
    {
        /// <summary>
        /// Converts a size in device-independent units to pixels.
        /// </summary>
        float GetFontSize(float size);
    }
}
