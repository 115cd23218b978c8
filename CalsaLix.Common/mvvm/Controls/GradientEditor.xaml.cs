/*
 * Lets the user change a gradient brush by editing its GradientStops collection directly, so every
 * change shows at once wherever that brush is used. The buttons add or remove stops and then
 * refresh stopsListBox. SelectedStop binds two-way by default and tells other controls which stop
 * to edit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Controls
{
    /// <summary>
    /// Edits the stops of a GradientBrush in place: each stop's offset, adding and removing
    /// stops. SelectedStop is the stop whose colour another control may edit, e.g.
    /// Color="{Binding SelectedStop.Color, ElementName=gradientEditor}".
    /// </summary>
    public partial class GradientEditor : UserControl
    {
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(GradientEditor),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBrushChanged));

        public static readonly DependencyProperty SelectedStopProperty =
            DependencyProperty.Register("SelectedStop", typeof(GradientStop), typeof(GradientEditor),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public GradientEditor()
        {
            InitializeComponent();
        }

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        public GradientStop SelectedStop
        {
            get { return (GradientStop)GetValue(SelectedStopProperty); }
            set { SetValue(SelectedStopProperty, value); }
        }

        /// <summary>
        /// A new brush drops the selection, since the old stop belongs to the previous brush.
        /// </summary>
        private static void OnBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((GradientEditor)sender).SelectedStop = null;
        }

        private void AddStop_Click(object sender, RoutedEventArgs e)
        {
            // A brush that is not a gradient, or a null Brush, leaves both buttons without effect.
            var brush = Brush as GradientBrush;
            if (brush == null)
                return;

            // The new stop sits in the middle of the gradient, at offset 0.5, and takes the
            // selected stop's colour, or white when nothing is selected.
            var stop = new GradientStop((SelectedStop != null) ? SelectedStop.Color : Colors.White, 0.5);
            brush.GradientStops.Add(stop);
            // The list box is told to re-read its items so the added stop is listed before it is
            // made the selected one.
            stopsListBox.Items.Refresh();
            SelectedStop = stop;
        }

        private void RemoveStop_Click(object sender, RoutedEventArgs e)
        {
            var brush = Brush as GradientBrush;
            if (brush == null || SelectedStop == null)
                return;

            brush.GradientStops.Remove(SelectedStop);
            stopsListBox.Items.Refresh();
            SelectedStop = null;
        }
    }
}
