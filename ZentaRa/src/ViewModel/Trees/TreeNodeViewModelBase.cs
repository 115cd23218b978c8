/*
 * Base for tree node view models: text, selection, expansion, renaming and focus state kept in the
 * ViewModelBase value store under the name constants, plus a hook subclasses override to react to
 * text changes.
 */
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.Trees
{
    public abstract class TreeNodeViewModelBase : ViewModelBase
    {
        /// <summary>
        /// These names are the storage keys passed to GetValue and SetValue for each property.
        /// </summary>
        public const string
            TextProperty = "Text",
            IsSelectedProperty = "IsSelected",
            IsExpandedProperty = "IsExpanded",
            IsRenamingProperty = "IsRenaming",
            IsFocusedProperty = "IsFocused";

        protected TreeNodeViewModelBase(string text)
        {
            Text = text;
        }

        public string Text
        {
            get { return GetValue<string>(TextProperty); }
            set
            {
                // OnTextChanged runs only when SetValue returns true, which the constructor's
                // assignment can already trigger.
                if (SetValue(TextProperty, value))
                    OnTextChanged(value);
            }
        }

        protected virtual void OnTextChanged(string newValue)
        {
        }

        public bool IsSelected
        {
            get { return GetValue<bool>(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsExpanded
        {
            get { return GetValue<bool>(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public bool IsRenaming
        {
            get { return GetValue<bool>(IsRenamingProperty); }
            set { SetValue(IsRenamingProperty, value); }
        }

        public bool IsFocused
        {
            get { return GetValue<bool>(IsFocusedProperty); }
            set { SetValue(IsFocusedProperty, value); }
        }

        /// <summary>
        /// Only turns IsRenaming on; turning it off is left to whoever sets the property.
        /// </summary>
        public void StartRenaming()
        {
            IsRenaming = true;
        }
    }
}
