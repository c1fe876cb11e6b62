namespace Magjector.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            // Mono writes a setting that still holds its default as an empty value, which reads
            // back empty at the next start (Color.Empty, ""); assigning each value before the save
            // makes it write the value itself.
            this.SettingsSaving += (sender, e) => {
                foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
