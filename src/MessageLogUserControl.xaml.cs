using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Reflection;
using System.Diagnostics;
using System.Threading;

namespace WhileAwayWpf
{
    public partial class MessageLogUserControl : UserControl
    {
        /// <summary>
        /// Same named event as AdminWindow. Setting it wakes a running settings window so it
        /// reloads messages.
        /// </summary>
        EventWaitHandle settingsEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "EVRITRO-WhileAway-Settings");
        AwayMessageCollection messages = new AwayMessageCollection();
        AwayMessage currentMessage = new AwayMessage();
        Storyboard glowStoryboardMessage;
        Storyboard glowStoryboardName;

        public MessageLogUserControl()
        {
            InitializeComponent();
            messages.LoadFromDisk();
            listBoxMessages.ItemsSource = messages;
            glowStoryboardMessage = (Storyboard)this.Resources["GlowStoryboardMessage"];
            glowStoryboardName = (Storyboard)this.Resources["GlowStoryboardName"];
            currentMessagePanel.DataContext = currentMessage;
        }

        public AwayMessageCollection Messages
        {
            get { return messages; }
        }

        /// <summary>
        /// Event for the Leave Message button. Attempts to leave a message.
        /// If the name or message are blank the text box fades between colors
        /// to get the user's attention.
        /// </summary>
        private void buttonLeaveMessage_Click(object sender, RoutedEventArgs e)
        {
            // The name is checked first, so one click makes at most one box glow.
            if(string.IsNullOrEmpty(currentMessage.Sender))
            {
                textBoxName.Focus();
                // Passing the text box as the storyboard target animates that box's local White
                // background brush.
                glowStoryboardName.Begin(textBoxName);
            }
            else if (string.IsNullOrEmpty(currentMessage.Message))
            {
                textBoxMessage.Focus();
                glowStoryboardMessage.Begin(textBoxMessage);
            }
            else
                LeaveMessage();
        }

        /// <summary>
        /// Saves a message according to the values
        /// in the current message, then notifies
        /// the administrative UI to reload its
        /// settings and away message collection.
        /// </summary>
        private void LeaveMessage()
        {
            currentMessage.When = DateTime.Now;
            messages.Add(currentMessage);
            messages.Save();
            // Starts this executable with /c to show the settings window. If one is already
            // running, the mutex makes the new one exit, and the event below makes the running one
            // reload.
            Process.Start(Assembly.GetEntryAssembly().CodeBase, "/c");
            settingsEvent.Set();
            // The collection holds the saved object, so a new one keeps the bound text boxes from
            // editing it.
            currentMessage = new AwayMessage();
            currentMessagePanel.DataContext = currentMessage;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Signals again when the screensaver closes, so the settings window reloads.
            settingsEvent.Set();
        }
    }
}
