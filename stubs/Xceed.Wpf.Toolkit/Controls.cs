// Plain stand-in for the Xceed WPF toolkit controls that TicketPrinter's dialogs use: text boxes
// in which a user types a number or a colour. It is not the toolkit and draws no spinner or
// palette.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.Core.Utilities;
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A text box whose text is read as a number of type T; text that is not one gives null.
    /// </summary>
    public class UpDownBase<T> : TextBox where T : struct
    {
        public T? Value
        {
            get
            {
                try
                {
                    return (T)Convert.ChangeType(Text, typeof(T), CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return null;
                }
                catch (OverflowException)
                {
                    return null;
                }
            }
            set
            {
                Text = value.HasValue ? Convert.ToString(value.Value, CultureInfo.CurrentCulture) : "";
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    public static class ColorUtilities
    {
        /// <summary>
        /// Reads a colour name or #RRGGBB text; anything else gives null.
        /// </summary>
        public static Color? parse(string text)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(text);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : UpDownBase<int> { }

    public class DecimalUpDown : UpDownBase<decimal> { }

    /// <summary>
    /// Only the type is named by the dialogs, as the item of RecentColors.
    /// </summary>
    public class ColorItem { }

    /// <summary>
    /// A text box for a colour name or #RRGGBB. SelectedColorChanged is raised whenever
    /// SelectedColor changes, whether the user typed it or code set it.
    /// </summary>
    public class ColorPicker : TextBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker), new PropertyMetadata(null, selectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        /// <summary>
        /// True while typed text sets SelectedColor, so that the text is not rewritten under the
        /// user's caret.
        /// </summary>
        private bool typing;

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public ObservableCollection<ColorItem> RecentColors { get; set; } = new ObservableCollection<ColorItem>();

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Color? typed = ColorUtilities.parse(Text);
            if (typed.HasValue)
            {
                typing = true;
                SelectedColor = typed;
                typing = false;
            }
        }

        private static void selectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            if (!picker.typing)
            {
                picker.Text = e.NewValue == null ? "" : e.NewValue.ToString();
            }
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, (Color?)e.NewValue, SelectedColorChangedEvent));
        }
    }
}
