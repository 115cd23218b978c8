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
    /// present once activated.
    /// </summary>
    protected override void OnActivate()
    {
      if (Brush == null)
      {
        Brush = new LinearGradientBrush(Colors.Black,Colors.White, 90);
      }
    }
  }
}
