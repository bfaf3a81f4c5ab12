/*
 * Drives game start-up through the GameTest helpers, passing a callback that writes saved progress
 * to PlayerPrefs, then checks the active scene, the game state, the text that Host.Show returns
 * and the objects that Find locates.
 */
using System.Linq;
using UnityEngine;
using Example;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoaderOpensTitleWithSavedProgress()
    {
        Start(prefs: () =>
        {
            PlayerPrefs.SetString("nickname", "Bob");
            PlayerPrefs.SetInt("rank", 4);
            PlayerPrefs.SetInt("rank_score", 50);
            PlayerPrefs.SetInt("coins", 300);
        });

        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.GameState.Title, Game.State);
        var screen = Host.Show();
        Assert.Contains("input \"Bob\"", screen);
        Assert.Contains("CurrentLevelText \"4\"", screen);
        Assert.Contains("ValueText \"300\"", screen);
        Assert.True(Find("NewCustomsMark").activeSelf);
        Assert.True(Find("NewMapsMark").activeSelf);
        Assert.NotNull(Find("NextMapUnlock/Level5"));
        Assert.Null(Find("NextMapUnlock/Level30"));
    }

    [Fact]
    public void NicknamesAreNotRepeatedUntilAllAreUsed()
    {
        Start();
        var generator = Object.FindObjectOfType<NicknamesGenerator>();
        var names = Game.Players.Select(p => p.Name.Nickname).ToList();
        while (names.Count < 38) names.Add(generator.GetRandom());
        Assert.Equal(names.Count, names.Distinct().Count());
    }
}
