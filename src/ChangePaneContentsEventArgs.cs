/*
 * Request describing which content a pane should show: the application, an optional sub type and
 * view, the target pane number, and an optional size and location. Sub type and view default to
 * empty strings. When the unavailability reason is filled in advance, DeliverPane uses it instead
 * of asking the application for one.
 */
using System;
using Torrimex.Navsuite.Applications.Common.EventArgs;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Applications.Common
{
	public class ChangePaneContentsEventArgs : ApplicationsEventArgs
	{
        #region Protected Members
        protected ApplicationType _application;
        protected string _applicationSubType = String.Empty;
        protected string _view = String.Empty;
        protected int _paneNumber;
        /// <summary>
        /// Size and location are nullable and are set only by the constructor that takes them;
        /// every other constructor leaves them null.
        /// </summary>
        protected System.Drawing.Size? _size;
        protected System.Drawing.Point? _location;

        //Optional field - define the unavailable reason for this app if known
        public AppUnavailableReason? AppUnavailableReason;
        #endregion

        #region Properties
        public ApplicationType Application
        {
            get { return _application; }
            set { _application = value; }
        }
	    public string ApplicationSubType
	    {
            get{ return _applicationSubType; }
            set{ _applicationSubType = value; }
	    }

        public string View
        {
            get { return _view; }
            set { _view = value; }
        }
        /// <summary>
        /// Constructors not given a pane number leave it at 0.
        /// </summary>
        public int PaneNumber
        {
            get { return _paneNumber; }
            set { _paneNumber = value; }
        } 
        /// <summary>
        /// Read-only, so size and location cannot change after construction.
        /// </summary>
        public System.Drawing.Size? Size
        {
            get { return _size; }
        }
        public System.Drawing.Point? Location
        {
            get { return _location; }
        } 
        #endregion

        #region Constructors
        public ChangePaneContentsEventArgs()
        {
        }
        public ChangePaneContentsEventArgs(ApplicationType application)
		{
			_application = application;
		}
        public ChangePaneContentsEventArgs(ApplicationType application, int paneNumber)
        {
            _application = application;
            _paneNumber = paneNumber;
        }
        /// <summary>
        /// Set the sub type explictly 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="applicationSubType"></param>
        /// <param name="paneNumber"></param>
        public ChangePaneContentsEventArgs(ApplicationType application, string applicationSubType, int paneNumber)
        {
            _application = application;
            _applicationSubType = applicationSubType;
            _paneNumber = paneNumber;
        }
        /// <summary>
        /// Only constructor that sets the view; the others keep it empty.
        /// </summary>
        public ChangePaneContentsEventArgs(ApplicationType application, string applicationSubType, string view, int paneNumber)
        {
            _application = application;
            _applicationSubType = applicationSubType;
            _view = view;
            _paneNumber = paneNumber;
        }

        /// <summary>
        /// Sets only the pane number; the application stays at its enum default value.
        /// </summary>
        public ChangePaneContentsEventArgs(int paneNumber)
        {
            _paneNumber = paneNumber;
        }

        public ChangePaneContentsEventArgs(ApplicationType application, int paneNumber, System.Drawing.Size? size, System.Drawing.Point? location)
        {
            _application = application;
            _paneNumber = paneNumber;
            _size = size;
            _location = location;
        }
		#endregion
    }
}
