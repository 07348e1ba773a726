using System;
using Microsoft.Practices.Prism.Events;


namespace BackItUp.Modules.Restore.Event
{
    /// <summary>
    /// RestoreSourceViewUIEventArg
    /// </summary>
    public class RestoreSourceViewUIEventArg
    {
        /// <summary>
        /// One argument class carries every restore-source UI event, and Type says which event it
        /// is.
        /// </summary>
        public ArgType Type { get; set; }

        public enum ArgType
        {
            BackupDataInvalid,
            /// <summary>
            /// inputbox enter
            /// </summary>
            InputPassword_Enter,
            /// <summary>
            /// inputbox leave
            /// </summary>
            InputPassword_Leave,
            /// <summary>
            /// driver list selection changed.
            /// </summary>
            DriverSelectionChanged
        }

        public bool ContentExplorer_IsNothingChecked{ get; set; }

        public string SearchWord { get; set; }

        /// <summary>
        /// Untyped payload; its runtime type depends on the publisher, so subscribers must check
        /// before casting.
        /// </summary>
        public Object Data { get; set; }
    }

    /// <summary>
    /// RestoreSourceViewUIUpdatedEvent
    /// </summary>
    public class RestoreSourceViewUIUpdatedEvent : CompositePresentationEvent<RestoreSourceViewUIEventArg>
    { }
}
