using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Delivers panes for one application, caching finished panes by "Application|SubType|View" and
    /// disposing them when they are not kept.
    /// </summary>
    public abstract class ApplicationBase : IDisposable
    {
        protected SortedList myCachedPanes = new SortedList();
        protected List<PaneBaseControl> myDeliveredPanes = new List<PaneBaseControl>();
        public const string UnavailableApp = "_UNAVAILABLE_";

        public static TraceLogFilter TraceLogFilter = 
			TraceLoggingFilters.TraceLogFilters.ApplicationBase;


        [StrongNameIdentityPermissionAttribute(SecurityAction.Demand, PublicKey = "00240000048000009400000006020000002400005253413100040000010001006F1F6A263BACCEBA23AA9400DDE9354FE7779BF2CB7B79813971BCD9A66FB23692ACA9BC3786937DBF9FAC296E6C407C4EB3B71DFD8703A10311512639EF1A18B557EC1D8E2984EDA208E4C0D41B8D779552CB4795B0958EDECE2F0969A297CA6DCEA5D1A3DB09FB9CCB0D044BBDA1654CCFFDEBF8EF5A0E0DDB57885F4394C0")]
        public ApplicationBase()
        {
        }

        public abstract void Initialise();

        // Gets a value indicating whether the app is available.
        public virtual AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
        {
            // On the base class, all apps are available.
            return AppUnavailableReason.AppAvailable;
        }

        /// <summary>
        /// Returns a pane for the request. Availability is checked on every call, so a cached pane
        /// is never shown while its application is unavailable.
        /// </summary>
        public PaneBaseControl DeliverPane(ChangePaneContentsEventArgs paneArgs)
        {
            TraceLogFilter.WriteLine(TraceLevel.Info, "In Application Base - Deliver Pane");
            PaneBaseControl pane = null;
            string theKey = BuildKeyForCache(paneArgs);
            // Check whether the app is available before checking the cache, reason being that the app node directory (MR, DB, LR, etc), may have changed since
            // the pane was cached last.
            TraceLogFilter.WriteLine(TraceLevel.Info, "Requesting {0}", theKey);
            // A reason already set by the caller is kept and is not checked again.
            if (!paneArgs.AppUnavailableReason.HasValue)
            {
                paneArgs.AppUnavailableReason = GetAppUnavailableReason(paneArgs);
            }
            var appUnavailableReason = paneArgs.AppUnavailableReason.Value;                  
                
            PaneBaseControl cachedPane = (PaneBaseControl)myCachedPanes[theKey] ;

            // A cached notice pane is treated as a miss, so a fresh pane is built once the
            // application is available again.
            if ((cachedPane == null) || cachedPane is AppNotAvailableForm)
            {
                TraceLogFilter.WriteLine(TraceLevel.Info, "Pane was not in cache. Key:" + theKey);
                // The _UNAVAILABLE_ sub type always produces a notice pane, with its text taken
                // from View.
                if (paneArgs.ApplicationSubType == UnavailableApp)
                {
                    paneArgs.AppUnavailableReason = AppUnavailableReason.Unknown;
                    var appUnavailable = AppUnavailableNoticeGenerator.GetAppUnavailableNotices(paneArgs);
                    pane = new AppNotAvailableForm(appUnavailable);
                    pane.Controller = new AppNotAvailableController(pane, AppUnavailableReason.Unknown);
                }
                else if (appUnavailableReason == AppUnavailableReason.AppAvailable)
                {
                    pane = DeliverPaneChild(paneArgs);
                }
                else // App is unavailable - display a message
                {
                    var appUnavailable = AppUnavailableNoticeGenerator.GetAppUnavailableNotices(paneArgs);
                    TraceLogFilter.WriteLine(TraceLevel.Info, "Application is unavailable:\r\n"
                                                              + string.Join(System.Environment.NewLine, appUnavailable));
                    pane = new AppNotAvailableForm(appUnavailable);
                    pane.Controller = new AppNotAvailableController(pane, appUnavailableReason);
                }

                // A subclass that returns null from DeliverPaneChild ends up here.
                if (pane == null) 
                {
                    string txt = "Pane was not in cache. Key:" + theKey;
                    TraceLogFilter.WriteLine(TraceLevel.Error, txt);
                    throw new ApplicationException(txt);
                }

                if (!(pane is AppNotAvailableForm)) 
                {
                    //Don't Initialise an AppNotAvailableForm as there are no dubclassed pages to do it for it  
                    pane.InitialisePane();
                    pane.PaneName = paneArgs.Application.ToString();
                    pane.PaneSubType = paneArgs.ApplicationSubType;
                    pane.PaneSubSubType = paneArgs.View;
                }
                // Set for notice panes as well, so FinishedWithPane rebuilds the same key for
                // them.
                pane.ApplicationType = paneArgs.Application;

                myDeliveredPanes.Add(pane);
            }
            else // Pane found in cache
            {
                TraceLogFilter.WriteLine(TraceLevel.Info, "Pane was in cache. Key:" + theKey);
                if (appUnavailableReason == AppUnavailableReason.AppAvailable)
                {
                    pane = cachedPane;
                    //Delete off the refreshed queue as it is about to be added to the delivered que again.
                    myCachedPanes.Remove(theKey);
                }
                else // App is unavailable - display a message instead of the cached pane, which stays cached
                {
                    var appUnavailable = AppUnavailableNoticeGenerator.GetAppUnavailableNotices(paneArgs);
                    TraceLogFilter.WriteLine(TraceLevel.Info, "Application is unavailable:\r\n"
                                                              + string.Join(System.Environment.NewLine, appUnavailable));
                    pane = new AppNotAvailableForm(appUnavailable);
                    pane.Controller = new AppNotAvailableController(pane, appUnavailableReason);
                    pane.ApplicationType = paneArgs.Application;
                    myDeliveredPanes.Add(pane);
                }
            }
            
            // Clear the 'is in cache flag' - This is to support the comparison in FinishedWithPane where 
            // the flag was set BEFORE the instance was placed into the cache
            pane.PaneIsInCache = false;
            TraceLogFilter.WriteLine(TraceLevel.Info, "Completed Deliver Pane. Key:" + theKey);

            // Runs for every delivered pane, cached or new, on each delivery.
            pane.BeginProcessing();
            return pane;
        }

        protected string BuildKeyForCache(ChangePaneContentsEventArgs paneArgs)
        {
            return paneArgs.Application.ToString() + "|"
                + paneArgs.ApplicationSubType + "|" + paneArgs.View;
        }

        /// <summary>
        /// Deliver a pane 
        /// </summary>
        /// <param name="paneArgs"></param>
        /// <returns></returns>
        protected virtual PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs)
        {
            return null;
        }

        /// <summary>
        /// Must be called once per delivered pane. It rebuilds the cache key from the pane itself,
        /// so the pane's type and sub types must not change while it is delivered.
        /// </summary>
        public virtual void FinishedWithPane(PaneBaseControl thePane)
        {
            //Suspend the pane - will also freeze wizards that are running
            thePane.EndProcessing();

            ChangePaneContentsEventArgs paneArgs = new ChangePaneContentsEventArgs();
            paneArgs.Application = thePane.ApplicationType;
            paneArgs.ApplicationSubType = thePane.PaneSubType;
            paneArgs.View = thePane.PaneSubSubType;

            string theKey = BuildKeyForCache(paneArgs);

            // An older pane under the same key is dropped from both lists and disposed, and the
            // new pane takes its key.
            if (myCachedPanes.ContainsKey(theKey))
            {
                PaneBaseControl cachedPane = (PaneBaseControl)myCachedPanes[theKey] ;
                myDeliveredPanes.Remove(cachedPane);
                KillThePane(cachedPane);
            }
            
            //Do we need to cache it or kill it
            if (thePane.CacheThisPane)
            {
                thePane.PaneIsInCache = true;
                // The key was removed just above, so Add cannot throw a duplicate-key error.
                myCachedPanes.Add(theKey, thePane);
            }
            else
            {
                KillThePane(thePane);
            }
        }


        protected virtual void EndProcessing()
        {
        }

        /// <summary>
        /// Takes the pane out of the cache if it is there, then disposes it. A null pane does
        /// nothing.
        /// </summary>
        protected virtual void KillThePane(PaneBaseControl pane)
        {
            if (pane != null)
            {
                int index = myCachedPanes.IndexOfValue(pane);
                if (index != -1)
                {
                    myCachedPanes.RemoveAt(index);
                    pane.PaneIsInCache = false;
                }                
                pane.Dispose();
            }
        }

        protected virtual bool HasActiveX()
        {
            return false;
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Throws off the GUI thread, since controls are removed and disposed here. Cached panes
        /// that are not delivered are not disposed.
        /// </summary>
        protected virtual void Dispose(bool appCall)
        {
            if (appCall && myDeliveredPanes != null)
            {
                // Make sure this call is being performed on the GUI thread.
                if (Thread.CurrentThread.Name != "GUI Thread")
                {
                    throw new Exception("Applications must be disposed on the GUI thread");
                }
                // Make sure delivered panes are disposed to prevent memory leakages.
                foreach (PaneBaseControl i_Pane in myDeliveredPanes)
                {
                    if (i_Pane.Parent != null)
                    {
                        i_Pane.Parent.Controls.Remove(i_Pane);
                    }
                    i_Pane.Dispose();
                }

                // Erase the list of delivered panes.
                myDeliveredPanes.Clear();
                // Set to null so that a second Dispose call skips this block.
                myDeliveredPanes = null;
            }
        }

        #endregion
    }

}
