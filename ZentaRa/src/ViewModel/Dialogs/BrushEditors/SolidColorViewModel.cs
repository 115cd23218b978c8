using System.ComponentModel.Composition;
using System.Windows.Media;

namespace ZentaRa.ViewModel.Dialogs.BrushEditors
{
    public class SolidColorViewModel : BrushEditorViewModelBase
    {
        public SolidColorViewModel()
        {

        }

        protected override bool IsSupportedBrushType(Brush brush)
        {
            return brush is SolidColorBrush;
        }

        protected override void OnActivate()
        {
            // A brush that is already set keeps its colour; black is only the starting value when
            // there is none. The view edits the colour of a copy, as a brush from a style is frozen.
            if (Brush == null) Brush = new SolidColorBrush(Colors.Black);
            else Brush = Brush.Clone();
        }
    }
}
