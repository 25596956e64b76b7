/*
 * Imports the creatable COM class of the media player, so managed code can instantiate it with new
 * and call it through IUMediaPlayer, UMediaPlayer or the class itself. Every method is extern with
 * no managed body, and the runtime sends each call to the COM object, choosing the target member
 * by its DispId, which repeats the one on IUMediaPlayer. The five events have no managed body
 * either; subscribing and unsubscribing go through the runtime's event plumbing for
 * _IUMediaPlayerEvents, which connects sink objects to the control's connection point.
 */
namespace UMediaControlLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ComImport with this Guid makes new UMediaPlayerClass() create the COM object registered
    /// under that class id, and creation fails if the class is not registered.
    /// ClassInterfaceType.None means no class interface is generated, so COM clients see only the
    /// listed interfaces. ComSourceInterfaces names _IUMediaPlayerEvents as the outgoing event
    /// interface.
    /// </summary>
    [ComSourceInterfaces(typeof(_IUMediaPlayerEvents)), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, Guid("26522409-8BBF-4C5B-A4D3-CF4B1D6F255B")]
    public class UMediaPlayerClass : IUMediaPlayer, UMediaPlayer, _IUMediaPlayerEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        public virtual extern void AdjustContrast(int nContrast);

        /// <summary>
        /// Members here are ordered by name, not by slot, but each DispId must still equal the one
        /// on the matching IUMediaPlayer method, here 0x22.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x22)]
        public virtual extern void AdjustBrightness(int nBrightness);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x23)]
        public virtual extern void AdjustVolume(int nVolume);

        /// <summary>
        /// A bool without MarshalAs crosses as VARIANT_BOOL, as it does on the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x31)]
        public virtual extern void DisplayPlaybackStatus([In] bool bDisplay);

        /// <summary>
        /// This takes an int flag, not a bool; keep the type in step with the interface
        /// declaration, or the two stop describing the same native method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x24)]
        public virtual extern void EnableContextMenu([In] int bEnable);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x26)]
        public virtual extern void EnableFlowControl([In] int bMenuEnable, [In] int bShowNow);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x25)]
        public virtual extern void EnableSizeInContextMenu([In] int bMenuEnable);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x32)]
        public virtual extern void LiveVideoSnapshot();

        /// <summary>
        /// Pause is 0x1f, coming after Play (0x1d) and Stop (0x1e) further down; the id, not the
        /// position in this class, decides which native method runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        public virtual extern void Pause();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern void Play();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x30)]
        public virtual extern void SetLiveBufferSize([In] int nBufferSeconds);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1e)]
        public virtual extern void Stop();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern void Seek(int nTimeSec);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern void UseCustomErrorHandler([In] bool bVal);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern void UseCustomLogo([In, MarshalAs(UnmanagedType.BStr)] string sDownloadURL);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern void UseFile([In, MarshalAs(UnmanagedType.BStr)] string sFile);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        public virtual extern void UseFilePlayList([In, MarshalAs(UnmanagedType.BStr)] string sFolderName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x14)]
        public virtual extern void UseHTTP();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern void UseHTTPS();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern void UseLiveAlias([In, MarshalAs(UnmanagedType.BStr)] string sSourceAlias);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        public virtual extern void UseLiveDirect([In, MarshalAs(UnmanagedType.BStr)] string sSourceIPAddr, [In] int nSourceNumber);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern void UseLiveLocal([In] int nSourceNumber);

        /// <summary>
        /// 0x12 is the lowest id in the set, and 0x32 on LiveVideoSnapshot is the highest.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern void UseMediaServer([In, MarshalAs(UnmanagedType.BStr)] string sMediaServerIPAddr);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern void UseRTPMulticast();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern void UseSessionID([In, MarshalAs(UnmanagedType.BStr)] string sSessionID);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern void UseTCP();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern void ViewDoubleSize();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern void ViewFullScreenSize();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2a)]
        public virtual extern void ViewHalfSize();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2b)]
        public virtual extern void ViewOriginalSize();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x29)]
        public virtual extern void ViewPlayListControl();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
        public virtual extern void ViewProperties();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x28)]
        public virtual extern void ViewVideoSettings();

        // Events
        public virtual extern event _IUMediaPlayerEvents_OnResizeEventHandler OnResize;
        /// <summary>
        /// Each event is extern as well, and its handler type fixes the parameter list that the
        /// sink helper forwards, such as two shorts for OnResize and two ints for OnError.
        /// </summary>
        public virtual extern event _IUMediaPlayerEvents_OnStartEventHandler OnStart;
        public virtual extern event _IUMediaPlayerEvents_OnPauseEventHandler OnPause;
        public virtual extern event _IUMediaPlayerEvents_OnStopEventHandler OnStop;
        public virtual extern event _IUMediaPlayerEvents_OnErrorEventHandler OnError;
    }
}
