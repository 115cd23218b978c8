using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZentaRa.View
{
	/// <summary>
	/// Interaction logic for ColorPicker.xaml
	/// </summary>
	public partial class ColorPicker : UserControl
	{
		public ColorPicker()
		{
			this.InitializeComponent();
			// Default palette; callers may replace it with any enumerable of Color values.
			this.StandardPalette = new Color[]
			{
				Colors.Black,
				Colors.White,
				Colors.Red,
				Colors.Green,
				Colors.Blue,
				Colors.Yellow,
				Colors.Orange
			};
		}

		/// <summary>
		/// Closes the palette when the control loses mouse capture, for example on a click
		/// elsewhere.
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			base.OnLostMouseCapture(e);

			this.IsExpanded = false;
		}

		public Color SelectedColor
		{
			get { return (Color)this.GetValue(SelectedColorProperty); }
			set { this.SetValue(SelectedColorProperty, value); }
		}

		// Using a DependencyProperty as the backing store for SelectedColor.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker), new FrameworkPropertyMetadata(Colors.Salmon, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public bool IsExpanded
		{
			get { return (bool)this.GetValue(IsExpandedProperty); }
			set { this.SetValue(IsExpandedProperty, value); }
		}

		// Using a DependencyProperty as the backing store for IsExpanded.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ColorPicker), new UIPropertyMetadata(false));

		public System.Collections.IEnumerable StandardPalette
		{
			get { return (System.Collections.IEnumerable)this.GetValue(StandardPaletteProperty); }
			set { this.SetValue(StandardPaletteProperty, value); }
		}

		// Using a DependencyProperty as the backing store for StandardPalette.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty StandardPaletteProperty = DependencyProperty.Register("StandardPalette", typeof(System.Collections.IEnumerable), typeof(ColorPicker), new UIPropertyMetadata(null));

		/// <summary>
		/// A click on the swatch toggles the popup, so a second click closes it again.
		/// </summary>
		private void currentColorCanvas_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.IsExpanded = !this.IsExpanded;
		}

		/// <summary>
		/// The list box's SelectedItem is already bound to SelectedColor; this only closes the
		/// popup after a pick.
		/// </summary>
		private void standardPaletteListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.IsExpanded = false;
		}
	}
}
