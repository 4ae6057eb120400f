/*
 * Pins each THX setting to its integer value, from Surround at 0 to DialogPlus at 4, so reordering
 * the enum fails here.
 */
using Meltazo.Library.Miniview;
using Xunit;

public class MiniviewTHXSettingTests
{
    [Fact]
    public void SettingsKeepTheirValues()
    {
        Assert.Equal(0, (int)MiniviewTHXSetting.Surround);
        Assert.Equal(1, (int)MiniviewTHXSetting.Crystalizer);
        Assert.Equal(2, (int)MiniviewTHXSetting.Bass);
        Assert.Equal(3, (int)MiniviewTHXSetting.SmartVolume);
        Assert.Equal(4, (int)MiniviewTHXSetting.DialogPlus);
    }
}
