using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A view (or view model) that takes the private messenger shared with its counterpart.
    /// </summary>
    public interface IHasPrivateMessenger
    {
        IMessenger PrivateMessenger { set; }
    }
}
