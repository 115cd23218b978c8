/*
 * Drives the sections sidebar. It mirrors the current project's chapters as ChapterViewModel tree
 * nodes and offers commands to add sections and chapters, open section editors, rename nodes and
 * move items up or down. A command target may be a model object or its tree view model;
 * GetCurrentChapter and HandleSectionOrChapter reduce both to a PublisherSection or
 * PublisherChapter. All reordering goes through the project's MoveSection and MoveChapter, whether
 * it starts from a command or from a move message on the private messenger.
 */
using System;
using System.Linq;
using CalsaLix.Common.MVVM;
using System.Windows.Input;
using CalsaLix.Common.Model;
using ZentaRa.ViewModel.Workspaces;
using System.Collections.ObjectModel;
using ZentaRa.ViewModel.Trees;
using System.ComponentModel.Composition;
using ZentaRa.Messages;
using ZentaRa.Services;
using CalsaLix.Common;

namespace ZentaRa.ViewModel.Sidebars
{
    public class SectionsViewModel : SidebarViewModelBase
    {
        public const string ChaptersProperty = "Chapters";

        public SectionsViewModel()
        {
            Title = "Sections";
            // Starts as an empty collection until OnProjectChanged replaces it.
            Chapters = new ObservableCollection<ChapterViewModel>();

            SectionNewCommand = new ResultCommand<object, SectionViewModel>("SectionNew", OnSectionNew, CanSectionNew);
            ChapterNewCommand = new ResultCommand<object, ChapterViewModel>("ChapterNew", OnChapterNew, CanChapterNew);
            EditSectionCommand = new BasicCommand<object>("EditSection", OnEditSection, CanEditSection);
            MoveUpCommand = new BasicCommand<object>("MoveUp", OnMoveUp, CanMoveUp);
            MoveDownCommand = new BasicCommand<object>("MoveDown", OnMoveDown, CanMoveDown);
            RenameCommand = new BasicCommand<object>("Rename", OnRename, CanRename);
        }

        [Import(typeof(IProjectService))]
        public IProjectService ProjectService { private get; set; }

        public ObservableCollection<ChapterViewModel> Chapters
        {
            get { return GetValue<ObservableCollection<ChapterViewModel>>(ChaptersProperty); }
            set { SetValue(ChaptersProperty, value); }
        }

        /// <summary>
        /// List of open section editors, supplied from outside; EditSection reads it and adds to
        /// it, so it must be set before any section is edited.
        /// </summary>
        public ObservableCollection<SectionEditorViewModel> SectionEditors { internal get; set; }

        #region Commands
        public ICommand SectionNewCommand { get; private set; }
        public ICommand ChapterNewCommand { get; private set; }
        public ICommand EditSectionCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand RenameCommand { get; private set; }
        #endregion

        /// <summary>
        /// Wraps the project's chapters so that each one gets a ChapterViewModel built by the
        /// factory lambda; with no project, the list becomes null.
        /// </summary>
        protected override void OnProjectChanged()
        {
            if (_currentProject != null)
            {
                Chapters = new FactoryObservableCollection<Chapter, ChapterViewModel>(
                    _currentProject.Chapters,
                    ch => new ChapterViewModel(ch as Model.PublisherChapter));
            }
            else
            {
                Chapters = null;
            }
        }

        /// <summary>
        /// Move requests that arrive on the private messenger go to the same project move methods
        /// that the up and down commands use.
        /// </summary>
        protected override void OnSetMessenger()
        {
            PrivateMessenger.Register<MoveChapterMessage>(OnMoveChapter);
            PrivateMessenger.Register<MoveSectionMessage>(OnMoveSection);
        }
        
        #region Section and Chapter commands

        /// <summary>
        /// Adds a section to the chapter of the current selection, expands that chapter's node so
        /// the new section shows, and returns the new section's view model found under that node.
        /// </summary>
        internal SectionViewModel OnSectionNew(object currentSelection)
        {
            var ch = GetCurrentChapter(currentSelection);

            var sec = ProjectService.CreateSection(ch);

            var chTVM = Chapters.Find(ch);
            chTVM.IsExpanded = true;
            return chTVM.Find(sec);
        }

        /// <summary>
        /// A selection is required because the new section needs a chapter to go into.
        /// </summary>
        internal bool CanSectionNew (object currentSelection)
        {
            return _currentProject != null && currentSelection != null;
        }

        /// <summary>
        /// The selection only positions the new chapter; with nothing selected, null is passed to
        /// CreateChapter. Returns the view model that matches the created chapter.
        /// </summary>
        internal ChapterViewModel OnChapterNew(object currentSelection)
        {
            var ch = GetCurrentChapter(currentSelection);

            var newCh = ProjectService.CreateChapter(ch);

            return Chapters.Find(newCh);
        }

        internal bool CanChapterNew(object currentSelection)
        {
            return _currentProject != null;
        }

        /// <summary>
        /// Maps a selection to its chapter. A chapter or chapter view model gives that chapter, a
        /// section or section view model gives its owning chapter, null gives null, and any other
        /// type throws.
        /// </summary>
        private Model.PublisherChapter GetCurrentChapter(object currentSelection)
        {
            if (currentSelection == null)
            {
                return null;
            }

            if (currentSelection is Model.PublisherChapter)
            {
                return currentSelection as Model.PublisherChapter;
            }

            if (currentSelection is Model.PublisherSection)
            {
                return (currentSelection as Model.PublisherSection).Chapter as Model.PublisherChapter;
            }

            if (currentSelection is ChapterViewModel)
            {
                return (currentSelection as ChapterViewModel).Chapter;
            }

            if (currentSelection is SectionViewModel)
            {
                return (currentSelection as SectionViewModel).Section.Chapter as Model.PublisherChapter;
            }

            throw new ArgumentException("Could not find current chapter for object of type "
                + currentSelection.GetType());
        }

