using System;
using System.IO;
using System.Linq;
using RedLoader;
using RemoveMaxCap;
using Sons.Gameplay;
using SonsSdk;
using SUI;
using Xunit;

// The mod is loaded once, as the loader does; Config is static, so every test stays in this class.
public class JobTests
{
    private static readonly string[] LoadedFile;

    static JobTests()
    {
        File.Delete("RemoveMaxCap.cfg");
        new RemoveMaxCap.RemoveMaxCap().Load();
        LoadedFile = File.ReadAllLines("RemoveMaxCap.cfg");
    }

    public JobTests()
    {
        SdkEvents.OnWorldExited.Invoke();
        BoltNetwork.isClient = false;
        Config.ModToggle.Value = true;
        foreach (var entry in Limits)
            entry.Value = entry.DefaultValue;
    }

    private static ConfigEntry<string>[] Limits => new[] { Config.MaxLogs, Config.MaxSticks, Config.MaxRocks, Config.MaxBones, Config.MaxFish };

    private const SpawnedObjectTag.TagType Other = (SpawnedObjectTag.TagType)99;

    // A world starts with every tag type, and one that has no entry, at the game's cap.
    private static SpawnedObjectManager Start(int gameCap)
    {
        var world = new SpawnedObjectManager();
        foreach (var tag in Enum.GetValues<SpawnedObjectTag.TagType>().Append(Other))
            world._types.Add(new() { _type = tag, _maxSpawned = gameCap });
        world.Start();
        return world;
    }

    private static int[] Caps(SpawnedObjectManager world) => world._types.Select(type => type._maxSpawned).ToArray();

    private static void EditAndClose(params (string Identifier, string Text)[] edits)
    {
        foreach (var (identifier, text) in edits)
            SettingsRegistry.Edit(identifier, text);
        SettingsRegistry.CloseMenu();
    }

    [Fact]
    public void Loading_WritesEntriesWithDefaults() =>
        Assert.Equal(["RemoveMaxCapModToggle = True", "MaxLogs = 50", "MaxSticks = 60", "MaxRocks = 60", "MaxBones = 40", "MaxFish = 30"], LoadedFile);

    [Fact]
    public void Start_OnHostTakesConfigCaps_OnClientKeepsGameCaps()
    {
        EditAndClose(("MaxLogs", "1"), ("MaxSticks", "2"), ("MaxRocks", "3"), ("MaxBones", "4"), ("MaxFish", "5"));
        Assert.Equal([1, 2, 3, 4, 5, 50], Caps(Start(7)));

        BoltNetwork.isClient = true;
        Assert.Equal([7, 7, 7, 7, 7, 7], Caps(Start(7)));
    }

    [Fact]
    public void ToggleOff_GivesDefaults()
    {
        EditAndClose(("MaxLogs", "500"), ("RemoveMaxCapModToggle", "false"));
        Assert.Equal([50, 60, 60, 40, 30, 50], Caps(Start(7)));
    }

    [Fact]
    public void Start_BeforeMenuCloses_UnparsableTextGivesDefault()
    {
        SettingsRegistry.Edit("MaxLogs", "abc");
        Assert.Equal(50, Caps(Start(7))[0]);
    }

    [Fact]
    public void CloseMenu_ValidatesEntries_RunningWorldFollows()
    {
        var world = Start(7);
        EditAndClose(("MaxLogs", "abc"), ("MaxSticks", ""), ("MaxRocks", "-5"), ("MaxBones", "9999999999"), ("MaxFish", "500"));

        Assert.Equal(["50", "60", "0", "40", "500"], Limits.Select(entry => entry.Value));
        Assert.Equal([50, 60, 0, 40, 500, 50], Caps(world));
    }

    [Fact]
    public void WorldExit_DropsCallbacks_NextWorldSubscribes()
    {
        var oldWorld = Start(7);
        SdkEvents.OnWorldExited.Invoke();
        var newWorld = Start(7);
        EditAndClose(("MaxLogs", "500"));

        Assert.Equal(50, Caps(oldWorld)[0]);
        Assert.Equal(500, Caps(newWorld)[0]);
    }
}
