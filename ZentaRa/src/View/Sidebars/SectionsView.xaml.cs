/*
 * Drag-and-drop reordering of chapters and sections in a tree view. A left-button press over an
 * item records the start point. Moving beyond the system drag distance calls StartDrag, which
 * chooses a data format from the item's view model, adds insertion and preview adorners, and runs
 * a blocking DoDragDrop. During the drag the adorners are shown, hidden and moved. On drop they
 * are removed, and the chapter or section handler sends a move message through the private
 * messenger. _dndStartPoint, _isDragging and _adorners are shared by these handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using System.Windows.Media;
using ZentaRa.Model;
using System.Windows.Documents;
using ZentaRa.View.Adorners;
using ZentaRa.Messages;
using System.Windows.Threading;
using ZentaRa.ViewModel.Trees;

namespace ZentaRa.View.Sidebars
{
    /// <summary>
    /// Interaction logic for SectionsView.xaml
    /// </summary>
    public partial class SectionsView : UserControl,
        IHasPrivateMessenger
    {

        #region Constants

        /// <summary>
        /// These format keys hold the dragged model object in the DataObject, and the drop handlers
        /// read it back under the same key.
        /// </summary>
        public const string ChapterDataFormat = "CalsaLix.Publisher.Chapter";
        public const string SectionDataFormat = "CalsaLix.Publisher.Section";
        /// <summary>
        /// The dragged TreeViewItem travels under this key as well, so drop handlers can compute
        /// insert indices relative to it.
        /// </summary>
        public const string TreeViewItemFormat = "TreeViewItem";

        #endregion

        #region Fields

        /// <summary>
        /// Position, relative to treeView, of the last press over an item; used for the drag
        /// threshold and as the source chapter in HandleSectionDrop.
        /// </summary>
        Point _dndStartPoint;
        /// <summary>
        /// DoDragDrop does not return until the drag ends, so this flag stops mouse moves from
        /// starting a second drag meanwhile.
        /// </summary>
        bool _isDragging;
        /// <summary>
        /// Adorners currently in the tree's adorner layer; filled by StartDrag and emptied after
        /// the drag or on drop.
        /// </summary>
        List<IDragAndDropAdorner> _adorners;

        #endregion

        #region Constructors

        public SectionsView()
        {
            this.InitializeComponent();

            _adorners = new List<IDragAndDropAdorner>();

            // Preview (tunneling) events reach the tree before the TreeViewItems inside it handle
            // the input.
            this.treeView.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(treeView_MouseDown));
            this.treeView.PreviewMouseMove += new MouseEventHandler(treeView_MouseMove);
            this.treeView.PreviewDrop += new DragEventHandler(treeView_PreviewDrop);
            this.treeView.PreviewDragOver += new DragEventHandler(treeView_PreviewDragOver);
            this.treeView.DragLeave += new DragEventHandler(treeView_DragLeave);
            this.treeView.DragEnter += new DragEventHandler(treeView_DragEnter);
        }
        #endregion

        #region Event Handlers
        void treeView_DragEnter(object sender, DragEventArgs e)
        {
            foreach (IDragAndDropAdorner adorner in _adorners)
            {
                adorner.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hiding rather than removing keeps the adorners available if the pointer re-enters the
        /// tree during the same drag.
        /// </summary>
        void treeView_DragLeave(object sender, DragEventArgs e)
        {
            foreach (IDragAndDropAdorner adorner in _adorners)
            {
                adorner.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Walks visual parents from the hit element up to the first TreeViewItem, so a hit on a
        /// section's text yields the section item, not its chapter; stops at the TreeView or the
        /// root and returns null.
        /// </summary>
        TreeViewItem GetTreeViewItemAt(Point point) 
        {
            DependencyObject dep = this.treeView.InputHitTest(point) as DependencyObject;
            while (dep != null &&
                !(dep is TreeViewItem) &&
                !(dep is TreeView))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
            TreeViewItem tvi = dep as TreeViewItem; // will be null if not found
            return tvi;
        }

        void treeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // store position of mouse
            Point mousePos = e.GetPosition(this.treeView);
            TreeViewItem tvi = GetTreeViewItemAt(mousePos);

             // A press on empty space leaves the previous start point in place.
             if (tvi != null)
            {
                _dndStartPoint = mousePos;
            }
        }

        void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            // get current position of mouse
            Point mousePos = e.GetPosition(this.treeView);

            // get a treeviewitem at the specified position
            TreeViewItem tvi = GetTreeViewItemAt(mousePos);

            // A drag only starts while the pointer is over an item.
            if (tvi == null) return;

            // if the left mousebutton is pressed and we aren't already dragging
            // and the mouse has moved enough to determine if we want to initiate a drag and drop operation
            if (e.LeftButton == MouseButtonState.Pressed && !_isDragging)
            {
                 // With a horizontal minimum of 4, a move of 5 pixels in X from the start point is
                 // enough, whatever the Y movement.
                 if (Math.Abs(mousePos.X - _dndStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(mousePos.Y - _dndStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                 {
                     // The item passed is the one under the current pointer, and the start point
                     // is the current position, not _dndStartPoint.
                     StartDrag(tvi, e, mousePos);
                 }
            }
        }

        void StartDrag(TreeViewItem treeViewItem, MouseEventArgs e, Point startPoint)
        {
            _isDragging = true;

            object dataObject = treeViewItem.DataContext;
            object dataItem;
            string dataFormat;

            Adorner tvAdorner = null;

            if (dataObject is ChapterViewModel)
            {
                dataFormat = ChapterDataFormat;
                dataItem = (dataObject as ChapterViewModel).Chapter;
                tvAdorner = new ChapterInsertionAdorner(this.treeView, treeViewItem);
            }
            else if (dataObject is SectionViewModel)
            {
                // Chapter and section indices at the start point tell the section adorner where
                // the dragged section came from.
                int hitChapter = TreeViewHelper.GetChapterAtPoint(treeView, startPoint);
                int hitSection = TreeViewHelper.GetSectionAtPoint(treeView, hitChapter, startPoint);
                dataFormat = SectionDataFormat;
                dataItem = (dataObject as SectionViewModel).Section;
                tvAdorner = new SectionInsertAdorner(this.treeView, treeViewItem, hitChapter, hitSection);
            }
            else
            {
                // Items of other view model types start no drag, and the flag is reset.
                _isDragging = false;
                return;
            }

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.treeView);

            if (tvAdorner != null)
            {
                layer.Add(tvAdorner);
                _adorners.Add(tvAdorner as IDragAndDropAdorner);
            }

            TreeViewDragDropPreviewAdorner dndAdorner = 
                new TreeViewDragDropPreviewAdorner(this.treeView, treeViewItem, startPoint);

            _adorners.Add(dndAdorner);

            layer.Add(dndAdorner);

            // One DataObject carries both the model item and the tree item; the drop handlers need
            // both.
            DataObject data = new DataObject(dataFormat, dataItem);
            data.SetData(TreeViewItemFormat, treeViewItem);

            // Initiate the drag-and-drop operation.
            DragDrop.DoDragDrop(this.treeView, data, DragDropEffects.Move);

            // A drag that was cancelled or dropped elsewhere leaves its adorners; they go now.
            foreach (IDragAndDropAdorner adorner in _adorners)
            {
                // Removal runs for every finished drag, including cancelled ones or drops outside
                // the tree.
                layer.Remove(adorner as Adorner);
            }
            _adorners.Clear();

            _isDragging = false;
        }

        void treeView_PreviewDragOver(object sender, DragEventArgs e)
        {
            // With no adorners there is nothing to move, as with a drag that did not start here.
            if (_adorners.Count == 0) return;

            Point dragPt = e.GetPosition(this.treeView);

            foreach (IDragAndDropAdorner adorner in _adorners)
            {
                adorner.SetLocation(dragPt);
            }
        }

        void treeView_PreviewDrop(object sender, DragEventArgs e)
        {

            // Only drops that allow Move are handled; others fall through untouched.
            if (!e.AllowedEffects.HasFlag(DragDropEffects.Move))
            {
                return;
            }

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.treeView);

            foreach (IDragAndDropAdorner adorner in _adorners)
            {
                layer.Remove(adorner as Adorner);
            }

            // Forces the layer to re-render now that the adorners are gone.
            layer.Update();
            _adorners.Clear();

            Point pt = e.GetPosition(treeView);

            // A chapter payload is tried first; HandleChapterDrop returns false when the data
            // lacks it, and the section path runs instead.
            if (!HandleChapterDrop(e, pt))
            {
                HandleSectionDrop(e, pt);
            }
        }
        #endregion

        #region Helper Methods

        private bool HandleChapterDrop(DragEventArgs e, Point dropPt)
        {
            // handle chapter drag/drop
            PublisherChapter chapter = e.Data.GetData(ChapterDataFormat) as PublisherChapter;
            TreeViewItem tvFrom = e.Data.GetData(TreeViewItemFormat) as TreeViewItem;

            if (chapter == null || tvFrom == null) return false;

            // The insert index depends on the dragged item and the drop point; TreeViewHelper
            // computes it.
            int targetIndex = TreeViewHelper.GetChapterInsertIndex(treeView, tvFrom, dropPt);
            
            this.MoveChapterToIndex(chapter, targetIndex);

            // ensure target chapter is visible
            tvFrom.BringIntoView();

            return true;
        }

        private void MoveChapterToIndex(PublisherChapter chapter, int index)
        {
            // The view never reorders the model itself; whoever receives the message performs the
            // move.
            this.PrivateMessenger.Send(new MoveChapterMessage(chapter, index));
        }

        /// <summary>
        /// Source and destination chapters come from the start and drop points. Within one chapter
        /// the section goes to the position under the drop point. Into another chapter it goes to
        /// that position only if the chapter is expanded; otherwise it is appended, so a collapsed
        /// chapter with 3 sections gets index 3.
        /// </summary>
        private void HandleSectionDrop(DragEventArgs e, Point dropPt)
        {
            // handle section drag/drop
            PublisherSection section = e.Data.GetData(SectionDataFormat) as PublisherSection;
            TreeViewItem tvSection = e.Data.GetData(TreeViewItemFormat) as TreeViewItem;

            if (section == null || tvSection == null) return;

            SectionViewModel tvSectionVM = tvSection.DataContext as SectionViewModel;

            int origIndex = section.Chapter.Sections.IndexOf(section);
            int srcIndex = TreeViewHelper.GetChapterAtPoint(treeView, _dndStartPoint);
            int dstIndex = TreeViewHelper.GetChapterAtPoint(treeView, dropPt);

            TreeViewItem tvDstChapter = treeView.ItemContainerGenerator.ContainerFromIndex(dstIndex) as TreeViewItem;
            // Items and containers are looked up by dstIndex, so chapter order in the tree must
            // match Items.
            ChapterViewModel tvDstChapterVM = treeView.Items[dstIndex] as ChapterViewModel;
            PublisherChapter chapter = tvDstChapterVM.Chapter;

            if (srcIndex == dstIndex)
            {
                int sectionIndex = TreeViewHelper.GetSectionInsertIndex(treeView, tvDstChapter, tvSection, dropPt);
                this.MoveSectionToIndex(section, sectionIndex);
            }
            else
            {
                if (tvDstChapter.IsExpanded)
                {
                    int sectionIndex = TreeViewHelper.GetSectionInsertIndex(treeView, tvDstChapter, tvSection, dropPt);
                    this.MoveSectionToOtherChapter(section, dstIndex, sectionIndex);
                }
                else
                {
                    int sectionIndex = chapter.Sections.Count;
                    this.MoveSectionToOtherChapter(section, dstIndex, sectionIndex);

                }
            }

            // Queued at Background priority, these run after the current drop handling and any
            // pending higher-priority work, so they apply to the tree as it stands after the move.
            this.Dispatcher.BeginInvoke(new Action(() => tvDstChapterVM.IsExpanded = true),
               DispatcherPriority.Background);

                this.Dispatcher.BeginInvoke(new Action(() => tvSectionVM.IsSelected = true),
                   DispatcherPriority.Background);
        }

        private void MoveSectionToIndex(PublisherSection section, int index)
        {
            this.PrivateMessenger.Send(new MoveSectionMessage(section, index));
        }

        private void MoveSectionToOtherChapter(PublisherSection section, int chIndex, int index)
        {
            this.PrivateMessenger.Send(new MoveSectionMessage(section, chIndex, index));
        }

        #endregion

        #region IHasPrivateMessenger Members

        /// <summary>
        /// The getter is private; the host assigns the messenger, and the move helpers send through
        /// it.
        /// </summary>
        public IMessenger PrivateMessenger { private get; set; }

        #endregion
    }
}
