/*
 * Two-state build outcome: Success or Failed, with nothing in between.
 */
namespace ZentaRa.Model
{
    public enum BuildResult
    {
        Success,
        Failed
    }
}
