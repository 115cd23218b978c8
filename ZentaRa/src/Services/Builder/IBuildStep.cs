/*
 * Internal contract for one packaging step that acts on a BuildState.
 */
using ZentaRa.Model;

namespace ZentaRa.Services.Builder
{
    internal interface IBuildStep
    {
        void Build(BuildState buildState);
    }
}
