using UnityEngine;
using Xunit;

// The engine's stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world.
/// </summary>
public abstract class Fixture
{
    protected Fixture()
    {
        Host.Reset();
    }

    /// <summary>
    /// An object that is woken only when the caller activates it, once its fields are set.
    /// </summary>
    protected static GameObject Asleep(string name)
    {
        var item = new GameObject(name);
        item.SetActive(false);
        return item;
    }
}
