/*
 * Base view model for brush editors that stores a brush only when the subclass accepts its type.
 * Null or unsupported brushes are stored as null instead.
 */
using System.Windows.Media;
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.Dialogs.BrushEditors
{
  public abstract class BrushEditorViewModelBase : ViewModelBase
  {
    public const string BrushProperty = "Brush";

    public Brush Brush
    {
      get { return GetValue<Brush>(BrushProperty); }
      set
      {
        if (value != null && IsSupportedBrushType(value))
        {
          SetValue(BrushProperty, value);
        }
        else
        {
          SetValue(BrushProperty, null);
        }
      }
    }

    protected abstract bool IsSupportedBrushType(Brush brush);
  }
}
