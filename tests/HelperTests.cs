/*
 * Tests the shared helpers that need no scene: a coroutine helper that keeps one routine per
 * starter and routine, a float tween, a global variable store, array and argument extensions,
 * collision-checked movement, HSB colour conversion and an object pool. Each test starts from a
 * fresh host through the constructor, and the assembly attribute runs the tests one at a time. The
 * host's frames are driven by hand with Host.Frame, so each assertion reads state at a known
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The shared helpers that the game rests on, which need no scene.</summary>
public class HelperTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the host is reset before each one.
    /// </summary>
    public HelperTests() { Host.Reset(); }

    /// <summary>
    /// Never finishes and adds one entry per resume, so ticks.Count counts the resumes.
    /// </summary>
    static IEnumerator Tick(List<int> ticks)
    {
        while (true)
        {
            ticks.Add(1);
            yield return null;
        }
    }

    [Fact]
    public void CoroutineHelperRunsOneRoutinePerStarterAndKey()
    {
        var starter = new GameObject("starter").AddComponent<PauseGame>();
        var ticks = new List<int>();

        // Starting runs the routine up to its first yield at once, so one tick is added here, and
        // the second start of Tick on the same starter adds none.
        CoroutineHelper.StartCoroutine(starter, Tick(ticks));
        CoroutineHelper.StartCoroutine(starter, Tick(ticks));
        Assert.Single(ticks);
        Host.Frame(0.1f);
        Assert.Equal(2, ticks.Count);

        // A fresh Tick iterator still stops the running routine, so the next frame adds no tick.
        CoroutineHelper.StopCoroutine(starter, Tick(ticks));
        Host.Frame(0.1f);
        Assert.Equal(2, ticks.Count);

        // Each call stops the running Tick and starts a new one that ticks at once: 2 becomes 3,
        // then 4, and one frame gives 5.
        CoroutineHelper.StopAndStartCoroutine(starter, Tick(ticks));
        CoroutineHelper.StopAndStartCoroutine(starter, Tick(ticks));
        Host.Frame(0.1f);
        Assert.Equal(5, ticks.Count);

        // Once the starter is inactive, its routine gets no more frames.
        starter.gameObject.SetActive(false);
        Host.Frame(0.1f);
        Assert.Equal(5, ticks.Count);
    }

    [Fact]
    public void TweenReachesItsEndValueThenCallsBack()
    {
        var starter = new GameObject("starter").AddComponent<PauseGame>();
        float value = -1;
        bool finished = false;
        starter.StartCoroutine(TweenExtension.TweenFloat(2, 4, 0.5f, x => value = x, () => finished = true));

        // Ten frames of 0.02 s are 0.2 s of the 0.5 s tween from 2 to 4.
        for (int i = 0; i < 10; i++) Host.Frame(0.02f);
        Assert.InRange(value, 2.5f, 3.5f);
        Assert.False(finished);

        // Forty frames in all pass the tween's length, so it ends on exactly 4 and then calls
        // back.
        for (int i = 0; i < 30; i++) Host.Frame(0.02f);
        Assert.Equal(4, value);
        Assert.True(finished);
    }

    [Fact]
    public void GlobalVariablesOverwriteAndDefaultWhenMissing()
    {
        var variables = GlobalVariableManager.Instance;
        // A missing key gives the type's default: null for a list, 0 for an int.
        Assert.Null(variables.Get<List<int>>("missing"));
        Assert.Equal(0, variables.Get<int>("missing"));
        variables.Set("key", 1);
        // Set overwrites the old value and returns the new one.
        Assert.Equal(2, variables.Set("key", 2));
        Assert.Equal(2, variables.Get<int>("key"));
    }

    [Fact]
    public void ArrayAndArgumentHelpers()
    {
        // The end index is exclusive: Slice(2, 5) gives the items at indexes 2, 3 and 4.
        Assert.Equal(new[] { 2, 3, 4 }, new[] { 0, 1, 2, 3, 4, 5 }.Slice(2, 5));
        Assert.Equal(0, new int[0].GetRandomElement());
        Assert.Null(((string[])null).GetRandomElement());
        Assert.Equal(7, new[] { 7 }.GetRandomElement());

        string first = null, second = "unset";
        // The int 1 is not a string, so the second argument arrives as null.
        new object[] { "a", 1 }.CastArg<string>((a, b) => { first = a; second = b; });
        Assert.Equal("a", first);
        Assert.Null(second);
        bool called = false;
        // With three arguments, the two-argument action is not called.
        new object[] { "a", "b", "c" }.CastArg<string>((a, b) => called = true);
        Assert.False(called);
    }

    [Fact]
    public void MoveWithCollisionStopsOnTheFirstCollider()
    {
        new GameObject("floor").AddComponent<BoxCollider>();
        var mover = new GameObject("mover").transform;
        mover.position = new Vector3(0, 3, 0);

        // The argument is the destination, not an offset. The default unit box at the origin has
        // its top at y 0.5, so the mover stops there.
        var hit = mover.MoveWithCollision(new Vector3(0, -3, 0));
        Assert.Equal("floor", hit.collider.name);
        Assert.Equal(0.5f, mover.position.y, 4);

        mover.position = new Vector3(2, 3, 0);
        // At x 2 the path passes outside the box's half-width of 0.5, so nothing is hit and the
        // mover reaches y -3.
        hit = mover.MoveWithCollision(new Vector3(2, -3, 0));
        Assert.Null(hit.collider);
        Assert.Equal(-3, mover.position.y, 4);
    }

    [Fact]
    public void ToHSBColorGivesHueSaturationBrightness()
    {
        // Blue is largest, so the hue is 240° + 60° × (0 − 0.5) = 210°, and 210/360 = 7/12. Alpha
        // passes through unchanged.
        var hsb = new Color(0, 0.5f, 1, 0.25f).ToHSBColor();
        Assert.Equal(7 / 12f, hsb.h, 4);
        Assert.Equal(1, hsb.s, 4);
        Assert.Equal(1, hsb.b, 4);
        Assert.Equal(0.25f, hsb.a);
        Assert.Equal(0, new Color(0.5f, 0.5f, 0.5f).ToHSBColor().s);
    }

    [Fact]
    public void ObjectPoolReusesRecycledInstances()
    {
        var holder = new GameObject("prefabs");
        // The inactive holder keeps the prefab itself out of the active hierarchy.
        holder.SetActive(false);
        var prefab = new GameObject("sound").AddComponent<AudioSource>();
        prefab.transform.SetParent(holder.transform);

        var first = prefab.Spawn(new Vector3(1, 2, 3));
        Assert.True(first.gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
        Assert.Equal(0, ObjectPoolExtensions.Count(prefab));

        first.Recycle();
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(1, ObjectPoolExtensions.Count(prefab));

        var second = prefab.Spawn();
        Assert.Same(first, second);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(0, ObjectPoolExtensions.Count(prefab));

        var stranger = new GameObject("stranger").AddComponent<AudioSource>();
        // This object was not spawned from a pool, so recycling it destroys it. Unity's == reports
        // it as null once the frame ends.
        stranger.Recycle();
        Host.Frame(0.1f);
        Assert.True(stranger == null);
    }
}
