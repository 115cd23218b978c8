/*
 * A style editor that adds nothing to its base and hands the style straight through.
 */
using CalsaLix.Common.Model;

namespace ZentaRa.ViewModel.Workspaces.StyleEditors
{
  public class SectionViewModel : StyleEditorViewModelBase
  {
    public SectionViewModel(SniperStyle style)
      : base(style)
    {
    }
  }
}
