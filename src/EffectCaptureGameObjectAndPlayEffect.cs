/*
 * Play passes its single GameObject argument, together with the chosen effect type, to
 * ScreenEffectManager; any other argument list does nothing.
 */
using UnityEngine;

public class EffectCaptureGameObjectAndPlayEffect : Effect 
{
    public TextureEffector.EffectType effectType;

    public override void Play(params object[] args)
    {
        args.CastArg<GameObject>(
                (target) => {
                    Singleton<ScreenEffectManager>.Instance.CaptureGameObjectAndPlayEffect(target, effectType);
                }
            );
    }
}
