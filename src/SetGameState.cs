/*
 * Entry writes the Inspector-chosen gameState into GameManager's current state.
 */
using UnityEngine;

public class SetGameState : MonoBehaviour
{
    public GameState gameState;

    public void Entry()
    {
        GameManager.Instance.gameState = gameState;
    }
}
