/*
 * Drives the start menu through host commands once the constructor has started the program. It
 * covers the language toggle and its delayed text swap, the loading overlay around the switch to
 * Main, quitting, and the idle camera turn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Fixture
{
    public MenuTests()
    {
        Program.Start();
    }

    [Fact]
    public void LanguageSwitchesAfterThePressDelayAndLivesOnIntoTheMainScene()
    {
        Assert.Equal(("Новая Игра", "Выход"), (TextOf("Play Text"), TextOf("Quit Text")));

        // The press takes effect somewhere between 0.5 and 0.7 seconds. The text is still Russian
        // after 0.5 and English after a further 0.2.
        Run("click Language", "wait 0.5");
        Assert.Equal("Новая Игра", TextOf("Play Text"));
        Run("wait 0.2");
        Assert.Equal(("New Game", "Quit"), (TextOf("Play Text"), TextOf("Quit Text")));
        Assert.Equal("FlagEnglish", Host.Find("Flag").GetComponent<Image>().sprite.name);

        Run("click Language", "wait 1");
        Assert.Equal(("Новая Игра", "Выход"), (TextOf("Play Text"), TextOf("Quit Text")));
        Assert.Equal("FlagRussian", Host.Find("Flag").GetComponent<Image>().sprite.name);

        // A third press leaves English chosen, and GameManager still holds it after the Main scene
        // has replaced the menu.
        Run("click Language", "wait 1", "click Play", "wait 3");
        Assert.Equal(Language.Eng, GameManager.current.language);
        Assert.Null(Host.Find("Play"));
    }

    [Fact]
    public void PlayShowsTheLoadingOverlayAcrossTheLoadThenRemovesIt()
    {
        bool survived = false;
        // Records whether the overlay exists at the moment the new scene reports loaded, so it
        // must span the load.
        SceneManager.sceneLoaded += (scene, mode) => survived = Host.Find("UIPopupTransition(Clone)") != null;
        Run("click Play");
        WaitFor("== scene Main loaded ==", 1);

        Assert.Contains("[LoadingText] Loading\n", output.ToString().Split("== scene Main loaded ==")[0]);
        Assert.True(survived);
        Run("wait 1");
        Assert.Null(Host.Find("UIPopupTransition(Clone)"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Run("click Quit", "wait 1");

        Assert.True(Host.quit);
    }

    [Fact]
    public void MenuCameraTurnsAroundTheCentre()
    {
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;

        Run("wait 1");

        // The expected spot after one second is the start position turned 30 degrees about the
        // vertical axis through the origin.
        Assert.True(Vector3.Distance(Quaternion.AngleAxis(30f, Vector3.up) * before, camera.position) < 0.01f);
    }
}
