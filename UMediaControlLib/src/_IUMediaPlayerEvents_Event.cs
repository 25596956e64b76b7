namespace UMediaControlLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event interface of _IUMediaPlayerEvents; _IUMediaPlayerEvents_EventProvider
    /// implements it on the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IUMediaPlayerEvents), typeof(_IUMediaPlayerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IUMediaPlayerEvents_Event
    {
        // Events
        event _IUMediaPlayerEvents_OnResizeEventHandler OnResize;
        event _IUMediaPlayerEvents_OnStartEventHandler OnStart;
        event _IUMediaPlayerEvents_OnPauseEventHandler OnPause;
        event _IUMediaPlayerEvents_OnStopEventHandler OnStop;
        event _IUMediaPlayerEvents_OnErrorEventHandler OnError;
    }
}
