using System.ComponentModel;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// One entry of a list of recent files.
    /// </summary>
    public class RecentFile : INotifyPropertyChanged
    {
        private bool _isPinned;

        public event PropertyChangedEventHandler PropertyChanged;

        public RecentFile(string file, bool isPinned)
        {
            File = file;
            _isPinned = isPinned;
        }

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string File { get; private set; }

        /// <summary>
        /// A pinned file stays in the list however many other files are touched.
        /// </summary>
        public bool IsPinned
        {
            get { return _isPinned; }
            internal set
            {
                if (_isPinned == value) return;
                _isPinned = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("IsPinned"));
                }
            }
        }
    }
}
