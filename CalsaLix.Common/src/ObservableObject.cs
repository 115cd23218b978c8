using System.Collections.Generic;
using System.ComponentModel;

namespace CalsaLix.Common
{
    /// <summary>
    /// Base for model objects that keep their property values in a store keyed by property name
    /// and raise PropertyChanged when a value changes.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns default(T) for a property that was never set.
        /// </summary>
        protected T GetValue<T>(string propertyName)
        {
            object value;
            lock (_values)
            {
                if (!_values.TryGetValue(propertyName, out value))
                    return default(T);
            }
            return (T)value;
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged; returns true only when the value changed.
        /// </summary>
        protected bool SetValue(string propertyName, object value)
        {
            lock (_values)
            {
                // A property never set counts as null, so storing null there is no change.
                object oldValue;
                _values.TryGetValue(propertyName, out oldValue);
                if (Equals(oldValue, value))
                    return false;
                _values[propertyName] = value;
            }
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
