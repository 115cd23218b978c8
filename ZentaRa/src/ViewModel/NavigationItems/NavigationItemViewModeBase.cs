using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.NavigationItems
{
    /// <summary>
    /// Base do Navigation item view.
    /// </summary>
    public class NavigationItemViewModeBase : ViewModelBase,
        INavigationItem
    {
        /// <summary>
        /// Property name for Title.
        /// </summary>
        public const string TitleProperty = "Title";

        /// <summary>
        /// Property name for IconPath.
        /// </summary>
        public const string IconPathProperty = "IconPath";

        /// <summary>
        /// Property name for IsSelected.
        /// </summary>
        public const string IsSelectedProperty = "IsSelected";

        /// <summary>
        /// Property name for Workspace.
        /// </summary>
        public const string WorkspaceProperty = "Workspace";

        /// <summary>
        /// Property name for DisplayOrder.
        /// </summary>
        public const string DisplayOrderProperty = "DisplayOrder";

        /// <summary>
        /// Default no-arg constructor.
        /// </summary>
        public NavigationItemViewModeBase() { }

        /// <summary>
        /// Constructs a new navigation item view model.
        /// </summary>
        /// <param name="displayOrder">The display order of the
        /// navigation item.</param>
        /// <param name="title">The title of the folder item.</param>
        /// <param name="iconPath">The icon path.</param>
        public NavigationItemViewModeBase(int displayOrder,
            string title,
            string iconPath)
        {
            this.DisplayOrder = displayOrder;
            this.Title = title;
            this.IconPath = iconPath;
        }

        /// <summary>
        /// Gets or sets the title of this view model.
        /// </summary>
        public string Title
        {
            get { return GetValue<string>(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon path of this model.
        /// </summary>
        public string IconPath
        {
            get { return GetValue<string>(IconPathProperty); }
            set { SetValue(IconPathProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this navigation item is currently
        /// selected.
        /// </summary>
        public bool IsSelected
        {
            get { return GetValue<bool>(IsSelectedProperty); }
            set
            {
                // Workspace activation runs only when the value actually changes, so setting the
                // same value again does not activate the workspace twice.
                if (SetValue(IsSelectedProperty, value))
                {
                    if (this.Workspace != null)
                    {
                        if (value)
                        {
                            this.Workspace.Activate();
                        }
                        else
                        {
                            this.Workspace.Deactivate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the workspace view model.
        /// </summary>
        public ViewModelBase Workspace
        {
            get { return GetValue<ViewModelBase>(WorkspaceProperty); }
            protected set
            {
                ViewModelBase old;
                // The new workspace is composed and activated only when it differs from the
                // current one, and the previous one is deactivated first.
                if (SetValue(WorkspaceProperty, value, out old))
                {
                    Composition.Compose(value);

                    if (old != null)
                    {
                        old.Deactivate();
                    }

                    // Assumes the value is not null, because setting a null workspace after a
                    // non-null one would throw here.
                    value.Activate();
                }
            }
        }

        /// <summary>
        /// Gets the display order.
        /// </summary>
        public int DisplayOrder
        {
            get { return GetValue<int>(DisplayOrderProperty); }
            set { SetValue(DisplayOrderProperty, value); }
        }
    }
}
