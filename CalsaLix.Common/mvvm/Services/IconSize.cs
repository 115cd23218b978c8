/*
 * Names two icon sizes, Small and Large.
 */
namespace CalsaLix.Common.MVVM.Services
{
    public enum IconSize
    {
        Small,
        Large
    }
}
