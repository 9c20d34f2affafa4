/*
 * When enabled, shows the best score. If it equals the current score, the text switches to the
 * record color and the optional record effect spawns here; otherwise the color captured in Awake
 * is restored.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIGameOverBestScore : MonoBehaviour
{
    Text text;
    public Color brokeTheRecordColor;
    public Transform brokeTheRecordEffectPrefab;
    Color initialColor;
	void Awake ()
    {
        text = GetComponent<Text>();
        initialColor = text.color;
	}

    void OnEnable()
    {
        int curScore = Singleton<GameManager>.Instance.score;
        int bestScore = Singleton<GameManager>.Instance.bestScore;

        text.text = bestScore.ToString();

        // Equal scores count as a record even when both are zero.
        if (bestScore == curScore)
        {
            text.color = brokeTheRecordColor;
            if (brokeTheRecordEffectPrefab)
                brokeTheRecordEffectPrefab.Spawn(transform.position);
        }
        else {
            text.color = initialColor;
        }
    }
}
