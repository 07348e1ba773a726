/*
 * Holds one checkable option shown under a fish-eye item: a fixed ID plus the title, tooltip,
 * checked state and enabled state that the UI binds to. Each setter stores the value and raises
 * PropertyChanged with that property's name, even when the new value equals the old one.
 * FishEyeJobItem.IsEnableOption can push its own enabled state into IsEnabled.
 */
using System.ComponentModel;
using BackItUp.Modules.Restore.Controls.FishEyeControl;


namespace BackItUp.Modules.Restore.Models
{
    /// <summary>
    /// FisheyeItemOption
    /// </summary>
    public class FishEyeItemOption : IFishEyeItemOption
    {
        #region Variables
        private bool _isChecked = false;
        private string _title;
        private string _tooltip;
        #endregion

        #region Properties
        /// <summary>
        /// Unique ID
        /// </summary>
        /// <remarks>observable property</remarks>
        public object ID { get; private set; }

        /// <summary>
        /// Check if the extend option is avaiable in current license.
        /// </summary>
        public bool IsLicenseLimited
        {
            get
            {
                bool isLimited = false;
                FishEyeAction action = (FishEyeAction)ID;

                return isLimited;
            }
        }
        
        /// <summary>
        /// Item checked?
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Bind -> IsEnabled
        /// </summary>
        private bool _isEnabled = true;
        /// <summary>
        /// The field defaults to true, so a new option is enabled until something switches it off.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Will show as title in UI
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = value;
                OnPropertyChanged("Tooltip");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public FishEyeItemOption(object id)
        {
            // ID is assigned only here and raises no change notification, so it stays fixed for
            // the option's lifetime. Any object is accepted, null included.
            this.ID = id;
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>  
        /// Property changed notify event.  
        /// </summary>  
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
