/*
 * Contract for building a project into a BuildState, with an idle flag and a BuildComplete event.
 */
using System;
using ZentaRa.Model;

namespace ZentaRa.Services.Builder
{
    public interface IPackageBuilder
    {
        BuildState BuildProject();
        bool IsIdle { get; }
        event EventHandler BuildComplete;
    }
}
