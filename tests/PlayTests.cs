/*
 * Plays the Main scene through the shared opening and checks gameplay rules by screen prints, unit
 * stats and objects found by name. These cover combat timing, aggro and leash, regeneration, bar
 * colours, pause, defeat and resurrection, the spell, inventory, minimap input, the sound pool and
 * self-removing effects. Time moves only through waits and frame calls at 60 frames per second, so
 * frame counts convert to seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Fixture
{
    /// <summary>
    /// Each hit point change of the unit, with the frame it came on.
    /// </summary>
    private static List<(int frame, float hitpoints)> Watch(Unit unit)
    {
        var changes = new List<(int, float)>();
        // The value is read from the unit's stats rather than the event argument, so each entry
        // holds the hit points after that change.
        unit.OnChangeHitPoints += shown => changes.Add((Host.frame, unit.stats.hitPoints));
        return changes;
    }

    private static Color ColorOf(string name) => Host.Find(name).GetComponent<Image>().color;

    [Fact]
    public void HeroWalksAndStrikesAnEnemyThatStrikesBackUntilItDiesSinksAndIsRemoved()
    {
        Opening(true);
        Unit hero = Hero, keeper = UnitOf("Keeper");
        Walk(new Vector3(0, 0, 4));
        Run("wait 2");
        Assert.True(hero.transform.position == new Vector3(0, 0, 4));

        Run("hover Keeper");
        Assert.Equal(CursorIndicator.Attack, Host.Find("InputManager").GetComponent<UICursor>().indicator);
        List<(int frame, float hitpoints)> struck = Watch(keeper), hurt = Watch(hero);
        Run("rclick Keeper", "wait 5");

        // Each strike by the hero takes 65/3 ≈ 21.67 from the keeper's 200, so the first entry is
        // about 178.33. The keeper's blow back takes 55/3 ≈ 18.33 from the hero's 450.
        Assert.Equal(200f - 65f / 3f, struck[0].hitpoints, 2);
        Assert.Equal(65f / 3f, struck[0].hitpoints - struck[1].hitpoints, 2);
        // A gap of 72 or 73 frames is about 1.2 seconds between strikes.
        Assert.InRange(struck[1].frame - struck[0].frame, 72, 73);
        Assert.Equal(450f - 55f / 3f, hurt[0].hitpoints, 2);
        // Within ten more seconds the keeper is dead with its collider off. It sinks below y = −1
        // within five seconds, and its object is gone three seconds later, leaving no active
        // enemy.
        Run("wait 10");
        Assert.True(keeper.isDead);
        Assert.False(keeper.GetComponent<BoxCollider>().enabled);
        Run("wait 5");
        Assert.True(keeper.transform.position.y < -1f);
        Run("wait 3");
        Assert.Null(Host.Find("Keeper"));
        Assert.Equal(0, UnitManager.current.GetCountActiveUnits(UnitBelong.Enemy));
    }

    [Fact]
    public void EnemyAttacksAHeroInItsZoneAndGivesUpMoreThanTenUnitsFromItsPost()
    {
        Opening(true);
        Unit keeper = UnitOf("Keeper");

        // The keeper's post is z = 12, as the last check shows. At z = 6 the hero is six units
        // away and ignored; at z = 8 the hero is four away and targeted.
        Walk(new Vector3(0, 0, 6));
        Run("wait 2");
        Assert.Null(keeper.target);
        Walk(new Vector3(0, 0, 8));
        Run("wait 1");
        Assert.Same(Hero.transform, keeper.target);

        // Running toward z = −20 drags the keeper along. It still chases after three seconds, has
        // dropped the target by five, and is back on its post after ten.
        Walk(new Vector3(0, 0, -20));
        Run("wait 3");
        Assert.NotNull(keeper.target);
        Run("wait 2");
        Assert.Null(keeper.target);
        Run("wait 5");
        Assert.True(keeper.transform.position == new Vector3(0, 0, 12));
    }

    [Fact]
    public void UnitsRegenerateEveryFifteenSecondsOutOfCombatAndEverySecondInTheWokenObeliskUpToTheirMaximum()
    {
        Opening(true);
        // 100 damage leaves 350 of 450. Nothing is regained before 15 seconds, and one tick of 5
        // has arrived by 15.1.
        Hero.TakeDamage(100, null);
        Run("wait 14.9");
        Assert.Equal(350f, Hero.stats.hitPoints, 2);
        Run("wait 0.2");
        Assert.Equal(355f, Hero.stats.hitPoints, 2);

        KeeperKilled();
        // Inside the woken obelisk the hero gains 15 in three seconds, 5 a second. A tick from 448
        // stops at the maximum of 450.
        Run("rclick Obelisk", "wait 5");
        float inside = Hero.stats.hitPoints;
        Run("wait 3");
        Assert.Equal(inside + 15f, Hero.stats.hitPoints, 2);
        Hero.SetHitpoints(448);
        Run("wait 1.1");
        Assert.Equal(450f, Hero.stats.hitPoints);
    }

    [Fact]
    public void HeroPanelPrintsHitPointsAndBarsTurnGreenYellowRedByThirdsAndHideOutsideGameplay()
    {
        Play(true);
        // The keeper's bar exists only once the opening hands over control with the first quest.
        Assert.Null(Host.Find("KeeperBar"));
        WaitFor("[Task] <color=yellow>");
        Assert.NotNull(Host.Find("KeeperBar"));
        Assert.NotNull(Host.Find("PreviewPeasant"));
        Assert.Null(Host.Find("PreviewSkeleton"));
        Unit keeper = UnitOf("Keeper");

        var colors = new List<Color>();
        // Raw damage leaves the keeper 105, 95 and 65 of 200, which read as green, yellow and red.
        // The slider shows the final 65.
        foreach (float damage in new[] { 95f, 10f, 30f })
        {
            keeper.TakeDamage(damage, null);
            colors.Add(ColorOf("KeeperBarFill"));
        }
        // 301 from 450 leaves 149, just under a third (150), so the hero's fill is red.
        Hero.TakeDamage(301, null);

        Assert.Equal(new[] { Color.green, Color.yellow, Color.red }, colors);
        Assert.Equal(65f, Host.Find("KeeperBar").GetComponent<Slider>().value, 2);
        Assert.Contains("[HitPoints] 149\n", Printed());
        Assert.Equal(Color.red, ColorOf("HitPointsFill"));
    }

    [Fact]
    public void PauseFreezesTimeAndOrdersUntilResumedAndHomeLeadsToAWorkingMenu()
    {
        Opening(false);
        Vector3 start = Hero.transform.position;

        // Escape prints the Russian pause labels and sets the time scale to 0. A walk order given
        // then leaves the hero in place for a full second.
        Run("key Escape");
        Assert.Contains("[Home Text] Выйти\n[Resume Text] Вернуться\n", Printed());
        Assert.Equal(0f, Time.timeScale);
        Walk(new Vector3(0, 0, 4));
        Run("wait 1");
        Assert.Equal(start, Hero.transform.position);

        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Run("click Pause", "wait 1");
        Assert.NotNull(Host.Find("PauseMenu"));
        Run("click Close");
        Assert.Null(Host.Find("PauseMenu"));

        // Home from the pause menu reloads the menu with the time scale back at 1, and the
        // language button works there.
        Run("key Escape", "click Home", "wait 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("== scene Menu loaded ==", Printed());
        Run("click Language", "wait 1");
        Assert.Equal("New Game", TextOf("Play Text"));
    }

    [Fact]
    public void DefeatOffersResurrectionOfTheSameKindWhereTheHeroFellOrTheMenu()
    {
        Opening(true);
        Unit fallen = Hero;
        Vector3 fell = fallen.transform.position;

        fallen.TakeDamage(1000, null);
        // The defeat menu prints between 1.9 and 2.1 seconds after death.
        Run("wait 1.9");
        Assert.DoesNotContain("Ressurection", Printed());
        Run("wait 0.2");
        Assert.Contains("[Resurrection Text] Ressurection\n[Quit Text] Quit\n", Printed());

        // Resurrection creates a new hero of the peasant type exactly where the old one fell, and
        // that hero obeys walk orders at once.
        Run("click Resurrection", "wait 1");
        Assert.NotSame(fallen, Hero);
        Assert.Equal(TypeStats.PeasantObscure, Hero.type);
        Assert.True(Hero.transform.position == fell);
        Assert.NotNull(Host.Find("Resurrection(Clone)"));
        Assert.Null(Host.Find("DefeatMenu"));
        Walk(fell + new Vector3(0, 0, 2));
        Run("wait 1");
        Assert.True(Hero.transform.position == fell + new Vector3(0, 0, 2));

        Hero.TakeDamage(1000, null);
        Run("wait 2.1", "click Quit", "wait 3");
        Assert.Contains("== scene Menu loaded ==", Printed());
    }

    [Fact]
    public void SkeletonSpellCostsFiftyManaHurtsOnlyNonHeroesAndDimsItsButtonBelowFifty()
    {
        Opening(true);
        KeeperKilled();
        CemeteryEntered();
        Unit skeleton = Hero, ogre = UnitOf("Ogre");
        Image button = Host.Find("Spell").GetComponent<Image>();
        Walk(ogre.transform.position + new Vector3(0, 0, -4.5f));
        Run("wait 5");
        float ogreBefore = ogre.stats.hitPoints, heroBefore = skeleton.stats.hitPoints;

        // The first cast takes 50 of the skeleton's 140 mana, leaving 90. It takes 25 from the
        // ogre and nothing from the hero, and the button stays opaque.
        Run("key Q", "wait 0.1");
        Assert.Contains("[Mana] 90\n", Printed());
        Assert.Equal((ogreBefore - 25f, heroBefore), (ogre.stats.hitPoints, skeleton.stats.hitPoints));
        Assert.Equal(1f, button.canvasRenderer.GetAlpha());
        GameObject spark = Host.Find("SpellSpark");
        Vector3 sparkAt = spark.transform.position;
        Run("wait 0.5");
        Assert.NotEqual(sparkAt, spark.transform.position);

        // Clicking the button casts again, taking mana from 90 to 40. A cast by Q then finds 40
        // below the cost of 50, so mana stays 40 and the button drops to half alpha.
        Run("click Spell", "wait 1", "key Q", "wait 0.1");
        Assert.Equal(40, skeleton.stats.mana);
        Assert.Equal(0.5f, button.canvasRenderer.GetAlpha());
        Run("wait 1.5");
        Assert.Null(Host.Find("Spell(Clone)"));
    }

    [Fact]
    public void SkeletonRisesWithItsEffectShowsInThePreviewKeepsManaAtItsMaximumAndComesBackAsSkeleton()
    {
        Opening(true);
        KeeperKilled();
        Run("rclick CemeteryZone");
        // The transformation effect exists by the cemetery dialog's fifth line and is gone by the
        // third quest, when the preview shows the skeleton.
        WaitFor(Localization.DIALOG_CEMETRY_ENG[4], 90);
        Assert.NotNull(Host.Find("Transformation"));
        WaitFor("[Task] <color=yellow>", 90);
        Assert.Null(Host.Find("Transformation"));
        Assert.NotNull(Host.Find("PreviewSkeleton"));
        Assert.Null(Host.Find("PreviewPeasant"));

        // 135 of 140 mana regains 5 at the 15-second tick, reaching its maximum.
        Hero.SetMana(135);
        Run("wait 15.1");
        Assert.Equal(140, Hero.stats.mana);

        Hero.TakeDamage(10000, null);
        // Resurrection after the skeleton dies brings back the skeleton type, on an object named
        // Skeleton(Clone).
        Run("wait 2.1", "click Resurrection", "wait 1");
        Assert.Equal((TypeStats.SkeletonObscure, "Skeleton(Clone)"), (Hero.type, Hero.name));
    }

    [Fact]
    public void HoveringAnItemShowsItsHintAndClickingTheHitPointsItemHealsTheHeroAndRemovesIt()
    {
        Opening(true);
        Hero.TakeDamage(100, null);

        // Hovering prints the potion's hint and shows the panel. The health potion then restores
        // all 450 and leaves its slot while the mana potion stays, and hovering empty screen hides
        // the hint.
        Run("hover HealthPotion");
        Assert.Contains("[Hint] Health potion: restores all hit points", Printed());
        Assert.NotNull(Host.Find("HintPanel"));
        Run("click ManaPotion", "click HealthPotion", "hover 960 300");

        Assert.Contains("[HitPoints] 450\n", Printed());
        Assert.Null(Host.Find("HealthPotion"));
        Assert.NotNull(Host.Find("ManaPotion"));
        Assert.Null(Host.Find("HintPanel"));

        // After one item is added, the first two slots hold one child each and the last four are
        // empty.
        UIHeroInventory.current.AddItem();
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, Enumerable.Range(1, 6).Select(slot => Host.Find("Slot" + slot).transform.childCount));
    }

    [Fact]
    public void MinimapTakesLeftClicksOnItsOwnLayerAndGivesNoOrders()
    {
        Opening(true);
        Vector3 start = Hero.transform.position;

        Run("hover Minimap");
        // A raycast filtered to the minimap layer, taken while hovering it, finds that object
        // alone.
        List<RaycastResult> hits = Utilits.Raycast(EventSystem.current, LayerMask.NameToLayer("Minimap"));
        Run("click Minimap", "rclick Minimap", "wait 1");

        Assert.Equal("Minimap", Assert.Single(hits).gameObject.name);
        Assert.Equal(start, Hero.transform.position);
        Assert.Equal(0, Host.errors);
    }

    [Fact]
    public void SoundsShareAPoolTheMusicFadesOverToANewTrackAndTheAtmosphereLoops()
    {
        Opening(true);
        AudioSource track = Host.Find("Track").GetComponent<AudioSource>();
        Assert.Equal(("Part1", 0.35f, true), (track.clip.name, track.volume, track.isPlaying));
        Assert.True(Host.Find("Atmosphere").GetComponent<AudioSource>().loop);

        // After 0.1 seconds the old clip still plays, only quieter. Over the next 30 frames the
        // volume stays at or below 0.35 and rises less than 0.03 per frame, ending at 0.35 on
        // Part3.
        AudioManager.current.PlayTrack(AudioClip.Create("Part3", 44100, 1, 44100, false), true);
        Run("wait 0.1");
        Assert.Equal("Part1", track.clip.name);
        Assert.True(track.volume < 0.35f);
        var volumes = new List<float>();
        for (int frame = 0; frame < 30; frame++)
        {
            Host.Frame();
            volumes.Add(track.volume);
        }
        Assert.True(volumes.Max() <= 0.35f && volumes.Zip(volumes.Skip(1), (a, b) => b - a).Max() < 0.03f);
        Assert.Equal(("Part3", 0.35f, true), (track.clip.name, track.volume, track.isPlaying));

        Run("rclick Keeper", "wait 20");
        Assert.Equal(5, Host.Find("Sounds").GetComponentsInChildren<AudioSource>().Length);
    }

    [Fact]
    public void BloodAndResurrectionEffectsPlayMoveAndRemoveThemselves()
    {
        Opening(true);
        // Blood appears at once on the hit and is gone within 2.1 seconds. The resurrection sparks
        // are moving 0.7 seconds after the click, and the whole effect is gone two seconds later.
        UnitOf("Keeper").TakeDamage(1000, null);
        Assert.NotNull(Host.Find("Blood(Clone)"));
        Run("wait 2.1");
        Assert.Null(Host.Find("Blood(Clone)"));

        Hero.TakeDamage(1000, null);
        Run("wait 2.1", "click Resurrection", "wait 0.7");
        Transform sparks = Host.Find("ResurrectionSparks").transform;
        Vector3 sparksAt = sparks.position;
        Run("wait 0.1");
        Assert.NotEqual(sparksAt, sparks.position);
        Run("wait 2");
        Assert.Null(Host.Find("Resurrection(Clone)"));
    }
}
