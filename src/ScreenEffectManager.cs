/*
 * Plays texture effects over the screen. A capture of one GameObject, or the camera's current
 * frame, becomes an effector's target. The effector's result is added to screenTextures, and OnGUI
 * draws each listed texture full screen. When the effect's callback fires, the texture leaves the
 * list and the effector stops rendering. Effectors are created on first use, one per GameObject
 * key, and then reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScreenEffectManager : Singleton<ScreenEffectManager>
{
    /// <summary>
    /// The camera's GameObject is the key for full-screen captures, so repeated screen effects
    /// share one effector.
    /// </summary>
    Dictionary<GameObject, TextureEffector> textureEffectors = new Dictionary<GameObject, TextureEffector>();
    /// <summary>
    /// This is the draw list, kept in add order, so later textures paint over earlier ones.
    /// </summary>
    List<Texture> screenTextures = new List<Texture>();

    CameraEffectController m_cameraEffectController;
    /// <summary>
    /// Fetched from Camera.main on first use and then cached.
    /// </summary>
    CameraEffectController cameraEffectController
    {
        get
        {
            return m_cameraEffectController ?? (m_cameraEffectController
                = Camera.main.GetComponent<CameraEffectController>());
        }
    }

    public void CaptureGameObjectAndPlayEffect(GameObject go,
        TextureEffector.EffectType effectType)
    {
        // Inactive objects are skipped, so nothing is captured and no callback runs.
        if (go.activeSelf)
        {
            TextureEffector textureEffector = GetTextureEffector(go);

            textureEffector.target = cameraEffectController.CaptureGameObject(go);
            AddTexture(textureEffector.result);

            textureEffector.PlayEffect(effectType, () =>
            {
                RemoveTexture(textureEffector.result);
                textureEffector.renderable = false;

                // The object was destroyed while the effect played, so its effector leaves the
                // dictionary and goes back to the pool.
                if (go == null)
                {
                    textureEffectors.Remove(go);
                    ObjectPool.Recycle(textureEffector);
                }
            });
        }
    }

    public void CaptureScreenAndPlayEffect(TextureEffector.EffectType effectType)
    {
        TextureEffector textureEffector = GetTextureEffector(Camera.main.gameObject);

        textureEffector.target = cameraEffectController.GetCurFrame();
        AddTexture(textureEffector.result);

        textureEffector.PlayEffect(effectType, () =>
        {
            RemoveTexture(textureEffector.result);
            textureEffector.renderable = false;
        });
    }

    /// <summary>
    /// The first call for a key creates an effector with this manager's transform, and later calls
    /// return that same effector.
    /// </summary>
    TextureEffector GetTextureEffector(GameObject go)
    {
        if (!textureEffectors.ContainsKey(go))
        {
            var effector = TextureEffector.Create(transform);
            textureEffectors.Add(go, effector);
        }

        return textureEffectors[go];
    }

    void AddTexture(Texture tex)
    {
        // Each texture is kept at most once, so it is drawn once per repaint.
        if (!screenTextures.Contains(tex))
        {
            screenTextures.Add(tex);
        }
    }

    void RemoveTexture(Texture tex)
    {
        if (screenTextures.Contains(tex))
        {
            screenTextures.Remove(tex);
        }
    }

    private void OnGUI()
    {
        // Graphics.DrawTexture is meant for the Repaint event, so layout and input events draw
        // nothing.
        if (Event.current.type == EventType.repaint)
        {
            foreach (var tex in screenTextures)
            {
                // Skips entries that are null or whose texture was destroyed.
                if (tex != null)
                {
                    Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
                }
            }
        }
    }
}
