/*
 * Receives the control's events as the COM sink object and forwards each one to the delegate
 * stored for it, skipping any event whose delegate slot is null.
 */
namespace UMediaControlLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FHidden hides the type in the type library, and ClassInterfaceType.None exposes it to COM
    /// only through _IUMediaPlayerEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IUMediaPlayerEvents_SinkHelper : _IUMediaPlayerEvents
    {
        // Methods
        public void OnResize(short a, short b)
        {
            // The provider sets just one slot per sink, so on any sink four of these five methods
            // do nothing.
            if (this.m_OnResizeDelegate != null)
            {
                this.m_OnResizeDelegate(a, b);
            }
        }

        public void OnStart()
        {
            if (this.m_OnStartDelegate != null)
            {
                this.m_OnStartDelegate();
            }
        }

        public void OnPause(short a)
        {
            if (this.m_OnPauseDelegate != null)
            {
                this.m_OnPauseDelegate(a);
            }
        }

        public void OnStop(short a)
        {
            if (this.m_OnStopDelegate != null)
            {
                this.m_OnStopDelegate(a);
            }
        }

        public void OnError(int a, int b)
        {
            if (this.m_OnErrorDelegate != null)
            {
                this.m_OnErrorDelegate(a, b);
            }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly creates sinks; the cookie stays 0
        /// until Advise writes the real one.
        /// </summary>
        internal _IUMediaPlayerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnResizeDelegate = null;
            this.m_OnStartDelegate = null;
            this.m_OnPauseDelegate = null;
            this.m_OnStopDelegate = null;
            this.m_OnErrorDelegate = null;
        }

        // Fields
        public _IUMediaPlayerEvents_OnResizeEventHandler m_OnResizeDelegate;
        public _IUMediaPlayerEvents_OnStartEventHandler m_OnStartDelegate;
        public _IUMediaPlayerEvents_OnPauseEventHandler m_OnPauseDelegate;
        public _IUMediaPlayerEvents_OnStopEventHandler m_OnStopDelegate;
        public _IUMediaPlayerEvents_OnErrorEventHandler m_OnErrorDelegate;
        /// <summary>
        /// Advise writes this through its out parameter, and it is passed back to Unadvise on
        /// removal.
        /// </summary>
        public int m_dwCookie;
    }
}
