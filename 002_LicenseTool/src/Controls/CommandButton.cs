/*
 * Button subclass that carries Title and Description text as dependency properties, so both can be
 * set in XAML, bound or styled. The static constructor overrides the default style key with this
 * type, so the control's look comes from a theme style keyed to CommandButton instead of Button's
 * style.
 */
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool.Controls
{
    public class CommandButton : Button
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(CommandButton), new UIPropertyMetadata(null));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(CommandButton), new UIPropertyMetadata(null));

        static CommandButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandButton), new FrameworkPropertyMetadata(typeof(CommandButton)));
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
    }
}
