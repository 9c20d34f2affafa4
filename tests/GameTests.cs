/*
 * Plays the game end to end through the scene session: clicks on named buttons, aiming, drops, key
 * presses and waits. It then checks the screen shown, the game state, the columns and tiles, the
 * score and best score, PlayerPrefs, and the lines the host logs for sounds, ads, purchases, game
 * services, sharing, analytics and quitting. Drop and Column address columns numbered 1 to 9,
 * which match session.scene.columns from index 0, and Next gives the tile waiting to be dropped.
 * Most tests click Play first, and each later step depends on the board that the earlier ones
 * left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>The game, each part driven by the example's lines through the example's scene.</summary>
public class GameTests : SceneTest
{
    [Fact]
    public void TitleShowsAtStartAndPlayStartsAGame()
    {
        Assert.Equal("Title", Screen());
        // Before a game starts, every tile found sits in a container, so no next tile is waiting
        // yet.
        Assert.Empty(Object.FindObjectsOfType<Tile>().Where(x => x.parentContainer == null));

        session.Do("click Play");
        Assert.Equal("HUD", Screen());
        Assert.Equal(GameState.Gaming, GameManager.Instance.gameState);
        // A new game puts the next tile at (0, 4, 0), above the board.
        Near(new Vector3(0, 4, 0), Next().position);
        Assert.Equal(0, GameManager.Instance.score);
    }

    [Fact]
    public void AimMovesTheTileAboveTheColumnAndDropLandsIt()
    {
        session.Do("click Play");
        session.Do("aim 5");
        var tile = Next();
        // Aiming at column 5 lowers the tile to height 3 at x 0 and makes that column's hint
        // visible; hints start at index 0, so column 5 uses hints[4].
        Near(new Vector3(0, 3, 0), tile.position);
        Assert.True(session.scene.hints[4].material.color.a > 0);

        session.Do("drop 5");
        Assert.Equal(new[] { tile }, Column(5));
        Assert.True(tile.isGrounded);
        // A tile grounded in an empty column rests at y 0.2, compared to 3 decimal places.
        Assert.Equal(0.2f, tile.position.y, 3);
        Near(new Vector3(0, 4, 0), Next().position);
    }

    [Fact]
    public void EqualTilesMergeScoreAndChain()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        // Two level-2 tiles in one column merge into a single level-3 tile, which scores 2 and is
        // saved at once as the best score.
        Assert.Equal(new[] { 3 }, Column(5).Select(x => x.level));
        Assert.Equal(2, GameManager.Instance.score);
        Assert.Equal(2, PlayerPrefs.GetInt("bestScore"));

        // Column 5's level 3 is now flanked by a level 3 in column 4 and a new level 3 in column
        // 6, so all three join into one level 4 in column 6, and the score goes from 2 to 10.
        Drop(4, 3);
        Drop(6, 2);
        Drop(6, 2);
        Assert.Equal(new[] { 4 }, Column(6).Select(x => x.level));
        Assert.Empty(Column(5));
        Assert.Empty(Column(4));
        Assert.Equal(10, GameManager.Instance.score);
        Assert.Equal(10, GameManager.Instance.bestScore);

        // The level-3 drop in column 5 also takes the level-3 tiles of columns 2 and 8, which are
        // not its neighbours, leaving one level 4 in column 5 and raising the best score to 16.
        Drop(2, 3);
        Drop(8, 3);
        Drop(5, 3);
        Assert.Equal(new[] { 4 }, Column(5).Select(x => x.level));
        Assert.Empty(Column(2).Concat(Column(8)));
        Assert.Equal(16, GameManager.Instance.bestScore);
    }

    [Fact]
    public void FullColumnsFreezeAndAllFrozenEndsTheGame()
    {
        session.Do("click Play");
        Drop(1, 3);
        Drop(1, 2);
        Drop(1, 3);
        // Column 1 starts with a level 3 and takes four tiles: after three it still accepts drops,
        // and the fourth freezes the column and every tile in it.
        Assert.False(session.scene.columns[0].isFreezed);
        Drop(1, 2);
        Assert.True(session.scene.columns[0].isFreezed);
        Assert.All(Column(1), x => Assert.True(x.isFreezed));

        var next = Next();
        // A drop on a frozen column is refused: the column keeps four tiles and the same next tile
        // keeps waiting.
        session.Do("drop 1");
        Assert.Equal(4, Column(1).Length);
        Assert.Same(next, Next());

        // Neighbours always differ, so nothing merges until every column is full.
        for (int column = 2; column <= 9; column++)
            for (int row = 0; !session.scene.columns[column - 1].isFreezed && row < 5; row++)
                Drop(column, 2 + (column + row) % 2);
        // Once every column is frozen, the game ends, the GameOver screen shows, and no loose next
        // tile is left.
        Assert.Equal(GameState.GameOver, GameManager.Instance.gameState);
        Assert.Equal("GameOver", Screen());
        Assert.Empty(Object.FindObjectsOfType<Tile>().Where(x => x.parentContainer == null));
    }

    [Fact]
    public void CapacityFollowsTheFirstTileAndGrowsByTwoFromSix()
    {
        session.Do("click Play");
        Drop(2, 4);
        // A first tile of level 4 gives room for 5 tiles and level 5 gives 8, alongside the 4 that
        // level 3 gives in the freeze test.
        Assert.Equal(5, session.scene.columns[1].maxCount);
        Drop(3, 5);
        Assert.Equal(8, session.scene.columns[2].maxCount);
    }

    [Fact]
    public void GameOverScreenShowsScoresAndCollectedTiles()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        Drop(1, 2);
        // The next tile is made level 3 before O forces game over, and it counts among the
        // collected tiles: 3:2 is it and column 5's merged tile, and 2:1 is column 1's tile,
        // listed highest level first.
        Next().level = 3;
        session.Do("key O");
        Assert.Equal("GameOver", Screen());
        Assert.Equal("2", TextOf("Score"));
        Assert.Equal("2", TextOf("Best"));
        var best = Object.FindObjectOfType<UIGameOverBestScore>();
        // Both score texts take the record colour when this game set a new best.
        Assert.Equal(best.brokeTheRecordColor, best.GetComponent<Text>().color);
        Assert.Equal(best.brokeTheRecordColor, Object.FindObjectOfType<UIGameOverScore>().GetComponent<Text>().color);
        var collected = Object.FindObjectsOfType<UIContentCollectedTile>().Select(x => x.level + ":" + x.count);
        Assert.Equal(new[] { "3:2", "2:1" }, collected);
        Assert.Equal("2", Object.FindObjectsOfType<UIContentCollectedTile>()[1].transform.Find("Level").GetComponent<Text>().text);

        // After the restart, a score of 0 stays below the saved best of 2, so the best text loses
        // the record colour, and only one collected entry shows.
        session.Do("click Restart");
        session.Do("key O");
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal("2", TextOf("Best"));
        Assert.NotEqual(best.brokeTheRecordColor, best.GetComponent<Text>().color);
        Assert.Single(Object.FindObjectsOfType<UIContentCollectedTile>());
    }

    [Fact]
    public void PauseThenResumeFadesAndCarriesOnTheGame()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        var tile = Next();
        session.Do("key Cancel");
        Assert.Equal("Pause", Screen());
        // While paused, drops are ignored.
        session.Do("drop 6");
        Assert.Empty(Column(6));

        Press("Resume");
        // The pause screen fades out over several frames: 15 steps after Resume the state is still
        // Paused with a partial alpha, and 30 steps later the HUD is back with the score, column
        // and next tile unchanged.
        session.Do("wait 15");
        Assert.Equal(GameState.Paused, GameManager.Instance.gameState);
        Assert.InRange(Object.FindObjectOfType<UIGamePause>().GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        session.Do("wait 30");
        Assert.Equal("HUD", Screen());
        Assert.Equal(2, GameManager.Instance.score);
        Assert.Equal(new[] { 3 }, Column(5).Select(x => x.level));
        Assert.Same(tile, Next());
        session.Do("drop 6");
        Assert.Same(tile, Assert.Single(Column(6)));
    }

    [Fact]
    public void RestartFromPauseAndGameOverBeginsAFreshGame()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        session.Do("key Cancel");
        Assert.Equal("Pause", Screen());
        session.Do("click Restart");
        Assert.Equal("HUD", Screen());
        Assert.Empty(Column(5));
        Assert.Equal(0, GameManager.Instance.score);
        // The restart leaves exactly one loose tile, the new next tile.
        Assert.Single(Object.FindObjectsOfType<Tile>().Where(x => x.parentContainer == null));

        Drop(3, 2);
        // Restarting from game over also clears the board, and drops work again at once.
        session.Do("key O");
        session.Do("click Restart");
        Assert.Equal("HUD", Screen());
        Assert.Empty(Column(3));
        session.Do("drop 2");
        Assert.Single(Column(2));
    }

    [Fact]
    public void RotatingTheViewKeepsDropsWhereAimed()
    {
        session.Do("click Play");
        session.Do("click RotateRight");
        // A right rotation moves the camera to (-6, 8, 0), and two lefts from there move it to (6,
        // 8, 0); after each rotation, drops still land in the column aimed at.
        Near(new Vector3(-6, 8, 0), session.scene.mainCamera.transform.position);
        session.Do("drop 1");
        Assert.Single(Column(1));
        session.Do("click RotateLeft");
        session.Do("click RotateLeft");
        Near(new Vector3(6, 8, 0), session.scene.mainCamera.transform.position);
        session.Do("drop 9");
        Assert.Single(Column(9));
    }

    [Fact]
    public void UiSoundsAndFadesPlayAndPooledObjectsGoBack()
    {
        Host.log.Clear();
        Press("Play");
        for (int i = 0; i < 10; i++) Host.Frame(Session.FrameTime);
        // Ten frames into the screen change, the HUD is still fading in; after 60 more steps it is
        // fully shown.
        Assert.InRange(Object.FindObjectOfType<UIHUD>().GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Assert.Contains("sound: click", Host.log);
        Assert.Contains("sound: screen out", Host.log);
        // Exactly one of the two screen-in sounds plays.
        Assert.Single(Host.log.Where(x => x == "sound: screen in 1" || x == "sound: screen in 2"));
        Assert.NotEmpty(Object.FindObjectsOfType<AudioSource>().Where(x => x.isPlaying));

        session.Do("wait 60");
        Assert.Equal(1, Object.FindObjectOfType<UIHUD>().GetComponent<CanvasGroup>().alpha);
        // Once their clips end, no pooled sound objects with names ending in Sound(Clone) are
        // found.
        Assert.Empty(Object.FindObjectsOfType<AudioSource>().Where(x => x.gameObject.name.EndsWith("Sound(Clone)")));

        Drop(5, 2);
        Drop(5, 2);
        session.Do("key Cancel");
        // The pause adds a second screen-out sound; by then the merge's particles are gone, and
        // its level-up and land effects sit in their pools, one each.
        Assert.Equal(2, Host.log.Count(x => x == "sound: screen out"));
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        Assert.Equal(1, ObjectPoolExtensions.Count(session.scene.levelUpEffect));
        Assert.Equal(1, ObjectPoolExtensions.Count(session.scene.landEffect));
    }

    [Fact]
    public void ShareSendsTheScoreInEnglishOrChinese()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        session.Do("key O");
        session.Do("click Share");
        // Sharing logs the English text with the score and an image at the 1080x1920 screen size;
        // with the system language set to Chinese, the text is Chinese instead.
        Assert.True(Logged("This is my score:2, Can you beat me?"));
        Assert.True(Logged("[image 1080x1920]"));

        Host.systemLanguage = SystemLanguage.Chinese;
        session.Do("click Share");
        Assert.True(Logged("这是我的分数:2, 你能打败我吗?"));
    }

    [Fact]
    public void BannerShowsAndRemoveAdsBuysUnpaidOrRemovesWhenOwned()
    {
        // Banner 1 is shown at start; Remove Ads only logs an unpaid purchase while the product is
        // not owned, and once remove_ads is owned, the same button destroys banner 1.
        Assert.True(Logged("ads: banner 1 shown"));
        Assert.Equal(new[] { 1 }, AdBannerManager.Instance.banners);

        session.Do("click RemoveAds");
        Assert.True(Logged("purchases: buy remove_ads: not paid"));
        Assert.False(Logged("destroyed"));
        session.Do("click Restore");
        Assert.True(Logged("purchases: restore found 0 products"));

        UM_InAppPurchaseManager.instance.SetOwnedByTest("remove_ads");
        session.Do("click RemoveAds");
        Assert.True(Logged("ads: banner 1 destroyed"));
    }

    [Fact]
    public void LeaderboardConnectsReportsAndShows()
    {
        Assert.True(Logged("game services: connected"));
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        session.Do("key O");
        // Game over reports the score to the leaderboard, and the leaderboard shown afterwards
        // carries the same best score.
        Assert.True(Logged("game services: leaderboard got 2, best 2"));
        session.Do("click Leaderboard");
        Assert.Equal("game services: showing leaderboard, best 2", Host.log.Last(x => x.StartsWith("game")));
    }

    [Fact]
    public void RateShowsThePrompt()
    {
        session.Do("click Rate");
        Assert.True(Logged("rate: prompt shown"));
    }

    [Fact]
    public void AnalyticsStartAtStart()
    {
        Assert.True(Logged("analytics: started, app key YOUR_UMENG_APP_KEY, channel Android"));
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        session.Do("click Quit");
        Assert.True(Host.hasQuit);
        Assert.True(Logged("Application.Quit ();"));
    }

    [Fact]
    public void DebugKeysWipePrefsAndForceGameOver()
    {
        session.Do("click Play");
        Drop(5, 2);
        Drop(5, 2);
        // T wipes PlayerPrefs and resets the best score to 0 even mid-game, and O still forces
        // game over afterwards.
        session.Do("key T");
        Assert.Equal(0, GameManager.Instance.bestScore);
        Assert.True(Logged("PlayerPrefs.DeleteAll ();"));
        session.Do("key O");
        Assert.Equal("GameOver", Screen());
    }

    [Fact]
    public void SecondCameraFollowsTheMainCamera()
    {
        var copy = session.scene.copyCamera;
        // The copy camera starts with orthographic size 5, and after a rotation it matches the
        // main camera's position and facing; one left rotation from the start gives (6, 8, 0).
        Assert.Equal(5, copy.orthographicSize);
        session.Do("click Play");
        session.Do("click RotateLeft");
        Near(session.scene.mainCamera.transform.position, copy.transform.position);
        Near(session.scene.mainCamera.transform.forward, copy.transform.forward);
        Near(new Vector3(6, 8, 0), copy.transform.position);
    }
}
