/*
 * Empty base type for application event arguments; the pane information arguments derive from it
 * and add their data.
 */
using System;

namespace Torrimex.Navsuite.Applications.Common.EventArgs
{
	public class ApplicationsEventArgs : System.EventArgs
	{
		#region Constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ApplicationsEventArgs()
		{
		
		}
		#endregion
	}
}
