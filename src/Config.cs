/*
 * Holds the mod's settings in a file-backed category: an on/off toggle plus per-item spawn caps
 * stored as strings. OnSettingsUiClosed repairs each cap string and then fires the shared
 * SettingClosedCallback, so listeners re-read values that are already valid. GetEntryValue maps a
 * spawned-object tag type to its cap, falling back to defaults when the mod is off. Init must run
 * first, because the entries and the validation set are null until it does.
 */
using RedLoader;
using SUI;
using System;
using System.Collections.Generic;
using SonsSdk.Attributes;
using TMPro;

namespace RemoveMaxCap
{
    public static class Config
    {
        public static ConfigCategory General { get; private set; }

        [SettingsUiHeader("Warning: Very big limits can cause performance issues", highlightColor: "#ffff00", alignment: TextAlignmentOptions.MidlineLeft, fontSizeOverride: true)]
        public static ConfigEntry<bool> ModToggle { get; private set; }

        public const string DEFAULT_MAX_LOGS = "50";
        public static ConfigEntry<string> MaxLogs { get; private set; }
        
        public const string DEFAULT_MAX_STICKS = "60";
        public static ConfigEntry<string> MaxSticks { get; private set; }
        
        public const string DEFAULT_MAX_ROCKS = "60";
        public static ConfigEntry<string> MaxRocks { get; private set; }
        
        public const string DEFAULT_MAX_BONES = "40";
        public static ConfigEntry<string> MaxBones { get; private set; }

        public const string DEFAULT_MAX_FISH = "30";
        public static ConfigEntry<string> MaxFish { get; private set; }

        /// <summary>
        /// Lower bound for every cap; a negative number typed into the settings is clamped up to
        /// this.
        /// </summary>
        public const int MIN_VAL = 0;
        private static SettingsRegistry.SettingsEntry _settingsEntry;
        /// <summary>
        /// Every string cap checked together on validation; ModToggle is left out because it is a
        /// bool. It stays null until Init, which ValidateStringEntries guards against.
        /// </summary>
        private static HashSet<ConfigEntry<string>> _stringEntries;

        /// <summary>
        /// Multicast delegate invoked after validation; Patches adds one handler per spawn type.
        /// </summary>
        public static Action SettingClosedCallback;

        public static void Init()
        {
            General = ConfigSystem.CreateFileCategory("RemoveMaxCap", "RemoveMaxCap", "RemoveMaxCap.cfg");
            ModToggle = General.CreateEntry("RemoveMaxCapModToggle", defaultValue: true, "Enable Mod", "Enable Mod");
            MaxLogs = General.CreateEntry("MaxLogs", DEFAULT_MAX_LOGS, "Max Logs", $"Default Value: {DEFAULT_MAX_LOGS}, Valide Value between {MIN_VAL} and {int.MaxValue}");
            MaxSticks = General.CreateEntry("MaxSticks", DEFAULT_MAX_STICKS, "Max Sticks", $"Default Value: {DEFAULT_MAX_STICKS}, Valide Value between {MIN_VAL} and {int.MaxValue}");
            MaxRocks = General.CreateEntry("MaxRocks", DEFAULT_MAX_ROCKS, "Max Rocks", $"Default Value: {DEFAULT_MAX_ROCKS}, Valide Value between {MIN_VAL} and {int.MaxValue}");
            MaxBones = General.CreateEntry("MaxBones", DEFAULT_MAX_BONES, "Max Bones", $"Default Value: {DEFAULT_MAX_BONES}, Valide Value between {MIN_VAL} and {int.MaxValue}");
            MaxFish = General.CreateEntry("MaxFish", DEFAULT_MAX_FISH, "Max Fish", $"Default Value: {DEFAULT_MAX_FISH}, Valide Value between {MIN_VAL} and {int.MaxValue}");

            _stringEntries = new HashSet<ConfigEntry<string>>
            {
                MaxLogs,
                MaxSticks,
                MaxRocks,
                MaxBones,
                MaxFish
            };
        }

        public static void OnSettingsUiClosed()
        {
            ValidateStringEntries();
            
            // Runs only after validation, so handlers never read unparsable text.
            SettingClosedCallback?.Invoke();
        }

        public static void ValidateStringEntries()
        {
            if (_stringEntries == null)
                return;

            foreach (ConfigEntry<string> entry in _stringEntries)
            {
                // Text that fails to parse reverts to the entry's default. For example, "abc", ""
                // or "3000000000" (beyond int range) in MaxLogs become "50".
                if (!int.TryParse(entry.Value, out var result))
                {
                    entry.Value = entry.DefaultValue;
                    continue;
                }

                if (result < MIN_VAL || result > int.MaxValue)
                {
                    // A parsed negative such as "-5" clamps to 0 and is stored back as "0".
                    entry.Value = UnityEngine.Mathf.Clamp(result, MIN_VAL, int.MaxValue).ToString();
                }
            }
        }

        /// <summary>
        /// Tag types without a matching entry get a fixed cap of 50.
        /// </summary>
        public static int GetEntryValue(Sons.Gameplay.SpawnedObjectTag.TagType type)
        {
            switch (type)
            {
                case Sons.Gameplay.SpawnedObjectTag.TagType.Log:
                    return GetEntryValueInternal(MaxLogs);
                case Sons.Gameplay.SpawnedObjectTag.TagType.Stick:
                    return GetEntryValueInternal(MaxSticks);
                case Sons.Gameplay.SpawnedObjectTag.TagType.Stone:
                    return GetEntryValueInternal(MaxRocks);
                case Sons.Gameplay.SpawnedObjectTag.TagType.Fish:
                    return GetEntryValueInternal(MaxFish);
                case Sons.Gameplay.SpawnedObjectTag.TagType.Bone:
                    return GetEntryValueInternal(MaxBones);
                default:
                    return 50;
            }
        }

        private static int GetEntryValueInternal(ConfigEntry<string> entry)
        {
            // With the toggle off, the user value is ignored. For example, MaxLogs "200" returns
            // the default 50 instead.
            if (ModToggle.Value && int.TryParse(entry.Value, out var result))
            {
                return result;
            }

            // Falls back to the entry's own default string, which is always one of the numeric
            // constants above; 50 is only a last resort.
            if (int.TryParse(entry.DefaultValue, out var def))
                return def;

            return 50;
        }
    }
}
