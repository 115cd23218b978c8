using CalsaLix.Common.Model;

namespace ZentaRa.Messages
{
    /// <summary>
    /// Asks all recipients if the project can be closed.
    /// If any response sets CanClose to false, no one will be allowed to close that project.
    /// </summary>
    public class CanCloseProjectMessage
    {
        /// <summary>
        /// Starts true; any recipient can veto the close by setting it false, and nothing sets it
        /// back to true.
        /// </summary>
        public bool CanClose;

        public CanCloseProjectMessage()
        {
            CanClose = true;
        }
    }

    /// <summary>
    /// Carries no data; it only signals that the close went ahead.
    /// </summary>
    public class ProjectClosedMessage
    {
    }
}
