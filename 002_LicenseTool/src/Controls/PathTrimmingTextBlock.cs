/*
 * TextBlock that shows a file path, set through the Path dependency property, and trims it with an
 * ellipsis where it is too wide; the tooltip can still show the whole path.
 */
using System.Windows;
using System.Windows.Controls;

namespace LicenseTool.Controls
{
    public class PathTrimmingTextBlock : TextBlock
    {
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(nameof(Path), typeof(string), typeof(PathTrimmingTextBlock), new PropertyMetadata(null, OnPathChanged));

        public PathTrimmingTextBlock()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
        }

        public string Path
        {
            get => (string) GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }

        private static void OnPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PathTrimmingTextBlock) d).Text = (string) e.NewValue;
        }
    }
}
