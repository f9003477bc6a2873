namespace Wedding.Services.Platform
{
    public interface IPhoneNumberService
    {
        /// <summary>
        /// The device's own phone number, or null when it cannot be read.
        /// </summary>
        string GetPhoneNumber();
    }
}
