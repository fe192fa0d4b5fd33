/*
 * Immutable download progress data that pairs the current and previous percentage, so a handler
 * can see the step size, e.g. 40 after 25 is a 15-point jump.
 */
using System;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public class DownloadEventArgs : EventArgs
    {
        /// <summary>
        /// Values are stored as given; no range check is made on the percents.
        /// </summary>
        public DownloadEventArgs(int currentPercent, int previousPercent, string name, string fullPath)
        {
            CurrentPercent = currentPercent;
            PreviousPercent = previousPercent;
            Name = name;
            FullPath = fullPath;
        }

        public Int32 CurrentPercent { get; private set; }
        public Int32 PreviousPercent { get; private set; } 

        public String Name { get; private set; }
        public String FullPath { get; private set; }
    }
}
