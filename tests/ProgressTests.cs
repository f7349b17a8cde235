using UnityEngine;
using Xunit;

public class ProgressTests
{
    // Progress saved by SaveAllData is read back on the next run and kept in memory across scene loads.
    [Fact]
    public void SavedProgressIsReadBackAndSurvivesSceneLoads()
    {
        Game.Load("cover");
        Game.Save.roofsUnlocked = true;
        Game.Save.npcEncounter5 = true;
        Game.Save.ConversationsHad = 3;
        Game.Save.SaveAllData();
        Game.Save.gameBeaten = true;
        Game.Do("scene Level_Town", "wait 0.1");
        Assert.True(Game.Save.gameBeaten);

        Game.Load("cover", keepSave: true);
        Assert.True(Game.Save.roofsUnlocked);
        Assert.True(Game.Save.npcEncounter5);
        Assert.False(Game.Save.gameBeaten);
        Assert.Equal(3, Game.Save.ConversationsHad);
    }
}
