using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using ZentaRa.Model;
using ZentaRa.Services;
using ZentaRa.ViewModel.Dialogs;

namespace ZentaRa.ViewModel.Workspaces.StyleEditors
{
    /// <summary>
    /// This is a base class for any element that can have a set of properties which are stored as a style.
    /// </summary>
    public abstract class StyleEditorViewModelBase : ViewModelBase
    {
        public const string FontSizeProperty = "FontSize";
        public const string FontProperty = "Font";
        public const string TextColorProperty = "TextColor";
        public const string BackgroundBrushProperty = "BackgroundBrush";
        public const string SampleStyleProperty = "SampleStyle";


        [Import]
        public IProjectService ProjectService { private get; set; }

        [Import]
        public IFontService FontService { private get; set; }

        [Import]
        public IDialogService DialogService { private get; set; }


        SniperStyle _style;

        protected StyleEditorViewModelBase(SniperStyle style)
        {
            _style = style;

            // Sizes offered in the picker; a size read from the style need not be in this list.
            FontSizes = new List<double> { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

            //read the current values
            Font = GetCurrentValue<FontFamily>(FontFamilyDependencyProperty);
            // Each setter below runs UpdateSetter, but imports are not yet satisfied in the
            // constructor, so ProjectService is null and the style is left untouched while the
            // current values are read.
            FontSize = GetCurrentValue<double>(FontSizeDependencyProperty);
            // Only a SolidColorBrush has a single color; a gradient or image brush, or a null one,
            // reads as Transparent, and writing TextColor afterwards replaces it with a solid
            // brush.
            TextColor = GetColor(GetCurrentValue<Brush>(TextColorDependencyProperty));
            BackgroundBrush = GetCurrentValue<Brush>(BackgroundColorDependencyProperty);

            EditBackgroundBrushCommand = new BasicCommand("EditBackgroundBrush", OnEditBackgroundBrush);
        }

        public ICommand EditBackgroundBrushCommand { get; private set; }

        protected override void HandleImportsSatisfied()
        {
            //we apply our changes to a clone of the style and use the clone to display the sample
            SampleStyle = ProjectService.CloneStyle(Style);

            Fonts = FontService.GetFonts();
        }

        Color GetColor(Brush brush)
        {
            SolidColorBrush scb = brush as SolidColorBrush;
            if (scb == null)
                return Colors.Transparent;

            return scb.Color;
        }

        public SniperStyle Style
        {
            get
            {
                return _style;
            }
        }

        public List<double> FontSizes { get; private set; }

        public double FontSize
        {
            get { return GetValue<double>(FontSizeProperty); }
            set
            {
                // SetValue returns false for an unchanged value, so assigning the same size does
                // not touch the style.
                if (SetValue(FontSizeProperty, value))
                {
                    UpdateSetter(FontSizeDependencyProperty, value);
                }
            }
        }

        public IEnumerable<FontFamily> Fonts { get; private set; }

        public FontFamily Font
        {
            get { return GetValue<FontFamily>(FontProperty); }
            set
            {
                if (SetValue(FontProperty, value))
                {
                    UpdateSetter(FontFamilyDependencyProperty, value);
                }
            }
        }

        public Color TextColor
        {
            get { return GetValue<Color>(TextColorProperty); }
            set
            {
                if (SetValue(TextColorProperty, value))
                {
                    // A new SolidColorBrush is made on every change; equal colors are filtered by
                    // SetValue before this runs.
                    UpdateSetter(TextColorDependencyProperty, new SolidColorBrush(value));
                }
            }
        }

        public Brush BackgroundBrush
        {
            get { return GetValue<Brush>(BackgroundBrushProperty); }
            set
            {
                if (SetValue(BackgroundBrushProperty, value))
                {
                    UpdateSetter(BackgroundColorDependencyProperty, value);
                }
            }
        }

        public Style SampleStyle
        {
            get { return GetValue<Style>(SampleStyleProperty); }
            // Notification is forced because UpdateStyleSetter may hand back the same Style
            // instance, and a bound sample must still refresh.
            set { SetValueForceNotification(SampleStyleProperty, value); }
        }

        /// <summary>
        /// Update the setter in the current style with the given property and value.
        /// </summary>
        protected void UpdateSetter(DependencyProperty property, object value)
        {
            // ProjectService will be <null> when designing
            if (ProjectService != null)
            {
                // The returned style is stored as the new sample, so each change replaces what the
                // preview binds to.
                SampleStyle = ProjectService.UpdateStyleSetter(Style, property, value);
            }
        }

        /// <summary>
        /// Return the current value of the style setter for a given property, or the default if
        /// no setter is defined for it.
        /// </summary>
        protected T GetCurrentValue<T>(DependencyProperty property)
        {
            // CastOrDrop keeps only Setter entries, so other SetterBase items such as event
            // setters are skipped; where several setters target the property the first one wins.
            var setter = (from s in Style.Setters.CastOrDrop<Setter>()
                          where s.Property == property
                          select s).FirstOrDefault();

            if (setter == null)
                return (T) property.DefaultMetadata.DefaultValue;

            return (T) setter.Value;
        }

        private void OnEditBackgroundBrush()
        {
            // The dialog starts from the current background brush; cancelling leaves it unchanged.
            SelectBrushViewModel model = new SelectBrushViewModel(ProjectService.CurrentProject, this.BackgroundBrush);
            if (DialogService.ShowDialog(model))
            {
                this.BackgroundBrush = model.Brush;
            }
        }

        /// <summary>
        /// Return the dependency property for storing the font. Subclasses can override this to
        /// support additional elements.
        /// </summary>
        protected virtual DependencyProperty FontFamilyDependencyProperty
        {
            get
            {
                return TextElement.FontFamilyProperty;
            }
        }

        /// <summary>
        /// Return the dependency property for storing the font size. Subclasses can override this to
        /// support additional elements.
        /// </summary>
        protected virtual DependencyProperty FontSizeDependencyProperty
        {
            get
            {
                return TextElement.FontSizeProperty;
            }
        }

        /// <summary>
        /// Return the dependency property for storing the text color. Subclasses can override this to
        /// support additional elements.
        /// </summary>
        protected virtual DependencyProperty TextColorDependencyProperty
        {
            get
            {
                return TextElement.ForegroundProperty;
            }
        }

        /// <summary>
        /// Return the dependency property for storing the background color. Subclasses can override this to
        /// support additional elements.
        /// </summary>
        protected virtual DependencyProperty BackgroundColorDependencyProperty
        {
            get
            {
                return TextElement.BackgroundProperty;
            }
        }
    }
}
