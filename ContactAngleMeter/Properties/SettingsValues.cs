namespace ContactAngleMeter.Properties
{
    using System.Configuration;

    /// <summary>
    /// Under Mono the settings store writes every value not assigned in this run as an empty
    /// value, which reads back as Color.Empty, "" or 0. Assigning each value to itself before
    /// saving keeps the values that were not changed.
    /// </summary>
    internal static class SettingsValues
    {
        public static void MarkAllAssigned(ApplicationSettingsBase settings)
        {
            foreach (SettingsProperty property in settings.Properties)
            {
                settings[property.Name] = settings[property.Name];
            }
        }
    }

    internal sealed partial class Settings
    {
        public override void Save()
        {
            SettingsValues.MarkAllAssigned(this);
            base.Save();
        }
    }

    internal sealed partial class CameraSettings
    {
        public override void Save()
        {
            SettingsValues.MarkAllAssigned(this);
            base.Save();
        }
    }
}
