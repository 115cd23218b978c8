namespace CalsaLix.Common.MVVM.Messages
{
    /// <summary>
    /// Sent by a view model on its private messenger to close its window with DialogResult.
    /// </summary>
    public class CloseDialogMessage
    {
        public static readonly CloseDialogMessage Success = new CloseDialogMessage(true);

        public CloseDialogMessage(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; private set; }
    }
}
