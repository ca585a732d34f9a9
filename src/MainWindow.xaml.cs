using System;
using System.Windows;
using System.Windows.Input;

namespace BediaNV
{
    /// <summary>
    /// Defines the <see cref="MainWindow" />
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Defines the bediaEngine
        /// </summary>
        private BediaEngine bediaEngine;


        /// <summary>
        /// Defines the HasFocus
        /// </summary>
        private bool HasFocus = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            try
            {
                // The cursor is hidden for the whole application; a failure here is ignored so the
                // window still opens.
                Mouse.OverrideCursor = Cursors.None;
            }
            catch { }
        }



        /// <summary>
        /// The BediaNV_Loaded
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void BediaNV_Loaded(object sender, RoutedEventArgs e)
        {
            // The engine is created on Loaded, so input and media handlers assume the window has
            // loaded before they run.
            this.bediaEngine = new BediaEngine(this);
        }

        /// <summary>
        /// The BediaNV_KeyDown
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="KeyEventArgs"/></param>
        private void BediaNV_KeyDown(object sender, KeyEventArgs e)
        {
            this.bediaEngine.KeyDown(e);
            // Set after the key is handled, so a key press also re-arms mouse selection.
            this.HasFocus = true;
        }

        /// <summary>
        /// The BediaNV_MouseDown
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="MouseButtonEventArgs"/></param>
        private void BediaNV_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click that reactivates the window arrives after Deactivated cleared HasFocus, so
            // it only restores focus and is not taken as a selection. Mouse events promoted from a
            // stylus or touch carry a StylusDevice and are skipped, since touch goes through
            // TouchDown and TouchUp. Clicks are ignored while the screen saver is fully opaque.
            if (HasFocus && e.StylusDevice == null && this.ScreenSaver.Opacity < 1)
            {
                this.bediaEngine.MouseSelect(e);
            }
            this.HasFocus = true;
        }

        /// <summary>
        /// The BediaNV_Scroll
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="MouseWheelEventArgs"/></param>
        private void BediaNV_Scroll(object sender, MouseWheelEventArgs e)
        {
            this.HasFocus = true;
            this.bediaEngine.MouseScroll(e);
        }

        /// <summary>
        /// The ScreenSaver_Click
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="MouseButtonEventArgs"/></param>
        private void ScreenSaver_Click(object sender, MouseButtonEventArgs e)
        {
            this.HasFocus = true;
            // Only a fully opaque screen saver is stopped; a click during its fade does nothing
            // here.
            if (this.ScreenSaver.Opacity == 1)
            {
                this.bediaEngine.ScreenSaverStop(false);
            }
        }

        /// <summary>
        /// The BediaMedia_MediaEnded
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="RoutedEventArgs"/></param>
        private void BediaMedia_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.bediaEngine.MediaEnded();
        }

        /// <summary>
        /// The BediaMedia_MediaFailed
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="ExceptionRoutedEventArgs"/></param>
        private void BediaMedia_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // A failed file is treated like one that ended, so playback moves on the same way.
            this.bediaEngine.MediaEnded();
        }

        private void Window_TouchDown(object sender, TouchEventArgs e)
        {
            this.HasFocus = true;
            this.bediaEngine.TouchDown(sender, e);
        }

        private void Window_TouchUp(object sender, TouchEventArgs e)
        {
            this.bediaEngine.TouchUp(sender, e);
        }

        private void BediaNV_Deactivated(object sender, EventArgs e)
        {
            // Cleared so the next mouse click, which may be the one that reactivates the window,
            // is not passed on as a selection.
            this.HasFocus = false;
        }
    }
}
