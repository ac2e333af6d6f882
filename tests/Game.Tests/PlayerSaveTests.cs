/*
 * Sets progress values in PlayerStatInfo, writes them with PlayerSave.Save, then resets and
 * overwrites those values with different ones before PlayerSave.Load. Each assertion can therefore
 * pass only if Load read the value back from the file.
 */
using System.IO;
using UnityEngine;
using Xunit;

// J25: the player's progress is written by PlayerSave.Save and read back by PlayerSave.Load.
public class PlayerSaveTests
{
    [Fact]
    public void SaveThenLoad_BringsBackProgress()
    {
        EngineHost.Reset();
        PlayerStatInfo.Reset();
        // A folder not read yet: the Load below is its first.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "h5-save-" + System.Guid.NewGuid().ToString("N"));
        PlayerStatInfo.Mana = 250;
        PlayerStatInfo.CurrentLevel = Utils.LEVEL.LEVEL_7;
        PlayerStatInfo.IsShoopUnlock = true;
        PlayerStatInfo.IsSoundOn = false;
        PlayerStatInfo.UnlockImage(4);
        PlayerStatInfo.ChallengeLevelInfo.completed[1] = true;
        PlayerStatInfo.SetScore(Utils.LEVEL.MINIGAME_1, 1200);
        Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.BACK_TIME);
        PlayerSave.Save();

        PlayerStatInfo.Reset();
        // These are set to the opposite of the saved values after Reset, so a value left in memory
        // cannot pass as one that was loaded.
        PlayerStatInfo.IsSoundOn = true;
        PlayerStatInfo.GalleryInfo.unlocked[4] = false;
        PlayerStatInfo.ChallengeLevelInfo.completed[1] = false;
        PlayerStatInfo.SetScore(Utils.LEVEL.MINIGAME_1, 0);
        PlayerSave.Load();

        Assert.Equal(250, PlayerStatInfo.Mana);
        Assert.Equal(Utils.LEVEL.LEVEL_7, PlayerStatInfo.CurrentLevel);
        Assert.True(PlayerStatInfo.IsShoopUnlock);
        Assert.False(PlayerStatInfo.IsSoundOn);
        Assert.True(PlayerStatInfo.GalleryInfo.unlocked[4]);
        Assert.True(PlayerStatInfo.ChallengeLevelInfo.completed[1]);
        Assert.Equal(1200, PlayerStatInfo.GetScore(Utils.LEVEL.MINIGAME_1));
        Assert.Contains(PlayerStatInfo.PowerUpInf.powersUp, p => p.type == Utils.POWER_UP_ELEMENT_TYPE.BACK_TIME && p.isUnlock);
    }
}
