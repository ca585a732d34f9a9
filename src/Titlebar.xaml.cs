/*
 * Lets callers restyle a titlebar user control after it is built. One method applies a single size
 * to the text, the bar row, the icon column and two rectangles. Another sets the main element's
 * opacity, another paints every part with a background and a foreground brush, and another copies
 * icon geometry and margins from a BediaIcon. The methods share no state and can be called in any
 * order, since each writes straight to named XAML elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BediaNV
{
    public partial class Titlebar : UserControl
    {
        public Titlebar() { InitializeComponent(); }

        /// <summary>
        /// The byte type keeps the size in 0–255. The same value sets the row height and the icon
        /// column width, so the icon cell stays square and matches the text height.
        /// </summary>
        public void SetFontSize(byte Size)
        {
            try
            {
                TitlebarTitle.FontSize = Size;
                TitlebarCountX.FontSize = Size;
                TitlebarCountOf.FontSize = Size;
                TitlebarCountY.FontSize = Size;
                rowTitlebar.Height = new GridLength(Size);
                colIcon.Width = new GridLength(Size);
                rectTitlebarPageUpDown.Height = Size;
                rectTitlebarSpeech.Height = Size;
            }
            catch (Exception) { throw; }
        }

        public void SetOpacity(double Opacity)
        {
            try { TitlebarMain.Opacity = Opacity; }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// The icon backdrop is filled with the background brush and outlined with the foreground
        /// brush, so the icon sits on the bar colour inside a foreground-coloured ring.
        /// </summary>
        public void SetColors(SolidColorBrush BackgroundColor, SolidColorBrush ForegroundColor)
        {
            try
            {
                Icon.Fill = ForegroundColor;
                TitlebarMain.Background = BackgroundColor;
                TitlebarTitle.Foreground = ForegroundColor;
                TitlebarCountX.Foreground = ForegroundColor;
                TitlebarCountOf.Foreground = ForegroundColor;
                TitlebarCountY.Foreground = ForegroundColor;
                TitlebarPageUpDown.Fill = ForegroundColor;
                TitlebarSpeech.Fill = ForegroundColor;
                IconBackground.Fill = BackgroundColor;
                IconBackground.Stroke = ForegroundColor;
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// The icon is drawn as two stacked paths: a foreground glyph and a backdrop shape, each
        /// with its own margin. Only the backdrop takes the stroke thickness.
        /// </summary>
        public void SetIcon(BediaIcon bediaIcon)
        {
            try
            {
                Icon.Data = bediaIcon.ForegroundData;
                Icon.Margin = bediaIcon.Margin; 

                IconBackground.Data = bediaIcon.BackgroundData;                
                IconBackground.StrokeThickness = bediaIcon.StrokeThickness;
                IconBackground.Margin = bediaIcon.BackgroundMargin;
            }

            catch (Exception) { throw; }
        }

    }
}
