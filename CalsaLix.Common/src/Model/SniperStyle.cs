using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;

namespace CalsaLix.Common.Model
{
    /// <summary>
    /// A named style of a book. Kept in the project's styles ResourceDictionary under Key, or
    /// under its TargetType when it is the default style of its target.
    /// </summary>
    public class SniperStyle : Style, INotifyPropertyChanged, IHasId
    {
        private StyleTarget _target;
        private string _name;
        private int _id;
        private bool _isDefault;

        public event PropertyChangedEventHandler PropertyChanged;

        public SniperStyle()
        {
        }

        public SniperStyle(StyleTarget target, string name, int id)
            : this(target, name, id, false)
        {
        }

        /// <summary>
        /// A working copy is the clone that documents use; edits go to its base style.
        /// </summary>
        public SniperStyle(StyleTarget target, string name, int id, bool isWorkingCopy)
        {
            _target = target;
            _name = name;
            _id = id;
            IsWorkingCopy = isWorkingCopy;
            TargetType = GetTargetType(target);
        }

        public StyleTarget Target
        {
            get { return _target; }
            set
            {
                if (_target == value) return;
                _target = value;
                OnPropertyChanged("Target");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                if (_isDefault == value) return;
                _isDefault = value;
                OnPropertyChanged("IsDefault");
            }
        }

        public bool IsWorkingCopy { get; private set; }

        /// <summary>
        /// Resource key of this style when it is not a default style.
        /// </summary>
        public object Key
        {
            get { return GetKey(Id); }
        }

        public static object GetKey(int id)
        {
            return "SniperStyle" + id;
        }

        private static Type GetTargetType(StyleTarget target)
        {
            switch (target)
            {
                case StyleTarget.Section: return typeof(FlowDocument);
                case StyleTarget.Paragraph: return typeof(Paragraph);
                case StyleTarget.Heading: return typeof(Paragraph);
                case StyleTarget.Text: return typeof(Run);
                default: throw new NotSupportedException("StyleTarget " + target);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
