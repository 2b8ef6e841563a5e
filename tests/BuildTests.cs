using System;
using System.IO;
using Xunit;

[Collection("Engine")]
public class BuildTests
{
    // The start: the host opens the Menu scene and `tree` prints its objects.
    [Fact]
    public void HostOpensTheMenuAndPrintsItsTree()
    {
        TextWriter stdout = Console.Out;
        StringWriter screen = new StringWriter();
        Console.SetIn(new StringReader("tree\nquit\n"));
        Console.SetOut(screen);
        try
        {
            Assert.Equal(0, Host.Program.Main(new[] { "--data", Path.Combine(Path.GetTempPath(), "host-start-" + Guid.NewGuid().ToString("N")) }));
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("scene Menu loaded", screen.ToString());
        Assert.Contains("Actions [MenuActions", screen.ToString());
    }
}
