/*
 * After SpawnedObjectManager starts on a host or in single player, replaces each spawn type's
 * _maxSpawned with the configured cap. It also registers a handler so the cap is re-applied
 * whenever Config.SettingClosedCallback fires.
 */
using Sons.Gameplay;

namespace RemoveMaxCap
{
    public class Patches
    {
        public Patches() { }

        [HarmonyLib.HarmonyPatch(typeof(SpawnedObjectManager))]
        public class SpawnedObjectManagerPatch
        {
            [HarmonyLib.HarmonyPatch(nameof(SpawnedObjectManager.Start))]
            [HarmonyLib.HarmonyPostfix]
            public static void PostfixStart(SpawnedObjectManager __instance)
            {
                if ((BoltNetwork.isClient) || (__instance == null) || (__instance._types == null))
                    return;

                foreach (var type in __instance._types)
                {
                    if (type == null)
                        continue;

                    type._maxSpawned = Config.GetEntryValue(type._type);

                    // Captures this type, so each spawn type is refreshed from the current
                    // settings.
                    Config.SettingClosedCallback += () =>
                    {
                        type._maxSpawned = Config.GetEntryValue(type._type);
                    };
                }
            }
        }
    }
}
