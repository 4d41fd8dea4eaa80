/*
 * Holds the Google Earth window and training camera options as user-scoped application settings,
 * shared through one synchronized Default instance. Every property reads and writes the settings
 * store under a key equal to its own name. Until a value is saved, the store returns the
 * attribute's default string converted to the property's type. The bool and double casts in the
 * getters rely on that type matching the declaration.
 */
using System.Configuration;

namespace Data
{
    /// <summary>
    /// The Google Earth part's own user settings: the globe window options (GE_Options) and the
    /// training camera (GEProfileTrainingCamera). Kept in the user's settings file by Save().
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized on it.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Among the globe window's bool options, the grid, status bar and overview map start off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_win_Grid
        {
            // The key string must equal the property name, because the indexer looks the setting
            // up by name and throws SettingsPropertyNotFoundException for any other; rename both
            // together.
            get { return (bool)this["GE_win_Grid"]; }
            set { this["GE_win_Grid"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_win_StatusBar
        {
            get { return (bool)this["GE_win_StatusBar"]; }
            set { this["GE_win_StatusBar"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_win_OverViewMap
        {
            get { return (bool)this["GE_win_OverViewMap"]; }
            set { this["GE_win_OverViewMap"] = value; }
        }

        /// <summary>
        /// The scale bar, atmosphere, ocean water, navigation, mouse navigation and fade in/out
        /// start on; the sun, below, starts off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_ScaleBar
        {
            get { return (bool)this["GE_win_ScaleBar"]; }
            set { this["GE_win_ScaleBar"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_Atmosphere
        {
            get { return (bool)this["GE_win_Atmosphere"]; }
            set { this["GE_win_Atmosphere"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_OceanWater
        {
            get { return (bool)this["GE_win_OceanWater"]; }
            set { this["GE_win_OceanWater"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_Navigation
        {
            get { return (bool)this["GE_win_Navigation"]; }
            set { this["GE_win_Navigation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_MouseNavigation
        {
            get { return (bool)this["GE_win_MouseNavigation"]; }
            set { this["GE_win_MouseNavigation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_win_FadeInOut
        {
            get { return (bool)this["GE_win_FadeInOut"]; }
            set { this["GE_win_FadeInOut"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_win_Sun
        {
            get { return (bool)this["GE_win_Sun"]; }
            set { this["GE_win_Sun"] = value; }
        }

        /// <summary>
        /// Layer defaults: buildings and low-resolution buildings off, borders, roads and terrain
        /// on, trees off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_show_buildings
        {
            get { return (bool)this["GE_show_buildings"]; }
            set { this["GE_show_buildings"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_show_Buildings_low_resolution
        {
            get { return (bool)this["GE_show_Buildings_low_resolution"]; }
            set { this["GE_show_Buildings_low_resolution"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_show_borders
        {
            get { return (bool)this["GE_show_borders"]; }
            set { this["GE_show_borders"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_show_roads
        {
            get { return (bool)this["GE_show_roads"]; }
            set { this["GE_show_roads"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool GE_show_trees
        {
            get { return (bool)this["GE_show_trees"]; }
            set { this["GE_show_trees"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GE_show_terrain
        {
            get { return (bool)this["GE_show_terrain"]; }
            set { this["GE_show_terrain"] = value; }
        }

        /// <summary>
        /// The default string is parsed as a double, so "1" gives 1.0 and "0.2" below gives 0.2.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double GE_win_TerrainMountainLevel
        {
            // The unboxing cast holds because the setting's type is taken from this double
            // property.
            get { return (double)this["GE_win_TerrainMountainLevel"]; }
            set { this["GE_win_TerrainMountainLevel"] = value; }
        }

        /// <summary>
        /// Mouse scroll speed and animation speed both start at 0.2.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.2")]
        public double GE_win_MouseScrollSpeed
        {
            get { return (double)this["GE_win_MouseScrollSpeed"]; }
            set { this["GE_win_MouseScrollSpeed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0.2")]
        public double GE_win_AnimationSpeed
        {
            get { return (double)this["GE_win_AnimationSpeed"]; }
            set { this["GE_win_AnimationSpeed"] = value; }
        }

        /// <summary>
        /// The training camera's range starts at 1000 and its tilt at 70.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public double GE_Training_Camera_Range
        {
            get { return (double)this["GE_Training_Camera_Range"]; }
            set { this["GE_Training_Camera_Range"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("70")]
        public double GE_Training_Camera_Tilt
        {
            get { return (double)this["GE_Training_Camera_Tilt"]; }
            set { this["GE_Training_Camera_Tilt"] = value; }
        }
    }
}
