using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace WhileAwayWpf
{
    public partial class ScreenSaverWindow : Window
    {
        UserInfo userInfo = new UserInfo();
        string[] files;
        Random r = new Random();
        EventCountdownConverter conv = new EventCountdownConverter();
        DispatcherTimer countdownClock;
        /// <summary>
        /// Named system event shared with the settings program by this exact name. With AutoReset,
        /// each Set releases one waiting thread.
        /// </summary>
        EventWaitHandle settingsEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "EVRITRO-WhileAway-Settings");
        Storyboard zoomStoryBoard;

        public ScreenSaverWindow()
        {
            this.InitializeComponent();

            // Loading before DataContext is set means the first binding pass already sees the
            // saved values.
            userInfo.Load();
            DataContext = userInfo;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            zoomStoryBoard = (Storyboard)Resources["PhotoEffectStoryboard"];
            // A DispatcherTimer ticks on the UI thread, so the change notification reaches
            // bindings there.
            countdownClock = new DispatcherTimer(new TimeSpan(0, 0, 1), DispatcherPriority.Background, countdownClock_Tick, Dispatcher);
            countdownClock.Start();

            if (userInfo.PhotosEnabled)
            {
                string photoFolder = userInfo.PhotoLocation;
                // Listing the folder runs off the UI thread. The result comes back through
                // BeginInvoke because PhotoImage must be set on the UI thread.
                ThreadPool.QueueUserWorkItem(o =>
                    {
                        if (!Directory.Exists(photoFolder))
                            return;
                        // A folder that can't be listed shows no photos, like a missing one.
                        try
                        {
                            files = Directory.GetFiles(photoFolder, "*.jpg", SearchOption.TopDirectoryOnly);
                        }
                        catch { return; }
                        this.Dispatcher.BeginInvoke((Action)delegate { SetBackgroundImageRandom(); });
                    });
            }
        }

        /// <summary>
        /// Each 10-second zoom that finishes picks the next photo, which keeps the slideshow
        /// looping.
        /// </summary>
        private void PhotoEffectStoryboardCompleted(object sender, EventArgs e)
        {
            SetBackgroundImageRandom();
        }

        private void countdownClock_Tick(object sender, EventArgs e)
        {
            userInfo.UpdateReturnTimeRemaining();
        }

        private void SetBackgroundImageRandom()
        {
            // With no folder or no .jpg files the slideshow never starts.
            if (files == null || files.Length == 0)
                return;

            int idx = r.Next(files.Length);
            string filename = files[idx];
            SetBackgroundImage(filename);
        }

        private void SetBackgroundImage(string filename)
        {
            // A local file is decoded at once, so an unreadable one throws here rather than raising
            // DownloadFailed: the last photo stays, and the next is picked when the zoom ends.
            try
            {
                PhotoImage.Source = new BitmapImage(new Uri(filename));
                (PhotoImage.Source as BitmapImage).DownloadFailed += new EventHandler<ExceptionEventArgs>(ScreenSaverWindow_DownloadFailed);
            }
            catch {}
            // Begin restarts from the From values, so each photo starts at scale 1 and angle -3.
            zoomStoryBoard.Begin(PhotoImage);
        }

        private void ScreenSaverWindow_DownloadFailed(object sender, ExceptionEventArgs e)
        {
            SetBackgroundImageRandom();
        }

        private void buttonImBack_Click(object sender, RoutedEventArgs e)
        {
            // this will automatically turn status back to "In"
            userInfo.ReturnTime = DateTime.MinValue;
            userInfo.Save();

            // Signalled after Save so the settings program reads the cleared return time.
            settingsEvent.Set();

            App.Current.Shutdown();
        }

    }
}
