/*
 * Shows a progress value as a row of ten round lamps, then fades itself out after a quiet spell.
 * SetStatus turns a percent into a count of fully lit lamps plus one partly filled lamp, dims the
 * rest, and then always calls StartTimer. StartTimer runs a background worker that sleeps ten
 * seconds. When it finishes, StatusHide fades the whole control out, unless a later update cleared
 * mbCompleted, in which case it starts another wait. The lamps are looked up by name, so the
 * markup must define Status01 to Status10 and their matching Outline ellipses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;

namespace BediaNV
{
    /// <summary>
    /// Interaction logic for MediaStatus.xaml
    /// </summary>
    public partial class MediaStatus : UserControl
    {
        #region Private/Protected Fields...
        /// <summary>
        /// Created on the first StartTimer call and reused for every later wait; Dispose releases
        /// it and sets it back to null so the next call builds a fresh one.
        /// </summary>
        private BackgroundWorker workerSleep;
        /// <summary>
        /// Written by the worker thread when a wait starts and by StartTimer on the calling thread
        /// when an update arrives mid-wait; StatusHide reads it to choose between fading and
        /// waiting again.
        /// </summary>
        private bool mbCompleted = false;
        #endregion

        #region Public Constructors...
        /// <summary>
        /// The one row and ten columns of the grid all take Size in pixels, so each lamp sits in a
        /// square Size by Size cell; any failure while sizing is swallowed.
        /// </summary>
        public MediaStatus(byte Size)
        {
            InitializeComponent();
            try
            {
                rowMediaStatus.Height = new GridLength(Size);
                colMediaStatus0.Width = new GridLength(Size);
                colMediaStatus1.Width = new GridLength(Size);
                colMediaStatus2.Width = new GridLength(Size);
                colMediaStatus3.Width = new GridLength(Size);
                colMediaStatus4.Width = new GridLength(Size);
                colMediaStatus5.Width = new GridLength(Size);
                colMediaStatus6.Width = new GridLength(Size);
                colMediaStatus7.Width = new GridLength(Size);
                colMediaStatus8.Width = new GridLength(Size);
                colMediaStatus9.Width = new GridLength(Size);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Public Methods...
        /// <summary>
        /// StrokeColor goes to the ten inner ellipses, whose stroke thickness SetStatus grows to
        /// show the level, and BackColor goes to the ten outline rings behind them.
        /// </summary>
        public void SetColors(SolidColorBrush StrokeColor, SolidColorBrush BackColor)
        {
            try
            {
                Status01.Stroke = StrokeColor;
                Status02.Stroke = StrokeColor;
                Status03.Stroke = StrokeColor;
                Status04.Stroke = StrokeColor;
                Status05.Stroke = StrokeColor;
                Status06.Stroke = StrokeColor;
                Status07.Stroke = StrokeColor;
                Status08.Stroke = StrokeColor;
                Status09.Stroke = StrokeColor;
                Status10.Stroke = StrokeColor;

                Status01Outline.Stroke = BackColor;
                Status02Outline.Stroke = BackColor;
                Status03Outline.Stroke = BackColor;
                Status04Outline.Stroke = BackColor;
                Status05Outline.Stroke = BackColor;
                Status06Outline.Stroke = BackColor;
                Status07Outline.Stroke = BackColor;
                Status08Outline.Stroke = BackColor;
                Status09Outline.Stroke = BackColor;
                Status10Outline.Stroke = BackColor;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SetStatus(byte Percent)
        {
            try
            {
                byte endLed = 2;
                byte endLedPercent = Percent;
                BediaTransitions bedTrans = new BediaTransitions();
                BediaStoryboardOptions bedStory = new BediaStoryboardOptions();

                // Below 11 only lamp 1 is lit, and its fill scales with Percent itself, so 10
                // fills it completely and 0 leaves it empty.
                if (Percent < 11)
                {
                    endLed = 2;
                }
                else if (Percent == 100)
                {
                    endLed = 11;
                    endLedPercent = 10;
                }
                else
                {
                    // For Percent 47 the first digit is 4, endLedPercent becomes 7 and endLed
                    // becomes 6, so lamps 1 to 5 light, with lamp 5 filled to seven tenths, and
                    // lamps 6 to 10 fade; at 40 lamp 5 lights with zero thickness.
                    endLed = Convert.ToByte(Percent.ToString().Substring(0, 1));
                    endLedPercent = Convert.ToByte(Percent - (endLed * 10));
                    endLed = (byte)(endLed + 2);
                }

                Ellipse elli;
                // Lamps from endLed to 10 are off: their outlines fade to a quarter opacity and
                // their fills to invisible over 400 ms; when endLed is 11 this loop does nothing.
                for (byte i = endLed; i < 11; i++)
                {
                    elli = (Ellipse)FindName("Status" + i.ToString("00") + "Outline");
                    bedStory.uiElement = elli;
                    bedStory.To = 0.25;
                    bedStory.Milliseconds = 400;
                    bedTrans.UIOpacity(bedStory);

                    elli = (Ellipse)FindName("Status" + i.ToString("00"));
                    bedStory.uiElement = elli;
                    bedStory.To = 0;
                    bedStory.Milliseconds = 400;
                    bedTrans.UIOpacity(bedStory);
                }

                for (byte i = 1; i < endLed; i++)
                {
                    elli = (Ellipse)FindName("Status" + i.ToString("00") + "Outline");
                    bedStory.uiElement = elli;
                    bedStory.To = 1;
                    bedTrans.UIOpacity(bedStory);

                    elli = (Ellipse)FindName("Status" + i.ToString("00"));
                    bedStory.uiElement = elli;
                    bedStory.To = 1;
                    bedTrans.UIOpacity(bedStory);

                    // A stroke half the ellipse's width fills the circle, so every lit lamp but
                    // the last is solid and the last is a ring scaled by endLedPercent tenths;
                    // ActualWidth is zero until the control has been laid out.
                    if (i == endLed - 1)
                    {
                        elli.StrokeThickness = (elli.ActualWidth / 2) * (endLedPercent * 0.1);
                    }
                    else
                    {
                        elli.StrokeThickness = elli.ActualWidth / 2;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Placed in finally so that every call, even one that throws, restarts the
                // ten-second hide countdown.
                StartTimer();
            }
        }

        /// <summary>
        /// The first call builds the worker and starts a wait; later calls rerun an idle worker, or
        /// clear mbCompleted if a wait is running. CancelAsync only raises CancellationPending,
        /// which the DoWork handler never reads.
        /// </summary>
        public void StartTimer()
        {
            try
            {
                if (workerSleep != null)
                {
                    if (workerSleep.IsBusy)
                    {
                        // The running wait cannot be cut short, so clearing the flag makes
                        // StatusHide start a fresh wait instead of fading when it completes.
                        mbCompleted = false;
                        workerSleep.CancelAsync();
                    }
                    else
                    {
                        workerSleep.RunWorkerAsync();
                    }
                }
                else
                {
                    workerSleep = new BackgroundWorker();
                    workerSleep.DoWork += delegate (object obj, DoWorkEventArgs e)
                    {
                        Sleep(10);
                    };
                    // RunWorkerCompleted is raised on the synchronization context captured by
                    // RunWorkerAsync, so StatusHide can change Opacity when StartTimer was called
                    // from the UI thread.
                    workerSleep.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StatusHide);
                    workerSleep.WorkerReportsProgress = false;
                    workerSleep.WorkerSupportsCancellation = true;
                    workerSleep.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Private Methods...
        /// <summary>
        /// Runs on the worker thread; Seconds is converted to milliseconds, so 10 blocks the worker
        /// for 10,000 ms.
        /// </summary>
        private void Sleep(byte Seconds)
        {
            // The flag is set before the ten-second sleep, so StatusHide fades the bar only if
            // no update cleared it meanwhile.
            mbCompleted = true;
            System.Threading.Thread.Sleep(Seconds * 1000);
        }

        private void StatusHide(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (mbCompleted)
                {
                    // The fade animates the control's own Opacity from its current value to 0 over
                    // 888 ms; the individual lamps are left as they are.
                    Storyboard storyboard = new Storyboard();
                    DoubleAnimation animation = new DoubleAnimation();
                    animation.Duration = new Duration(TimeSpan.FromMilliseconds(888));
                    animation.From = Opacity;
                    animation.To = 0;
                    Storyboard.SetTarget(animation, this);
                    Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
                    storyboard.Children.Add(animation);
                    storyboard.Begin();
                }
                else
                {
                    // Reached when an update arrived during the wait; the new run sets mbCompleted
                    // again, so the bar fades after another ten seconds unless yet another update
                    // comes.
                    workerSleep.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Dispose()
        {
            // After this, a later StartTimer call creates and starts a new worker.
            workerSleep?.Dispose();
            workerSleep = null;
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
