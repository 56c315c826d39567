/*
 * Runs the host's entry point in-process with console input and output redirected, so each test
 * drives the mod's settings window and map generation through typed lines and reads the printed
 * results. All starts share one temporary config folder, so a later start loads the settings file
 * an earlier one wrote.
 */
using System;
using System.IO;
using ConfigurableShrineChance;
using Xunit;

// Each test starts the host stand-in with the mod, as the game does, typing the given input.
public class ModTests
{
    private static readonly string Config = Directory.CreateTempSubdirectory().FullName;

    private static string Start(string input, int maps = 0)
    {
        Console.SetIn(new StringReader(input));
        var output = new StringWriter();
        Console.SetOut(output);
        // The first argument, four levels above the test output folder, is read by the host as the
        // mod folder. Maps default to 0, so only the settings window runs.
        typeof(Verse.Mod).Assembly.EntryPoint!.Invoke(null,
            [new[] { Path.Combine(AppContext.BaseDirectory, "../../../.."), Config, $"{maps}" }]);
        return output.ToString();
    }

    [Fact]
    public void SlidersStoreFractionsThatTheNextStartLoads()
    {
        Start("40\n10\nn\n");
        ShrineModSettings.Reset();
        Start("");
        Assert.Equal(0.4f, ShrineModSettings.StartingMapChance, 1e-6f);
        Assert.Equal(0.1f, ShrineModSettings.AdditionalMapChance, 1e-6f);
    }

    [Fact]
    public void ResetButtonRestoresDefaults()
    {
        Start("40\n10\ny\n");
        Assert.Equal((1f, 0.25f), (ShrineModSettings.StartingMapChance, ShrineModSettings.AdditionalMapChance));
    }

    [Theory]
    [InlineData("0\n100\n", "Starting map: 0 shrines", "Map 1: 0 shrines")]
    [InlineData("100\n0\n", "Map 1: 0 shrines", "Starting map: 0 shrines")]
    public void MapsWithChanceZeroGetNoShrinesAndWithOneGetSome(string input, string seen, string unseen)
    {
        var output = Start(input + "n\n", 2);
        Assert.Contains(seen, output);
        Assert.DoesNotContain(unseen, output);
    }
}
