/*
 * Holds the score, a best score stored in PlayerPrefs and the game state, and raises an event when
 * the score or the state changes. Setting gameState shows only the UI panel that matches the new
 * state. Entering Gaming from any state but Paused resets the game through the TileEmitter found
 * in the scene. Awake starts the game in Title, and Cancel pauses it during play.
 */
using System;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    // score
    int m_score;
    public event Action<int> onScoreChanged;
    public int score
    {
        get { return m_score; }
        set 
        {
            if (m_score != value)
            {
                // Listeners run before m_score is updated, so reading score inside onScoreChanged
                // still gives the old value; the new value comes as the argument.
                if (onScoreChanged != null)
                    onScoreChanged(value);
                m_score = value;
                // A score above the stored best is written to PlayerPrefs at once: score 12 with a
                // best of 10 saves 12.
                if (bestScore < value)
                {
                    bestScore = value;
                }
            }
        }
    }

    public int bestScore
    {
        // Reads PlayerPrefs on every access; GetInt returns 0 when nothing is saved.
        get { return PlayerPrefs.GetInt("bestScore"); }
        set { PlayerPrefs.SetInt("bestScore", value); }
    }

    // game state
    GameState m_gameState;
    public event Action<GameState> onGameStateChanged; 
    public GameState gameState
    {
        get { return m_gameState; }
        set 
        {
            if (m_gameState != value)
            {
                // The event fires only on a real change, before m_gameState is assigned, but the
                // panel updates below run on every assignment.
                if (onGameStateChanged != null)
                    onGameStateChanged(value);
            }
            
            GameState lastState = m_gameState;
            m_gameState = value;

            // UI

            uiHUD.SetActive(m_gameState == GameState.Gaming);
            uiGamePause.SetActive(m_gameState == GameState.Paused);
            uiGameOver.SetActive(m_gameState == GameState.GameOver);
            uiGameTitle.SetActive(m_gameState == GameState.Title);

            // Assigning Gaming restarts the game, even if the state was already Gaming, but coming
            // back from Paused carries on the game as it was.
            if(m_gameState == GameState.Gaming && lastState != GameState.Paused)
            {
                ResetGame();
            }
        }
    }

    // UI

    public UIGameOver uiGameOver;
    public UIGameTitle uiGameTitle;
    public UIGamePause uiGamePause;
    public UIHUD uiHUD;

    void Awake()
    {
        // This goes through the setter, which touches all four panels, so they must be assigned
        // before Awake runs.
        gameState = GameState.Title;
    }

    void Update()
    {
        if(Input.GetButtonDown("Cancel"))
        {
            // Cancel only pauses; in any other state it assigns the same state again, which still
            // refreshes the panels.
            gameState = gameState == GameState.Gaming ? GameState.Paused : gameState;
        }
    }

    // I/O interface

    TileEmitter m_tileEmitter;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached.
    /// </summary>
    public TileEmitter tileEmitter { get { return m_tileEmitter == null ? m_tileEmitter = FindObjectOfType<TileEmitter>() : m_tileEmitter;} }

    // Functions

    public void ResetGame()
    {
        tileEmitter.DestroyAllTile();
        tileEmitter.SpawnTile();
        // Sets the score to 0, which raises onScoreChanged only if the score was not already 0.
        score = 0;
    }
}
