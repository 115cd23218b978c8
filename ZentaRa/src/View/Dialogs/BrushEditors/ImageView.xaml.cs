/*
 * Code-behind for the image brush editor view; its constructor only loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using CalsaLix.Common.MVVM.Controls;

namespace ZentaRa.View.Dialogs.BrushEditors
{
    public partial class ImageView : UserControl
    {
        public ImageView()
        {
            InitializeComponent();
        }
    }
}
