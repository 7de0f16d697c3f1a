/*
 * Shows the away settings (the return time as hours and minutes from now, the photo folder and the
 * saved messages) and writes them back when the user leaves or closes. A background thread waits
 * on a named event. Each time the event is signalled, the thread reloads everything on the UI
 * thread, so messages saved elsewhere appear without reopening the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace WhileAwayWpf
{
    public partial class AdminWindow : Window
    {
        /// <summary>
        /// The event is named, so any process that opens the same name shares it. Auto-reset means
        /// each Set releases one waiter and then clears itself.
        /// </summary>
        EventWaitHandle settingsEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "EVRITRO-WhileAway-Settings");
        AwayMessageCollection messages;
        Thread settingsMon;
        UserInfo userInfo;
        public AdminWindow()
        {
            InitializeComponent();
            LoadSettings();
            settingsMon = new Thread(MonitorMessages);
            // The thread is a background thread, so its endless wait does not keep the process
            // alive after the window closes.
            settingsMon.IsBackground = true;
            settingsMon.Start();
        }

        private void MonitorMessages()
        {
            while(settingsEvent.WaitOne())
            {
                // LoadSettings sets DataContext and control text, which only the UI thread may
                // touch. Invoke runs it there and blocks this thread until it finishes.
                this.Dispatcher.Invoke(()=>
                    {
                        LoadSettings();
                    });
            }
        }

        private void LoadSettings()
        {
            userInfo = new UserInfo();
            userInfo.Load();
            DataContext = userInfo;
            TimeSpan remainingTime = userInfo.ReturnTime.Subtract(DateTime.Now);
            // The whole hours left and the Minutes part are shown, so 26 h remaining shows as 26
            // hours. Past return times clamp to 0.
            textBoxHours.Text = Math.Max(0, (int)remainingTime.TotalHours).ToString();
            // Minutes is the 0–59 part, so 1 h 30 min remaining shows 1 and 30.
            textBoxMinutes.Text = Math.Max(0, remainingTime.Minutes).ToString();

            // A new collection is built each time because LoadFromDisk appends to whatever the
            // collection already holds, so reusing it would duplicate every message.
            messages = new AwayMessageCollection();
            messages.LoadFromDisk();
            listBoxMessages.ItemsSource = messages;
        }

        private void buttonLeave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
            Win32.ActivateScreensaver();
        }

        private void SaveSettings()
        {
            // An empty or non-numeric box counts as 0; 0 hours and 0 minutes means no return time.
            int hours, minutes;
            int.TryParse(textBoxHours.Text, out hours);
            int.TryParse(textBoxMinutes.Text, out minutes);
            if (hours == 0 && minutes == 0)
                userInfo.ReturnTime = DateTime.MinValue;
            else
                userInfo.ReturnTime = DateTime.Now.AddHours(hours).AddMinutes(minutes);
            userInfo.Save();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
            Close();
        }

        private void buttonPhotoFolderBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = userInfo.PhotoLocation;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                userInfo.PhotoLocation = dlg.SelectedPath;
            }
        }

        private void buttonDeleteOneMessage_Click(object sender, RoutedEventArgs e)
        {
            int index = listBoxMessages.SelectedIndex;
            if(index > -1)
            {
                messages.RemoveAt(index);
                messages.Save();
            }
        }

        private void buttonDeleteAllMessages_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure?", "Delete all messages", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                messages.Clear();
                messages.Save();
            }
        }
    }
}
