namespace CalsaLix.Common.Messaging
{
    /// <summary>
    /// Holds the namespace, which the program imports.
    /// </summary>
    internal static class MessagingNamespace
    {
    }
}
