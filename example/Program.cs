// Plays the loader's and the game's part: loads the mod, then runs each argument as one step
// (client, start, identifier=text, close, exit); see README.md.
using System;
using RemoveMaxCap;
using Sons.Gameplay;
using SonsSdk;
using SUI;

// Once the mod is loaded, steps drive a fake world: start builds a manager with one entry per tag
// type at the game's caps, and caps are printed after start and close so the mod's changes show.
new RemoveMaxCap.RemoveMaxCap().Load();
SpawnedObjectManager world = null;

foreach (var step in args)
{
    Console.WriteLine($"> {step}");
    // Splitting at the first '=' only, "a=b=c" types "b=c" into entry a.
    switch (step.Split('=', 2))
    {
        case ["client"]:
            BoltNetwork.isClient = true;
            break;
        case ["start"]:
            world = new SpawnedObjectManager();
            foreach (var tag in Enum.GetValues<SpawnedObjectTag.TagType>())
                world._types.Add(new() { _type = tag, _maxSpawned = GameCap(tag) });
            // The entries are filled before Start, so any postfix patched onto Start sees every
            // tag.
            world.Start();
            PrintCaps();
            break;
        case [var identifier, var text]:
            SettingsRegistry.Edit(identifier, text);
            break;
        case ["close"]:
            SettingsRegistry.CloseMenu();
            PrintCaps();
            break;
        case ["exit"]:
            SdkEvents.OnWorldExited.Invoke();
            world = null;
            break;
        default:
            Console.WriteLine("unknown step");
            // An unknown step ends the run with code 1 and skips the rest.
            return 1;
    }
}
return 0;

// The game's own cap for a tag type.
static int GameCap(SpawnedObjectTag.TagType tag) => int.Parse(tag switch
{
    SpawnedObjectTag.TagType.Log => Config.DEFAULT_MAX_LOGS,
    SpawnedObjectTag.TagType.Stick => Config.DEFAULT_MAX_STICKS,
    SpawnedObjectTag.TagType.Stone => Config.DEFAULT_MAX_ROCKS,
    SpawnedObjectTag.TagType.Bone => Config.DEFAULT_MAX_BONES,
    _ => Config.DEFAULT_MAX_FISH,
});

void PrintCaps()
{
    // Before start or after exit, world is null, so nothing prints.
    foreach (var type in world?._types ?? [])
        Console.WriteLine($"{type._type} {type._maxSpawned}");
}
