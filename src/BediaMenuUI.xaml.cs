using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BediaNV
{
    /// <summary>
    ///     Interaction logic for BediaMenuUI.xaml
    /// </summary>
    public partial class BediaMenuUI : UserControl
    {
        private short miTop;
        public BediaItem Bediaitem;
        private Storyboard sbNowPlaying;

        /// <summary>
        /// The foreground colours the icon, title, status icon and both outlines, and the
        /// background fills both circles.
        /// </summary>
        public BediaMenuUI(string Title, BediaItem bediaitem, SolidColorBrush ForegroundColor,
            SolidColorBrush BackgroundColor)
        {
            InitializeComponent();

            try
            {
                Bediaitem = bediaitem;
                // The parameter Title hides the TextBlock field, so "this." is needed to reach the
                // control.
                this.Title.Text = Title;
                IconBackground.Opacity = 1;

                Icon.Fill = ForegroundColor;
                this.Title.Foreground = ForegroundColor;

                StatusIcon.Fill = ForegroundColor;
                StatusIconBackground.Fill = BackgroundColor;
                StatusIconBackground.Stroke = ForegroundColor;

                IconBackground.Fill = BackgroundColor;
                IconBackground.Stroke = ForegroundColor;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public short Top
        {
            get { return miTop; }
            set { miTop = value; }
        }

        public void NowPlaying(PathGeometry Icon)
        {
            try
            {
                // The parameter Icon hides the Icon field, so the passed geometry goes to
                // StatusIcon. StatusIcon starts at Opacity 0, so the marker stays hidden until
                // this runs.
                StatusIcon.Data = Icon;

                //Storyboard is used to play it.
                sbNowPlaying = new Storyboard();

                DoubleAnimation da = new DoubleAnimation();
                // With AutoReverse the marker fades in over 1348 ms and back out over 1348 ms, so
                // one full pulse takes about 2.7 seconds.
                da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 1348)); //miliseconds it will take to fade complte
                da.From = 0; //Value to start at, 0 = completly transparent, (opacity)
                da.To = 1; //Value to end at,   1 = completly visible (opacity)
                da.AutoReverse = true; //Automatically play in reverse once done
                da.RepeatBehavior = RepeatBehavior.Forever; //Repeat until stopped.

                //Tell the animation what object and property to change
                Storyboard.SetTarget(da, StatusIcon);
                Storyboard.SetTargetProperty(da, new PropertyPath(OpacityProperty));

                //Add animation to the storyboard
                sbNowPlaying.Children.Add(da);

                //Play the storyboard
                sbNowPlaying.Begin();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
