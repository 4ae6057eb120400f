/*
 * Defines five named settings, each pinned to a fixed integer from zero to four.
 */
namespace Meltazo.Library.Miniview
{
    public enum MiniviewTHXSetting
    {
        Surround = 0,
        Crystalizer = 1,
        Bass = 2,
        SmartVolume = 3,
        DialogPlus = 4,
    }
}
