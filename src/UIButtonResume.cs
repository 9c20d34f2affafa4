/*
 * On click, fades the first CanvasGroup found under the root from 1 to 0 over half a second and
 * then sets the state to Gaming. Without a CanvasGroup, the state changes at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButtonResume : MonoBehaviour
{
    Button button;
    CanvasGroup canvasGroup;

	void Start () {
        button = GetComponent<Button>();
        canvasGroup = transform.root.GetComponentInChildren<CanvasGroup>();
        button.onClick.AddListener(() => {
            if (canvasGroup)
            {
                CoroutineHelper.StopAndStartCoroutine(this, TweenExtension.TweenFloat(1, 0, 0.5f, (x) => canvasGroup.alpha = x, () =>
                {
                    Singleton<GameManager>.Instance.gameState = GameState.Gaming;
                })
                );
            }
            else {
                Singleton<GameManager>.Instance.gameState = GameState.Gaming;
            }
        });
	}
}
