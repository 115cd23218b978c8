using System;

namespace ZentaRa.Services
{
    public partial class DocumentAnalysisService
    {
        /// <summary>
        /// Work item for a count made on the calling thread: no sync token and no callback.
        /// </summary>
        internal class SynchronousWorkItem : WorkItem
        {
            public SynchronousWorkItem(String text)
                : base(null, text)
            {
            }
        }
    }
}
