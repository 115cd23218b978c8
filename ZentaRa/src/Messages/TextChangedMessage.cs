namespace ZentaRa.Messages
{
    /// <summary>
    /// A message sent when text has changed in a text box.
    /// </summary>
    public class TextChangedMessage
    {
        /// <summary>
        /// The message carries no data, so a receiver learns only that some text changed, not which
        /// box or what the new text is.
        /// </summary>
        public TextChangedMessage()
        {
        }
    }
}
