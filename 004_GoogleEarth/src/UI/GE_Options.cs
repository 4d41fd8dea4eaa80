/*
 * Keeps the globe's display options in step with the saved application settings. Most properties
 * read and write Data.Settings.Default, save on a real change and then call ApplySettings, which
 * pushes every option to the plugin at once. The metric/imperial choice lives only in a field, so
 * it is not saved and starts as metric for each instance. The Profile value decides which saved
 * settings ApplySettings honours and which it overrides. The constructor applies settings at once
 * if the plugin is ready, and otherwise waits for its GoogleEarthInitFinish event.
 */
namespace GoogleEarth.UI
{
  #region using

  using System;

  #endregion

  public class GE_Options
  {
    #region Member Variables

    /// <summary>
    /// Cleared to null when ApplySettings fails, so failures after that are not reported through
    /// it.
    /// </summary>
    private GooglePlug plugin = null;
    /// <summary>
    /// Starts as User, the profile in which every saved setting is honoured.
    /// </summary>
    private GE_OptionsProfile profile = GE_OptionsProfile.User;
    /// <summary>
    /// 0 means metric and 1 means feet and miles. ApplySettings casts the value straight to
    /// GEPlugin.UNITS, so these two numbers must match that enum's members.
    /// </summary>
    private int englishUnits = 0;

    #endregion

    #region Properties

