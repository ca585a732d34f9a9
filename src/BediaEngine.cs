using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace BediaNV
{
    /// <summary>
    /// Builds the screen inside the main window and answers its keys, clicks, wheel, touch and
    /// media events: the menus of folders and media files, playback, the settings and the screen
    /// saver.
    /// </summary>
    public class BediaEngine
    {
        #region Private/Protected Fields...
        private static readonly String[] MediaExtensions = { ".mp3", ".wma", ".wav", ".m4a", ".mp4", ".wmv", ".avi" };
        private const double RowDimmed = 0.4;

        private MainWindow BediaWindow;
        private BediaTransitions bediaTransitions = new BediaTransitions();
        private SolidColorBrush ForegroundColor = new SolidColorBrush(Colors.White);
        private SolidColorBrush BackgroundColor = new SolidColorBrush(Colors.Black);
        private byte miFontSize;
        private byte miRowSize;
        private Titlebar titlebar;
        private BediaNavigation bediaNavigation;
        private MediaStatus mediaStatus;
        private VizPanel vizPanel;
        private Random random = new Random();

        // The folders opened from the home menu, the current one on top, and the selection each
        // parent menu had when it was left.
        private Stack<BediaItem> mMenus = new Stack<BediaItem>();
        private Stack<int> mSelections = new Stack<int>();
        private List<BediaItem> mItems = new List<BediaItem>();
        private int miSelected;
        private int miFirst;

        // The media files of the menu that started playback, and the one playing (-1 for none).
        private List<BediaItem> mPlayList = new List<BediaItem>();
        private int miPlaying = -1;
        private bool mbVideo;

        private bool mbScreenSaver;
        private DispatcherTimer ScreenSaverTimer = new DispatcherTimer();
        private DispatcherTimer BubbleTimer = new DispatcherTimer();
        private Point mTouchStart;
        #endregion

        #region Public Constructors...
        /// <summary>
        /// Makes the window full screen and puts the titlebar, the home menu, the navigation arrows
        /// and the status bar into it.
        /// </summary>
        public BediaEngine(MainWindow bediaWindow)
        {
            try
            {
                BediaWindow = bediaWindow;
                BediaWindow.WindowStyle = WindowStyle.None;
                BediaWindow.WindowState = WindowState.Maximized;
                BediaWindow.Background = BackgroundColor;
                miFontSize = (byte)Math.Min(byte.MaxValue, SystemParameters.PrimaryScreenHeight / 20);
                miRowSize = (byte)Math.Min(byte.MaxValue, miFontSize * 2);

                BediaWindow.ScreenSaver.Background = Brushes.Black;
                BediaWindow.ScreenSaver.Opacity = 0;
                BediaWindow.BediaMenus.ClipToBounds = true;

                titlebar = new Titlebar();
                titlebar.SetFontSize(miFontSize);
                titlebar.SetColors(BackgroundColor, ForegroundColor);
                titlebar.IconBackground.Stretch = Stretch.Uniform;
                titlebar.SetIcon(new BediaIcon
                {
                    BackgroundData = Geometry.Parse("M 0,25 A 25,25 0 1 1 50,25 A 25,25 0 1 1 0,25 Z"),
                    StrokeThickness = 2,
                    BackgroundMargin = new Thickness(2)
                });
                titlebar.SetOpacity(1);
                BediaWindow.BediaBase.Children.Add(titlebar);
                MenuShow(null, 0);

                bediaNavigation = new BediaNavigation(BackgroundColor, ForegroundColor, miRowSize);
                bediaNavigation.VerticalAlignment = VerticalAlignment.Bottom;
                Grid.SetRow(bediaNavigation, 1);
                BediaWindow.BediaBase.Children.Add(bediaNavigation);
                bediaNavigation.SleepStart();

                mediaStatus = new MediaStatus((byte)(miRowSize / 2));
                mediaStatus.SetColors(ForegroundColor, BackgroundColor);
                mediaStatus.Opacity = 0;
                mediaStatus.IsHitTestVisible = false;
                mediaStatus.VerticalAlignment = VerticalAlignment.Bottom;
                mediaStatus.HorizontalAlignment = HorizontalAlignment.Center;
                BediaWindow.MediaOverlay.Children.Add(mediaStatus);

                BediaWindow.BediaMedia.LoadedBehavior = MediaState.Manual;
                BediaWindow.BediaMedia.MediaOpened += MediaOpened;

                ScreenSaverTimer.Interval = TimeSpan.FromMinutes(5);
                ScreenSaverTimer.Tick += ScreenSaverStart;
                ScreenSaverTimer.Start();
                BubbleTimer.Interval = TimeSpan.FromSeconds(1);
                BubbleTimer.Tick += BubbleAdd;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Public Methods...
        /// <summary>
        /// Up and Down move the selection, Enter and Right open it, Escape, Back and Left go back.
        /// During playback each key shows the status bar; while a video has the screen only the
        /// stop keys do more.
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            try
            {
                if (InputWake()) return;
                if (miPlaying >= 0)
                {
                    StatusShow();
                    if (e.Key == Key.MediaStop || (mbVideo && (e.Key == Key.Escape || e.Key == Key.Back || e.Key == Key.BrowserBack)))
                    {
                        MediaStop();
                        return;
                    }
                    if (mbVideo) return;
                }

                switch (e.Key)
                {
                    case Key.Up:
                        MenuMove(-1);
                        break;
                    case Key.Down:
                        MenuMove(1);
                        break;
                    case Key.Enter:
                    case Key.Right:
                        MenuOpen();
                        break;
                    case Key.Escape:
                    case Key.Back:
                    case Key.BrowserBack:
                    case Key.Left:
                        MenuBack();
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void MouseSelect(MouseButtonEventArgs e)
        {
            try
            {
                NavigationShow();
                if (!InputWake()) Select(e.GetPosition(BediaWindow));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The wheel turned away from the user moves the selection up one row, towards the user
        /// down one row.
        /// </summary>
        public void MouseScroll(MouseWheelEventArgs e)
        {
            try
            {
                NavigationShow();
                if (!InputWake()) MenuMove(e.Delta > 0 ? -1 : 1);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void TouchDown(object sender, TouchEventArgs e)
        {
            try
            {
                mTouchStart = e.GetTouchPoint(BediaWindow).Position;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A swipe of a row's height or more moves the selection by the rows moved, against the
        /// finger as a list scrolls; a shorter touch is a tap where it ended.
        /// </summary>
        public void TouchUp(object sender, TouchEventArgs e)
        {
            try
            {
                NavigationShow();
                if (InputWake()) return;
                Point TouchEnd = e.GetTouchPoint(BediaWindow).Position;
                int Rows = (int)((TouchEnd.Y - mTouchStart.Y) / miRowSize);
                if (Rows != 0)
                {
                    MenuMove(-Rows);
                }
                else
                {
                    Select(TouchEnd);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Brings back the menus if the screen saver shows, and restarts its five-minute countdown
        /// unless media is playing.
        /// </summary>
        public void ScreenSaverStop(bool MediaPlaying)
        {
            try
            {
                ScreenSaverTimer.Stop();
                if (mbScreenSaver)
                {
                    mbScreenSaver = false;
                    Fade(BediaWindow.ScreenSaver, 0);
                    Fade(BediaWindow.BediaMenus, 1);
                    titlebar.SetOpacity(1);
                    BediaWindow.BediaMenus.IsHitTestVisible = true;
                    bediaNavigation.IsHitTestVisible = true;
                }
                if (!MediaPlaying) ScreenSaverTimer.Start();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A file that ended or failed is followed by the next media file of its menu; after the
        /// last one playback stops.
        /// </summary>
        public void MediaEnded()
        {
            try
            {
                if (miPlaying + 1 < mPlayList.Count)
                {
                    MediaPlay(miPlaying + 1);
                }
                else
                {
                    MediaStop();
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
        /// Every input resets the screen saver's countdown; true when the input only ended a shown
        /// screen saver.
        /// </summary>
        private bool InputWake()
        {
            bool Shown = mbScreenSaver;
            ScreenSaverStop(miPlaying >= 0);
            return Shown;
        }

        private void NavigationShow()
        {
            Fade(bediaNavigation, 1);
            bediaNavigation.SleepReset();
        }

        private void Fade(UIElement Element, double To)
        {
            bediaTransitions.UIOpacity(new BediaStoryboardOptions(Element, Properties.Settings.Default.MenuSpeed, To));
        }

        /// <summary>
        /// The left arrow goes back, the right arrow opens the selected row, and a row opens
        /// itself.
        /// </summary>
        private void Select(Point Position)
        {
            DependencyObject Hit = BediaWindow.InputHitTest(Position) as DependencyObject;
            if (Hit == bediaNavigation.NavLeftImage || Hit == bediaNavigation.NavLeftBackground)
            {
                MenuBack();
            }
            else if (Hit == bediaNavigation.NavRightImage || Hit == bediaNavigation.NavRightBackground)
            {
                MenuOpen();
            }
            else
            {
                while (Hit != null && !(Hit is BediaMenuUI)) Hit = VisualTreeHelper.GetParent(Hit);
                if (Hit == null) return;
                MenuMove(BediaWindow.BediaMenus.Children.IndexOf((BediaMenuUI)Hit) - miSelected);
                MenuOpen();
            }
        }

        /// <summary>
        /// The home menu (Item null) holds Music, Videos and Advanced Settings; a folder holds its
        /// subfolders, then its media files, each sorted by name.
        /// </summary>
        private List<BediaItem> MenuItems(BediaItem Item)
        {
            List<BediaItem> Items = new List<BediaItem>();
            if (Item == null)
            {
                Items.Add(new BediaItem { Title = "Music", Path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), ItemType = BediaItem.ItemTypes.Folder });
                Items.Add(new BediaItem { Title = "Videos", Path = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), ItemType = BediaItem.ItemTypes.Folder });
                Items.Add(new BediaItem { Title = "Advanced Settings", ItemType = BediaItem.ItemTypes.Settings });
            }
            else if (Directory.Exists(Item.Path))
            {
                foreach (String Folder in Directory.GetDirectories(Item.Path).OrderBy(f => f, StringComparer.CurrentCultureIgnoreCase))
                {
                    Items.Add(new BediaItem { Title = Path.GetFileName(Folder), Path = Folder, ItemType = BediaItem.ItemTypes.Folder });
                }
                foreach (String MediaFile in Directory.GetFiles(Item.Path).OrderBy(f => f, StringComparer.CurrentCultureIgnoreCase))
                {
                    if (MediaExtensions.Contains(Path.GetExtension(MediaFile).ToLowerInvariant()))
                    {
                        Items.Add(new BediaItem { Title = Path.GetFileNameWithoutExtension(MediaFile), Path = MediaFile, ItemType = BediaItem.ItemTypes.Media });
                    }
                }
            }
            return Items;
        }

        private void MenuShow(BediaItem Item, int Selected)
        {
            mItems = MenuItems(Item);
            miSelected = Selected;
            miFirst = 0;
            bediaTransitions.TextChange(titlebar.TitlebarTitle, Item == null ? Properties.Settings.Default.HomePageTitle : Item.Title);
            MenuRows();
        }

        /// <summary>
        /// Makes a row for each item, the selected one at full opacity and the playing one
        /// pulsing.
        /// </summary>
        private void MenuRows()
        {
            BediaWindow.BediaMenus.Children.Clear();
            foreach (BediaItem Item in mItems)
            {
                BediaMenuUI Row = new BediaMenuUI(Item.Title, Item, ForegroundColor, BackgroundColor);
                Row.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = BediaWindow.BediaMenus });
                Row.Height = miRowSize;
                Row.FontSize = miFontSize;
                Row.Opacity = BediaWindow.BediaMenus.Children.Count == miSelected ? 1 : RowDimmed;
                if (miPlaying >= 0 && Item.Path == mPlayList[miPlaying].Path)
                {
                    Row.NowPlaying(PathGeometry.CreateFromGeometry(bediaNavigation.NavRightImage.Data));
                }
                BediaWindow.BediaMenus.Children.Add(Row);
            }
            MenuScroll();
        }

        /// <summary>
        /// Places the rows so that the selected one shows, and shows its count in the titlebar.
        /// </summary>
        private void MenuScroll()
        {
            int Visible = Math.Max(1, (int)(BediaWindow.BediaMenus.ActualHeight / miRowSize));
            if (miSelected < miFirst) miFirst = miSelected;
            if (miSelected >= miFirst + Visible) miFirst = miSelected - Visible + 1;
            for (int i = 0; i < BediaWindow.BediaMenus.Children.Count; i++)
            {
                BediaMenuUI Row = (BediaMenuUI)BediaWindow.BediaMenus.Children[i];
                Row.Top = (short)((i - miFirst) * miRowSize);
                Canvas.SetTop(Row, Row.Top);
            }
            titlebar.TitlebarCountX.Text = Math.Min(miSelected + 1, mItems.Count).ToString();
            titlebar.TitlebarCountOf.Text = "of";
            titlebar.TitlebarCountY.Text = mItems.Count.ToString();
        }

        private void MenuMove(int Rows)
        {
            int Selected = Math.Max(0, Math.Min(mItems.Count - 1, miSelected + Rows));
            if (Selected == miSelected) return;
            Fade(BediaWindow.BediaMenus.Children[miSelected], RowDimmed);
            Fade(BediaWindow.BediaMenus.Children[Selected], 1);
            miSelected = Selected;
            MenuScroll();
        }

        /// <summary>
        /// A folder shows its menu, a media file plays or, when it is the one playing, stops, and
        /// the settings entry shows the advanced settings.
        /// </summary>
        private void MenuOpen()
        {
            if (mItems.Count == 0) return;
            BediaItem Item = mItems[miSelected];
            switch (Item.ItemType)
            {
                case BediaItem.ItemTypes.Folder:
                    mMenus.Push(Item);
                    mSelections.Push(miSelected);
                    MenuShow(Item, 0);
                    break;
                case BediaItem.ItemTypes.Media:
                    if (miPlaying >= 0 && Item.Path == mPlayList[miPlaying].Path)
                    {
                        MediaStop();
                    }
                    else
                    {
                        mPlayList = mItems.Where(i => i.ItemType == BediaItem.ItemTypes.Media).ToList();
                        MediaPlay(mPlayList.IndexOf(Item));
                    }
                    break;
                case BediaItem.ItemTypes.Settings:
                    SettingsShow();
                    break;
            }
        }

        private void MenuBack()
        {
            if (mMenus.Count == 0) return;
            mMenus.Pop();
            MenuShow(mMenus.Count > 0 ? mMenus.Peek() : null, mSelections.Pop());
        }

        /// <summary>
        /// Close saves all seven settings and applies the home title at once; a Menu Speed that
        /// is empty or out of range keeps the old speed.
        /// </summary>
        private void SettingsShow()
        {
            try
            {
                Properties.Settings Settings = Properties.Settings.Default;
                AdvancedSettings advancedSettings = new AdvancedSettings();
                advancedSettings.Owner = BediaWindow;
                advancedSettings.txtHomePageTitle.Text = Settings.HomePageTitle;
                advancedSettings.dprWatchDate.SelectedDate = Settings.WatchDate;
                advancedSettings.txtMenuSpeed.Text = Settings.MenuSpeed.ToString();
                advancedSettings.UserName.Text = Settings.UserName;
                advancedSettings.StartMessage.Text = Settings.StartMessage;
                advancedSettings.StopMessage.Text = Settings.StopMessage;
                advancedSettings.Confidence.Text = Settings.Confidence;

                if (advancedSettings.ShowDialog() == true)
                {
                    Int16 MenuSpeed;
                    Settings.HomePageTitle = advancedSettings.txtHomePageTitle.Text;
                    Settings.WatchDate = advancedSettings.dprWatchDate.SelectedDate;
                    if (Int16.TryParse(advancedSettings.txtMenuSpeed.Text, out MenuSpeed)) Settings.MenuSpeed = MenuSpeed;
                    Settings.UserName = advancedSettings.UserName.Text;
                    Settings.StartMessage = advancedSettings.StartMessage.Text;
                    Settings.StopMessage = advancedSettings.StopMessage.Text;
                    Settings.Confidence = advancedSettings.Confidence.Text;
                    Settings.Save();
                    bediaTransitions.TextChange(titlebar.TitlebarTitle, Settings.HomePageTitle);
                }
                Mouse.OverrideCursor = Cursors.None;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ScreenSaverStart(object sender, EventArgs e)
        {
            try
            {
                ScreenSaverTimer.Stop();
                mbScreenSaver = true;
                BediaWindow.BediaMenus.IsHitTestVisible = false;
                bediaNavigation.IsHitTestVisible = false;
                Fade(BediaWindow.ScreenSaver, 1);
                Fade(BediaWindow.BediaMenus, 0);
                titlebar.SetOpacity(0);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Plays one file of the play list; its row pulses, and the screen saver waits.
        /// </summary>
        private void MediaPlay(int Index)
        {
            try
            {
                miPlaying = Index;
                BediaWindow.BediaMedia.Source = new Uri(mPlayList[Index].Path);
                BediaWindow.BediaMedia.Play();
                MenuRows();
                StatusShow();
                ScreenSaverStop(true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A video takes the screen and ends the bubbles; audio keeps the menus and shows them.
        /// </summary>
        private void MediaOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                mbVideo = BediaWindow.BediaMedia.HasVideo;
                if (mbVideo)
                {
                    BubblesStop();
                    Fade(BediaWindow.BediaMenus, 0);
                    titlebar.SetOpacity(0);
                }
                else
                {
                    BubblesStart();
                    Fade(BediaWindow.BediaMenus, 1);
                    titlebar.SetOpacity(1);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void MediaStop()
        {
            try
            {
                BediaWindow.BediaMedia.Stop();
                BediaWindow.BediaMedia.Source = null;
                miPlaying = -1;
                mbVideo = false;
                BubblesStop();
                MenuRows();
                Fade(BediaWindow.BediaMenus, 1);
                titlebar.SetOpacity(1);
                ScreenSaverStop(false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the status bar with the played percent; the bar fades by itself ten seconds after
        /// the last call.
        /// </summary>
        private void StatusShow()
        {
            MediaElement Media = BediaWindow.BediaMedia;
            byte Percent = 0;
            if (Media.NaturalDuration.HasTimeSpan)
            {
                Percent = (byte)Math.Min(100, Media.Position.TotalMilliseconds * 100 / Media.NaturalDuration.TimeSpan.TotalMilliseconds);
            }
            Fade(mediaStatus, 1);
            mediaStatus.SetStatus(Percent);
        }

        /// <summary>
        /// Shows a transparent panel over the menus, where a new bubble rises each second.
        /// </summary>
        private void BubblesStart()
        {
            if (vizPanel != null) return;
            vizPanel = new VizPanel();
            vizPanel.Owner = BediaWindow;
            vizPanel.ShowActivated = false;
            vizPanel.WindowStyle = WindowStyle.None;
            vizPanel.WindowState = WindowState.Maximized;
            vizPanel.AllowsTransparency = true;
            vizPanel.Background = Brushes.Transparent;
            vizPanel.Show();
            BubbleTimer.Start();
        }

        private void BubblesStop()
        {
            if (vizPanel == null) return;
            BubbleTimer.Stop();
            vizPanel.Fade(1, 0);
            vizPanel = null;
        }

        /// <summary>
        /// A bubble of a random colour grows at a random place over three seconds, then fades out
        /// over two and is removed.
        /// </summary>
        private void BubbleAdd(object sender, EventArgs e)
        {
            try
            {
                double Size = miRowSize * (1 + random.NextDouble() * 2);
                double Left = random.NextDouble() * Math.Max(0, BediaWindow.ActualWidth - Size);
                double Top = random.NextDouble() * Math.Max(0, BediaWindow.ActualHeight - Size);
                vizPanel.VizRender(new BubbleData
                {
                    BubbleColor = new SolidColorBrush(Color.FromRgb((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256))),
                    StrokeColor = ForegroundColor,
                    SizeStart = miRowSize / 4,
                    SizeEnd = Size,
                    SizeTime = 3000,
                    LeftStart = Left,
                    LeftEnd = Left,
                    TopStart = Top,
                    TopEnd = Top,
                    OpacityStart = 0.5,
                    OpacityEnd = 0.5,
                    StrokeStart = 1,
                    StrokeEnd = 1,
                    AfterEffects = new BubbleData
                    {
                        StrokeColor = ForegroundColor,
                        SizeStart = Size,
                        SizeEnd = Size,
                        LeftStart = Left,
                        LeftEnd = Left,
                        TopStart = Top,
                        TopEnd = Top,
                        OpacityStart = 0.5,
                        OpacityEnd = 0,
                        OpacityTime = 2000,
                        StrokeStart = 1,
                        StrokeEnd = 1,
                        Remove = true
                    }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
