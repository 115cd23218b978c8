/*
 * Collects the outcome of one build of a Project: the messages raised so far, the files to be
 * packed with their paths inside the zip, and a failure flag. Messages and files live in
 * observable collections, so bound views see each addition as it is made. Adding a message of
 * Error level marks the build failed through Fail, and nothing in this class clears that flag
 * again, so a single error fails the whole build. WorkingPath is free for callers to set and read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalsaLix.Common;

namespace ZentaRa.Model
{
    public class BuildState
    {
        #region Fields

        private ObservableCollection<BuildMessage> _messages;
        private ObservableCollection<PackageFile> _files;
        private bool _buildFailed;

        private Project _project;

        #endregion // Fields

        #region Constructor

        public BuildState(Project project)
        {
            _messages = new ObservableCollection<BuildMessage>();
            _files = new ObservableCollection<PackageFile>();
            _buildFailed = false;

            _project = project;
        }

        #endregion // Constructor

        #region Properties

        public ObservableCollection<BuildMessage> Messages
        {
            get { return _messages; }
        }

        public ObservableCollection<PackageFile> Files
        {
            get { return _files; }
        }

        public bool BuildFailed
        {
            get { return _buildFailed; }
        }

        public string WorkingPath { get; set; }

        public Project Project
        {
            get { return _project; }
        }

        #endregion // Properties

        #region Methods

        public void AddBuildMessage(BuildMessage message)
        {
            _messages.Add(message);
            // Only Error level fails the build; messages of any other level are recorded without
            // changing BuildFailed.
            if (message.MessageLevel == MessageLevel.Error)
                Fail();
        }
        public void AddBuildMessages(IEnumerable<BuildMessage> messages)
        {
            messages.Run(AddBuildMessage);
        }

        public void AddFile(String sourceFile, String pathInZip)
        {
            _files.Add(new PackageFile(sourceFile, pathInZip));
        }
        public void AddFile(PackageFile pf)
        {
            _files.Add(pf);
        }

        public void Fail()
        {
            _buildFailed = true;
        }
        #endregion // Methods
    }
}
