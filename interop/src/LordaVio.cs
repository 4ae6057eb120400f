using System;
using System.Runtime.InteropServices;

 /// <summary>
 /// Event kinds raised by the native player; each arrives with a 32-bit value whose meaning depends
 /// on the kind.
 /// </summary>
 public
  enum LordaVioEventType
{
    PlaybackStarted,
    PlaybackStopped,
    PlaybackPaused,
    PlaybackCompleted,
    PlaybackProgress,
    AudioSessionDeviceRemoved
};
 public
  delegate void LordaVioEventDelegate(LordaVioEventType  eventType, UInt32 uEventData);

internal partial class PlayerWindowHandle : IDisposable
{
    /// <summary>
    /// Native window object; every LordaVio call reaches the player through this pointer.
    /// </summary>
    private unsafe CPlayerWnd* m_pWnd;

    /// <summary>
    /// The window lives in unmanaged memory so pointers into it never move; its listener slot owns
    /// an allocated handle with no target until RegisterCallback sets one.
    /// </summary>
    public unsafe PlayerWindowHandle()
    {
        m_pWnd = (CPlayerWnd*)NativeMemory.AllocZeroed((nuint)sizeof(CPlayerWnd));
        m_pWnd->m_pListener.m_hCallback = GCHandle.Alloc(null);
    }

    public static unsafe CPlayerWnd* GetWindow(PlayerWindowHandle handle)
    {
        return handle.m_pWnd;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Frees the handle, the player and the window once; the pointer is cleared so a second call
    /// does nothing.
    /// </summary>
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (m_pWnd != null)
        {
            m_pWnd->m_pListener.m_hCallback.Free();
            NativeMemory.Free(m_pWnd->m_pPlayer);
            NativeMemory.Free(m_pWnd);
            m_pWnd = null;
        }
    }

    ~PlayerWindowHandle()
    {
        Dispose(false);
    }
}

/// <summary>
/// Listener slot of the native window; the player raises its events through it.
/// </summary>
internal struct CallbackSlot
{
    /// <summary>
    /// Must stay the first field: RegisterCallback reads it as a pointer.
    /// </summary>
    public GCHandle m_hCallback;

    public void OnEvent(LordaVioEventType eventType, UInt32 uEventData)
    {
        LordaVioEventDelegate eventCallback = (LordaVioEventDelegate)m_hCallback.Target;
        if (eventCallback != null)
            eventCallback(eventType, uEventData);
    }
}

   public
  class LordaVio: IDisposable
{
    private readonly PlayerWindowHandle m_PlayerWnd;

    public LordaVio()
    {
        m_PlayerWnd = new PlayerWindowHandle();
    }

    /// <summary>
    /// Returns true only when the native Init returns zero; any nonzero result is reported as
    /// false.
    /// </summary>
    public unsafe bool Init(IntPtr  parentWindowHandle, int nvideoX, int nVideoY, int nVideoWidth, int nVideoHeight)
	{
				if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->Init((HWND__*)parentWindowHandle.ToPointer(),nvideoX,nVideoY,nVideoWidth,nVideoHeight)!=0)
					return false;

				return true;
	}
    public unsafe void RegisterCallback(LordaVioEventDelegate eventCallback)
	{
		// The listener slot holds a pointer that is read as a GCHandle, so the slot must already
		// own an allocated handle before this runs.
		CallbackSlot* pListener = &PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pListener;
		GCHandle cbHandle = (GCHandle)new IntPtr(*(void**)pListener);
		// Replacing the handle target swaps the callback without reallocating; the delegate stays
		// reachable through the handle, so it is not collected while registered.
		cbHandle.Target = eventCallback;
	}
	public unsafe bool Play()
	{
		// The player is absent until the native side creates it, so every control call returns
		// false rather than dereferencing null.
		if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer!=null)
		{
			if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer->Play()==0)
				return true;
		}
		return false;
	}

	public unsafe bool Stop()
	{
		if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer!=null)
		{
			if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer->Stop()==0)
				return true;
		}
		return false;
	}

    public unsafe bool Pause()
	{
		if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer!=null)
		{
			if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer->Pause()==0)
				return true;
		}
		return false;
	}	

	/// <summary>
	/// Position is whole seconds; success means the native call returned zero.
	/// </summary>
	public unsafe bool SetPosition(UInt32 uPositionInSec)
	{
		if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer!=null)
		{
			if(PlayerWindowHandle.GetWindow(m_PlayerWnd)->m_pPlayer->SetPosition(uPositionInSec)==0)
				return true;
		}
		return false;
	}

    public void NoOperation()
    {
    }

    /// <summary>
    /// Only the managed path disposes the window handle; no finalizer is declared here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            m_PlayerWnd.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

};
