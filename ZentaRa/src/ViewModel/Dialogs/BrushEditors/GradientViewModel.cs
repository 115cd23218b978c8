using System.Windows.Media;

namespace ZentaRa.ViewModel.Dialogs.BrushEditors
{
  public class GradientViewModel : BrushEditorViewModelBase
  {
    protected override bool IsSupportedBrushType(Brush brush)
    {
      return brush is GradientBrush ; 
    }

    /// <summary>
    /// A fresh editor starts with a black-to-white gradient at 90 degrees, so a brush is always
    /// present once activated. A brush that is already set is edited as a copy, as a brush from a
    /// style is frozen.
    /// </summary>
    protected override void OnActivate()
    {
      if (Brush == null)
      {
        Brush = new LinearGradientBrush(Colors.Black,Colors.White, 90);
      }
      else Brush = Brush.Clone();
    }
  }
}
