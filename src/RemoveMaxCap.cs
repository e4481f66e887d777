using SonsSdk;
using RedLoader;

namespace RemoveMaxCap
{
    public class RemoveMaxCap : SonsMod
    {
        public static RLog.Instance LoggerInstance
        {
            get;
            private set;
        }

        // Called when the mod is being initialized, before the SDK is initialized
        public RemoveMaxCap()
        {
            // Makes the loader apply the Harmony patch classes in this assembly, including the
            // SpawnedObjectManager postfix.
            HarmonyPatchAll = true;
        }

        protected override void OnInitializeMod()
        {
            LoggerInstance = base.LoggerInstance;
            // Entries must exist before the settings UI is built from the Config type.
            Config.Init();
        }

        // Called only after the SDK is successfully initialized.
        // Note; BoltNetwork is usually not initialized at this point - you can subscribe to callbacks in SdkEvents.BoltNetwork.
        protected override void OnSdkInitialized()
        {
            SUI.SettingsRegistry.CreateSettings(this, null, typeof(Config));
            // Dropping all callbacks on world exit releases closures over the old world's types;
            // Start subscribes anew in the next world. The subscription outlives level switches,
            // so it fires on every exit.
            SdkEvents.OnWorldExited.Subscribe(() => {
                Config.SettingClosedCallback = null;
            }, priority: 0, unSubscribeOnLevelSwitch: false);
        }
    }
}
