using System.Configuration;

namespace ramen.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono saves a setting that still holds its default as an empty value, which then replaces
        /// the default at the next start (a path reads back as "", a list as nothing). Each setting
        /// is set to its own value before saving, so that Mono saves what it holds.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
