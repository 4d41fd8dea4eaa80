// Stand-in for the Google Earth browser plug-in's interop assembly (namespace GEPlugin, made on Windows by
// tlbimp from the plug-in, not served anywhere). Only the members the program calls, over an in-memory
// object model: what is created, appended, parsed or set is kept and read back. Nothing is rendered; the
// globe has no terrain (ground altitude 0). The page that hands the plug-in to
// GooglePlug.JSInitSuccessCallback_ is the host's part (a test or a short example here); the host also
// sends the user's mouse events through DispatchMouseEvent, as the plug-in does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace GEPlugin
{
    public enum STATUSBAR { STATUSBAR_VISIBILITY_HIDE = 0, STATUSBAR_VISIBILITY_SHOW = 1 }
    public enum GRIDVISIBILITY { GRID_VISIBILITY_HIDE = 0, GRID_VISIBILITY_SHOW = 1 }
    public enum OVERVIEWMAPVISIBILITY { OVERVIEWMAP_VISIBILITY_HIDE = 0, OVERVIEWMAP_VISIBILITY_SHOW = 1 }
    public enum SCALELEGENDVISIBILITY { SCALELEGEND_VISIBILITY_HIDE = 0, SCALELEGEND_VISIBILITY_SHOW = 1 }
    public enum VISIBILITY { VISIBILITY_HIDE = 0, VISIBILITY_SHOW = 1, VISIBILITY_AUTO = 2 }
    public enum ENABLED { ENABLED_DISABLED = 0, ENABLED_ENABLED = 1 }
    public enum UNITS { UNITS_METRIC = 0, UNITS_FEET_MILES = 1 }

    public delegate void GEEventEmitterMouseEventHandler(IGEEventEmitter object_, int capturePhase_, KmlMouseEventCoClass @event);
    public delegate void GEPluginEventHandler(GEPluginCoClass object_, int capturePhase_);

    public interface IGEEventEmitter
    {
        void onClickEventEnabled(int enabled);
        void onDblclickEventEnabled(int enabled);
        void onMousedownEventEnabled(int enabled);
        void onMouseupEventEnabled(int enabled);
        void onMousemoveEventEnabled(int enabled);
        void onMouseoverEventEnabled(int enabled);
        void onMouseoutEventEnabled(int enabled);
    }

    /// <summary>An object that sends mouse events; keeps which events are switched on.</summary>
    public class GEEventEmitterCoClass : IGEEventEmitter
    {
        private readonly Dictionary<string, bool> enabledEvents = new Dictionary<string, bool>();
        internal bool released;

        public void onClickEventEnabled(int enabled) { enabledEvents["click"] = enabled != 0; }
        public void onDblclickEventEnabled(int enabled) { enabledEvents["dblclick"] = enabled != 0; }
        public void onMousedownEventEnabled(int enabled) { enabledEvents["mousedown"] = enabled != 0; }
        public void onMouseupEventEnabled(int enabled) { enabledEvents["mouseup"] = enabled != 0; }
        public void onMousemoveEventEnabled(int enabled) { enabledEvents["mousemove"] = enabled != 0; }
        public void onMouseoverEventEnabled(int enabled) { enabledEvents["mouseover"] = enabled != 0; }
        public void onMouseoutEventEnabled(int enabled) { enabledEvents["mouseout"] = enabled != 0; }

        public bool IsEventEnabled(string name)
        {
            bool on;
            return enabledEvents.TryGetValue(name, out on) && on;
        }

        public void release() { released = true; }
    }

    public interface IKmlObject : IGEEventEmitter
    {
        string getId();
        void release();
    }

    public class KmlObjectCoClass : GEEventEmitterCoClass, IKmlObject
    {
        private readonly string id;
        private readonly string type;

        internal KmlObjectCoClass(string id, string type)
        {
            this.id = id ?? "";
            this.type = type;
        }

        public string getId() { return id; }
    }

    // ---- features ----

    public class KmlFeatureCoClass : KmlObjectCoClass
    {
        private string name = "";
        private int visibility = 1;
        private float opacity = 1;
        private KmlStyleSelectorCoClass styleSelector;
        internal KmlFeatureCoClass parentNode;

        internal KmlFeatureCoClass(string id, string type) : base(id, type) { }

        public string getName() { return name; }
        public void setName(string name) { this.name = name ?? ""; }
        public int getVisibility() { return visibility; }
        public void setVisibility(int visibility) { this.visibility = visibility != 0 ? 1 : 0; }
        public void setOpacity(float opacity) { this.opacity = opacity; }
        public KmlStyleSelectorCoClass getStyleSelector() { return styleSelector; }
        public void setStyleSelector(IKmlStyleSelector styleSelector) { this.styleSelector = (KmlStyleSelectorCoClass)styleSelector; }
    }

    /// <summary>The children of a container (the globe's top level, a document or a folder).</summary>
    public class GEFeatureContainerCoClass
    {
        private readonly List<KmlFeatureCoClass> children = new List<KmlFeatureCoClass>();
        private readonly KmlFeatureCoClass owner;

        internal GEFeatureContainerCoClass(KmlFeatureCoClass owner) { this.owner = owner; }

        public void appendChild(object newChild)
        {
            KmlFeatureCoClass f = AsFeature(newChild);
            if (f.parentNode != null && f.parentNode is KmlContainerCoClass)
                ((KmlContainerCoClass)f.parentNode).getFeatures().children.Remove(f);
            children.Remove(f);
            children.Add(f);
            f.parentNode = owner;
        }

        public void removeChild(object oldChild)
        {
            KmlFeatureCoClass f = AsFeature(oldChild);
            if (!children.Remove(f))
                throw new ArgumentException("The object is not a child of this container.");
            f.parentNode = null;
        }

        public void replaceChild(object newChild, object oldChild)
        {
            KmlFeatureCoClass n = AsFeature(newChild);
            KmlFeatureCoClass o = AsFeature(oldChild);
            int i = children.IndexOf(o);
            if (i < 0)
                throw new ArgumentException("The object is not a child of this container.");
            children.Remove(n);
            i = children.IndexOf(o);
            children[i] = n;
            o.parentNode = null;
            n.parentNode = owner;
        }

        public int getLength() { return children.Count; }
        public KmlFeatureCoClass item(int index) { return children[index]; }

        private static KmlFeatureCoClass AsFeature(object o)
        {
            KmlFeatureCoClass f = o as KmlFeatureCoClass;
            if (f == null)
                throw new ArgumentException("Only features can be children of a container.");
            return f;
        }
    }

    public class KmlContainerCoClass : KmlFeatureCoClass
    {
        private readonly GEFeatureContainerCoClass features;

        internal KmlContainerCoClass(string id, string type) : base(id, type)
        {
            features = new GEFeatureContainerCoClass(this);
        }

        public GEFeatureContainerCoClass getFeatures() { return features; }

        /// <summary>Looks the object with the id up among this container's descendants.</summary>
        public KmlObjectCoClass getElementById(string id)
        {
            for (int i = 0; i < features.getLength(); i++)
            {
                KmlFeatureCoClass f = features.item(i);
                if (f.getId() == id) return f;
                KmlContainerCoClass c = f as KmlContainerCoClass;
                if (c != null)
                {
                    KmlObjectCoClass found = c.getElementById(id);
                    if (found != null) return found;
                }
            }
            return null;
        }
    }

    public interface IKmlDocument : IKmlObject
    {
        GEFeatureContainerCoClass getFeatures();
        int getVisibility();
        void setVisibility(int visibility);
        KmlObjectCoClass getElementById(string id);
    }

    public class KmlDocumentCoClass : KmlContainerCoClass, IKmlDocument
    {
        internal KmlDocumentCoClass(string id) : base(id, "KmlDocument") { }
    }

    public class KmlFolderCoClass : KmlContainerCoClass
    {
        internal KmlFolderCoClass(string id) : base(id, "KmlFolder") { }
    }

    public interface IKmlPlacemark : IKmlObject
    {
        KmlGeometryCoClass getGeometry();
        void setGeometry(IKmlGeometry geometry);
        void setStyleSelector(IKmlStyleSelector styleSelector);
        int getVisibility();
        void setVisibility(int visibility);
    }

    public class KmlPlacemarkCoClass : KmlFeatureCoClass, IKmlPlacemark
    {
        private KmlGeometryCoClass geometry;

        internal KmlPlacemarkCoClass(string id) : base(id, "KmlPlacemark") { }

        public KmlGeometryCoClass getGeometry() { return geometry; }
        public void setGeometry(IKmlGeometry geometry) { this.geometry = (KmlGeometryCoClass)geometry; }
    }

    public class KmlScreenOverlayCoClass : KmlFeatureCoClass
    {
        private readonly KmlVec2CoClass overlayXY = new KmlVec2CoClass();
        private readonly KmlVec2CoClass screenXY = new KmlVec2CoClass();
        private readonly KmlVec2CoClass size = new KmlVec2CoClass();
        private IKmlIcon icon;
        private int drawOrder;

        internal KmlScreenOverlayCoClass(string id) : base(id, "KmlScreenOverlay") { }

        public KmlVec2CoClass getOverlayXY() { return overlayXY; }
        public KmlVec2CoClass getScreenXY() { return screenXY; }
        public KmlVec2CoClass getSize() { return size; }
        public void setIcon(IKmlIcon icon) { this.icon = icon; }
        public void setDrawOrder(int drawOrder) { this.drawOrder = drawOrder; }
    }

    // ---- geometries ----

    public interface IKmlGeometry : IKmlObject { }

    public class KmlGeometryCoClass : KmlObjectCoClass, IKmlGeometry
    {
        private int altitudeMode;

        internal KmlGeometryCoClass(string id, string type) : base(id, type) { }

        public void setAltitudeMode(int altitudeMode) { this.altitudeMode = altitudeMode; }

    }

    public class KmlPointCoClass : KmlGeometryCoClass
    {
        private double latitude, longitude, altitude;

        internal KmlPointCoClass(string id) : base(id, "KmlPoint") { }

        public double getLatitude() { return latitude; }
        public void setLatitude(double latitude) { this.latitude = latitude; }
        public double getLongitude() { return longitude; }
        public void setLongitude(double longitude) { this.longitude = longitude; }
        public double getAltitude() { return altitude; }
        public void setAltitude(double altitude) { this.altitude = altitude; }
        public void setLatLng(double latitude, double longitude) { this.latitude = latitude; this.longitude = longitude; }
        public void setLatLngAlt(double latitude, double longitude, double altitude)
        {
            this.latitude = latitude; this.longitude = longitude; this.altitude = altitude;
        }
    }

    public class KmlCoordCoClass
    {
        private double latitude, longitude, altitude;

        internal KmlCoordCoClass(double latitude, double longitude, double altitude)
        {
            this.latitude = latitude; this.longitude = longitude; this.altitude = altitude;
        }

        public double getLatitude() { return latitude; }
        public double getLongitude() { return longitude; }
        public double getAltitude() { return altitude; }
    }

    public class KmlCoordArrayCoClass
    {
        private readonly List<KmlCoordCoClass> coords = new List<KmlCoordCoClass>();

        public int getLength() { return coords.Count; }
        public KmlCoordCoClass get(int index) { return coords[index]; }
        public void clear() { coords.Clear(); }
        public void pushLatLngAlt(double latitude, double longitude, double altitude)
        {
            coords.Add(new KmlCoordCoClass(latitude, longitude, altitude));
        }
        public void setLatLngAlt(int index, double latitude, double longitude, double altitude)
        {
            coords[index] = new KmlCoordCoClass(latitude, longitude, altitude);
        }
    }

    public interface IKmlLineString : IKmlGeometry
    {
        KmlCoordArrayCoClass getCoordinates();
        void setAltitudeMode(int altitudeMode);
    }

    public class KmlLineStringCoClass : KmlGeometryCoClass, IKmlLineString
    {
        private readonly KmlCoordArrayCoClass coordinates = new KmlCoordArrayCoClass();

        internal KmlLineStringCoClass(string id) : this(id, "KmlLineString") { }
        internal KmlLineStringCoClass(string id, string type) : base(id, type) { }

        public KmlCoordArrayCoClass getCoordinates() { return coordinates; }
    }

    public interface IKmlLinearRing : IKmlLineString { }

    public class KmlLinearRingCoClass : KmlLineStringCoClass, IKmlLinearRing
    {
        internal KmlLinearRingCoClass(string id) : base(id, "KmlLinearRing") { }
    }

    public interface IKmlPolygon : IKmlGeometry
    {
        void setOuterBoundary(IKmlLinearRing outerBoundary);
    }

    public class KmlPolygonCoClass : KmlGeometryCoClass, IKmlPolygon
    {
        private IKmlLinearRing outerBoundary;

        internal KmlPolygonCoClass(string id) : base(id, "KmlPolygon") { }

        public void setOuterBoundary(IKmlLinearRing outerBoundary) { this.outerBoundary = outerBoundary; }
    }

    // ---- styles ----

    public interface IKmlStyleSelector : IKmlObject { }

    public class KmlStyleSelectorCoClass : KmlObjectCoClass, IKmlStyleSelector
    {
        internal KmlStyleSelectorCoClass(string id, string type) : base(id, type) { }
    }

    /// <summary>A colour kept as aabbggrr, as KML writes it.</summary>
    public class KmlColorCoClass
    {
        private int a = 255, b = 255, g = 255, r = 255;

        public void set(string color)
        {
            uint v = uint.Parse(color, NumberStyles.HexNumber);
            a = (int)(v >> 24); b = (int)((v >> 16) & 255); g = (int)((v >> 8) & 255); r = (int)(v & 255);
        }
        public void setA(int a) { this.a = a; }
        public void setB(int b) { this.b = b; }
        public void setG(int g) { this.g = g; }
        public void setR(int r) { this.r = r; }
    }

    public class KmlVec2CoClass
    {
        private double x, y;
        private int xUnits, yUnits;

        public void setX(double x) { this.x = x; }
        public void setY(double y) { this.y = y; }
        public void setXUnits(int xUnits) { this.xUnits = xUnits; }
        public void setYUnits(int yUnits) { this.yUnits = yUnits; }
    }

    public class KmlColorStyleCoClass
    {
        private readonly KmlColorCoClass color = new KmlColorCoClass();
        public KmlColorCoClass getColor() { return color; }
    }

    public class KmlIconStyleCoClass : KmlColorStyleCoClass
    {
        private IKmlIcon icon;
        private float scale = 1, heading;
        private readonly KmlVec2CoClass hotSpot = new KmlVec2CoClass();

        public void setIcon(IKmlIcon icon) { this.icon = icon; }
        public void setScale(float scale) { this.scale = scale; }
        public KmlVec2CoClass getHotSpot() { return hotSpot; }
    }

    public class KmlLabelStyleCoClass : KmlColorStyleCoClass
    {
        private float scale = 1;
        public void setScale(float scale) { this.scale = scale; }
    }

    public class KmlLineStyleCoClass : KmlColorStyleCoClass
    {
        private float width = 1;
        public void setWidth(float width) { this.width = width; }
    }

    public class KmlPolyStyleCoClass : KmlColorStyleCoClass
    {
        private int fill = 1, outline = 1;
        public void setFill(int fill) { this.fill = fill; }
        public void setOutline(int outline) { this.outline = outline; }
    }

    public class KmlBalloonStyleCoClass
    {
        private int displayMode;
        private string text = "";
        public void setDisplayMode(int displayMode) { this.displayMode = displayMode; }
    }

    public interface IKmlStyle : IKmlStyleSelector
    {
        KmlIconStyleCoClass getIconStyle();
        KmlLabelStyleCoClass getLabelStyle();
        KmlLineStyleCoClass getLineStyle();
        KmlPolyStyleCoClass getPolyStyle();
        KmlBalloonStyleCoClass getBalloonStyle();
    }

    public class KmlStyleCoClass : KmlStyleSelectorCoClass, IKmlStyle
    {
        private readonly KmlIconStyleCoClass iconStyle = new KmlIconStyleCoClass();
        private readonly KmlLabelStyleCoClass labelStyle = new KmlLabelStyleCoClass();
        private readonly KmlLineStyleCoClass lineStyle = new KmlLineStyleCoClass();
        private readonly KmlPolyStyleCoClass polyStyle = new KmlPolyStyleCoClass();
        private readonly KmlBalloonStyleCoClass balloonStyle = new KmlBalloonStyleCoClass();

        internal KmlStyleCoClass(string id) : base(id, "KmlStyle") { }

        public KmlIconStyleCoClass getIconStyle() { return iconStyle; }
        public KmlLabelStyleCoClass getLabelStyle() { return labelStyle; }
        public KmlLineStyleCoClass getLineStyle() { return lineStyle; }
        public KmlPolyStyleCoClass getPolyStyle() { return polyStyle; }
        public KmlBalloonStyleCoClass getBalloonStyle() { return balloonStyle; }
    }

    /// <summary>The class form of KmlStyleCoClass, as tlbimp names it.</summary>
    public class KmlStyleCoClassClass : KmlStyleCoClass
    {
        internal KmlStyleCoClassClass(string id) : base(id) { }
    }

    public interface IKmlStyleMap : IKmlStyleSelector
    {
        void setNormalStyle(KmlStyleCoClass style);
        void setHighlightStyle(KmlStyleCoClass style);
    }

    public class KmlStyleMapCoClass : KmlStyleSelectorCoClass, IKmlStyleMap
    {
        private KmlStyleCoClass normal, highlight;

        internal KmlStyleMapCoClass(string id) : base(id, "KmlStyleMap") { }

        public void setNormalStyle(KmlStyleCoClass style) { normal = style; }
        public void setHighlightStyle(KmlStyleCoClass style) { highlight = style; }
    }

    public interface IKmlIcon : IKmlObject
    {
        void setHref(string href);
    }

    public class KmlIconCoClass : KmlObjectCoClass, IKmlIcon
    {
        private string href = "";

        internal KmlIconCoClass(string id) : base(id, "KmlIcon") { }

        public void setHref(string href) { this.href = href ?? ""; }
    }

    // ---- views ----

    public interface IKmlAbstractView { }

    public interface KmlLookAt : IKmlAbstractView
    {
        double getLatitude();
        double getLongitude();
        double getAltitude();
        double getHeading();
        double getTilt();
        double getRange();
        int getAltitudeMode();
        void setRange(double range);
        void setTilt(double tilt);
        void setHeading(double heading);
        void set(double latitude, double longitude, double altitude, int altitudeMode, double heading, double tilt, double range);
    }

    public class KmlLookAtCoClass : KmlObjectCoClass, KmlLookAt
    {
        private double latitude, longitude, altitude, heading, tilt, range;
        private int altitudeMode;

        internal KmlLookAtCoClass(string id) : base(id, "KmlLookAt") { }

        public double getLatitude() { return latitude; }
        public void setLatitude(double v) { latitude = v; }
        public double getLongitude() { return longitude; }
        public void setLongitude(double v) { longitude = v; }
        public double getAltitude() { return altitude; }
        public void setAltitude(double v) { altitude = v; }
        public double getHeading() { return heading; }
        public void setHeading(double v) { heading = v; }
        public double getTilt() { return tilt; }
        public void setTilt(double v) { tilt = v; }
        public double getRange() { return range; }
        public void setRange(double v) { range = v; }
        public int getAltitudeMode() { return altitudeMode; }
        public void setAltitudeMode(int v) { altitudeMode = v; }

        public void set(double latitude, double longitude, double altitude, int altitudeMode, double heading, double tilt, double range)
        {
            this.latitude = latitude; this.longitude = longitude; this.altitude = altitude;
            this.altitudeMode = altitudeMode; this.heading = heading; this.tilt = tilt; this.range = range;
        }
    }

    public class KmlCameraCoClass : KmlObjectCoClass, IKmlAbstractView
    {
        private double latitude, longitude, altitude, heading, tilt, roll;
        private int altitudeMode;

        internal KmlCameraCoClass(string id) : base(id, "KmlCamera") { }

        public double getLatitude() { return latitude; }
        public void setLatitude(double v) { latitude = v; }
        public double getLongitude() { return longitude; }
        public void setLongitude(double v) { longitude = v; }
        public double getAltitude() { return altitude; }
        public void setAltitude(double v) { altitude = v; }
        public double getHeading() { return heading; }
        public void setHeading(double v) { heading = v; }
        public double getTilt() { return tilt; }
        public void setTilt(double v) { tilt = v; }
        public int getAltitudeMode() { return altitudeMode; }
        public void setAltitudeMode(int v) { altitudeMode = v; }

        public void set(double latitude, double longitude, double altitude, int altitudeMode, double heading, double tilt, double roll)
        {
            this.latitude = latitude; this.longitude = longitude; this.altitude = altitude;
            this.altitudeMode = altitudeMode; this.heading = heading; this.tilt = tilt; this.roll = roll;
        }
    }

    /// <summary>The plug-in's view: one look-at point and a camera above it, moved at once.</summary>
    public class GEViewCoClass
    {
        private readonly KmlLookAtCoClass current = new KmlLookAtCoClass("");

        internal GEViewCoClass()
        {
            current.set(0, 0, 0, 1, 0, 0, 10000000);
        }

        public KmlLookAtCoClass copyAsLookAt(int altitudeMode)
        {
            KmlLookAtCoClass l = new KmlLookAtCoClass("");
            l.set(current.getLatitude(), current.getLongitude(), current.getAltitude(), altitudeMode,
                current.getHeading(), current.getTilt(), current.getRange());
            return l;
        }

        public KmlCameraCoClass copyAsCamera(int altitudeMode)
        {
            KmlCameraCoClass c = new KmlCameraCoClass("");
            // Unlike the plug-in, which sets a tilted camera back from the look-at point along its
            // heading, this stub keeps the look-at latitude and longitude and only lifts the
            // camera by range times cos(tilt), with roll 0: range 1000 at tilt 60 gives the
            // look-at altitude plus 500.
            double tiltRad = current.getTilt() * Math.PI / 180.0;
            c.set(current.getLatitude(), current.getLongitude(), current.getAltitude() + current.getRange() * Math.Cos(tiltRad),
                altitudeMode, current.getHeading(), current.getTilt(), 0);
            return c;
        }

        public void setAbstractView(IKmlAbstractView view)
        {
            // The view jumps at once, whatever flyToSpeed the options hold; the plug-in flies
            // there over time unless the speed is SPEED_TELEPORT.
            KmlLookAt l = view as KmlLookAt;
            if (l != null)
            {
                current.set(l.getLatitude(), l.getLongitude(), l.getAltitude(), l.getAltitudeMode(), l.getHeading(), l.getTilt(), l.getRange());
                return;
            }
            KmlCameraCoClass c = view as KmlCameraCoClass;
            if (c != null)
                current.set(c.getLatitude(), c.getLongitude(), 0, c.getAltitudeMode(), c.getHeading(), c.getTilt(), c.getAltitude());
        }
    }

    // ---- the plug-in's parts ----

    public class GEOptionsCoClass
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void setStatusBarVisibility(STATUSBAR v) { Values["statusBar"] = v; }
        public void setGridVisibility(GRIDVISIBILITY v) { Values["grid"] = v; }
        public void setOverviewMapVisibility(OVERVIEWMAPVISIBILITY v) { Values["overviewMap"] = v; }
        public void setScaleLegendVisibility(SCALELEGENDVISIBILITY v) { Values["scaleLegend"] = v; }
        public void setAtmosphereVisibility(VISIBILITY v) { Values["atmosphere"] = v; }
        public void setOceanWaterVisibility_(VISIBILITY v) { Values["oceanWater"] = v; }
        public void setMouseNavigationEnabled(int v) { Values["mouseNavigation"] = v != 0; }
        public void setMouseNavigationEnabled(ENABLED v) { Values["mouseNavigation"] = v == ENABLED.ENABLED_ENABLED; }
        public void setFadeInOutEnabled(ENABLED v) { Values["fadeInOut"] = v == ENABLED.ENABLED_ENABLED; }
        public void setFlyToSpeed(double v) { Values["flyToSpeed"] = v; }
        public void setScrollWheelZoomSpeed(double v) { Values["scrollWheelZoomSpeed"] = v; }
        public void setUnitsFeetMiles(UNITS v) { Values["units"] = v; }
    }

    public class GEControlCoClass
    {
        private VISIBILITY visibility = VISIBILITY.VISIBILITY_HIDE;
        public VISIBILITY getVisibility() { return visibility; }
        public void setVisibility(VISIBILITY v) { visibility = v; }
    }

    public class GELayerRootCoClass
    {
        private readonly Dictionary<string, bool> layers = new Dictionary<string, bool>();

        public void enableLayerById(string id, bool enable) { layers[id] = enable; }
    }

    public class GEGlobeCoClass : GEEventEmitterCoClass
    {
        /// <summary>No terrain model here: the ground is at sea level everywhere.</summary>
        public double getGroundAltitude(double latitude, double longitude) { return 0; }
    }

    public class GEWindowCoClass : GEEventEmitterCoClass
    {
        private bool visible = true;
    }

    public class KmlMouseEventCoClass
    {
        private readonly int button, clientX, clientY, screenX, screenY;
        private readonly double latitude, longitude, altitude;
        private readonly bool didHitGlobe, altKey, ctrlKey, shiftKey;

        public KmlMouseEventCoClass(int button, double latitude, double longitude, double altitude, bool didHitGlobe,
            int clientX, int clientY, int screenX, int screenY, bool altKey, bool ctrlKey, bool shiftKey)
        {
            this.button = button; this.latitude = latitude; this.longitude = longitude; this.altitude = altitude;
            this.didHitGlobe = didHitGlobe; this.clientX = clientX; this.clientY = clientY;
            this.screenX = screenX; this.screenY = screenY; this.altKey = altKey; this.ctrlKey = ctrlKey; this.shiftKey = shiftKey;
        }

        public int getButton() { return button; }
        public double getLatitude() { return latitude; }
        public double getLongitude() { return longitude; }
        public double getAltitude() { return altitude; }
        public int getDidHitGlobe() { return didHitGlobe ? 1 : 0; }
        public int getClientX() { return clientX; }
        public int getClientY() { return clientY; }
        public int getScreenX() { return screenX; }
        public int getScreenY() { return screenY; }
        public int getAltKey() { return altKey ? 1 : 0; }
        public int getCtrlKey() { return ctrlKey ? 1 : 0; }
        public int getShiftKey() { return shiftKey ? 1 : 0; }
    }

    public class GEHtmlStringBalloonCoClass
    {
        private string content = "";
        private KmlFeatureCoClass feature;
        private int maxWidth, minHeight;

        public void setContentString(string s) { content = s ?? ""; }
        public void setFeature(KmlFeatureCoClass f) { feature = f; }
        public void setMaxWidth(int w) { maxWidth = w; }
        public void setMinHeight(int h) { minHeight = h; }
    }

    public interface IGEPlugin
    {
        int UNITS_FRACTION { get; }
        int UNITS_PIXELS { get; }
        int UNITS_INSET_PIXELS { get; }
        int DISPLAY_DEFAULT { get; }
        int DISPLAY_HIDE { get; }
        KmlIconCoClass createIcon(string id);
        KmlStyleCoClass createStyle(string id);
        KmlStyleMapCoClass createStyleMap(string id);
        KmlPlacemarkCoClass createPlacemark(string id);
    }

    /// <summary>The plug-in: factory of the KML objects, the globe's top-level features, view and options.</summary>
    public class GEPluginCoClass : GEEventEmitterCoClass, IGEPlugin
    {
        public int ALTITUDE_CLAMP_TO_GROUND { get { return 0; } }
        public int ALTITUDE_RELATIVE_TO_GROUND { get { return 1; } }
        public int ALTITUDE_ABSOLUTE { get { return 2; } }
        public int UNITS_FRACTION { get { return 0; } }
        public int UNITS_PIXELS { get { return 1; } }
        public int UNITS_INSET_PIXELS { get { return 2; } }
        public int DISPLAY_DEFAULT { get { return 0; } }
        public int DISPLAY_HIDE { get { return 1; } }
        public double SPEED_TELEPORT { get { return 5.0; } }
        public string LAYER_BORDERS { get { return "53004770-c7b3-11dc-95ff-0800200c9a66"; } }
        public string LAYER_BUILDINGS { get { return "53004771-c7b3-11dc-95ff-0800200c9a66"; } }
        public string LAYER_BUILDINGS_LOW_RESOLUTION { get { return "53004772-c7b3-11dc-95ff-0800200c9a66"; } }
        public string LAYER_ROADS { get { return "53004773-c7b3-11dc-95ff-0800200c9a66"; } }
        public string LAYER_TERRAIN { get { return "53004774-c7b3-11dc-95ff-0800200c9a66"; } }
        public string LAYER_TREES { get { return "53004775-c7b3-11dc-95ff-0800200c9a66"; } }

        public event GEEventEmitterMouseEventHandler eventGEEventEmitterClick;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterDblclick;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterMousedown;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterMouseup;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterMousemove;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterMouseover;
        public event GEEventEmitterMouseEventHandler eventGEEventEmitterMouseout;
        public event GEPluginEventHandler eventGEPluginBalloonclose;

        private readonly KmlDocumentCoClass root = new KmlDocumentCoClass("");
        private readonly GEViewCoClass view = new GEViewCoClass();
        private readonly GEOptionsCoClass options = new GEOptionsCoClass();
        private readonly GEControlCoClass navigationControl = new GEControlCoClass();
        private readonly GEControlCoClass sun = new GEControlCoClass();
        private readonly GELayerRootCoClass layerRoot = new GELayerRootCoClass();
        private readonly GEGlobeCoClass globe = new GEGlobeCoClass();
        private readonly GEWindowCoClass window = new GEWindowCoClass();
        private bool killed;

        public GEFeatureContainerCoClass getFeatures() { CheckAlive(); return root.getFeatures(); }
        public GEViewCoClass getView() { CheckAlive(); return view; }
        public GEOptionsCoClass getOptions() { CheckAlive(); return options; }
        public GEControlCoClass getNavigationControl() { return navigationControl; }
        public GEControlCoClass getSun() { return sun; }
        public GELayerRootCoClass getLayerRoot() { return layerRoot; }
        public GEGlobeCoClass getGlobe() { return globe; }
        public GEWindowCoClass getWindow() { return window; }
        public KmlObjectCoClass getElementById(string id) { return root.getElementById(id); }
        public void kill_() { killed = true; }

        public KmlIconCoClass createIcon(string id) { return new KmlIconCoClass(id); }
        public KmlStyleCoClass createStyle(string id) { return new KmlStyleCoClassClass(id); }
        public KmlStyleMapCoClass createStyleMap(string id) { return new KmlStyleMapCoClass(id); }
        public KmlPlacemarkCoClass createPlacemark(string id) { return new KmlPlacemarkCoClass(id); }
        public KmlPointCoClass createPoint(string id) { return new KmlPointCoClass(id); }
        public KmlLinearRingCoClass createLinearRing(string id) { return new KmlLinearRingCoClass(id); }
        public KmlPolygonCoClass createPolygon(string id) { return new KmlPolygonCoClass(id); }
        public KmlScreenOverlayCoClass createScreenOverlay(string id) { return new KmlScreenOverlayCoClass(id); }
        public KmlCameraCoClass createCamera(string id) { return new KmlCameraCoClass(id); }
        public GEHtmlStringBalloonCoClass createHtmlStringBalloon(string id) { return new GEHtmlStringBalloonCoClass(); }

        /// <summary>
        /// Sends a mouse event to its target the way the plug-in does: capture phase first (0), then
        /// the bubble phase (1), each only when the target has the event switched on.
        /// </summary>
        public void DispatchMouseEvent(string type, GEEventEmitterCoClass target, KmlMouseEventCoClass e)
        {
            GEEventEmitterMouseEventHandler h = null;
            switch (type)
            {
                case "click": h = eventGEEventEmitterClick; break;
                case "dblclick": h = eventGEEventEmitterDblclick; break;
                case "mousedown": h = eventGEEventEmitterMousedown; break;
                case "mouseup": h = eventGEEventEmitterMouseup; break;
                case "mousemove": h = eventGEEventEmitterMousemove; break;
                case "mouseover": h = eventGEEventEmitterMouseover; break;
                case "mouseout": h = eventGEEventEmitterMouseout; break;
            }
            if (h == null || !target.IsEventEnabled(type)) return;
            h(target, 0, e);
            h(target, 1, e);
        }

        /// <summary>Parses a KML fragment (Document, Folder, Placemark, Style, Point, LineString) into objects.</summary>
        public KmlObjectCoClass parseKml(string kml)
        {
            CheckAlive();
            XmlDocument x = new XmlDocument();
            x.LoadXml(kml);
            XmlElement e = x.DocumentElement;
            if (e.LocalName == "kml")
                e = FirstElement(e);
            return ParseElement(e, new Dictionary<string, KmlStyleSelectorCoClass>());
        }

        private void CheckAlive()
        {
            if (killed) throw new InvalidOperationException("The plug-in has been killed.");
        }

        private static XmlElement FirstElement(XmlNode n)
        {
            foreach (XmlNode c in n.ChildNodes)
                if (c is XmlElement) return (XmlElement)c;
            return null;
        }

        private static string Child(XmlElement e, string name)
        {
            foreach (XmlNode c in e.ChildNodes)
                if (c is XmlElement && c.LocalName == name) return c.InnerText.Trim();
            return null;
        }

        private static int AltitudeMode(string s)
        {
            switch (s)
            {
                case "relativeToGround": return 1;
                case "absolute": return 2;
                default: return 0;
            }
        }

        private KmlObjectCoClass ParseElement(XmlElement e, Dictionary<string, KmlStyleSelectorCoClass> styles)
        {
            string id = e.GetAttribute("id");
            switch (e.LocalName)
            {
                case "Document":
                case "Folder":
                    KmlContainerCoClass c = e.LocalName == "Document" ? (KmlContainerCoClass)new KmlDocumentCoClass(id) : new KmlFolderCoClass(id);
                    ReadFeature(c, e, styles);
                    foreach (XmlNode n in e.ChildNodes)
                    {
                        XmlElement ce = n as XmlElement;
                        if (ce == null) continue;
                        // Only Style children are collected, keyed by "#" plus their id, into one
                        // dictionary shared down the tree. A StyleMap is never parsed, so a
                        // styleUrl that points at one leaves the feature without a style, and a
                        // Style is found only by features parsed after it.
                        if (ce.LocalName == "Style")
                            styles["#" + ce.GetAttribute("id")] = (KmlStyleSelectorCoClass)ParseElement(ce, styles);
                    }
                    foreach (XmlNode n in e.ChildNodes)
                    {
                        XmlElement ce = n as XmlElement;
                        if (ce == null) continue;
                        // Other features, such as ScreenOverlay, GroundOverlay or NetworkLink, are
                        // skipped without error, so the container holds fewer children than the
                        // plug-in would load from the same KML.
                        if (ce.LocalName == "Document" || ce.LocalName == "Folder" || ce.LocalName == "Placemark")
                            c.getFeatures().appendChild(ParseElement(ce, styles));
                    }
                    return c;
                case "Placemark":
                    KmlPlacemarkCoClass p = new KmlPlacemarkCoClass(id);
                    ReadFeature(p, e, styles);
                    foreach (XmlNode n in e.ChildNodes)
                    {
                        XmlElement ce = n as XmlElement;
                        if (ce == null) continue;
                        // A Polygon or MultiGeometry child is skipped, which leaves the placemark
                        // with no geometry. If several Point or LineString children are present,
                        // the last one read wins.
                        if (ce.LocalName == "Point" || ce.LocalName == "LineString" || ce.LocalName == "LinearRing")
                            p.setGeometry((KmlGeometryCoClass)ParseElement(ce, styles));
                        else if (ce.LocalName == "Style")
                            p.setStyleSelector((KmlStyleSelectorCoClass)ParseElement(ce, styles));
                    }
                    return p;
                case "Point":
                    KmlPointCoClass pt = new KmlPointCoClass(id);
                    pt.setAltitudeMode(AltitudeMode(Child(e, "altitudeMode")));
                    List<double[]> pc = ParseCoordinates(Child(e, "coordinates"));
                    if (pc.Count > 0) pt.setLatLngAlt(pc[0][0], pc[0][1], pc[0][2]);
                    return pt;
                case "LineString":
                case "LinearRing":
                    KmlLineStringCoClass ls = e.LocalName == "LineString" ? new KmlLineStringCoClass(id) : new KmlLinearRingCoClass(id);
                    ls.setAltitudeMode(AltitudeMode(Child(e, "altitudeMode")));
                    foreach (double[] c3 in ParseCoordinates(Child(e, "coordinates")))
                        ls.getCoordinates().pushLatLngAlt(c3[0], c3[1], c3[2]);
                    return ls;
                case "Style":
                    KmlStyleCoClass st = new KmlStyleCoClassClass(id);
                    foreach (XmlNode n in e.ChildNodes)
                    {
                        XmlElement ce = n as XmlElement;
                        if (ce == null) continue;
                        string color = Child(ce, "color");
                        // Only colours, line width, the icon href and the balloon displayMode are
                        // read. Scale, heading, hotSpot, fill, outline and balloon text keep their
                        // defaults, where the plug-in reads them from the KML.
                        switch (ce.LocalName)
                        {
                            case "LineStyle":
                                if (color != null) st.getLineStyle().getColor().set(color);
                                string w = Child(ce, "width");
                                if (w != null) st.getLineStyle().setWidth(float.Parse(w, CultureInfo.InvariantCulture));
                                break;
                            case "PolyStyle":
                                if (color != null) st.getPolyStyle().getColor().set(color);
                                break;
                            case "IconStyle":
                                if (color != null) st.getIconStyle().getColor().set(color);
                                string href = Child(ce, "Icon") != null ? ((XmlElement)ce.GetElementsByTagName("Icon")[0]).InnerText.Trim() : null;
                                if (href != null) { KmlIconCoClass ic = new KmlIconCoClass(""); ic.setHref(href); st.getIconStyle().setIcon(ic); }
                                break;
                            case "LabelStyle":
                                if (color != null) st.getLabelStyle().getColor().set(color);
                                break;
                            case "BalloonStyle":
                                st.getBalloonStyle().setDisplayMode(Child(ce, "displayMode") == "hide" ? DISPLAY_HIDE : DISPLAY_DEFAULT);
                                break;
                        }
                    }
                    return st;
                default:
                    // An unknown element at the top, such as GroundOverlay or NetworkLink, throws
                    // ArgumentException here, while the plug-in accepts any KML feature.
                    throw new ArgumentException("KML element not understood: " + e.LocalName);
            }
        }

        private static void ReadFeature(KmlFeatureCoClass f, XmlElement e, Dictionary<string, KmlStyleSelectorCoClass> styles)
        {
            // Only name, visibility and styleUrl are read. Description, snippet, open and any view
            // given on the feature are dropped, while the plug-in keeps them on the feature.
            string name = Child(e, "name");
            if (name != null) f.setName(name);
            string visibility = Child(e, "visibility");
            if (visibility != null) f.setVisibility(visibility == "0" ? 0 : 1);
            string styleUrl = Child(e, "styleUrl");
            if (styleUrl != null)
            {
                KmlStyleSelectorCoClass s;
                if (styles.TryGetValue(styleUrl, out s)) f.setStyleSelector(s);
            }
        }

        private static List<double[]> ParseCoordinates(string text)
        {
            List<double[]> r = new List<double[]>();
            if (string.IsNullOrEmpty(text)) return r;
            foreach (string t in text.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = t.Split(',');
                double lon = double.Parse(p[0], CultureInfo.InvariantCulture);
                double lat = double.Parse(p[1], CultureInfo.InvariantCulture);
                double alt = p.Length > 2 ? double.Parse(p[2], CultureInfo.InvariantCulture) : 0;
                r.Add(new[] { lat, lon, alt });
            }
            return r;
        }
    }
}
