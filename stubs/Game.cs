// Stand-in for the game, which can't be had here: only the types and members that the mod uses.
// Nothing despawns; the game's part is played by the example.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Sons.Gameplay
{
    public class SpawnedObjectTag
    {
        public enum TagType { Log, Stick, Stone, Bone, Fish }
    }

    public class SpawnedObjectManager
    {
        public List<SpawnedType> _types = new();

        // Kept out of line so that Harmony's postfix runs.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start() { }

        public class SpawnedType
        {
            public SpawnedObjectTag.TagType _type;
            public int _maxSpawned;
        }
    }
}

public static class BoltNetwork
{
    // Set by the game when it joins a world as a client.
    public static bool isClient;
}

namespace TMPro
{
    public enum TextAlignmentOptions { MidlineLeft }
}

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }
}