        /// <summary>
        /// Moves the target one place earlier within its chapter or within the chapter list. For
        /// sections A, B, C, moving B calls MoveSection with indexes 1 and 0. CanMoveUp keeps the
        /// first item from being sent to index -1.
        /// </summary>
        public void OnMoveUp(object target)
        {
            HandleSectionOrChapter(target, sec => 
                    {
                        int index = sec.Chapter.Sections.IndexOf(sec);
                        _currentProject.MoveSection(sec.Chapter, index, index - 1);
                    },
                ch =>
                {
                    int index = _currentProject.Chapters.IndexOf(ch);
                    _currentProject.MoveChapter(index, index - 1);
                });
        }

        /// <summary>
        /// False for a null target, for the first section of its chapter and for the first chapter;
        /// a target of any other type throws from HandleSectionOrChapter.
        /// </summary>
        public bool CanMoveUp(object target)
        {
            bool ret = false;

            HandleSectionOrChapter(target, sec =>
                ret = sec.Chapter.Sections.First() != sec,
                ch => ret = _currentProject.Chapters.First() != ch);

            return ret;
        }

        /// <summary>
        /// Mirror of OnMoveUp that moves one place later; CanMoveDown rules out the last item.
        /// </summary>
        public void OnMoveDown(object target)
        {
            HandleSectionOrChapter(target, sec =>
                {
                    int index = sec.Chapter.Sections.IndexOf(sec);
                    _currentProject.MoveSection(sec.Chapter, index, index + 1);
                },
                ch =>
                {
                    int index = _currentProject.Chapters.IndexOf(ch);
                    _currentProject.MoveChapter(index, index + 1);
                });
        }

        public bool CanMoveDown(object target)
        {
            bool ret = false;

            HandleSectionOrChapter(target, sec => 
                    ret = sec.Chapter.Sections.Last() != sec,
                ch => ret = _currentProject.Chapters.Last() != ch);

            return ret;
        }

        /// <summary>
        /// A section view model is unwrapped; any other target is cast to PublisherSection, which
        /// gives null for other types.
        /// </summary>
        public void OnEditSection(object target)
        {
            if (target == null) return;

            var sec = target as SectionViewModel;
            EditSection(sec != null ? sec.Section : target as Model.PublisherSection);
        }

        /// <summary>
        /// If an editor is already open for this section, it is selected. Otherwise a new editor is
        /// opened for the section in the current project, selected and added to SectionEditors.
        /// </summary>
        public void EditSection(Model.PublisherSection sec)
        {
            var editor = SectionEditors.FirstOrDefault(ed => ed.Section == sec);

            if (editor != null)
            {
                editor.IsSelected = true;
            }
            else
            {
                editor = new SectionEditorViewModel(_currentProject, sec);
                editor.IsSelected = true;
                SectionEditors.Add(editor);
            }
        }

        /// <summary>
        /// True only for sections and section view models; chapters and null give false.
        /// </summary>
        public bool CanEditSection(object target)
        {
            bool ret = false;

            HandleSectionOrChapter(target, sec => ret = true, ch => ret = false);

            return ret;
        }

        /// <summary>
        /// CanRename limits this command to tree nodes, and the renaming itself is left to the
        /// node's StartRenaming.
        /// </summary>
        internal void OnRename(object target)
        {
            var vm = target as TreeNodeViewModelBase;
            vm.StartRenaming();
        }

        internal bool CanRename(object target)
        {
            return target is TreeNodeViewModelBase;
        }

        #endregion

        /// <summary>
        /// Shared dispatch for the move and edit commands. Sections, as model or view model, go to
        /// handleSection and chapters go to handleChapter. A null target does nothing, and anything
        /// else throws ArgumentException.
        /// </summary>
        private void HandleSectionOrChapter(object target, 
            Action<Model.PublisherSection> handleSection,
            Action<Model.PublisherChapter> handleChapter)
        {
            if (target == null) return;

            if (target is Model.PublisherSection)
            {
                handleSection(target as Model.PublisherSection);
                return;
            }

            if (target is SectionViewModel)
            {
                handleSection((target as SectionViewModel).Section);
                return;
            }

            if (target is Model.PublisherChapter)
            {
                handleChapter(target as Model.PublisherChapter);
                return;
            }

            if (target is ChapterViewModel)
            {
                handleChapter((target as ChapterViewModel).Chapter);
                return;
            }

            throw new ArgumentException("target should be a chapter or section, not a " + target.GetType());
        }

        /// <summary>
        /// Moves a chapter from its current position to the index carried by the message.
        /// </summary>
        private void OnMoveChapter(MoveChapterMessage msg)
        {
            int index = _currentProject.Chapters.IndexOf(msg.Data);
            _currentProject.MoveChapter(index, msg.NewIndex);
        }

        /// <summary>
        /// A null NewChapterIndex reorders the section within its own chapter; otherwise the
        /// section moves to the chapter at that index and is placed at NewIndex.
        /// </summary>
        private void OnMoveSection(MoveSectionMessage msg)
        {
            var sec = msg.Section;
            int index = sec.GetIndex();
            if (msg.NewChapterIndex != null)
            {
                var newChapter = _currentProject.Chapters[msg.NewChapterIndex.Value];
                _currentProject.MoveSection(sec.Chapter, index, newChapter, msg.NewIndex);
            }
            else
            {
                _currentProject.MoveSection(sec.Chapter, index, msg.NewIndex);
            }
        }
    }
}
