/*
 * Checks the start-up scene and the typed-command channel the other tests drive the game through.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootLoadsMergedWithTheFieldHiddenAndTheMenuShown()
    {
        // Type returns the command's output, so both outputs are joined and searched together.
        var screen = Type("wait 3") + Type("screen");
        Assert.Contains("SoccerMenu", screen);
        Assert.DoesNotContain("SoccerField", screen);
        Assert.Equal("Merged", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TypedCommandReachesAComponentAndAWrongPathIsReported()
    {
        // An empty reply means the command ran; a bad path or method comes back as text.
        Assert.Equal("", Type("PanelsManager Exit"));
        Assert.Contains("no active object at No Such Panel", Type("No Such Panel Exit"));
        Assert.Contains("has no method Missing", Type("PanelsManager Missing"));
        Assert.True(Commands.Execute("wait 1", TextWriter.Null));
        Assert.False(Commands.Execute("quit", TextWriter.Null));
    }
}
