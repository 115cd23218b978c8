using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;

namespace ZentaRa.View.Dialogs
{
  /// <summary>
  /// Interaction logic for EditLinkView.xaml
  /// </summary>
  public partial class EditLinkView : IHasPrivateMessenger
  {
    public EditLinkView()
    {
      InitializeComponent();
    }

    #region Implementation of IHasPrivateMessenger

    public IMessenger PrivateMessenger
    {
      set
      {
        this.RegisterForCloseDialogMessage(value);
      }
    }

    #endregion
  }

  public class LinkModeToBoolConverter : IValueConverter
  {
    /// <summary>
    /// Returns true when the bound enum value matches the enum member named by the converter
    /// parameter, for example to check a radio button.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string mode = parameter as string;
      // UnsetValue makes the binding fall back to its default instead of showing a wrong state.
      if (mode == null) return DependencyProperty.UnsetValue;
      // A null value throws here on GetType, and a parameter that names no member makes Enum.Parse
      // throw.
      if (!Enum.IsDefined(value.GetType(), value)) return DependencyProperty.UnsetValue;
      object paramValue = Enum.Parse(value.GetType(), mode);
      return paramValue.Equals(value);
    }

    /// <summary>
    /// Going back, the checked control writes its own mode; an unchecked control writes nothing,
    /// so it cannot undo the mode that another control has just set.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string mode = parameter as string;
      if (mode == null) return DependencyProperty.UnsetValue;
      if (!true.Equals(value)) return Binding.DoNothing;
      return Enum.Parse(targetType, mode);
    }
  }
}
