/*
 * Walks a player through init, play, seek, pause and stop, printing results and events, then
 * prints each THX setting's integer value.
 */
using System;
using Meltazo.Library.Miniview;

using (LordaVio player = new LordaVio())
{
    // Stands for the host's video panel; the stand-in only needs a parent.
    Console.WriteLine("Init: " + player.Init(new IntPtr(1), 0, 0, 640, 360));
    // Registered before Play so that the events the later calls raise get printed.
    player.RegisterCallback((eventType, uEventData) => Console.WriteLine(eventType + " " + uEventData));
    Console.WriteLine("Play: " + player.Play());
    Console.WriteLine("SetPosition: " + player.SetPosition(30));
    Console.WriteLine("Pause: " + player.Pause());
    Console.WriteLine("Stop: " + player.Stop());
}

foreach (MiniviewTHXSetting setting in Enum.GetValues<MiniviewTHXSetting>())
{
    Console.WriteLine(setting + " = " + (int)setting);
}
