/*
 * Ignores its arguments and asks ScreenEffectManager to capture the screen and play the selected
 * effect type.
 */
using UnityEngine;

public class EffectCaptureScreenAndPlayEffect : Effect 
{
    public TextureEffector.EffectType effectType;

    public override void Play(params object[] args)
    {
        Singleton<ScreenEffectManager>.Instance.CaptureScreenAndPlayEffect(effectType);
    }
}
