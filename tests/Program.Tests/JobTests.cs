using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static string Play(int scene, params string[] script)
    {
        var output = new StringWriter();
        Start.Play(scene, script, output);
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);

    [Fact]
    public void LanguageCyclesAndRewritesMenu()
    {
        Languages.lang = 0;
        Play(0, "0.1 click nextLang");
        Assert.Equal("SPEEL", Find("Play").GetComponent<Text>().text);
        Play(0, "0.1 click nextLang");
        Assert.Equal("DLALA", Find("Play").GetComponent<Text>().text);
        Play(0, "0.1 click nextLang");
        Assert.Equal("PLAY", Find("Play").GetComponent<Text>().text);
    }

    [Fact]
    public void SplashHidesAfterFades()
    {
        Play(0, "7 show");
        Assert.Null(Find("StartScreen"));
        Assert.Null(Find("TwoPlayer"));
    }

    [Fact]
    public void LoadLevelReachesGameScene()
    {
        Languages.lang = 0;
        var text = Play(0, "0.1 click LoadLevel 1", "12 show");
        Assert.Contains("scene 1", text);
        Assert.NotNull(Camera.main.GetComponent<WorldRooms>());
    }

    [Fact]
    public void EscapePausesAndFreezesPlayers()
    {
        Play(1, "1 press Escape", "1.1 release Escape", "1.2 show");
        Assert.True(PauseMenu.gamePaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("A").GetComponent<PlayerInput>().enabled);
    }

    [Fact]
    public void WalkingMovesAlongDiagonal()
    {
        Play(1, "1 press D", "1.5 release D");
        var a = Find("A");
        Assert.True(a.transform.position.x > -4f && a.transform.position.y < 120f);
        Assert.Equal("BR", a.GetComponent<MyState>().getDir());
    }

    [Fact]
    public void WivesArePickedUpWithI()
    {
        Play(1, "1 press D", "1.5 release D", "1.5 press I", "1.6 release I", "1.8 show");
        Assert.True(Find("Spouses").GetComponent<MyState>().isFollowing());
    }

    [Fact]
    public void ArmourFactorMultipliesDamage()
    {
        Play(1, "0.1 show");
        var st = Find("A").GetComponent<MyState>();
        st.decHpWith(2);
        Assert.Equal(10, st.getHP());
    }

    [Fact]
    public void StateNameJoinsSlots()
    {
        Play(1, "0.1 show");
        var st = Find("Z").GetComponent<MyState>();
        st.setStateArr(new[] { "Z", "I", "BR", "1", "" });
        st.setAction("I");
        Assert.Equal("Z-A-BR1-I", st.getState());
    }
}
