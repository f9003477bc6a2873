namespace Wedding.Services
{
    /// <summary>
    /// Notification object which is used for creating local notifications.
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets when the notification is shown.
        /// </summary>
        public long When { get; set; }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int? Number { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Notification"/> should play a sound.
        /// </summary>
        public bool PlaySound { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Notification"/> should vibrate.
        /// </summary>
        public bool Vibrate { get; set; }
    }
}
