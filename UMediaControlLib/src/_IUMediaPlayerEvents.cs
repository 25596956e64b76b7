/*
 * Declares the dispatch-only COM event interface with five callbacks for resize, start, pause,
 * stop and error, each bound by its DispId rather than by name or declaration order.
 */
namespace UMediaControlLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("A8D2E3F1-50CE-46E8-8CF1-7D70BA533173"), TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IUMediaPlayerEvents
    {
        /// <summary>
        /// DispIds 1 to 5 identify each event in IDispatch::Invoke calls from the COM side, so
        /// renumbering one would route that call to a different method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FSource), DispId(1)]
        void OnResize([In] short nWidth, [In] short nHeight);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnStart();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnPause([In] short nReason);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnStop([In] short bToBeContinued);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OnError([In] int nErrorType, [In] int nErrorID);
    }
}
