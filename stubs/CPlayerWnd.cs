// Stand-in for the native player window (a Win32 child window) and its media player, Windows native
// code that cannot run here. It renders nothing: the player only keeps its position in seconds and
// raises PlaybackStarted, PlaybackPaused, PlaybackStopped and PlaybackProgress through the window's
// listener; it never raises PlaybackCompleted or AudioSessionDeviceRemoved.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque native window type.
/// </summary>
internal struct HWND__
{
}

internal unsafe struct CPlayerWnd
{
    public CallbackSlot m_pListener;
    public CLordaVioPlayer* m_pPlayer;

    /// <summary>
    /// Nonzero for a null parent, as no child window can be made without one; otherwise creates
    /// the player once and returns 0.
    /// </summary>
    public int Init(HWND__* pParent, int x, int y, int nWidth, int nHeight)
    {
        if (pParent == null)
            return 1;
        if (m_pPlayer == null)
        {
            m_pPlayer = (CLordaVioPlayer*)NativeMemory.AllocZeroed((nuint)sizeof(CLordaVioPlayer));
            fixed (CallbackSlot* pListener = &m_pListener)
            {
                m_pPlayer->m_pListener = pListener;
            }
        }
        return 0;
    }
}

internal unsafe struct CLordaVioPlayer
{
    public CallbackSlot* m_pListener;
    public UInt32 m_uPositionInSec;

    public int Play()
    {
        m_pListener->OnEvent(LordaVioEventType.PlaybackStarted, m_uPositionInSec);
        return 0;
    }

    public int Pause()
    {
        m_pListener->OnEvent(LordaVioEventType.PlaybackPaused, m_uPositionInSec);
        return 0;
    }

    public int Stop()
    {
        m_uPositionInSec = 0;
        m_pListener->OnEvent(LordaVioEventType.PlaybackStopped, m_uPositionInSec);
        return 0;
    }

    public int SetPosition(UInt32 uPositionInSec)
    {
        m_uPositionInSec = uPositionInSec;
        m_pListener->OnEvent(LordaVioEventType.PlaybackProgress, m_uPositionInSec);
        return 0;
    }
}
