using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// Finds and makes the view of a view model by name: the namespace part "ViewModel" becomes
    /// "View" and the type name's "ViewModel" suffix becomes "View", generic arity dropped
    /// (X.ViewModel.Y.FooViewModel`1 -> X.View.Y.FooView).
    /// </summary>
    public static class MappingService
    {
        /// <summary>
        /// The assemblies searched for views.
        /// </summary>
        public static IEnumerable<Assembly> ViewAssemblies { get; set; }

        /// <summary>
        /// Composes the view model, makes its view with the view model as DataContext and, when the
        /// view is IHasPrivateMessenger, gives view and view model one new Messenger.
        /// </summary>
        public static FrameworkElement CreateView(object viewModel)
        {
            Type viewType = GetViewType(viewModel.GetType());
            if (viewType == null)
            {
                throw new InvalidOperationException("No view found for view model " + viewModel.GetType().FullName);
            }

            var view = (FrameworkElement)Activator.CreateInstance(viewType);

            Composition.Compose(viewModel);

            var viewWithMessenger = view as IHasPrivateMessenger;
            if (viewWithMessenger != null)
            {
                var messenger = new Messenger();
                viewWithMessenger.PrivateMessenger = messenger;
                var viewModelBase = viewModel as ViewModelBase;
                if (viewModelBase != null)
                {
                    viewModelBase.PrivateMessenger = messenger;
                }
            }

            view.DataContext = viewModel;
            return view;
        }

        private static Type GetViewType(Type viewModelType)
        {
            string name = viewModelType.Name;
            int backtickIndex = name.IndexOf('`');
            if (backtickIndex >= 0)
            {
                name = name.Substring(0, backtickIndex);
            }
            if (name.EndsWith("ViewModel"))
            {
                name = name.Substring(0, name.Length - "Model".Length);
            }
            else
            {
                name = name + "View";
            }

            string viewNamespace = String.Join(".", viewModelType.Namespace.Split('.').Select(part => part == "ViewModel" ? "View" : part));
            string viewName = viewNamespace + "." + name;

            return ViewAssemblies
                .Select(assembly => assembly.GetType(viewName))
                .FirstOrDefault(type => type != null);
        }
    }
}
