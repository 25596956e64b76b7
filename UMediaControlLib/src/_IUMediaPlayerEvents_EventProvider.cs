/*
 * Bridges .NET events on the media player to its COM connection point. Each add_ method takes the
 * lock, finds the connection point on first use, creates a fresh sink helper, advises it, fills
 * the one delegate slot for that event and keeps the sink in a list. Each remove_ method scans
 * that list for the first sink holding an equal handler and unadvises it by its cookie. Once the
 * list has emptied it releases the connection point, so the next add starts over from Init. All
 * five events share the list, the connection point and one lock.
 */
namespace UMediaControlLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _IUMediaPlayerEvents_EventProvider : _IUMediaPlayerEvents_Event, IDisposable
    {
        // Methods
        public void add_OnResize(_IUMediaPlayerEvents_OnResizeEventHandler handler)
        {
            // Every add_ and remove_ method locks this same object, so sink registration for all
            // five events is serialized and the list is never changed concurrently.
            Monitor.Enter(this);
            try
            {
                // The connection point is null before the first subscription and again after the
                // last one is removed; Init fills it and creates the sink list.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // One sink is made per handler, so two subscribers to OnResize give two sinks and
                // two separate Advise connections, each with its own cookie.
                _IUMediaPlayerEvents_SinkHelper sinkHelper = new _IUMediaPlayerEvents_SinkHelper();
                // Advise runs before the delegate is stored, so a callback arriving in between
                // finds the slot null and is dropped by the sink's null check. If Advise throws,
                // the sink is never added to the list and the finally block still releases the
                // lock.
                this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnResizeDelegate = handler;
                // The list is what remove_ searches to recover the cookie; a sink that is not in
                // it cannot be unadvised by this class.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void add_OnStart(_IUMediaPlayerEvents_OnStartEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IUMediaPlayerEvents_SinkHelper sinkHelper = new _IUMediaPlayerEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                // Only the OnStart slot is set, so this sink receives all five callbacks from the
                // control but forwards only OnStart.
                sinkHelper.m_OnStartDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void add_OnPause(_IUMediaPlayerEvents_OnPauseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IUMediaPlayerEvents_SinkHelper sinkHelper = new _IUMediaPlayerEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                // Follows the same steps as add_OnResize, storing the handler in the OnPause slot.
                sinkHelper.m_OnPauseDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void add_OnStop(_IUMediaPlayerEvents_OnStopEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IUMediaPlayerEvents_SinkHelper sinkHelper = new _IUMediaPlayerEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnStopDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void add_OnError(_IUMediaPlayerEvents_OnErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IUMediaPlayerEvents_SinkHelper sinkHelper = new _IUMediaPlayerEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                // OnError handlers follow the same path, and each one gets its own sink rather
                // than sharing an existing one.
                sinkHelper.m_OnErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Asks the container for the connection point of _IUMediaPlayerEvents by its GUID and
        /// starts an empty sink list. It runs only while the connection point is null, so it never
        /// discards a list that still holds advised sinks. If FindConnectionPoint throws, neither
        /// field is assigned and the calling add_ fails.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP;
            Guid riid = typeof(_IUMediaPlayerEvents).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Finds the first sink whose OnResize delegate equals the handler (same method and target)
        /// and undoes its subscription. A handler added twice needs two removals, and a handler
        /// that was never added is ignored.
        /// </summary>
        public void remove_OnResize(_IUMediaPlayerEvents_OnResizeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means nothing is subscribed, either before any add_ or after the
                // last remove_, so there is nothing to search.
                if (this.m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt and includes the sinks for every event, not
                    // only OnResize.
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _IUMediaPlayerEvents_SinkHelper sinkHelper = (_IUMediaPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((sinkHelper.m_OnResizeDelegate != null) && sinkHelper.m_OnResizeDelegate.Equals(handler))
                            {
                                // The sink leaves the list first, and Unadvise then uses the
                                // cookie that Advise wrote into it.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Because count was read before the removal, count <= 1 means the
                                // removed sink was the last one of any event and the list is now
                                // empty. For example, one OnStop sink and one OnResize sink give
                                // count 2, so removing the OnResize handler keeps the connection
                                // point for OnStop.
                                if (count <= 1)
                                {
                                    // Releasing the runtime wrapper and nulling both fields makes
                                    // the next add_ call Init again and look up a fresh connection
                                    // point.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            // The loop stops at the first match or after checking all count
                            // entries.
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_OnStart(_IUMediaPlayerEvents_OnStartEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _IUMediaPlayerEvents_SinkHelper sinkHelper = (_IUMediaPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            // This matches on the OnStart slot only, so a handler stored for
                            // another event is never compared here.
                            if ((sinkHelper.m_OnStartDelegate != null) && sinkHelper.m_OnStartDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_OnPause(_IUMediaPlayerEvents_OnPauseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _IUMediaPlayerEvents_SinkHelper sinkHelper = (_IUMediaPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((sinkHelper.m_OnPauseDelegate != null) && sinkHelper.m_OnPauseDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_OnStop(_IUMediaPlayerEvents_OnStopEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _IUMediaPlayerEvents_SinkHelper sinkHelper = (_IUMediaPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((sinkHelper.m_OnStopDelegate != null) && sinkHelper.m_OnStopDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_OnError(_IUMediaPlayerEvents_OnErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _IUMediaPlayerEvents_SinkHelper sinkHelper = (_IUMediaPlayerEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            // Applies the same teardown as remove_OnResize to OnError handlers,
                            // including the release of the connection point when the list empties.
                            if ((sinkHelper.m_OnErrorDelegate != null) && sinkHelper.m_OnErrorDelegate.Equals(handler))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only the container is kept here, and the cast throws InvalidCastException if the object
        /// does not implement IConnectionPointContainer. The connection point is not looked up
        /// until the first add_.
        /// </summary>
        public _IUMediaPlayerEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        public void Dispose()
        {
            this.Release();
            // After SuppressFinalize the garbage collector will not call a finalizer for this
            // object, since Release has already run.
            GC.SuppressFinalize(this);
        }

        // Fields
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one entry per advised sink across all five events, and is null when no sink is
        /// advised.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// This is set and cleared together with the sink list, so the two are null or non-null at
        /// the same time.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
    }
}
