/*
 * Exercises the tile-match effects, the screen-capture effects and the camera blur by driving the
 * scene through the inherited session: text commands such as click, aim and wait, single
 * Host.Frame steps of Session.FrameTime, and pointer input through Host.SetPointer. Results are
 * read from what the host records, namely the Host.log lines and the capture textures in
 * Host.draws, and from live objects found with FindObjectsOfType. Within each test, every step
 * builds on the state that the previous commands left, so the order of steps matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityHost;
using Xunit;

/// <summary>Tile effects and capture effects, through the example's scene.</summary>
public class EffectTests : SceneTest
{
    [Fact]
    public void TileEffectsPlayInQueueOrderAndGoBackToThePool()
    {
        session.Do("click Play");
        // Level-3 tiles on both sides of column 5, plus a level-3 next tile aimed at column 5, set
        // up a drop that matches two neighbours, which the two match effects and sounds below rely
        // on.
        Drop(4, 3);
        Drop(6, 3);
        Next().level = 3;
        session.Do("aim 5");
        // The pointer is set at column 5's aim point with false as its second argument, after
        // which the frame loop below plays out the drop.
        Host.SetPointer(session.AimPoint(5), false);
        // Clearing the log here means the sound counts below see only what happens from the drop
        // onward.
        Host.log.Clear();

        var effects = new HashSet<EffectTileMatch>();
        var soundFrames = new List<int>();
        bool faded = false;
        for (int frame = 0; frame < 120; frame++)
        {
            Host.Frame(Session.FrameTime);
            // Adds the current frame once for each match sound logged since the previous frame, so
            // soundFrames holds the frame of each sound; for example, sounds logged on frames 40
            // and 47 give [40, 47].
            soundFrames.AddRange(Enumerable.Repeat(frame, Host.log.Count(x => x == "sound: match") - soundFrames.Count));
            foreach (var effect in Object.FindObjectsOfType<EffectTileMatch>())
            {
                effects.Add(effect);
                // Becomes true if any effect's material ever reaches alpha 0, meaning it faded out
                // fully.
                faded |= effect.meshRenderer.material.color.a == 0;
            }
            if (frame == 30) Assert.NotEmpty(Object.FindObjectsOfType<ParticleSystem>());
        }

        Assert.Contains("sound: land", Host.log);
        Assert.Equal(2, soundFrames.Count);
        // The second match sound comes 6 to 8 frames after the first, so the queued effects play
        // one after the other.
        Assert.InRange(soundFrames[1] - soundFrames[0], 6, 8);
        Assert.True(faded);
        Assert.Equal(2, effects.Count);
        // Both effects stay at x near 0, the same x at which the aimed tile sat above column 5.
        Assert.All(effects, x => Assert.InRange(x.transform.position.x, -0.1f, 0.1f));
        // Once played, the effects are back in their pools, and the shared queue under
        // EffectTileMatch_orderedEffects is empty.
        Assert.Equal(2, ObjectPoolExtensions.Count(session.scene.matchEffect));
        Assert.Equal(1, ObjectPoolExtensions.Count(session.scene.levelUpEffect));
        Assert.Empty(GlobalVariableManager.Instance.Get<List<Effect>>("EffectTileMatch_orderedEffects"));
    }

    [Fact]
    public void LeavingAScreenCapturesItAndRemovesTheOverlayWhenItsEffectEnds()
    {
        session.Do("wait 1");
        var title = Object.FindObjectOfType<UIGameTitle>();
        Press("Play");
        // One frame after Play, the title is already inactive, and its capture is the single
        // texture drawn.
        Host.Frame(Session.FrameTime);
        Assert.False(title.gameObject.activeSelf);
        var effectors = Object.FindObjectsOfType<TextureEffector>();
        var titleCapture = Assert.Single(Host.draws);
        Assert.Contains(effectors, x => x.result == titleCapture && x.renderable);
        // By 40 steps later, the capture's effect has ended and nothing is drawn.
        session.Do("wait 40");
        Assert.Empty(Host.draws);

        // Leaving the pause screen makes a new capture of its own, which also goes away when its
        // effect ends.
        session.Do("key Cancel");
        Press("Resume");
        session.Do("wait 35");
        var screenCapture = Assert.Single(Host.draws);
        Assert.NotSame(titleCapture, screenCapture);
        session.Do("wait 40");
        Assert.Empty(Host.draws);
    }

    [Fact]
    public void EffectsReceiveTheArgumentTheyArePlayedWith()
    {
        var capture = Object.FindObjectOfType<UIGameTitle>().GetComponent<SpawnEffectOnWillDeactive>().prefab;
        // Played with a number, the capture effect draws nothing; played with the title's game
        // object on the next line, it draws one capture.
        capture.Spawn().Play(5);
        Host.Frame(Session.FrameTime);
        Assert.Empty(Host.draws);

        capture.Spawn().Play(Object.FindObjectOfType<UIGameTitle>().gameObject);
        Host.Frame(Session.FrameTime);
        Assert.Single(Host.draws);
    }

    [Fact]
    public void CurrentFrameBlurredTurnsBlurOnOnlyAboveZero()
    {
        var controller = session.scene.mainCamera.GetComponent<CameraEffectController>();
        var effector = session.scene.mainCamera.GetComponentInChildren<TextureEffector>();
        var blur = effector.GetComponent<Blur>();

        // A blur amount above 0 turns the Blur on with spread 1 and returns the effector's result
        // texture; 0 turns it off again.
        Assert.Same(effector.result, controller.GetCurFrameBlurred(0.5f));
        Assert.True(blur.enabled);
        Assert.Equal(1, blur.blurSpread);
        Assert.Null(effector.target);

        controller.GetCurFrameBlurred(0);
        Assert.False(blur.enabled);
    }
}
