using System;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// Represents the states of the imports.
    /// When a started an import the state is "created".
    /// As soon as the import has been picked it is "running"
    /// Once it has finished it's "ended".
    /// When an error occur, the state remains "ended" and an error message is set.
    /// </summary>
    [Serializable]
    public enum XmlImportState
    {
        /// <summary>
        /// Initial state when an import is created.
        /// </summary>
        Created,

        /// <summary>
        /// State when the import has been pick up by service.
        /// </summary>
        Running,

        /// <summary>
        /// State when the import has ended, successfully or not.
        /// </summary>
        Ended
    }
}
