/*
 * A search box control whose template must supply a clear button and a text box. Any non-blank
 * SearchString sets ShowFiltered, and blank or null text clears it. The clear button resets
 * SearchString to null, which runs the same change callback. Focus given to the control is passed
 * on to the inner text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZentaRa.View.Browsers
{
  [TemplatePart(Name = "PART_ClearButton", Type = typeof(Button))]
  [TemplatePart(Name = "PART_SearchBox", Type = typeof(TextBox))]
  public class SearchBar : UserControl
  {
    private Button PART_ClearButton;
    private TextBox PART_SearchBox;

    public static readonly DependencyProperty ShowFilteredProperty =
      DependencyProperty.Register("ShowFiltered", typeof(bool), typeof(SearchBar),
      new UIPropertyMetadata(false));

    public bool ShowFiltered
    {
      get { return (bool)GetValue(ShowFilteredProperty); }
      set { SetValue(ShowFilteredProperty, value); }
    }

    public static readonly DependencyProperty SearchStringProperty =
      DependencyProperty.Register("SearchString", typeof(string), typeof(SearchBar),
      new FrameworkPropertyMetadata(null, OnSearchStringChanged));

    public string SearchString
    {
      get { return (string)GetValue(SearchStringProperty); }
      set { SetValue(SearchStringProperty, value); }
    }

    /// <summary>
    /// Whitespace-only text counts as blank, so "   " leaves ShowFiltered false.
    /// </summary>
    static void OnSearchStringChanged(DependencyObject dp, DependencyPropertyChangedEventArgs args)
    {
      SearchBar source = dp as SearchBar;
      if (source == null) { return; }

      if (string.IsNullOrWhiteSpace(source.SearchString))
      {
        source.ShowFiltered = false;
      }
      else
      {
        source.ShowFiltered = true;
      }
    }

    public SearchBar()
    {
      // Lets the control itself take focus, so a call to Focus on it reaches OnGotFocus and is
      // forwarded to the search box.
      Focusable = true;
    }

    public override void OnApplyTemplate()
    {
      PART_ClearButton = GetTemplateChild("PART_ClearButton") as Button;
      PART_SearchBox = GetTemplateChild("PART_SearchBox") as TextBox;

      if (PART_ClearButton == null)
      {
        throw new InvalidOperationException("Could not find template part PART_ClearButton");
      }
      if (PART_SearchBox == null)
      {
        throw new InvalidOperationException("Could not find template part PART_SearchBox");
      }

      PART_ClearButton.Click += PART_ClearButton_Click;
    }

    void PART_ClearButton_Click(object sender, RoutedEventArgs e)
    {
      SearchString = null;
    }

    protected override void OnGotFocus(RoutedEventArgs e)
    {
      base.OnGotFocus(e);

      // This is null until the template is applied, and before that focus stays on the control.
      if (PART_SearchBox != null)
      {
        PART_SearchBox.Focus();
      }
    }


  }
}
