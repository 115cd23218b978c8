/*
 * Tree node base with a typed Children collection; its setter is protected, so only subclasses
 * assign it.
 */
using System.Collections.ObjectModel;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;

namespace ZentaRa.ViewModel.Trees
{
  public abstract class TreeNodeViewModelBase<TChild> : TreeNodeViewModelBase
  where TChild : TreeNodeViewModelBase
  {
    public TreeNodeViewModelBase(string text) : base(text)
    {
    }

    public ObservableCollection<TChild> Children { get; protected set; }
  }
}
