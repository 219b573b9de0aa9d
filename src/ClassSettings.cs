using System.Configuration;

namespace MarinePlotter
{
    /// <summary>
    /// The base of the windows' settings. Mono saves a setting that was read but never assigned as
    /// an empty value, which reads back as Color.Empty for a colour and "" for a text: each setting
    /// is first given its own value, so the one in use (the default, where the user changed nothing)
    /// is saved.
    /// </summary>
    public abstract class ClassSettings : ApplicationSettingsBase
    {
        protected ClassSettings() { }

        protected ClassSettings(string settingsKey) : base(settingsKey) { }

        public override void Save()
        {
            foreach (SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.Save();
        }
    }
}
