using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// J26: the level definitions in Resources/level.xml, read by LevelManager.CreateLevel through XmlParser.
public class LevelXmlTests
{
    // The repository's Resources, found from this source file (tests/Game.Tests/LevelXmlTests.cs).
    static string FindResources([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "Resources"));
    }

    // A new engine with a LevelManager, which reads the levels.
    static void CreateLevel()
    {
        EngineHost.Reset();
        EngineHost.ResourcesPath = FindResources();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        LevelManager.CreateLevel();
    }

    [Fact]
    public void CreateLevel_ReadsStoryLevelsGoalsAndModes()
    {
        CreateLevel();

        for (int i = (int)Utils.LEVEL.LEVEL_1; i <= (int)Utils.LEVEL.END_LEVEL; i++)
        {
            EndType goal = LevelManager.GetLevelInfo((Utils.LEVEL)i).endLevelState.endLevelType;
            // Story levels play in Flow4Gameplay, whose goal table holds TapElement..Infinite.
            Assert.InRange((int)goal, (int)EndType.TapElement, (int)EndType.Infinite);
        }
        LevelInfo first = LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_1);
        Assert.Equal(EndType.ClumpingElement, first.endLevelState.endLevelType);
        Assert.Equal(Utils.FREE_ELEMENT_TYPE.CLOCK, first.endLevelState.elementType);
        Assert.Equal(6, first.endLevelState.elementCount);
        Assert.Equal(1.6f, first.CreateObjectSpeed);
        Assert.Equal(EndType.TimeSurvive, LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_6).endLevelState.endLevelType);
        Assert.Equal(EndType.Infinite, LevelManager.GetLevelInfo(Utils.LEVEL.ENDLESS).endLevelState.endLevelType);
        Assert.True(LevelManager.HasLevel(Utils.LEVEL.MINIGAME_1) && LevelManager.HasLevel(Utils.LEVEL.MINIGAME_2));
        Assert.Equal(EndType.ManaSingleMove, LevelManager.GetLevelInfo(Utils.LEVEL.CHALLENGE_11).endLevelState.endLevelType);
        Assert.Equal(BadEndType.MoveLimit, LevelManager.GetLevelInfo(Utils.LEVEL.CHALLENGE_7).endLevelState.badEndLevelType);
        // Level 3's goal, wrapped as Flow3Target wraps a story goal: a full line stays whole, a long word too.
        Assert.Equal("Link 10\nfireflies\n", Func.BreakText(LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_3).goalText, 7));

        // The same values on a device whose culture writes a decimal comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            CreateLevel();
            Assert.Equal(1.6f, LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_1).CreateObjectSpeed);
            Assert.Equal(1.05f, LevelManager.GetLevelInfo(Utils.LEVEL.LEVEL_9).Timeline[0].elementMoveSpeed);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
