/*
 * Event data holding a dictionary of changed values, created empty in the constructor and exposed
 * without a setter, so handlers add or read entries in place.
 */
using System.Collections.Specialized;
using Torrimex.Navsuite.Applications.Common.EventArgs;

namespace Torrimex.Navsuite.Applications.Common
{
    public class ModelDataChangedEventArgs : ApplicationsEventArgs
    {
        #region Private members
        private ListDictionary _ChangedValues;
        #endregion
        #region Properties
        public ListDictionary ChangedValues
        {
            get {return _ChangedValues;}
        }
        #endregion

        #region Constructors
        public ModelDataChangedEventArgs()
        {
            _ChangedValues = new ListDictionary();
        }
        #endregion
    }
}
