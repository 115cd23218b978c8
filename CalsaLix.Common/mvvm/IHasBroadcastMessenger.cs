using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A view model that imports the shared broadcast messenger.
    /// </summary>
    public interface IHasBroadcastMessenger
    {
        IMessenger BroadcastMessenger { set; }
    }
}
