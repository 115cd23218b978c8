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
            // A brush that is already set is kept; black is only the starting value when there is
            // none.
            if (Brush == null) Brush = new SolidColorBrush(Colors.Black);
        }
    }
}
