/*
 * Extension helpers for picking a random array element, converting a color, moving a transform
 * with a line-cast stop, slicing an array, rendering a camera into a Texture2D or RenderTexture,
 * and casting loosely typed effect arguments. The camera helpers redirect the camera's target
 * texture for one render and put it back afterwards. The Texture2D version also does this for the
 * active render texture and the culling mask.
 */
using System.Linq;
using UnityEngine;
using System;

public static class ExtensionMethods
{
	public static T GetRandomElement<T>(this T[] array)
	{
		// A null or empty array gives default(T) instead of throwing.
		if (array == null || array.Length == 0) return default(T);

		// The int overload of Random.Range leaves out the maximum, so the index runs from 0 to
		// Length-1.
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static HSBColor ToHSBColor(this Color color)
	{
		return new HSBColor(color);
	}


	public static RaycastHit MoveWithCollision(this Transform tsm, Vector3 position)
	{
		var dir = (position - tsm.position).normalized;

		RaycastHit hit;

		var backward = (dir * .1f);
		// The line cast starts 0.1 units behind the current position along the move direction. On
		// a hit the transform stops at the hit point; otherwise it goes to the target.
		if (Physics.Linecast(tsm.position - backward, position, out hit))
		{
			tsm.position = hit.point;
		}
		else
		{
			tsm.position = position;
		}

		// When nothing is hit, the returned RaycastHit is the default value and its collider is
		// null.
		return hit;
	}

	public static T[] Slice<T>(this T[] arr, int indexFrom, int indexTo)
	{
		if (indexFrom > indexTo)
		{
			Debug.LogError("indexFrom is bigger than indexTo!");
		}

		// indexTo is exclusive: Slice(2, 5) copies indices 2, 3 and 4. Reversed indices only log
		// an error, and execution continues.
		int length = indexTo - indexFrom;
		T[] result = new T[length];
		Array.Copy(arr, indexFrom, result, 0, length);

		return result;
	}



	#region Texture2D
	/// <summary>
	/// for get pixel from RenderTexture.
	/// </summary>
	public static void ReadPixels(this Texture2D tex, Camera cam)
	{
		ReadPixels(tex, cam, cam.cullingMask);
	}

	public static void ReadPixels(this Texture2D tex, Camera cam, LayerMask cullingMask)
	{
		if (tex == null)
			return;

		var origRenderTexture = cam.targetTexture;			//cache orig rendertexture
		var origActiveRT = RenderTexture.active;			//cache orig activeRT
		var origCullingMask = cam.cullingMask;	//cache orig cullingmask
		// The render goes into a temporary texture the size of tex, which is then made active,
		// because Texture2D.ReadPixels copies from the active render target.
		var retRT = RenderTexture.GetTemporary(tex.width, tex.height);	//use rendertexture to capture screen;


		cam.targetTexture = retRT;
		cam.cullingMask = cullingMask;
		cam.Render();

		RenderTexture.active = retRT;
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0); 
		tex.Apply();

		RenderTexture.active = origActiveRT;				//restore orig activeRT
		cam.targetTexture = origRenderTexture;				//restore orig rendertexture
		cam.cullingMask = origCullingMask;					//restore orig cullingmask

		// Released only after the camera's target has been restored, so the camera no longer
		// points at it.
		RenderTexture.ReleaseTemporary(retRT);
	}
	#endregion


	#region Render Texture
	/// <summary>
	/// for get screen pixel.
	/// </summary>
	public static void ReadPixels(this RenderTexture rt, Camera cam)
	{
		// Renders straight into rt without touching RenderTexture.active or the culling mask, so
		// the camera's current mask applies; CaptureGameObject relies on this when it sets the
		// mask first.
		if (cam == null)
			return;

		var origRenderTexture = cam.targetTexture;	//cache orig targetertexture
		cam.targetTexture = rt;
		cam.Render();

		cam.targetTexture = origRenderTexture;		//restore orig targetertexture
	}
	#endregion


	#region arg cast
	public static void CastArg<T>(this object arg, Action<T> resultAction)
	{
		if (resultAction != null)
		{
			// resultAction runs only when arg is a T; null never passes the is test, so it is
			// skipped silently.
			if (arg is T)
			{
				resultAction((T)arg);
			}
		}
	}

	/// <summary>
	/// Takes effect only when args has exactly one element, and that element is a T.
	/// </summary>
	public static void CastArg<T>(this object[] args, Action<T> resultAction)
	{
		if (args != null && args.Length == 1)
		{
			args[0].CastArg<T>(resultAction);
		}
	}

	public static void CastArg<T>(this object[] args, Action<T, T> resultAction)
	{
		if (resultAction != null)
		{
			if (args != null && args.Length == 2)
			{
				// Goes through the array overload, so an element that is not a T reaches
				// resultAction as default(T).
				args.CastArg<T>(x => { resultAction(x[0], x[1]); });
			}
		}
	}

	public static void CastArg<T>(this object[] args, Action<T[]> resultAction)
	{
		if (resultAction != null)
		{
			if (args != null)
			{
				// An element that is not a T stays default(T) at its own index, so the result
				// always has args.Length entries.
				var castedArgs = new T[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					if (args[i] is T)
					{
						castedArgs[i] = (T)args[i];
					}
				}

				resultAction(castedArgs);
			}
		}
	}
	#endregion
}
