/*
 * Counts words in flow documents off the UI thread. StartAnalysis keeps at most one running
 * analysis per sync token. While one runs, newer requests for that token replace each other, so
 * only the latest waiting text is analysed next. GetTotalWordCount walks every project section on
 * a task, reads each document's text on the UI thread and posts running totals;
 * CancelTotalWordCount stops it between sections. Results and progress are handed back through the
 * dispatcher service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;
using ZentaRa.Model;
using CalsaLix.Common.MVVM.Services;

namespace ZentaRa.Services
{
    [Export(typeof(IDocumentAnalysisService))]
    public partial class DocumentAnalysisService : IDocumentAnalysisService
    {
        /// <summary>
        /// One analysis request; it is also the result passed to OnComplete, carrying the count
        /// that ExamineWorkItem writes into it.
        /// </summary>
        internal class WorkItem : IDocumentAnalysisResults 
        {
            public readonly Object SyncToken;
            public readonly String Text;
            public readonly Action<IDocumentAnalysisResults> OnComplete;
            public Int32 WordCount { get; set; }

            public WorkItem(object syncToken, String text)
            {
                SyncToken = syncToken;
                Text = text;
                OnComplete = null;
            }

            public WorkItem(object syncToken, String text, Action<IDocumentAnalysisResults> onComplete)
            {
                SyncToken = syncToken;
                Text = text;
                OnComplete = onComplete;
            }
        }

        /// <summary>
        /// Arguments for a total word count run: the project to walk and the callback that receives
        /// the running totals.
        /// </summary>
        internal class TotalWordCountWorkItem
        {
            public readonly Project Project;
            public readonly Action<int> OnProgress;

            public TotalWordCountWorkItem(Project project, Action<int> onProgress)
            {
                Project = project;
                OnProgress = onProgress;
            }
        }

        /// <summary>
        /// Latest waiting request per token, overwritten by each newer call while that token's
        /// analysis runs.
        /// </summary>
        private Dictionary<Object, WorkItem> _toDo;
        /// <summary>
        /// Tokens that have a running DoAnalysis task; guarded, like _toDo, by _dictLock.
        /// </summary>
        private HashSet<Object> _inProgress;
        private Object _dictLock;
        private TaskFactory _taskFactory;
        /// <summary>
        /// Replaced by each GetTotalWordCount call. DoGetWordCount reads this field rather than a
        /// captured token, so cancelling acts on the newest source.
        /// </summary>
        private CancellationTokenSource _totalWordCountTokenSource;

        public DocumentAnalysisService()
        {
            _toDo = new Dictionary<object, WorkItem>();
            _inProgress = new HashSet<object>();
            _dictLock = new Object();
            _taskFactory = new TaskFactory();
        }

        [Import] public IDispatcherService DispatcherService { private get; set; }
        [Import] public IProjectService ProjectService { private get; set; }

        public void StartAnalysis(FlowDocument document, Object syncToken, Action<IDocumentAnalysisResults> onComplete)
        {
            // The text is taken here, on the caller's thread, so the background task works only on
            // the string and never on the FlowDocument.
            var text = GetText(document);
            var workItem = new WorkItem(syncToken, text, onComplete);

            lock (_dictLock)
            {
                // A task is already running for this token. It picks up this item when it finishes
                // its current one, and any item that was still waiting is dropped.
                if (_inProgress.Contains(syncToken))
                {
                    _toDo[syncToken] = workItem;
                }
                else
                {
                    _inProgress.Add(syncToken);
                    _taskFactory.StartNew(DoAnalysis, workItem);
                }
            }
        }

        public Int32 GetWordCount(string text)
        {
            // Counts on the calling thread, with the same algorithm the background analysis uses.
            var workItem = new SynchronousWorkItem(text);
            ExamineWorkItem(workItem);
            return workItem.WordCount;
        }

        public void GetTotalWordCount(Project project, Action<int> onProgress)
        {
            _totalWordCountTokenSource = new CancellationTokenSource();
            var taskFactory = new TaskFactory(_totalWordCountTokenSource.Token);

            var workItem = new TotalWordCountWorkItem(project, onProgress);
            taskFactory.StartNew(DoGetWordCount, workItem, _totalWordCountTokenSource.Token);
        }

        public void CancelTotalWordCount()
        {
            if (_totalWordCountTokenSource != null) _totalWordCountTokenSource.Cancel();
        }

        private void DoGetWordCount(Object state)
        {
            var workItem = state as TotalWordCountWorkItem;
            int wordCount = 0;

            foreach (PublisherSection section in workItem.Project.AllSections.Cast<PublisherSection>())
            {
                if (_totalWordCountTokenSource.Token.IsCancellationRequested)
                {
                    return;
                }
                
                string text = null;
                // A FlowDocument belongs to the UI thread, so the text is read inside Invoke, and
                // it must be set before the count below uses it.
                if (section.Document == null)
                {
                    // This section isn't loaded, so load it onto the flow document.
                    // Make sure it's loaded onto the UI thread.
                    DispatcherService.Invoke(() =>
                    {
                        var doc = ProjectService.GetDocument(section);
                        text = GetText(doc);
                    });
                }
                else
                {
                    // Just go right to the text.
                    DispatcherService.Invoke(() =>
                    {
                        text = GetText(section.Document);
                    });
                }

                wordCount += GetWordCount(text);
                // Each report carries the total so far, not this section's count: for sections of
                // 10 and 25 words the callback gets 10, then 35.
                DispatcherService.BeginInvoke(workItem.OnProgress, wordCount);
            }
        }

        public String GetText(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            return range.Text;
        }

        private void DoAnalysis(Object state)
        {
            // Loops so that requests queued for the same token while this one ran are handled on
            // this task instead of a new one.
            var workItem = state as WorkItem;
            while (true)
            {

                if (workItem.Text != null)
                {
                    ExamineWorkItem(workItem);
                }

                if (workItem.OnComplete != null)
                {
                    DispatcherService.BeginInvoke(workItem.OnComplete, workItem);
                }

                lock (_dictLock)
                {
                    Object syncToken = workItem.SyncToken;
                    // The check and the removal from _inProgress share the lock with
                    // StartAnalysis, so a request that arrives now is either taken here or starts
                    // a new task; it is not lost.
                    if (_toDo.TryGetValue(syncToken, out workItem))
                    {
                        _toDo.Remove(syncToken);
                    }
                    else
                    {
                        _inProgress.Remove(syncToken);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts runs of characters that are neither whitespace nor punctuation, one per run
        /// start. In "Hi, there" the H opens word one, the comma ends it, the space is skipped and
        /// t opens word two, giving 2. A hyphen or apostrophe also splits a word.
        /// </summary>
        internal static void ExamineWorkItem(WorkItem workItem)
        {
            // The current algorithm is quick and dirty. It's optimized for speed.
            // See here to help optimize it for accuracy:
            // http://answers.google.com/answers/threadview/id/508181.html
            
            int wordCount = 0;
            bool inWord = false;
            String text = workItem.Text;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (inWord)
                {
                    if (Char.IsWhiteSpace(c) || Char.IsPunctuation(c))
                    {
                        inWord = false;
                    }
                }
                else
                {
                    if (!Char.IsWhiteSpace(c) && !Char.IsPunctuation(c))
                    {
                        wordCount++;
                        inWord = true;
                    }
                }
            }
            workItem.WordCount = wordCount;
        }




    }
}
