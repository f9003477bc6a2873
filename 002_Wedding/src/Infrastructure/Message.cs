/*
 * Wraps a payload object and a message id in a Message and publishes it through Xamarin.Forms
 * MessagingCenter, using the id as the message name and running the send on the main thread.
 * Subscribers read the payload back with GetValue.
 */
using System;
using Wedding.Helpers;
using Wedding.Localization;
using Xamarin.Forms;

namespace Wedding.Infrastructure
{
    public class ActiveChangedEventArgs : EventArgs
    {
        public ActiveChangedEventArgs(bool active)
        {
            IsActive = active;
        }

        public bool IsActive { get; }
    }

    public class Message
    {
        public static string Loading => nameof(Loading);
        public static string ListRefreshing => nameof(ListRefreshing);
        

        public object Value { get; }
        public string MessageId { get; }

        /// <summary>
        /// This is a plain cast, so a TValue that doesn't match the stored payload throws
        /// InvalidCastException.
        /// </summary>
        public TValue GetValue<TValue>()
            => (TValue)Value;

        public Message(object content, string messageId)
        {
            Value = content;
            MessageId = messageId;
        }

    }

    public static class MessageExtensions
    {
        public static void Send(this Message sender) => ThreadHelper.RunOnMainThread(() => MessagingCenter.Send(sender, sender.MessageId));

    }

}
