/*
 * Declares the COM interface through which managed code drives the native media player. It covers
 * choosing a server, transport and source (a file, a folder playlist, a live feed or a session),
 * playback and seek, picture and volume levels, context-menu and view options, a custom logo and
 * error handler, the live buffer, a status display and a snapshot. Being ComImport, it has no
 * managed body: the runtime forwards each call to the COM object, which UMediaPlayerClass wraps
 * and reaches through the same DispIds.
 */
namespace UMediaControlLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A dual interface; with no InterfaceType attribute the runtime also treats it as dual. Declaration
    /// order therefore fixes the vtable slots after IDispatch, and adding, removing or reordering
    /// members here sends calls to the wrong slot.
    /// </summary>
    [Guid("D5EA2E69-8145-4D71-95DF-1ADB51B1E4E1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface IUMediaPlayer
    {
        /// <summary>
        /// DispIds run from 0x12 to 0x32 in declaration order with no gaps. Each must match
        /// the type library and the id on the same method in UMediaPlayerClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        void UseMediaServer([In, MarshalAs(UnmanagedType.BStr)] string sMediaServerIPAddr);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        void UseTCP();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x14)]
        void UseHTTP();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        void UseHTTPS();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        void UseRTPMulticast();
        /// <summary>
        /// The string is marshaled as a BSTR for the duration of the call, and a null reference
        /// arrives as a null BSTR; what the control then does with it is decided on the native
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        void UseFile([In, MarshalAs(UnmanagedType.BStr)] string sFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        void UseFilePlayList([In, MarshalAs(UnmanagedType.BStr)] string sFolderName);
        /// <summary>
        /// Two in-parameters are passed in order: the address as a BSTR and the source number as a
        /// 32-bit integer. Swapping or retyping them changes the native signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void UseLiveDirect([In, MarshalAs(UnmanagedType.BStr)] string sSourceIPAddr, [In] int nSourceNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)]
        void UseLiveAlias([In, MarshalAs(UnmanagedType.BStr)] string sSourceAlias);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        void UseLiveLocal([In] int nSourceNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        void UseSessionID([In, MarshalAs(UnmanagedType.BStr)] string sSessionID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        void Play();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1e)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        void Pause();
        /// <summary>
        /// A by-value int is an in-parameter with or without [In], so this signature marshals
        /// exactly like the ones that carry the attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        void Seek(int nTimeSec);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        void AdjustContrast(int nContrast);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x22)]
        void AdjustBrightness(int nBrightness);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x23)]
        void AdjustVolume(int nVolume);
        /// <summary>
        /// The enable flags in this method and the next two are ints, not bools, so they cross
        /// unchanged as 4-byte integers, whatever value the caller passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x24)]
        void EnableContextMenu([In] int bEnable);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x25)]
        void EnableSizeInContextMenu([In] int bMenuEnable);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x26)]
        void EnableFlowControl([In] int bMenuEnable, [In] int bShowNow);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
        void ViewProperties();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x28)]
        void ViewVideoSettings();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x29)]
        void ViewPlayListControl();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2a)]
        void ViewHalfSize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2b)]
        void ViewOriginalSize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2c)]
        void ViewDoubleSize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2d)]
        void ViewFullScreenSize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2e)]
        void UseCustomLogo([In, MarshalAs(UnmanagedType.BStr)] string sDownloadURL);
        /// <summary>
        /// A bool on a COM interface method with no MarshalAs is marshaled as VARIANT_BOOL, so true
        /// arrives as -1 and false as 0, unlike the int flags above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        void UseCustomErrorHandler([In] bool bVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x30)]
        void SetLiveBufferSize([In] int nBufferSeconds);
        /// <summary>
        /// Uses the same VARIANT_BOOL marshaling as UseCustomErrorHandler; changing the type to int
        /// would alter the native signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x31)]
        void DisplayPlaybackStatus([In] bool bDisplay);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x32)]
        void LiveVideoSnapshot();
    }
}
