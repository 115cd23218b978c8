/*
 * Code-behind for the search bar; it only loads its markup.
 */
using System.Windows.Controls;

namespace ZentaRa.View
{
  public partial class SearchBar : UserControl
  {
    public SearchBar()
    {
      InitializeComponent();
    }
  }

}
