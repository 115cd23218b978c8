/*
 * View model for an image properties dialog with one value, the horizontal alignment, kept in the
 * base class's property store under the HorizontalAlignment key.
 */
using ZentaRa.Model;
using CalsaLix.Common.MVVM;
using System.Windows;

namespace ZentaRa.ViewModel.Dialogs
{
    public class ImagePropertiesViewModel : ViewModelBase
    {
        public const string HorizontalAlignmentProperty = "HorizontalAlignment";

        public ImagePropertiesViewModel()
        {
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return GetValue<HorizontalAlignment>(HorizontalAlignmentProperty); }
            set { SetValue(HorizontalAlignmentProperty, value); }
        }
    }
}
