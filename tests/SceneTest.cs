/*
 * Base for the tests that play the example's scene: each test instance gets its own session, and
 * the helpers drive that session and read its objects. Lookups use Single, so a test fails when
 * the expected object is missing or duplicated.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>Loads the example's scene for each test, with the ways the tests play it.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// The session's output is thrown away through TextWriter.Null.
    /// </summary>
    protected readonly Session session = new Session(TextWriter.Null, 1);

    /// <summary>
    /// The tile waiting to drop is the one with no parent container.
    /// </summary>
    protected static Tile Next() { return Object.FindObjectsOfType<Tile>().Single(x => x.parentContainer == null); }

    /// <summary>
    /// Columns are numbered from 1: column 1 reads columns[0].
    /// </summary>
    protected Tile[] Column(int column) { return Session.TilesOf(session.scene.columns[column - 1]); }

    protected void Drop(int column, int level)
    {
        // The level is set before the drop so the dropped tile's level is known.
        Next().level = level;
        session.Do("drop " + column);
    }

    /// <summary>Clicks a button without running frames after it.</summary>
    protected static void Press(string button)
    {
        Host.Guard(Object.FindObjectsOfType<Button>().Single(x => x.name == button).onClick.Invoke);
    }

    /// <summary>
    /// The current screen is the name of the only GameUI object.
    /// </summary>
    protected static string Screen() { return Object.FindObjectsOfType<GameUI>().Single().name; }

    protected static string TextOf(string name) { return Object.FindObjectsOfType<Text>().Single(x => x.name == name).text; }

    /// <summary>
    /// Matches the text anywhere inside any logged line.
    /// </summary>
    protected static bool Logged(string text) { return Host.log.Any(x => x.Contains(text)); }

    /// <summary>
    /// Unity's Vector3 == compares approximately, and the message shows both vectors.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }
}
