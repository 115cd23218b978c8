/*
 * View model for a brush picker that keeps one editor per brush kind and shows the one that
 * matches the selected type. The starting brush's class sets the initial type. Changing the type
 * swaps CurrentEditor, hands it the current Brush and activates it. Selecting copies the chosen
 * editor's brush into Brush, or null for None, then closes the dialog with a true result.
 */
using ZentaRa.Model;
using ZentaRa.ViewModel.Dialogs.BrushEditors;
using CalsaLix.Common.MVVM;
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace ZentaRa.ViewModel.Dialogs
{
   public class SelectBrushViewModel : ViewModelBase
   {
      public const string BrushProperty        = "Brush";
      public const string BrushTypeProperty    = "BrushType";
      public const string CurrentEditorProperty = "CurrentEditor";

      /// <summary>
      /// The three editors last as long as the dialog. Each type switch sets the active editor's
      /// Brush to this view model's Brush before activating it.
      /// </summary>
      GradientViewModel _gradientVM = new GradientViewModel();
      ImageViewModel _imageVM = new ImageViewModel();
      SolidColorViewModel _solidVM = new SolidColorViewModel();

      public SelectBrushViewModel(Project project, Brush brush)
      {
         // Composed first so their imports are ready before the BrushType setter activates one of
         // them.
         Composition.Compose(_gradientVM, _imageVM, _solidVM);

         SelectBrushCommand = new BasicCommand("SelectBrush", OnSelectBrush);

         // Brush is set before BrushType so the setter passes the starting brush on to the editor.
         Brush = brush;
         // A brush of any other class, such as a drawing or visual brush, throws.
         if (brush == null)
            BrushType = BrushType.None;
         else if (brush is SolidColorBrush)
            BrushType = BrushType.Solid;
         else if (brush is GradientBrush)
            BrushType = BrushType.Gradient;
         else if (brush is ImageBrush)
            BrushType = BrushType.Image;
         else
            throw new NotSupportedException("Unsupported brush type: " + brush.GetType());
      }

      public ICommand SelectBrushCommand { get; private set; }


      public Brush Brush
      {
         get { return GetValue<Brush>(BrushProperty); }
         set { SetValue(BrushProperty, value); }
      }

      public BrushType BrushType
      {
         get { return GetValue<BrushType>(BrushTypeProperty); }
         set
         {
            if (SetValue(BrushTypeProperty, value))
            {
               switch(value)
               {
                  case BrushType.Solid:
                     CurrentEditor = _solidVM;
                     break;
                  case BrushType.Gradient:
                     CurrentEditor = _gradientVM;
                     break;
                  case BrushType.Image:
                     CurrentEditor = _imageVM;
                     break;
                  default:
                     CurrentEditor = null;
                     break;
               }

               if (CurrentEditor != null)
               {
                  // Within this class Brush changes only in OnSelectBrush, so every editor starts
                  // from the original brush.
                  CurrentEditor.Brush = Brush;
                  CurrentEditor.Activate();
               }
            }
         }
      }

      public BrushEditorViewModelBase CurrentEditor
      {
         get { return GetValue<BrushEditorViewModelBase>(CurrentEditorProperty); }
         set { SetValue(CurrentEditorProperty, value); }
      }


      /// <summary>
      /// Unlike the switch in the BrushType setter, this one has no default, so an unlisted type
      /// leaves Brush untouched.
      /// </summary>
      private void OnSelectBrush()
      {
         switch (BrushType)
         {
            case BrushType.None:
               Brush = null;
               break;
            case BrushType.Solid:
               Brush = _solidVM.Brush;
               break;
            case BrushType.Gradient:
               Brush = _gradientVM.Brush;
               break;
            case BrushType.Image:
               Brush = _imageVM.Brush;
               break;
         }

         this.CloseDialog(true);
      }
   }
}
