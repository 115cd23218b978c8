/*
 * Edits an ImageBrush in a brush editor dialog. The tile mode, stretch, opacity, viewbox, viewport
 * and the unit mode of each rect are kept as view model properties, and a change to any of them
 * rebuilds Brush from all of them through CreateBrush. OnActivate loads the brush being edited
 * into these properties, and a new image is chosen through the image selection dialog. The shared
 * _monitor opens an update scope around changes made in several steps, so setters skip their own
 * rebuilds and unit conversions and one CreateBrush runs at the end. Display sizes set from
 * outside are the scale for converting rects between relative and absolute units.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.ComponentModel.Composition;
using CalsaLix.Common.MVVM;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;

namespace ZentaRa.ViewModel.Dialogs.BrushEditors
{
    public class ImageViewModel : BrushEditorViewModelBase
    {
        /// <summary>
        /// Property-name keys used with GetValue and SetValue in the base view model's value store.
        /// </summary>
        public const string ViewportIsAbsoluteProperty = "ViewportIsAbsolute";
        public const string ViewboxIsAbsoluteProperty = "ViewboxIsAbsolute";
        public const string TileModeProperty = "TileMode";
        public const string StretchProperty = "Stretch";
        public const string ViewboxRectProperty = "ViewboxRect";
        public const string ViewportRectProperty = "ViewportRect";
        public const string OpacitProperty = "Opacity";
        public const string SourceImageProperty = "SourceImage";
        public const string ImageSizeProperty = "ImageSize";
        public const string SourceDisplayWidthProperty = "SourceDisplayWidth";
        public const string SourceDisplayHeightProperty = "SourceDisplayHeight";
        public const string BrushDisplayWidthProperty = "BrushDisplayWidth";
        public const string BrushDisplayHeightProperty = "BrushDisplayHeight";

        /// <summary>
        /// Project image that backs SourceImage; it is passed to the selection dialog as the
        /// preselected item and is cleared when the dialog returns no image.
        /// </summary>
        Model.PublisherImage _sourceImage;
        IImageManager _im;
        /// <summary>
        /// Only commands and the monitor are set up here; MEF assigns the imported services after
        /// construction, so they cannot be used in this constructor.
        /// </summary>
        public ImageViewModel()
        {
            SelectImageCommand = new BasicCommand("SelectImage", OnSelectImage);
            ResetViewboxCommand = new BasicCommand("ResetViewbox", OnResetViewbox);
            ResetViewportCommand = new BasicCommand("ResetViewbox", OnResetViewport);
            _sourceImage = null;
            _monitor = new UpdateMonitor();
        }
        
        [Import]
        public IDialogService DialogService { private get; set; }
        [Import]
        public IImageManager ImageManager
        {
            private get { return _im; }
            set { _im = value; }
        }
        [Import]
        public Services.IProjectService ProjectService { private get; set; }

        public ICommand SelectImageCommand { get; private set; }
        public ICommand ResetViewboxCommand { get; private set; }
        public ICommand ResetViewportCommand { get; private set; }

        /// <summary>
        /// Opens the image picker for the current project, and only a confirmed dialog changes
        /// anything. The SourceImage setter refreshes only ImageSize, so the brush has to be
        /// rebuilt explicitly here.
        /// </summary>
        internal void OnSelectImage()
        {
            var model = new Dialogs.SelectImageViewModel(ProjectService.CurrentProject, _sourceImage);

            if (DialogService.ShowDialog(model))
            {
                // A selection that is not a PublisherImage, including no selection, leaves
                // _sourceImage null and takes the else branch.
                _sourceImage = model.SelectedItem as Model.PublisherImage;
                if (_sourceImage != null)
                {
                    SourceImage = _sourceImage.Image;
                    CreateBrush();
                }
                else
                {
                    // No image selected, show nothing
                    SourceImage = null;
                    Brush = null;
                }
            }
        }

        /// <summary>
        /// Resets the viewbox to the whole image in relative units. Inside the update scope neither
        /// setter rebuilds the brush or converts the rect, so the rect stays exactly 0,0,1,1 and
        /// one CreateBrush runs at the end.
        /// </summary>
        internal void OnResetViewbox()
        {
            using (_monitor.Update())
            {
                ViewboxRect = new Rect(0, 0, 1, 1);
                ViewboxIsAbsolute = false;
                CreateBrush();
            }
        }

        /// <summary>
        /// Same reset as OnResetViewbox, applied to the viewport rect and its unit mode.
        /// </summary>
        internal void OnResetViewport()
        {
            using (_monitor.Update())
            {
                ViewportRect = new Rect(0, 0, 1, 1);
                ViewportIsAbsolute = false;
                CreateBrush();
            }
        }

        /// <summary>
        /// Builds a new ImageBrush from the current property values and assigns it to Brush,
        /// replacing the previous instance rather than changing it. Each bool flag selects Absolute
        /// when true and RelativeToBoundingBox otherwise.
        /// </summary>
        protected virtual void CreateBrush()
        {
            Brush = new ImageBrush(SourceImage)
            {
                TileMode = TileMode,
                Stretch = Stretch,
                Viewport = ViewportRect,
                ViewportUnits = ViewportIsAbsolute ? BrushMappingMode.Absolute : BrushMappingMode.RelativeToBoundingBox,
                Viewbox = ViewboxRect,
                ViewboxUnits = ViewboxIsAbsolute ? BrushMappingMode.Absolute : BrushMappingMode.RelativeToBoundingBox,
                Opacity = Opacity
            };
        }

        /// <summary>
        /// Switching the viewport between absolute and relative units rescales the current rect
        /// against the brush display size, so the tile keeps its place. The conversion runs only
        /// when SetValue reports a change and no update scope is open. Inside a scope, as in
        /// OnActivate, the flag is only stored, because the rect already arrives in matching units.
        /// </summary>
        public bool ViewportIsAbsolute
        {
            get { return GetValue<bool>(ViewportIsAbsoluteProperty); }
            set
            {
                if (SetValue(ViewportIsAbsoluteProperty, value) && !_monitor.IsUpdating)
                {
                    using (_monitor.Update())
                    {
                        if (value)
                        {
                            // For example, a relative rect 0.5,0,0.5,1 on a 200 by 100 brush
                            // display becomes 100,0,100,100.
                            ViewportRect = ConvertToAbsolute(ViewportRect, BrushDisplayWidth, BrushDisplayHeight);
                        }
                        else
                        {
                            ViewportRect = ConvertToRelative(ViewportRect, BrushDisplayWidth, BrushDisplayHeight);
                        }
                        CreateBrush();
                    }
                }
            }
        }

        /// <summary>
        /// Same as ViewportIsAbsolute, except that the viewbox is scaled against the source image
        /// display size, because it selects a part of the image rather than of the painted area.
        /// </summary>
        public bool ViewboxIsAbsolute
        {
            get { return GetValue<bool>(ViewboxIsAbsoluteProperty); }
            set
            {
                if (SetValue(ViewboxIsAbsoluteProperty, value) && !_monitor.IsUpdating)
                {
                    using (_monitor.Update())
                    {
                        if (value)
                        {
                            ViewboxRect = ConvertToAbsolute(ViewboxRect, SourceDisplayWidth, SourceDisplayHeight);
                        }
                        else
                        {
                            ViewboxRect = ConvertToRelative(ViewboxRect, SourceDisplayWidth, SourceDisplayHeight);
                        }
                        CreateBrush();
                    }
                }
            }
        }

        /// <summary>
        /// Tile mode, stretch, both rects and opacity follow one pattern: a changed value rebuilds
        /// the brush unless an update scope is open, and in that case whoever opened the scope
        /// calls CreateBrush.
        /// </summary>
        public TileMode TileMode
        {
            get { return GetValue<TileMode>(TileModeProperty); }
            set
            {
                if (SetValue(TileModeProperty, value))
                {
                    if (!_monitor.IsUpdating)
                    {
                        CreateBrush();
                    }
                }
            }
        }

        public Stretch Stretch
        {
            get { return GetValue<Stretch>(StretchProperty); }
            set
            {
                if (SetValue(StretchProperty, value))
                {
                    if (!_monitor.IsUpdating)
                    {
                        CreateBrush();
                    }
                }
            }
        }

        public Rect ViewboxRect
        {
            get { return GetValue<Rect>(ViewboxRectProperty); }
            set
            {
                if (SetValue(ViewboxRectProperty, value))
                {
                    if (!_monitor.IsUpdating)
                    {
                        CreateBrush();
                    }
                }
            }
        }

        public Rect ViewportRect
        {
            get { return GetValue<Rect>(ViewportRectProperty); }
            set
            {
                if (SetValue(ViewportRectProperty, value))
                {
                    if (!_monitor.IsUpdating)
                    {
                        CreateBrush();
                    }
                }
            }
        }

        public double Opacity
        {
            get { return GetValue<double>(OpacitProperty); }
            set
            {
                if (SetValue(OpacitProperty, value))
                {
                    if (!_monitor.IsUpdating)
                    {
                        CreateBrush();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only ImageSize, so callers rebuild the brush themselves. ImageSize is null
        /// when there is no image; otherwise both dimensions are rounded up and formatted with the
        /// current culture's n format, so 1024.4 by 768 reads 1,025.00×768.00 under en-US.
        /// </summary>
        public ImageSource SourceImage
        {
            get { return GetValue<ImageSource>(SourceImageProperty); }
            set
            {
                if (SetValue(SourceImageProperty, value))
                {
                    if (value == null)
                    {
                        ImageSize = null;
                    }
                    else
                    {
                        ImageSize = String.Format("{0:n}×{1:n}",Math.Ceiling(value.Width),Math.Ceiling(value.Height));
                    }
                }
            }
        }

        public string ImageSize
        {
            get { return GetValue<string>(ImageSizeProperty); }
            private set { SetValue(ImageSizeProperty, value); }
        }

        /// <summary>
        /// The four display sizes are set from outside and serve only as the scale for unit
        /// conversions; changing them neither rebuilds the brush nor rescales any rect.
        /// </summary>
        public double SourceDisplayWidth
        {
            get { return GetValue<double>(SourceDisplayWidthProperty); }
            set { SetValue(SourceDisplayWidthProperty, value); }
        }

        public double SourceDisplayHeight
        {
            get { return GetValue<double>(SourceDisplayHeightProperty); }
            set { SetValue(SourceDisplayHeightProperty, value); }
        }

        public double BrushDisplayWidth
        {
            get { return GetValue<double>(BrushDisplayWidthProperty); }
            set { SetValue(BrushDisplayWidthProperty, value); }
        }

        public double BrushDisplayHeight
        {
            get { return GetValue<double>(BrushDisplayHeightProperty); }
            set { SetValue(BrushDisplayHeightProperty, value); }
        }

        /// <summary>
        /// Multiplies each coordinate of a 0..1 rect by the display size, so 0.25,0.5,0.5,0.25 with
        /// 200 by 100 gives 50,50,100,25.
        /// </summary>
        internal static Rect ConvertToAbsolute(Rect relativeRect, double displayWidth, double displayHeight)
        {
            return new Rect(relativeRect.X * displayWidth, relativeRect.Y * displayHeight,
                relativeRect.Width * displayWidth, relativeRect.Height * displayHeight);
        }

        /// <summary>
        /// Inverse of ConvertToAbsolute: dividing 50,50,100,25 by 200 by 100 returns
        /// 0.25,0.5,0.5,0.25. A display dimension of 0 gives infinite or NaN coordinates through
        /// double division.
        /// </summary>
        internal static Rect ConvertToRelative(Rect absoluteRect, double displayWidth, double displayHeight)
        {
            return new Rect(absoluteRect.X / displayWidth, absoluteRect.Y / displayHeight,
                absoluteRect.Width / displayWidth, absoluteRect.Height / displayHeight);
        }

        /// <summary>
        /// The editor accepts only ImageBrush instances.
        /// </summary>
        protected override bool IsSupportedBrushType(Brush brush)
        {
            return (brush as ImageBrush) != null;
        }

        /// <summary>
        /// Copies the brush being edited into the view model, creating an empty ImageBrush when
        /// there is none. Everything runs inside one update scope, so the unit flags are stored
        /// without rescaling the rects. The closing CreateBrush then replaces Brush with a rebuilt
        /// copy.
        /// </summary>
        protected override void OnActivate()
        {
            using (_monitor.Update())
            {
                var b = Brush as ImageBrush;
                if (Brush == null)
                {
                    Brush = b = new ImageBrush();
                }
                if (b.ImageSource != null)
                {
                    // The image ID is read from the brush source to find the matching project
                    // image; an ID that no project image has leaves the editor without an image.
                    var imageId = CalsaLix.Common.MVVM.DocumentExtensions.SniperImage.GetImageId(b.ImageSource);
                    _sourceImage = ImageManager.GetImage(imageId) as Model.PublisherImage;
                    if (_sourceImage != null)
                        SourceImage = _sourceImage.Image;
                }
                Opacity = b.Opacity;
                Stretch = b.Stretch;
                TileMode = b.TileMode;
                ViewboxRect = b.Viewbox;
                ViewboxIsAbsolute = (b.ViewboxUnits == BrushMappingMode.Absolute);
                ViewportRect = b.Viewport;
                ViewportIsAbsolute = (b.ViewportUnits == BrushMappingMode.Absolute);
                CreateBrush();
            }
        }

        /// <summary>
        /// Update scope shared by the setters, the reset commands and OnActivate; while a scope is
        /// open, setters that test IsUpdating skip CreateBrush and the unit setters skip rect
        /// conversion.
        /// </summary>
        internal UpdateMonitor _monitor;
    }
}
