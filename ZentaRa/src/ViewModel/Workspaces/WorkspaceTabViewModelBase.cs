/*
 * Provides the base view models for workspace pages and for closable tabs. A tab carries a title,
 * an unsaved-changes star and a selection flag, and its Close command runs the CloseTab hook
 * first; the tab is removed from its container only if the hook returns true and a container has
 * been assigned. Derived tabs override CloseTab to clean up, or return false to keep the tab open.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.Workspaces
{
    /// <summary>
    /// Base class for all workspace view models.
    /// </summary>
    public class WorkspaceViewModelBase : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public WorkspaceViewModelBase()
        {
        }

        #endregion // Constructor
    }


    /// <summary>
    /// Base class for all workspace view models.
    /// </summary>
    public class WorkspaceTabViewModelBase : WorkspaceViewModelBase
    {
        public const String TitleProperty = "Title";
        public const String ShowStarProperty = "ShowStar";
        public const String IsSelectedProperty = "IsSelected";

        public WorkspaceTabViewModelBase()
        {
            CloseCommand = new BasicCommand("Close", OnClose);
        }
        /// <summary>
        /// Chains to the parameterless constructor so CloseCommand exists for titled tabs too.
        /// </summary>
        public WorkspaceTabViewModelBase(string title)
            : this()
        {
            Title = title;
        }

        #region Properties

        public string Title
        {
            get { return GetValue<String>(TitleProperty); }
            set { SetValue(TitleProperty, value);  }
        }
        public bool ShowStar
        {
            get { return GetValue<bool>(ShowStarProperty);  }
            set { SetValue(ShowStarProperty, value);  }
        }
        public bool IsSelected
        {
            get { return GetValue<bool>(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value);  }
        }
        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Write-only from outside; while it is unset, closing runs CloseTab but leaves the tab
        /// where it is.
        /// </summary>
        public ITabContainer TabContainer { private get; set; }

        #endregion // Properties

        void OnClose()
        {
            if (CloseTab() && TabContainer != null)
                TabContainer.RemoveItem(this);
        }
        protected virtual bool CloseTab()
        {
            return true;
        }
    }
}
