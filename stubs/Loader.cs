// Stand-in for the game's mod loader (RedLoader, SonsSdk and its settings UI, SUI), which can't be
// had here: only the members that the mod and the example call. Config files are real files;
// the settings menu has no drawing, only its entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using RedLoader;
using SonsSdk;
using TMPro;

namespace RedLoader
{
    public class RLog
    {
        public class Instance { }
    }

    public static class ConfigSystem
    {
        public static ConfigCategory CreateFileCategory(string identifier, string displayName, string fileName) => new(fileName);
    }

    /// <summary>
    /// The file it names, one line "identifier = value" an entry, written back on every change.
    /// </summary>
    public class ConfigCategory
    {
        private readonly string _fileName;
        private readonly Dictionary<string, string> _values = new();

        internal ConfigCategory(string fileName)
        {
            _fileName = fileName;
            if (!File.Exists(fileName))
                return;

            foreach (var line in File.ReadAllLines(fileName))
            {
                if (line.Split('=', 2) is [var identifier, var value])
                    _values[identifier.Trim()] = value.Trim();
            }
        }

        public ConfigEntry<T> CreateEntry<T>(string identifier, T defaultValue, string displayName, string description)
        {
            var entry = new ConfigEntry<T>(this, identifier, defaultValue);
            entry.SetText(_values.GetValueOrDefault(identifier, Text(defaultValue)));
            return entry;
        }

        internal void Save(string identifier, object value)
        {
            _values[identifier] = Text(value);
            File.WriteAllLines(_fileName, _values.Select(pair => $"{pair.Key} = {pair.Value}"));
        }

        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public abstract class ConfigEntry(string identifier)
    {
        public string Identifier { get; } = identifier;

        /// <summary>
        /// Takes text as typed into a file or the settings menu.
        /// </summary>
        public abstract void SetText(string text);
    }

    public class ConfigEntry<T>(ConfigCategory category, string identifier, T defaultValue) : ConfigEntry(identifier)
    {
        private T _value = defaultValue;

        public T DefaultValue { get; } = defaultValue;

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                category.Save(Identifier, value);
            }
        }

        public override void SetText(string text) => Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }
}

namespace SonsSdk
{
    public abstract class SonsMod
    {
        public bool HarmonyPatchAll { get; set; }

        public RLog.Instance LoggerInstance { get; } = new();

        protected virtual void OnInitializeMod() { }

        protected virtual void OnSdkInitialized() { }

        /// <summary>
        /// What the loader does with a constructed mod.
        /// </summary>
        public void Load()
        {
            if (HarmonyPatchAll)
                new Harmony(GetType().FullName).PatchAll(GetType().Assembly);

            OnInitializeMod();
            OnSdkInitialized();
        }
    }

    public class SdkEvent
    {
        private Action _subscribers;

        public void Subscribe(Action action, int priority = 0, bool unSubscribeOnLevelSwitch = true) => _subscribers += action;

        /// <summary>
        /// Called by the game when the event happens.
        /// </summary>
        public void Invoke() => _subscribers?.Invoke();
    }

    public static class SdkEvents
    {
        public static readonly SdkEvent OnWorldExited = new();
    }
}

namespace SonsSdk.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingsUiHeaderAttribute : Attribute
    {
        public SettingsUiHeaderAttribute(string text, string highlightColor = null, TextAlignmentOptions alignment = default, bool fontSizeOverride = false) { }
    }
}

namespace SUI
{
    /// <summary>
    /// The settings menu: one page a mod, built from the entries of its config type.
    /// </summary>
    public static class SettingsRegistry
    {
        private static readonly List<SettingsEntry> Pages = new();

        public static void CreateSettings(SonsMod mod, object settingsObject, Type configType) => Pages.Add(new SettingsEntry(configType));

        /// <summary>
        /// The user types text into the entry with that identifier.
        /// </summary>
        public static void Edit(string identifier, string text) =>
            Pages.SelectMany(page => page.Entries).First(entry => entry.Identifier == identifier).SetText(text);

        /// <summary>
        /// Called by the game when the user closes the menu.
        /// </summary>
        public static void CloseMenu()
        {
            foreach (var page in Pages)
                page.ConfigType.GetMethod("OnSettingsUiClosed", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
        }

        public class SettingsEntry(Type configType)
        {
            public Type ConfigType { get; } = configType;

            public List<ConfigEntry> Entries { get; } = configType.GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(property => property.GetValue(null)).OfType<ConfigEntry>().ToList();
        }
    }
}
