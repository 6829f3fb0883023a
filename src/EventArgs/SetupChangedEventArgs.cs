/*
 * Event data naming the application whose setup changed; it is set at construction and stays
 * writable through its property.
 */
using System;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Applications.Common.EventArgs
{
    public class SetupChangedEventArgs : ApplicationsEventArgs
    {
        #region Protected
        protected ApplicationType _ApplicationRequested;
        #endregion
        #region Properties
        /// <summary>
        /// No parameterless constructor exists, so every instance names an application.
        /// </summary>
        public ApplicationType ApplicationRequested
        {
            get { return _ApplicationRequested; }
            set { _ApplicationRequested = value; }
        }
        #endregion
        #region Constructors
        public SetupChangedEventArgs(ApplicationType theApplicationRequested)
        {
            _ApplicationRequested = theApplicationRequested;
        }
        #endregion
    }
}
