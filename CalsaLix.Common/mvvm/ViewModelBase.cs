using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// Base of every view model: a property store raising PropertyChanged, validation errors seen
    /// by the view through IDataErrorInfo, a private messenger shared with the view, activation and
    /// MEF composition.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo, IPartImportsSatisfiedNotification
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        private IMessenger _privateMessenger;

        public event PropertyChangedEventHandler PropertyChanged;

        protected ViewModelBase()
        {
        }

        /// <summary>
        /// The messenger shared by this view model and its view. Setting it calls OnSetMessenger.
        /// </summary>
        public IMessenger PrivateMessenger
        {
            get { return _privateMessenger; }
            set
            {
                _privateMessenger = value;
                OnSetMessenger();
            }
        }

        protected virtual void OnSetMessenger()
        {
        }

        #region Property store

        /// <summary>
        /// The stored value, or default(T) when the property was never set.
        /// </summary>
        protected T GetValue<T>(string propertyName)
        {
            object value;
            if (_values.TryGetValue(propertyName, out value) && value != null)
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged. Returns true only when the value changed; an
        /// unset property counts as holding its default value.
        /// </summary>
        protected bool SetValue(string propertyName, object value)
        {
            object oldValue;
            if (!_values.TryGetValue(propertyName, out oldValue) && value != null && value.GetType().IsValueType)
            {
                oldValue = Activator.CreateInstance(value.GetType());
            }

            if (Equals(oldValue, value))
            {
                return false;
            }

            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetValue<T>(string propertyName, T value, out T oldValue)
        {
            oldValue = GetValue<T>(propertyName);
            return SetValue(propertyName, value);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged even when the same value is set again.
        /// </summary>
        protected void SetValueForceNotification(string propertyName, object value)
        {
            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Records a validation error for the property; bound views re-read it through
        /// IDataErrorInfo.
        /// </summary>
        protected void SetError(string propertyName, string format, params object[] args)
        {
            string message = String.Format(format, args);
            string oldMessage;
            if (_errors.TryGetValue(propertyName, out oldMessage) && oldMessage == message)
            {
                return;
            }
            _errors[propertyName] = message;
            OnPropertyChanged(propertyName);
        }

        protected void ClearError(string propertyName)
        {
            if (_errors.Remove(propertyName))
            {
                OnPropertyChanged(propertyName);
            }
        }

        string IDataErrorInfo.Error
        {
            get { return String.Join(Environment.NewLine, _errors.Values); }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                string message;
                return _errors.TryGetValue(columnName, out message) ? message : null;
            }
        }

        #endregion

        #region Activation

        /// <summary>
        /// Calls OnActivate every time, also when already active.
        /// </summary>
        public void Activate()
        {
            OnActivate();
        }

        public void Deactivate()
        {
            OnDeactivate();
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        #endregion

        #region Composition

        /// <summary>
        /// Satisfies this instance's imports; does nothing when it was composed before.
        /// </summary>
        protected void Compose()
        {
            Composition.Compose(this);
        }

        public void OnImportsSatisfied()
        {
            HandleImportsSatisfied();
        }

        protected virtual void HandleImportsSatisfied()
        {
        }

        #endregion

        /// <summary>
        /// Asks the view to close its dialog with the given result.
        /// </summary>
        protected void CloseDialog(bool? dialogResult)
        {
            PrivateMessenger.Send(new CloseDialogMessage(dialogResult));
        }
    }
}
