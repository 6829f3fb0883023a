using System;

namespace Torrimex.Navsuite.Applications.Common
{
	/// <summary>
	/// Arguments for PaneInformation delegates
	/// </summary>
	public class PaneInformationEventArgs : Torrimex.Navsuite.Applications.Common.EventArgs.ApplicationsEventArgs
	{
		#region Class Attributes

		/// <summary>
		/// Stores the Pane Number who generates the Event
		/// </summary>
		protected int _PaneNumber;
		/// <summary>
		/// Message delivered by this Events
		/// </summary>
		protected string _Message;

		/// <summary>
		/// Gets/Sets the Pane Number who generates the Event.
		/// </summary>
		public int PaneNumber
		{
			get{return _PaneNumber;}
			set{_PaneNumber = value;}
		}

		/// <summary>
		/// Gets/Sets the information message.
		/// </summary>
		public string Message
		{
			get{return _Message;}
			set{_Message = value;}
		}
		#endregion
		#region Constructors
		
		/// <summary>
		/// Leaves PaneNumber at zero and Message null until set; a zero pane number is not
		/// distinguishable from an explicit pane zero.
		/// </summary>
		public PaneInformationEventArgs(){}

		/// <summary>
		/// Message stays null here, so handlers must allow for no text.
		/// </summary>
		public PaneInformationEventArgs( int thePaneNumber ) 
		{ 
			_PaneNumber = thePaneNumber; 
		}

		/// <summary>
		/// PaneNumber stays zero when only a message is given.
		/// </summary>
		public PaneInformationEventArgs( string theMessage ) 
		{ 
			_Message = theMessage; 
		}

		public PaneInformationEventArgs( string theMessage, int thePaneNumber ) 
		{ 
			_Message = theMessage; 
			_PaneNumber = thePaneNumber; 
		}

		#endregion
	}
}
