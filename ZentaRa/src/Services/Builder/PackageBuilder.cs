/*
 * Runs the package build as a fixed sequence of steps on a background task. BuildProject starts at
 * most one build at a time, guarded by a lock and a busy flag, and returns the BuildState that the
 * steps fill with files and messages. Steps run in order until one leaves the state failed. The
 * busy flag is then cleared and BuildComplete is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ZentaRa.Model;
using CalsaLix.Common.MVVM;

namespace ZentaRa.Services.Builder
{
    [Export(typeof(IPackageBuilder))]
    public class PackageBuilder : ServiceBase, IPackageBuilder
    {
        private IEnumerable<IBuildStep> _steps;
        private bool _isBuilding;
        private Object _mutex;


        public event EventHandler BuildComplete;

        public PackageBuilder()
        {
            _isBuilding = false;

            // Composition: Define the order in which build steps should be carried out.
            _steps = new IBuildStep[]{
                new PrepareWorkspace(),
                new CheckSections(),
                new BuildPackageXml(),
                new AddSectionFiles(),
                new AddImageFiles(),
                new AddEmbeddedFiles(),
                new AddStyles(),
                new CreatePackage(),
                new CopyPackageToOutput()
            };

            // Compose our steps!
            Composition.Compose(_steps.Where(step => step is INeedsComposition));

            _mutex = new object();
        }

        public BuildState BuildProject()
        {
            lock (_mutex)
            {
                if (_isBuilding)
                {
                    // A build is already running, so none is started and the caller gets null
                    // instead of a state.
                    return null;
                }

                _isBuilding = true;

                BuildState buildState = new BuildState(_project);
                TaskFactory taskFactory = new TaskFactory();
                // The state is returned at once while DoBuild runs on a pool thread, so callers
                // must watch the state or BuildComplete for the outcome.
                taskFactory.StartNew(DoBuild, buildState);
                return buildState;
            }
        }

        public Boolean IsIdle { get { return !_isBuilding; } }

        private void DoBuild(Object p)
        {
            BuildState buildState = p as BuildState;

            foreach (IBuildStep step in _steps)
            {
                try
                {
                    step.Build(buildState);
                }
                catch (Exception ex)
                {
                    buildState.AddBuildMessage(new BuildMessage()
                    {
                        MessageLevel = MessageLevel.Error,
                        Message = ex.Message
                    });
                }

                // A step's exception is only logged. The loop stops after any step once the state
                // reports failure, so later steps don't run on a failed build.
                if (buildState.BuildFailed)
                {
                    break;
                }
            }

            lock (_mutex)
            {
                _isBuilding = false;
            }


            // The event is raised on the build thread after the flag is cleared, so a handler can
            // already start another build.
            if (BuildComplete != null)
            {
                BuildComplete(this, EventArgs.Empty);
            }
        }
    }
}
