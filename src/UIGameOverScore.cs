/*
 * When enabled, shows the current score, colored with the record color when it equals the best
 * score, including when both are zero.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIGameOverScore : MonoBehaviour
{
    Text text;
    public Color brokeTheRecordColor;
    Color initialColor;
    void Awake()
    {
        text = GetComponent<Text>();
        initialColor = text.color;
    }

    void OnEnable()
    {
        int curScore = Singleton<GameManager>.Instance.score;
        int bestScore = Singleton<GameManager>.Instance.bestScore;

        text.text = curScore.ToString();
        text.color = (bestScore == curScore) ? brokeTheRecordColor : initialColor;
    }
}
