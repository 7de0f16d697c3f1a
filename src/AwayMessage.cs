/*
 * Holds a message record with a sender, text, a private flag and a timestamp. Each setter stores
 * its value and then raises PropertyChanged with the property's name, so data-bound views can
 * refresh.
 */
using System;
using System.ComponentModel;

namespace WhileAwayWpf
{
    [Serializable]
    public class AwayMessage : INotifyPropertyChanged
    {
        private string _sender;
        private string _message;
        private bool _isPrivate;
        private DateTime _when;

        public string Sender
        {
            get { return _sender; }
            set
            {
                _sender = value;
                // The event is raised on every assignment, even when the new value equals the old
                // one.
                PropChanged("Sender");
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                PropChanged("Message");
            }
        }

        public bool IsPrivate
        {
            get { return _isPrivate; }
            set
            {
                _isPrivate = value;
                PropChanged("IsPrivate");
            }
        }

        public DateTime When
        {
            get { return _when; }
            set
            {
                _when = value;
                PropChanged("When");
            }
        }

        public override string ToString()
        {
            // The "t" format gives the current culture's short time and drops the date, e.g.
            // "[14:05] Hello by Sender" under a 24-hour culture.
            return string.Format("[{0:t}] {1} by {2}", _when, _message, _sender);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The prop argument must match the property name exactly, or bindings listening for that
        /// property get no update.
        /// </summary>
        private void PropChanged(string prop)
        {
            // With no subscribers the event is null, and invoking it would throw a
            // NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
