/*
 * Backs the start page with the recent project list, commands to open or create a project, a pin
 * toggle for recent files and an error message. RecentProjects stays null until imports are
 * satisfied, and is then read once from the imported service for the project scope.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using ZentaRa.Services;

namespace ZentaRa.ViewModel.Workspaces
{
	public class StartPageViewModel : ViewModelBase
	{
		public StartPageViewModel()
		{
			this.TogglePinnedStateCommand = new BasicCommand<RecentFile>("TogglePinnedState", this.OnTogglePinned, this.CanTogglePinned);
		}

		public ObservableCollection<RecentFile> RecentProjects { get; private set; }

		[Import(typeof(IRecentFilesService))]
		public RecentFilesService RecentFilesService { private get; set; }

		protected override void HandleImportsSatisfied()
		{
			this.RecentProjects = this.RecentFilesService.GetRecentFiles(ProjectService.RecentFileScope);
		}

		#region OpenProject

		public const string ErrorMessageProperty = "ErrorMessage";

		#region Commands

		/// <summary>
		/// These setters are internal, so both commands stay null until other code in the assembly
		/// assigns them.
		/// </summary>
		public ICommand OpenProjectCommand { get; internal set; }
		public ICommand NewProjectCommand { get; internal set; }

		#endregion

		#region TogglePinnedState

		public ICommand TogglePinnedStateCommand { get; private set; }

		/// <summary>
		/// The current IsPinned value picks unpin or pin, always in the project recent-file scope.
		/// </summary>
		private void OnTogglePinned(RecentFile file)
		{
			if (file.IsPinned)
			{
				this.RecentFilesService.UnpinFile(ProjectService.RecentFileScope, file.File);
			}
			else
			{
				this.RecentFilesService.PinFile(ProjectService.RecentFileScope, file.File);
			}
		}

		private bool CanTogglePinned(RecentFile file)
		{
			return this.RecentFilesService != null && file != null;
		}
		
		#endregion

		public string ErrorMessage
		{
			get { return this.GetValue<string>(ErrorMessageProperty); }
			set { this.SetValue(ErrorMessageProperty, value); }
		}

		#endregion
	}
}
