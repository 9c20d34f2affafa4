/*
 * Draws a target texture, tinted by a colour, as a quad into a screen-sized render texture owned
 * by a companion camera, optionally blurred by the Blur effect on that camera. Setting target,
 * color, blurSize or renderable pushes the value into the material, Blur or camera. Update mirrors
 * serialized edits through the same setters, in edit mode too. Instances come from the pool via
 * Create, and PlayEffect plays an Animator state named after an EffectType.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityStandardAssets.ImageEffects;


[RequireComponent (typeof (Camera))]
[RequireComponent (typeof (Blur))]
[ExecuteInEditMode]
public class TextureEffector : MonoBehaviour {
	[SerializeField]
	Texture m_target;
	[SerializeField]
	Color m_color = Color.white;
	[SerializeField]
	Material mat;
	[SerializeField, Range(0, 1)]
	float m_blurSize;

	public Texture target {
		get {
			return m_target;
		}
		set {
			m_target = value;
			mat.mainTexture = value;
			// The color setter also assigns renderable, so whichever of the two setters runs last
			// decides whether the camera renders.
			renderable = m_target != null;
		}
	}

	public RenderTexture result {
		get {
			return cam.targetTexture;
		}
	}

	public float blurSize {
		get {
			return m_blurSize;
		}
		set {
			m_blurSize = Mathf.Clamp01(value);
			// Spread is twice the clamped size, e.g. 0.4 gives 0.8; a size of 0 turns Blur off.
			blur.blurSpread = m_blurSize * 2;
			blur.enabled = m_blurSize != 0;
		}
	}

	public Color color {
		get {
			return m_color;
		}
		set {
			m_color = value;
			mat.SetColor ("_Color", m_color);
			renderable = m_color.a != 0;
		}
	}

	public void Apply () {
        cam.Render();
	}

	[SerializeField]
	bool m_renderable;
	public bool renderable {
		get {
			return m_renderable;
		}
		set {
			m_renderable = value;
			cam.enabled = value;
		}
	}

	Camera cam;
	Blur blur;
	Transform m_tsm;
	Transform tsm {
		get {
			return m_tsm==null?m_tsm = transform:m_tsm;
		}
	}

	void Awake () {
		mat = new Material(Shader.Find("Sprites/Default"));
		cam = GetComponent<Camera>();
        blur = GetComponent<Blur>();

		cam.targetTexture = new RenderTexture(Screen.width,Screen.height,0);
        anim = GetComponent<Animator>();
	}

	void OnDestroy () {
		// Frees the screen-sized texture made in Awake.
		cam.targetTexture.Release();
	}

    public void PlayEffect(EffectType effectType, System.Action onFinished = null)
    {
        StopAllCoroutines();

        StartCoroutine(PlayEffectCoroutine(effectType, onFinished));
    }

    Animator anim;

    IEnumerator PlayEffectCoroutine(EffectType effectType, System.Action onFinished)
    {
        // The enum name is hashed to pick the state, so BlurOut1 must exist on layer 0; otherwise
        // nothing plays and onFinished is never called.
        int stateID = Animator.StringToHash(effectType.ToString());
        if (anim && anim.HasState(0, stateID))
        {
            anim.enabled = true;

            anim.Play(stateID, 0, 0);

            // Waiting a frame lets the Animator enter the new state before its clip length is read
            // below.
            yield return new WaitForEndOfFrame();

            yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);

            anim.enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }

    public static TextureEffector Create(Transform parent=null) {
		var obj = ObjectPool.Spawn<TextureEffector>((TextureEffector)Resources.Load("TextureEffector",typeof(TextureEffector)));

		if (parent!=null) {
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localEulerAngles = Vector3.zero;
		}

		return obj;
	}

    public enum EffectType
    {
        BlurOut1,
        AlphaOut1
    }


	Texture lastTarget;
	Color lastColor;
	bool lastRenderable;
	float lastBlurSize;
	void Update () {
		// Each field is compared with the last applied value, so each change runs its setter once.
		if (lastTarget != m_target) {
			target = m_target;
			lastTarget = m_target;
		}
		if (lastColor != m_color) {
			color = m_color;
			lastColor = m_color;
		}
		if (lastRenderable != m_renderable) {
			renderable = m_renderable;
			lastRenderable = m_renderable;
		}
		if (lastBlurSize != m_blurSize) {
			blurSize = m_blurSize;
			lastBlurSize = m_blurSize;
		}
	}

	void OnPostRender () {
		// Runs after the camera renders, so the quad is drawn into its render texture.
		if (!renderable)
			return;
		GL.PushMatrix ();
		GL.LoadOrtho ();
		mat.SetPass (0);
		GL.Begin (GL.QUADS);
		GL.TexCoord2 (0, 1); GL.Vertex3 (-1, 1, 0.1f);
		GL.TexCoord2 (1, 1); GL.Vertex3 (1, 1, 0.1f);
		GL.TexCoord2 (1, 0); GL.Vertex3 (1, -1, 0.1f);
		GL.TexCoord2 (0, 0); GL.Vertex3 (-1, -1, 0.1f);
		Matrix4x4 m = Matrix4x4.TRS (tsm.localPosition + Vector3.one*0.5f, tsm.localRotation, tsm.localScale * 0.5f);
		GL.MultMatrix (m);
		GL.End ();
		GL.PopMatrix ();
	}
}
