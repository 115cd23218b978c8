/*
 * Document analysis contracts: a callback-based per-document word count, text extraction, and a
 * cancellable project-wide word total.
 */
using System;
using System.Windows.Documents;
using CalsaLix.Common.Model;
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface IDocumentAnalysisResults
    {
        int WordCount { get; }
    }

    public interface IDocumentAnalysisService
    {
        void StartAnalysis(FlowDocument document, object syncToken, Action<IDocumentAnalysisResults> onComplete);
        string GetText(FlowDocument document);
        /// <summary>
        /// ProjectDetailsViewModel starts this on activation and stops it with CancelTotalWordCount
        /// on deactivation.
        /// </summary>
        void GetTotalWordCount(Project project, Action<int> onProgress);
        void CancelTotalWordCount();
    }
}
