using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean world and plays through example/Program.cs as a user would.
public class GameTests
{
    StringWriter output = new StringWriter();

    public GameTests() {
        Console.SetOut(output);
        Program.Boot();
    }

    string Play(params string[] commands) {
        output.GetStringBuilder().Clear();
        foreach (var c in commands) Program.Run(c);
        return output.ToString();
    }

    [Fact]
    public void J1_StartLoadsTheRoundWithHudAndEnergy() {
        gameManager.Instance.timeRemaining = 20;
        var s = Play("start");
        Assert.Contains("scene 1 | menu off hud on pause off | trash collected : 0 | energy remaining : 20", s);
    }
}
