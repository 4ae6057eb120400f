/*
 * Checks that player events reach the most recently registered delegate in order and with their
 * position, and that controls fail without a successful Init while a double Dispose and collecting
 * an undisposed player finish without throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xunit;

public class LordaVioTests
{
    [Fact]
    public void PlaybackEventsReachTheRegisteredDelegate()
    {
        List<string> first = new List<string>();
        List<string> second = new List<string>();
        using (LordaVio player = new LordaVio())
        {
            Assert.True(player.Init(new IntPtr(1), 0, 0, 640, 360));
            player.RegisterCallback((eventType, uEventData) => first.Add(eventType + " " + uEventData));
            Assert.True(player.Play());
            Assert.True(player.SetPosition(42));
            Assert.True(player.Pause());
            Assert.True(player.Stop());
            // Registering again replaces the earlier delegate, so the final Play shows up only in
            // second.
            player.RegisterCallback((eventType, uEventData) => second.Add(eventType + " " + uEventData));
            Assert.True(player.Play());
        }
        // Stop resets the position to zero, hence "PlaybackStopped 0" right after Pause reported
        // 42.
        Assert.Equal(new[] { "PlaybackStarted 0", "PlaybackProgress 42", "PlaybackPaused 42", "PlaybackStopped 0" }, first);
        Assert.Equal(new[] { "PlaybackStarted 0" }, second);
    }

    [Fact]
    public void ControlsFailWithoutPlayerAndReleaseIsSafe()
    {
        LordaVio player = new LordaVio();
        Assert.False(player.Play());
        // A zero parent handle makes Init fail, so no player exists for the calls that follow.
        Assert.False(player.Init(IntPtr.Zero, 0, 0, 640, 360));
        Assert.False(player.Pause());
        Assert.False(player.Stop());
        Assert.False(player.SetPosition(1));
        player.Dispose();
        player.Dispose();
        LeaveUndisposed();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void LeaveUndisposed()
    {
        new LordaVio().Init(new IntPtr(1), 0, 0, 640, 360);
    }
}