    /// <summary>
    /// A new profile reapplies all options. Setting the same profile again does nothing.
    /// </summary>
    public GE_OptionsProfile Profile
    {
      get
      {
        return profile;
      }
      set
      {
        if (profile == value)
          return;
        profile = value;
        ApplySettings();
      }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// When the plugin is not yet initialized, ApplySettings would return without effect, so the
    /// work is deferred to the init-finished event. That handler stays attached, so it also runs on
    /// any later raise of the event.
    /// </summary>
    public GE_Options(GooglePlug p)
    {
      plugin = p;
      if (p.IsInitialized)
      {
        ApplySettings();
      }
      else
        p.GoogleEarthInitFinish += new EventHandler(p_GoogleEarthInitFinish);
    }

    #endregion

    #region Event Handlers

    private void p_GoogleEarthInitFinish(object sender, EventArgs e)
    {
      ApplySettings();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Every boolean setting property follows this pattern: if the value is unchanged, it returns
    /// before Save and ApplySettings. Otherwise it stores the value, saves the settings and pushes
    /// every option again.
    /// </summary>
    public bool WindowGrid
    {
      get
      {
        return Data.Settings.Default.GE_win_Grid;
      }
      set
      {
        if (Data.Settings.Default.GE_win_Grid == value)
          return;
        Data.Settings.Default.GE_win_Grid = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// True maps to englishUnits 0 and false to 1. No settings save happens here, unlike the Window
    /// and Layer properties.
    /// </summary>
    public bool MetricUnits
    {
      get
      {
        return (englishUnits == 0);
      }
      set
      {
        if ((englishUnits == 0) == value)
          return;

        if (value)
          englishUnits = 0;
        else
          englishUnits = 1;

        ApplySettings();
      }
    }

    public bool WindowStatusBar
    {
      get
      {
        return Data.Settings.Default.GE_win_StatusBar;
      }
      set
      {
        if (Data.Settings.Default.GE_win_StatusBar == value)
          return;
        Data.Settings.Default.GE_win_StatusBar = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowOverViewMap
    {
      get
      {
        return Data.Settings.Default.GE_win_OverViewMap;
      }
      set
      {
        if (Data.Settings.Default.GE_win_OverViewMap == value)
          return;
        Data.Settings.Default.GE_win_OverViewMap = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowScaleBar
    {
      get
      {
        return Data.Settings.Default.GE_win_ScaleBar;
      }
      set
      {
        if (Data.Settings.Default.GE_win_ScaleBar == value)
          return;
        Data.Settings.Default.GE_win_ScaleBar = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowAtmosphere
    {
      get
      {
        return Data.Settings.Default.GE_win_Atmosphere;
      }
      set
      {
        if (Data.Settings.Default.GE_win_Atmosphere == value)
          return;
        Data.Settings.Default.GE_win_Atmosphere = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowOceanWater
    {
      get
      {
        return Data.Settings.Default.GE_win_OceanWater;
      }
      set
      {
        if (Data.Settings.Default.GE_win_OceanWater == value)
          return;
        Data.Settings.Default.GE_win_OceanWater = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowNavigatonControl
    {
      get
      {
        return Data.Settings.Default.GE_win_Navigation;
      }
      set
      {
        if (Data.Settings.Default.GE_win_Navigation == value)
          return;
        Data.Settings.Default.GE_win_Navigation = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// ApplySettings applies this saved value in every profile. It overrides any direct enable or
    /// disable done elsewhere at the next call.
    /// </summary>
    public bool WindowMouseNavigation
    {
      get
      {
        return Data.Settings.Default.GE_win_MouseNavigation;
      }
      set
      {
        if (Data.Settings.Default.GE_win_MouseNavigation == value)
          return;
        Data.Settings.Default.GE_win_MouseNavigation = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowFadeInOut
    {
      get
      {
        return Data.Settings.Default.GE_win_FadeInOut;
      }
      set
      {
        if (Data.Settings.Default.GE_win_FadeInOut == value)
          return;
        Data.Settings.Default.GE_win_FadeInOut = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool WindowSun
    {
      get
      {
        return Data.Settings.Default.GE_win_Sun;
      }
      set
      {
        if (Data.Settings.Default.GE_win_Sun == value)
          return;
        Data.Settings.Default.GE_win_Sun = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// The equality test runs before clamping to the range 0 to 1. Example: with 1 stored, setting
    /// 1.7 fails the test, clamps to 1, and still saves and reapplies.
    /// </summary>
    public double WindowTerrainMountainsLevel
    {
      get
      {
        return Data.Settings.Default.GE_win_TerrainMountainLevel;
      }
      set
      {
        if (Data.Settings.Default.GE_win_TerrainMountainLevel == value)
          return;

        if (value < 0)
          value = 0;
        if (value > 1)
          value = 1;
        Data.Settings.Default.GE_win_TerrainMountainLevel = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// Stored as a fraction from 0 to 1. ApplySettings multiplies it by SPEED_TELEPORT for the
    /// scroll-wheel zoom speed, e.g. 0.5 gives half of that value.
    /// </summary>
    public double WindowMouseScrollSpeed
    {
      get
      {
        return Data.Settings.Default.GE_win_MouseScrollSpeed;
      }
      set
      {
        if (Data.Settings.Default.GE_win_MouseScrollSpeed == value)
          return;

        if (value < 0)
          value = 0;
        if (value > 1)
          value = 1;
        Data.Settings.Default.GE_win_MouseScrollSpeed = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// Clamped to 0 to 1 like the scroll speed. ApplySettings uses it as the fly-to factor only in
    /// the User profile.
    /// </summary>
    public double WindowAnimationSpeed
    {
      get
      {
        return Data.Settings.Default.GE_win_AnimationSpeed;
      }
      set
      {
        if (Data.Settings.Default.GE_win_AnimationSpeed == value)
          return;

        if (value < 0)
          value = 0;
        if (value > 1)
          value = 1;
        Data.Settings.Default.GE_win_AnimationSpeed = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool LayerBuildings
    {
      get
      {
        return Data.Settings.Default.GE_show_buildings;
      }
      set
      {
        if (Data.Settings.Default.GE_show_buildings == value)
          return;
        Data.Settings.Default.GE_show_buildings = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// Drives the low-resolution buildings layer separately from LayerBuildings. ApplySettings sets
    /// each of the two layers from its own setting.
    /// </summary>
    public bool LayerBuildings_Low_Resolution
    {
      get
      {
        return Data.Settings.Default.GE_show_Buildings_low_resolution;
      }
      set
      {
        if (Data.Settings.Default.GE_show_Buildings_low_resolution == value)
          return;

        Data.Settings.Default.GE_show_Buildings_low_resolution = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool LayerBorders
    {
      get
      {
        return Data.Settings.Default.GE_show_borders;
      }
      set
      {
        if (Data.Settings.Default.GE_show_borders == value)
          return;
        Data.Settings.Default.GE_show_borders = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool LayerRoads
    {
      get
      {
        return Data.Settings.Default.GE_show_roads;
      }
      set
      {
        if (Data.Settings.Default.GE_show_roads == value)
          return;
        Data.Settings.Default.GE_show_roads = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    public bool LayerTrees
    {
      get
      {
        return Data.Settings.Default.GE_show_trees;
      }
      set
      {
        if (Data.Settings.Default.GE_show_trees == value)
          return;
        Data.Settings.Default.GE_show_trees = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    /// <summary>
    /// Has no effect on the terrain layer while the profile is TrackEditor, because ApplySettings
    /// turns terrain on there regardless.
    /// </summary>
    public bool LayerTerrain
    {
      get
      {
        return Data.Settings.Default.GE_show_terrain;
      }
      set
      {
        if (Data.Settings.Default.GE_show_terrain == value)
          return;
        Data.Settings.Default.GE_show_terrain = value;
        Data.Settings.Default.Save();
        ApplySettings();
      }
    }

    #endregion
    #region Private Methods

    /// <summary>
    /// Pushes every stored option into the plugin. User and TrackEditor follow the user
    /// settings for the chrome, atmosphere, navigation control and sun. Any other profile forces
    /// them to fixed values.
    /// </summary>
    private void ApplySettings()
    {
      try
      {

        // Returns quietly before the plugin is ready. The constructor's init-finished subscription
        // covers that case.
        if (plugin.Plugin == null)
          return;
        if (!plugin.IsInitialized)
          return;



        // User and TrackEditor take the status bar, grid, overview map and scale legend from the
        // saved settings.
        if ((profile == GE_OptionsProfile.User) ||
            (profile == GE_OptionsProfile.TrackEditor))
        {
          if (Data.Settings.Default.GE_win_StatusBar)
            plugin.Plugin.getOptions().setStatusBarVisibility(GEPlugin.STATUSBAR.STATUSBAR_VISIBILITY_SHOW);
          else
            plugin.Plugin.getOptions().setStatusBarVisibility(GEPlugin.STATUSBAR.STATUSBAR_VISIBILITY_HIDE);


          if (Data.Settings.Default.GE_win_Grid)
            plugin.Plugin.getOptions().setGridVisibility(GEPlugin.GRIDVISIBILITY.GRID_VISIBILITY_SHOW);
          else
            plugin.Plugin.getOptions().setGridVisibility(GEPlugin.GRIDVISIBILITY.GRID_VISIBILITY_HIDE);

          if (Data.Settings.Default.GE_win_OverViewMap)
            plugin.Plugin.getOptions().setOverviewMapVisibility(GEPlugin.OVERVIEWMAPVISIBILITY.OVERVIEWMAP_VISIBILITY_SHOW);
          else
            plugin.Plugin.getOptions().setOverviewMapVisibility(GEPlugin.OVERVIEWMAPVISIBILITY.OVERVIEWMAP_VISIBILITY_HIDE);

          if (Data.Settings.Default.GE_win_ScaleBar)
            plugin.Plugin.getOptions().setScaleLegendVisibility(GEPlugin.SCALELEGENDVISIBILITY.SCALELEGEND_VISIBILITY_SHOW);
          else
            plugin.Plugin.getOptions().setScaleLegendVisibility(GEPlugin.SCALELEGENDVISIBILITY.SCALELEGEND_VISIBILITY_HIDE);
        }
        else
        {
          // Every other profile hides all four of these regardless of the saved settings.
          plugin.Plugin.getOptions().setScaleLegendVisibility(GEPlugin.SCALELEGENDVISIBILITY.SCALELEGEND_VISIBILITY_HIDE);
          plugin.Plugin.getOptions().setOverviewMapVisibility(GEPlugin.OVERVIEWMAPVISIBILITY.OVERVIEWMAP_VISIBILITY_HIDE);
          plugin.Plugin.getOptions().setGridVisibility(GEPlugin.GRIDVISIBILITY.GRID_VISIBILITY_HIDE);
          plugin.Plugin.getOptions().setStatusBarVisibility(GEPlugin.STATUSBAR.STATUSBAR_VISIBILITY_HIDE);
        }

        // Outside User and TrackEditor, the atmosphere is always shown, whatever the setting says.
        if ((profile == GE_OptionsProfile.User) ||
            (profile == GE_OptionsProfile.TrackEditor))
        {
          if (Data.Settings.Default.GE_win_Atmosphere)
            plugin.Plugin.getOptions().setAtmosphereVisibility(GEPlugin.VISIBILITY.VISIBILITY_SHOW);
          else
            plugin.Plugin.getOptions().setAtmosphereVisibility(GEPlugin.VISIBILITY.VISIBILITY_HIDE);
        }
        else
          plugin.Plugin.getOptions().setAtmosphereVisibility(GEPlugin.VISIBILITY.VISIBILITY_SHOW);


        // Ocean water, mouse navigation and fade in/out follow the saved settings in every
        // profile.
        if (Data.Settings.Default.GE_win_OceanWater)
          plugin.Plugin.getOptions().setOceanWaterVisibility_(GEPlugin.VISIBILITY.VISIBILITY_SHOW);
        else
          plugin.Plugin.getOptions().setOceanWaterVisibility_(GEPlugin.VISIBILITY.VISIBILITY_HIDE);




        if (Data.Settings.Default.GE_win_MouseNavigation)
          plugin.Plugin.getOptions().setMouseNavigationEnabled(GEPlugin.ENABLED.ENABLED_ENABLED);
        else
          plugin.Plugin.getOptions().setMouseNavigationEnabled(GEPlugin.ENABLED.ENABLED_DISABLED);

        if (Data.Settings.Default.GE_win_FadeInOut)
          plugin.Plugin.getOptions().setFadeInOutEnabled(GEPlugin.ENABLED.ENABLED_ENABLED);
        else
          plugin.Plugin.getOptions().setFadeInOutEnabled(GEPlugin.ENABLED.ENABLED_DISABLED);

        // Outside User and TrackEditor, the navigation control is always hidden.
        if ((profile == GE_OptionsProfile.User) ||
            (profile == GE_OptionsProfile.TrackEditor))
        {
          if (Data.Settings.Default.GE_win_Navigation)
            plugin.Plugin.getNavigationControl().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_SHOW);
          else
            plugin.Plugin.getNavigationControl().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_HIDE);
        }
        else
          plugin.Plugin.getNavigationControl().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_HIDE);

        // Borders, buildings and roads follow their settings in every profile, each turned on or
        // off by its layer id.
        if (Data.Settings.Default.GE_show_borders)
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BORDERS, true);
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BORDERS, false);

        if (Data.Settings.Default.GE_show_buildings)
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BUILDINGS, true);
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BUILDINGS, false);
        if (Data.Settings.Default.GE_show_roads)
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_ROADS, true);
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_ROADS, false);
        // TrackEditor forces the terrain layer on, and other profiles follow the saved setting.
        if (profile != GE_OptionsProfile.TrackEditor)
        {
          if (Data.Settings.Default.GE_show_terrain)
            plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_TERRAIN, true);
          else
            plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_TERRAIN, false);
        }
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_TERRAIN, true);
        // Trees and low-resolution buildings also follow their settings in every profile.
        if (Data.Settings.Default.GE_show_trees)
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_TREES, true);
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_TREES, false);

        if (Data.Settings.Default.GE_show_Buildings_low_resolution)
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BUILDINGS_LOW_RESOLUTION, true);
        else
          plugin.Plugin.getLayerRoot().enableLayerById(plugin.Plugin.LAYER_BUILDINGS_LOW_RESOLUTION, false);

        // Outside User and TrackEditor, the sun is always hidden.
        if ((profile == GE_OptionsProfile.User) ||
            (profile == GE_OptionsProfile.TrackEditor))
        {
          if (Data.Settings.Default.GE_win_Sun)
            plugin.Plugin.getSun().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_SHOW);
          else
            plugin.Plugin.getSun().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_HIDE);
        }
        else
          plugin.Plugin.getSun().setVisibility(GEPlugin.VISIBILITY.VISIBILITY_HIDE);

        // Scroll-wheel speed is the saved fraction times SPEED_TELEPORT in every profile.
        plugin.Plugin.getOptions().setScrollWheelZoomSpeed(Data.Settings.Default.GE_win_MouseScrollSpeed * plugin.Plugin.SPEED_TELEPORT);
        // Only the User profile uses the saved animation speed. Every other profile, TrackEditor
        // included, flies at a fixed 0.25 times SPEED_TELEPORT. Example: a saved 0.8 gives
        // 0.8×SPEED_TELEPORT for User but 0.25×SPEED_TELEPORT for TrackEditor.
        if (profile == GE_OptionsProfile.User)
          plugin.Plugin.getOptions().setFlyToSpeed(Data.Settings.Default.GE_win_AnimationSpeed * plugin.Plugin.SPEED_TELEPORT);
        else
          plugin.Plugin.getOptions().setFlyToSpeed(0.25 * plugin.Plugin.SPEED_TELEPORT);

        // Set the unit of measure display
        plugin.Plugin.getOptions().setUnitsFeetMiles((GEPlugin.UNITS)englishUnits);

      }
      catch (Exception ex)
      {
        // Any failure from the plugin calls is reported once through CallGoogleFail. plugin is
        // then cleared, which stops the reporting of later failures.
        if (plugin != null)
          plugin.CallGoogleFail(ex);
        plugin = null;
      }
    }
    #endregion
  }
}
