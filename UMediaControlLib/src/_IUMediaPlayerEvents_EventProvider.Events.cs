/*
 * Links each managed event of _IUMediaPlayerEvents_Event to this provider's add_ and remove_
 * methods, which are declared elsewhere in this partial class. When the provider is collected, its
 * finalizer unadvises every sink helper still in the list from the control's connection point and
 * then releases the connection point. The release runs while holding this instance's monitor and
 * ignores any exception.
 */
namespace UMediaControlLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _IUMediaPlayerEvents_EventProvider
    {
        // Events
        event _IUMediaPlayerEvents_OnResizeEventHandler _IUMediaPlayerEvents_Event.OnResize
        {
            // Explicit implementation, so handlers reach the provider only through the event
            // interface.
            add { this.add_OnResize(value); }
            remove { this.remove_OnResize(value); }
        }

        event _IUMediaPlayerEvents_OnStartEventHandler _IUMediaPlayerEvents_Event.OnStart
        {
            add { this.add_OnStart(value); }
            remove { this.remove_OnStart(value); }
        }

        event _IUMediaPlayerEvents_OnPauseEventHandler _IUMediaPlayerEvents_Event.OnPause
        {
            add { this.add_OnPause(value); }
            remove { this.remove_OnPause(value); }
        }

        event _IUMediaPlayerEvents_OnStopEventHandler _IUMediaPlayerEvents_Event.OnStop
        {
            add { this.add_OnStop(value); }
            remove { this.remove_OnStop(value); }
        }

        event _IUMediaPlayerEvents_OnErrorEventHandler _IUMediaPlayerEvents_Event.OnError
        {
            add { this.add_OnError(value); }
            remove { this.remove_OnError(value); }
        }

        /// <summary>
        /// Runs on the finalizer thread, so sinks nobody removed still get unadvised.
        /// </summary>
        ~_IUMediaPlayerEvents_EventProvider()
        {
            this.Release();
        }

        /// <summary>
        /// Unadvises every sink still on the connection point and releases it.
        /// </summary>
        private void Release()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IUMediaPlayerEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        // Each sink's cookie, returned when it was advised, names that advise to
                        // the connection point.
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // Drops the runtime callable wrapper's reference to the connection point once
                    // all sinks are gone.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
