/*
 * Delegate types with the same parameters as each event method, letting .NET handlers subscribe to
 * one player event at a time.
 */
namespace UMediaControlLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComVisible(false) keeps these delegates out of what COM can see.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IUMediaPlayerEvents_OnErrorEventHandler([In] int nErrorType, [In] int nErrorID);

    [ComVisible(false)]
    public delegate void _IUMediaPlayerEvents_OnPauseEventHandler([In] short nReason);

    [ComVisible(false)]
    public delegate void _IUMediaPlayerEvents_OnResizeEventHandler([In] short nWidth, [In] short nHeight);

    [ComVisible(false)]
    public delegate void _IUMediaPlayerEvents_OnStartEventHandler();

    [ComVisible(false)]
    public delegate void _IUMediaPlayerEvents_OnStopEventHandler([In] short bToBeContinued);
}
