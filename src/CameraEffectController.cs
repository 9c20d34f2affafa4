/*
 * Renders the attached camera into render textures: the current frame, a blurred copy made through
 * a TextureEffector, or an image of one GameObject hierarchy alone. To capture a single object, it
 * moves the whole hierarchy to the CameraEffect layer and narrows the culling mask to that layer,
 * then restores both.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(Camera))]
public class CameraEffectController : MonoBehaviour 
{
    Camera cam;             //to cache target camera

    RenderTexture curFrameRT;
    TextureEffector processer;

	void Awake () 
    {
        cam = GetComponent<Camera>();
        // Sized to the screen when Awake runs and never resized; every GetCurFrame call renders
        // into this one texture.
        curFrameRT = new RenderTexture(Screen.width, Screen.height, 0);
        processer = TextureEffector.Create(transform);
	}
	
    /// <summary>
    /// Get Current Frame.
    /// </summary>
    public RenderTexture GetCurFrame()
    {
        curFrameRT.ReadPixels(cam);
        return curFrameRT;
    }

    public RenderTexture GetCurFrameBlurred(float blurSize)
    {
        var tex = GetCurFrame();

        // The effector points at the frame only while Apply runs, and target is cleared
        // afterwards.
        processer.target = tex;
        processer.blurSize = blurSize;
        processer.Apply();
        processer.target = null;

        return processer.result;
    }

    public RenderTexture CaptureGameObject(GameObject target)
    {
        // Each call allocates a new screen-sized texture and returns it to the caller.
        var rt = new RenderTexture(Screen.width, Screen.height, 0);

        #region only capture target
        var tsms = target.GetComponentsInChildren<Transform>().Select(x => x.gameObject).ToArray();

        int origCulling = cam.cullingMask;
        var origLayers = new int[tsms.Length];
        int captureLayer = LayerMask.NameToLayer("CameraEffect");

        // Each object's own layer is saved, so a hierarchy with mixed layers gets back exactly the
        // layers it had.
        for(int i = 0; i < tsms.Length; i++)
        {
            origLayers[i] = tsms[i].layer;
            tsms[i].layer = captureLayer;
        }

        cam.cullingMask = 1 << captureLayer;
        rt.ReadPixels(cam);
        // The mask is restored right after the single render, so the camera's normal frames still
        // show every layer.
        cam.cullingMask = origCulling;

        for(int i = 0; i < tsms.Length; i++)
        {
            tsms[i].layer = origLayers[i];
        }
        #endregion

        return rt;
    }
}
