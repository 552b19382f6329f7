/*
 * Checks single components with no scene loaded: stat rows and damage, the unit registry, task
 * text formatting, navigation arrival and the sound pool. Where fields must be set before a
 * component wakes, it is built on an object created inactive.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class RuleTests : Fixture
{
    [Fact]
    public void UnitStatsTakeTheirTypesRowAndScaleDamageByLevelOverArmor()
    {
        var skeleton = new UnitStats(TypeStats.SkeletonObscure);
        var keeper = new UnitStats(TypeStats.Keeper);

        Assert.Equal((860f, 140, 7, "Obscure Skeleton"), (skeleton.hitPoints, skeleton.mana, skeleton.armor, skeleton.name));
        Assert.Equal((200f, 55f, 3), (keeper.hitPoints, keeper.damage, keeper.armor));
        // Against the keeper's row the result is 100/3. Armor 3 at level 2 gives 100/6, half as
        // much.
        Assert.Equal(100f / 3f, skeleton.CalculateDamage(keeper.armor, keeper.level), 3);
        Assert.Equal(100f / 6f, skeleton.CalculateDamage(3, 2), 3);
    }

    private static Unit Unit(UnitBelong belong)
    {
        // The object stays inactive, and the side is written straight into the field named
        // currentBelong.
        var unit = Asleep(belong.ToString()).AddComponent<Unit>();
        Host.Set(unit, "currentBelong", belong);
        return unit;
    }

    [Fact]
    public void UnitManagerKeepsSidesApartWithoutDuplicatesAndReturnsTheLastHero()
    {
        var manager = new GameObject("UnitManager").AddComponent<UnitManager>();
        int registered = 0, unregistered = 0;
        manager.OnUnitRegister += unit => registered++;
        manager.OnUnitUnregister += unit => unregistered++;
        Unit first = Unit(UnitBelong.Hero), last = Unit(UnitBelong.Hero), enemy = Unit(UnitBelong.Enemy);

        // Six calls give four registrations. The repeated hero is counted once, and the unit of
        // side None raises no event and is counted nowhere.
        foreach (Unit unit in new[] { first, last, last, enemy, Unit(UnitBelong.None), Unit(UnitBelong.Neutral) })
        {
            manager.RegisterUnit(unit);
        }

        Assert.Equal(4, registered);
        Assert.Equal((2, 1, 1), (manager.GetCountActiveUnits(UnitBelong.Hero), manager.GetCountActiveUnits(UnitBelong.Enemy), manager.GetCountActiveUnits(UnitBelong.Neutral)));
        // The most recently registered hero is returned; once it is removed, the earlier one is.
        Assert.Same(last, manager.GetOwnUnits());

        manager.UnregisterUnit(last);
        manager.UnregisterUnit(enemy);

        Assert.Equal(2, unregistered);
        Assert.Same(first, manager.GetOwnUnits());
        Assert.Equal(0, manager.GetCountActiveUnits(UnitBelong.Enemy));
    }

    [Fact]
    public void FormatTextStrikesCompleteThroughInGreyAndLeavesHeaders()
    {
        // Each character is followed by U+0336, a combining long stroke overlay, and the whole is
        // wrapped in a grey colour tag. Headers pass through unchanged.
        Assert.Equal("<color=#c0c0c0ff>a\u0336b\u0336</color>", TaskManager.FormatText(TextFormat.Complete, "ab"));
        Assert.Equal("ab", TaskManager.FormatText(TextFormat.Header, "ab"));
    }

    [Fact]
    public void UnitNavigationReportsArrivalOnce()
    {
        var walker = new GameObject("Walker").AddComponent<UnitNavigation>();
        walker.agent.speed = 2f;
        int arrived = 0;
        walker.OnMoveToComplete += () => arrived++;

        // At speed 2 the three-unit walk takes 1.5 seconds. There is no arrival after one second,
        // and exactly one after three, with the walker on the target.
        walker.MoveTo(new Vector3(3, 0, 0));
        Host.Wait(1f);
        Assert.Equal(0, arrived);
        Host.Wait(2f);

        Assert.Equal(1, arrived);
        Assert.Equal(new Vector3(3, 0, 0), walker.transform.position);
    }

    [Fact]
    public void AudioManagerReusesAFreeSourceAndAddsOneWhenAllAreBusy()
    {
        GameObject owner = Asleep("AudioManager"), sounds = new GameObject("Sounds");
        var manager = owner.AddComponent<AudioManager>();
        Host.Set(manager, "pointerTrackManager", new GameObject("Track"));
        Host.Set(manager, "pointerAtmosphereManager", new GameObject("Atmosphere"));
        Host.Set(manager, "pointerSoundsManager", sounds);
        owner.SetActive(true);
        AudioClip shortClip = AudioClip.Create("short", 4410, 1, 44100, false);

        // Each 441000-sample clip at 44100 Hz lasts ten seconds, so six overlapping plays need six
        // sources. After 11 seconds all are free, and the short clip reuses the first instead of
        // adding a seventh.
        for (int i = 0; i < 6; i++)
        {
            manager.PlaySound(AudioClip.Create("long", 441000, 1, 44100, false));
        }
        Assert.Equal(6, sounds.GetComponentsInChildren<AudioSource>().Length);

        Host.Wait(11f);
        manager.PlaySound(shortClip);

        AudioSource[] sources = sounds.GetComponentsInChildren<AudioSource>();
        Assert.Equal(6, sources.Length);
        Assert.Same(shortClip, sources[0].clip);
    }
}
