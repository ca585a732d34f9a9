/*
 * A WPF navigation control with square left and right buttons that fades itself out after a period
 * of inactivity. A background worker waits for a fixed time and, if the wait is not cancelled, an
 * opacity animation hides the control. SleepReset cancels a running wait, and the completion
 * handler then starts a new one, so each reset restarts the full countdown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BediaNV
{
    public partial class BediaNavigation : UserControl
    {
        /// <summary>
        /// SleepStart, SleepReset and the completion handler all share this one worker.
        /// RunWorkerAsync throws if the worker is already busy, which is why SleepReset cancels a
        /// running wait instead of starting another.
        /// </summary>
        private BackgroundWorker SleepWorker = new BackgroundWorker();

        public BediaNavigation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Size sets both the row height and the side column widths, so each button is a
        /// Size-by-Size square.
        /// </summary>
        public BediaNavigation(SolidColorBrush BackgroundColor, SolidColorBrush ForegroundColor, byte Size)
        {
            InitializeComponent();

            // Initialize
            rowAll.Height = new GridLength(Size);
            colLeft.Width = new GridLength(Size);
            colRight.Width = new GridLength(Size);
            NavLeftBackground.Width = Size;
            NavLeftBackground.Height = Size;
            NavRightBackground.Width = Size;
            NavRightBackground.Height = Size;
            NavLeftBackground.Fill = BackgroundColor;
            NavRightBackground.Fill = BackgroundColor;
            NavLeftImage.Fill = ForegroundColor;
            NavRightImage.Fill = ForegroundColor;

            // Sleep
            SleepWorker.DoWork += Sleep;
            SleepWorker.RunWorkerCompleted += SleepCompleted;
            SleepWorker.WorkerReportsProgress = true;
            SleepWorker.WorkerSupportsCancellation = true;
        }


        public void SleepStart()
        {
            SleepWorker.RunWorkerAsync();
        }

        private void Sleep(object sender, DoWorkEventArgs e)
        {
            // 16 steps of 500 ms give about 8 seconds before hiding. Checking for cancellation on
            // each step lets a reset take effect within half a second.
            for (byte i = 0; i < 16; i++)
            {
                if (SleepWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                System.Threading.Thread.Sleep(500);
            }
        }

        private void SleepCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Only SleepReset cancels, so a cancelled wait restarts the countdown instead of
                // hiding the control.
                if (e.Cancelled)
                {
                    SleepStart();
                }
                else
                {
                    NavHide();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SleepReset()
        {
            try
            {
                if (SleepWorker.IsBusy)
                {
                    SleepWorker.CancelAsync();
                }
                else
                {
                    SleepStart();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void NavHide()
        {
            try
            {
                var storyboard = new Storyboard();
                var animation = new DoubleAnimation();
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(888));
                // Starting from the current opacity avoids a visible jump if the control is
                // already partly faded.
                animation.From = Opacity;
                animation.To = 0;
                Storyboard.SetTarget(animation, this);
                Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));

                storyboard.Children.Add(animation);
                storyboard.Begin();
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
