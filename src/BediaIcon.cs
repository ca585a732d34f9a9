using System;
using System.Windows;
using System.Windows.Media;

namespace BediaNV
{
    /// <summary>
    /// The shapes and margins of the titlebar icon: a foreground glyph over a background outline.
    /// </summary>
    public class BediaIcon
    {
        public Geometry ForegroundData { get; set; }
        public Geometry BackgroundData { get; set; }
        public Thickness Margin { get; set; }
        public Thickness BackgroundMargin { get; set; }
        public double StrokeThickness { get; set; }
    }
}
