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
}
