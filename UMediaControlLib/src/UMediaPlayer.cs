namespace UMediaControlLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: the player's default interface joined with its events, created as
    /// UMediaPlayerClass.
    /// </summary>
    [ComImport, Guid("D5EA2E69-8145-4D71-95DF-1ADB51B1E4E1"), CoClass(typeof(UMediaPlayerClass))]
    public interface UMediaPlayer : IUMediaPlayer, _IUMediaPlayerEvents_Event
    {
    }
}
