/*
 * Entry starts a coroutine that waits for the frame to finish, copies the whole screen into a
 * texture, shares it with a score message through UM_ShareUtility, and then destroys the texture.
 */
using UnityEngine;
using System.Collections;

public class CaptureScreenshotAndShareScore : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	public void Entry()
	{
		StartCoroutine(EntryCoroutine());
	}



	IEnumerator EntryCoroutine()
	{
		// Texture2D.ReadPixels copies from the current render target, so it has to wait until the
		// frame is fully drawn.
		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		yield return 0;
		string site = "https://play.google.com/store/apps/details?id=com.BravaRel.Block22333";

		string message = "#22333# This is my score:" + Singleton<GameManager>.Instance.score + ", Can you beat me? " + site;
		// A Chinese system language gets a translated message with the same score and link.
		if (Application.systemLanguage == SystemLanguage.Chinese) {
			message = "#22333# 这是我的分数:" + Singleton<GameManager>.Instance.score + ", 你能打败我吗?" + site;
		}
		UM_ShareUtility.ShareMedia("Share", message, texture);
		yield return 0;

		// The texture is freed one frame after it is handed to the share call.
		Destroy(texture);
	}


}
