/*
 * Lets XAML bind a SniperStyle to a ComboBox through the attached SelectedStyle property: each
 * change looks up the listed style with the same Id and makes it the selected item, and any other
 * kind of ItemsControl raises NotSupportedException.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalsaLix.Common.Model;

namespace ZentaRa.View
{
    public static class StyleExtensions
    {
        public static readonly DependencyProperty SelectedStyleProperty =
            DependencyProperty.RegisterAttached("SelectedStyle", typeof(SniperStyle), typeof(StyleExtensions),
                                        new FrameworkPropertyMetadata(null, OnSelectedStyleChanged));

        public static SniperStyle GetSelectedStyle(DependencyObject obj)
        {
            return (SniperStyle)obj.GetValue(SelectedStyleProperty);
        }

        public static void SetSelectedStyle(DependencyObject obj, SniperStyle value)
        {
            obj.SetValue(SelectedStyleProperty, value);
        }

        private static void OnSelectedStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var itemsControl = sender as ItemsControl;
            if (sender == null)
                return;

            var style = args.NewValue as SniperStyle;
            // Matching is by Id, not by reference, so a separately loaded copy of a style still
            // selects the listed instance; a null value or an Id with no match selects nothing.
            var item = (style != null) ? itemsControl.Items.Cast<SniperStyle>().FirstOrDefault(s => s.Id == style.Id) : null;

            if (itemsControl is ComboBox)
                (itemsControl as ComboBox).SelectedItem = item;
            else
                throw new NotSupportedException("source " + itemsControl.GetType().Name);
        }
    }
}
