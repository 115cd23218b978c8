using System;
using System.Windows;
using System.Windows.Controls;

namespace ZentaRa.View.Workspaces
{
  /// <summary>
  /// Interaction logic for ProjectDetailsView.xaml
  /// </summary>
  public partial class ProjectDetailsView : UserControl
  {
    public ProjectDetailsView()
    {
      InitializeComponent();
    }

    void CopyrightTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      InsertCButton.IsEnabled = true;
    }

    void CopyrightTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      InsertCButton.IsEnabled = false;
    }

    void InsertCButton_Click(object sender, RoutedEventArgs e)
    {
      int selectionStart = CopyrightTextBox.SelectionStart;
      int selectionLength = CopyrightTextBox.SelectionLength;

      // This only acts when nothing is selected. Text "abc" with the caret at 1 becomes "a©bc",
      // and the caret moves to 2, just after the sign.
      if (selectionLength == 0)
      {
        CopyrightTextBox.Text = String.Format("{0}©{1}",
          CopyrightTextBox.Text.Substring(0, selectionStart),
          CopyrightTextBox.Text.Substring(selectionStart));
        CopyrightTextBox.SelectionStart = selectionStart + 1;
        CopyrightTextBox.SelectionLength = 0;
      }
    }
  }
}
