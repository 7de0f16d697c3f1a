/*
 * Holds one user's away status: name, message, return time, late and no-return texts, photo folder
 * and photo toggle. Each property setter raises PropertyChanged so bound views update. The
 * constructor fills defaults from the environment, Load overwrites them from an XML file and Save
 * writes them back. ReturnTimeRemaining is computed on each read, so the owner must call
 * UpdateReturnTimeRemaining on a timer for bindings to show a moving countdown.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace WhileAwayWpf
{
    public class UserInfo : INotifyPropertyChanged 
    {
        private string _userName;
        private string _message;
        private string _photoLocation;
        private string _lateMessage = "I'm late!";
        private string _noReturnTimeMessage = "Unknown";
        private string _saveFolder;
        private DateTime _returnTime;
        private bool _photosEnabled;

        public UserInfo()
        {
            _photoLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            _userName = Environment.UserName;
            // DateTime.MinValue means no return time is set; ReturnTimeRemaining then reports
            // TimeSpan.MinValue instead of a huge negative span.
            _returnTime = DateTime.MinValue;
            _saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WhileAway");
            // Default store is the WhileAway folder under the roaming application data folder,
            // with the file UserInfo.dat.
            Filename = Path.Combine(_saveFolder, "UserInfo.dat");
        }

        public string Filename { get; set; }

        #region public properties
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; PropChange("UserName"); }
        }

        public string LateMessage
        {
            get { return _lateMessage; }
            set { _lateMessage = value; PropChange("LateMessage"); }
        }

        public string NoReturnTimeMessage
        {
            get { return _noReturnTimeMessage; }
            set { _noReturnTimeMessage = value; PropChange("NoReturnTimeMessage"); }
        }

        public string PhotoLocation
        {
            get { return _photoLocation; }
            set { _photoLocation = value; PropChange("PhotoLocation"); }
        }

        public DateTime ReturnTime
        {
            get { return _returnTime; }
            set { _returnTime = value; PropChange("ReturnTime"); }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; PropChange("Message"); }
        }

        public bool PhotosEnabled
        {
            get { return _photosEnabled; }
            set { _photosEnabled = value; PropChange("PhotosEnabled"); }
        }

        public TimeSpan ReturnTimeRemaining
        {
            get
            {
                if (_returnTime == DateTime.MinValue)
                    return TimeSpan.MinValue;
                else
                    return ReturnTime - DateTime.Now;
            }
            set
            {
                // The assigned value is discarded, so when XmlSerializer sets this during Load it
                // has no effect.
                PropChange("ReturnTimeRemaining");
            }
        }
        #endregion public properties


        public void Load()
        {
            if (!File.Exists(Filename))
                return;    // doesn't exist, don't load
            try
            {
                // Deserializes into a fresh instance, then copies each property onto this one, so
                // objects already bound here get a change notification per field. Filename is not
                // copied. A missing file, or any read or parse error, leaves the current values
                // untouched.
                XmlSerializer xs = new XmlSerializer(typeof(UserInfo));
                using (StreamReader sr = new StreamReader(Filename))
                {
                    UserInfo userInfo = (UserInfo)xs.Deserialize(sr);
                    Message = userInfo.Message;
                    PhotoLocation = userInfo.PhotoLocation;
                    PhotosEnabled = userInfo.PhotosEnabled;
                    ReturnTime = userInfo.ReturnTime;
                    UserName = userInfo.UserName;
                    LateMessage = userInfo.LateMessage;
                    NoReturnTimeMessage = userInfo.NoReturnTimeMessage;
                }
            }
            catch {}
        }

        public void Save()
        {
            // ensure folder exists
            if (!Directory.Exists(_saveFolder))
                Directory.CreateDirectory(_saveFolder);

            try
            {
                // Writes every public read/write property, including Filename and the computed
                // ReturnTimeRemaining; failures are swallowed.
                XmlSerializer xs = new XmlSerializer(typeof(UserInfo));
                using (StreamWriter sw = new StreamWriter(Filename))
                {
                    xs.Serialize(sw, this);
                }
            }
            catch {}
        }
        /// <summary>
        /// The window's one-second timer calls this; no field changes, only the notification that
        /// makes bindings re-read the getter.
        /// </summary>
        public void UpdateReturnTimeRemaining()
        {
            PropChange("ReturnTimeRemaining");
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void PropChange(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
