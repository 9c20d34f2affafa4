/*
 * Entry resets the game, then sets the state to Gaming.
 */
using UnityEngine;

public class RestartGame : MonoBehaviour
{
    public void Entry()
    {
        GameManager.Instance.ResetGame();
        GameManager.Instance.gameState = GameState.Gaming;		        
    }
}
