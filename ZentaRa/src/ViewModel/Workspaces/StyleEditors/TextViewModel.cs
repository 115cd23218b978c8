using System.Windows;
using CalsaLix.Common.Model;

namespace ZentaRa.ViewModel.Workspaces.StyleEditors
{
    /// <summary>
    /// This is the view model for the "Text" style editor view.
    /// </summary>
    public class TextViewModel : StyleEditorViewModelBase
    {
        public TextViewModel(SniperStyle style)
            : base(style)
        {
        }
    }
}
