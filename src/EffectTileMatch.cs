/*
 * Plays a tile-match effect from two Tile arguments. It plays its sound, fades its mesh from the
 * matched tile's color toward the matcher's color with alpha set to 0, and moves toward the
 * matcher. Every instance shares one queue in GlobalVariableManager, so the effects start one at a
 * time in the order they were played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectTileMatch : Effect 
{
    public MeshRenderer meshRenderer;

    public override void Play(params object[] args)
    {
        // Runs only with exactly two arguments: the first is the matcher the effect follows, and
        // the second supplies the start color.
        args.CastArg<Tile>(
                (matcher, matchedTile) => {
                    // Keyed by this component, so playing it again stops any earlier run of this
                    // effect on the same instance.
                    CoroutineHelper.StopAndStartCoroutine(this, EffectProgress(matcher, matchedTile.materialColor));
                }
            );
    }

    IEnumerator EffectProgress(Tile matcher, Color startColor)
    {
        float timer = 0;
        meshRenderer.material.color = startColor;

        // play order
        var orderedEffects = Singleton<GlobalVariableManager>.Instance.Get<List<Effect>>("EffectTileMatch_orderedEffects");
        if (orderedEffects == null)
        {
            orderedEffects = new List<Effect>()
            {
                this,
            };
        }
        else
        {
            orderedEffects.Add(this);
        }

        Singleton<GlobalVariableManager>.Instance.Set("EffectTileMatch_orderedEffects", orderedEffects);

        // Each effect waits here until the one ahead of it leaves the queue, which happens 0.1
        // seconds into that effect's animation or when its matcher becomes null.
        while (orderedEffects[0] != this)
        {
            yield return null;
        }

        audioSource.Play();

        // The effect goes back to the pool one second after the sound starts, on a timer separate
        // from the animation loop below.
        StartCoroutine(CoroutineUtility.WaitForSecends(1f, () =>
        {
            ObjectPool.Recycle(this);
        }));

        while (timer < 1)
        {
            timer += Time.deltaTime;

            if (matcher == null)
            {
                orderedEffects.Remove(this);
                break;
            }

            if (timer > 0.1f)
            {
                // Leaves the queue after 0.1 seconds so the next effect can start; on later frames
                // the item is already gone and the remove does nothing.
                orderedEffects.Remove(this);
            }

            var targetColor = matcher.materialColor;
            targetColor.a = 0;

            // The color reaches its target at timer 0.1 (0.1 × 10 = 1) and stays there, because
            // Lerp clamps its factor at 1.
            meshRenderer.material.color = Color.Lerp(startColor, targetColor, timer * 10);
            // Each frame lerps from the current position with a growing factor, so the approach
            // speeds up; at timer 0.5 it closes half of the remaining gap in that frame.
            tsm.position = Vector3.Lerp(tsm.position, matcher.position, timer);
            yield return null;
        }
    }
}
