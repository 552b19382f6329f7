/*
 * Runs the story from the opening dialog through the keeper, cemetery and ogre cinematics. It
 * checks the order of printed lines and quests, camera placement, the objects spawned and removed,
 * and dialog timing.
 */
using UnityEngine;
using Xunit;

public class StoryTests : Fixture
{
    [Fact]
    public void OpeningSpeaksItsLinesInOrderThenGivesControlAndTheFirstQuest()
    {
        string printed = Opening(true);

        string[] lines = { "Obscure</color>\n" + Localization.DIALOG_BEGIN_ENG[0], "Peasant</color>\n" + Localization.DIALOG_BEGIN_ENG[1],
            "Obscure</color>\n" + Localization.DIALOG_BEGIN_ENG[2], "Obscure</color>\n" + Localization.DIALOG_BEGIN_ENG[3],
            "[Task] <color=yellow>QUEST</color>\n" + Localization.TASKS_ENG[0] };
        for (int i = 1; i < lines.Length; i++)
        {
            // Each line must print after the one before it, and the first must be found past
            // position 0. The failing line is used as the message.
            Assert.True(printed.IndexOf(lines[i]) > printed.IndexOf(lines[i - 1]) && printed.IndexOf(lines[i - 1]) > 0, lines[i]);
        }
        Assert.Equal(CameraMode.Gameplay, CameraManager.current.mode);
        Assert.Null(Host.Find("Campfire"));
        Run("wait 3");
        // Three seconds on, the gameplay camera sits at (3, 14.5, 0). Switching away and back to
        // default then leaves it facing along (−3, −14.5, 0), toward the origin.
        Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(3, 14.5f, 0)) < 0.1f);

        CameraManager.current.SwitchToCamera(new CameraData(new Vector3(3, 16.5f, 0), Quaternion.identity));
        CameraManager.current.SwitchToCameraDefault();
        Run("wait 2");
        Assert.True(Camera.main.transform.rotation == Quaternion.LookRotation(new Vector3(-3, -14.5f, 0)));
    }

    [Fact]
    public void KeepersDeathWakesTheObeliskGuardsAndCemeteryWithTheSecondQuest()
    {
        // Played in Russian, so the keeper dialog and the second quest print in Russian, with the
        // quest as the very last print.
        Opening(false);

        KeeperKilled();

        string printed = Printed();
        Assert.Contains("[Dialog] <color=yellow>Тень</color>\n" + Localization.DIALOG_KEEPER_RUS[1], printed);
        Assert.EndsWith("[Task] <color=yellow>ОСНОВНОЕ ЗАДАНИЕ</color>\n" + Localization.TASKS_RUS[1] + "\n", printed);
        Assert.NotNull(Host.Find("ObeliskEffect"));
        Assert.NotNull(Host.Find("Guard1"));
        Assert.NotNull(Host.Find("Guard2"));
        Assert.NotNull(Host.Find("CemeteryZone"));
        Assert.Null(Host.Find("KeeperCinematic"));
    }

    [Fact]
    public void CemeteryKillsThePeasantAndRaisesTheSkeletonAsTheHero()
    {
        Opening(true);
        KeeperKilled();

        CemeteryEntered();

        string printed = Printed();
        Assert.Contains(Localization.DIALOG_CEMETRY_ENG[6], printed);
        Assert.EndsWith("QUEST</color>\n" + Localization.TASKS_ENG[2] + "\n", printed);
        Assert.Equal(TypeStats.SkeletonObscure, Hero.type);
        Assert.Null(Host.Find("Peasant"));
        Assert.NotNull(Host.Find("Ogre"));
        Assert.NotNull(Host.Find("GateOpen"));
    }

    [Fact]
    public void OgresDeathBurnsTheVillageAndReturnsToTheMenu()
    {
        Opening(true);
        KeeperKilled();
        CemeteryEntered();

        Run("rclick Ogre");
        // The fire exists by the second village line, and the menu loads within ten seconds after
        // it, its text in Russian again.
        WaitFor(Localization.DIALOG_VILLAGE_ENG[1], 90);
        Assert.NotNull(Host.Find("Fire1"));
        WaitFor("== scene Menu loaded ==", 10);

        Assert.Equal("Новая Игра", TextOf("Play Text"));
    }

    [Fact]
    public void ALongerDialogLineNeverGetsLessReadingTimeThanAShortOne()
    {
        Play(true);
        WaitFor(Localization.DIALOG_BEGIN_ENG[1]);

        // Measured from the second line, the third arrives after 3.5 seconds. The fourth then
        // stays about 76/15 ≈ 5.07 seconds before the empty dialog print.
        Assert.Equal(3.5f, WaitFor(Localization.DIALOG_BEGIN_ENG[2]), 1);
        WaitFor(Localization.DIALOG_BEGIN_ENG[3]);
        Assert.Equal(76f / 15f, WaitFor("[Dialog] \n"), 1);
    }
}
