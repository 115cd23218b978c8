namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// Which context menu a document element gets; the value is also the menu's resource key.
    /// </summary>
    public enum ContextMenuType
    {
        Default,
        ImageFloater
    }
}
