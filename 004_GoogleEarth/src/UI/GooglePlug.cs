/*
 * Hosts an embedded web browser for the Google Earth plug-in page and a Google Maps control inside
 * one panel, and hands that panel out through a single shared instance. The UseGoogleEarth and
 * UseGoogleMaps flags choose the views, and the earthFront flag records which one is on top.
 * Initialize starts the page load, and the page's script reports back through the public
 * callbacks, because the browser's ObjectForScripting is this object. A 500 ms timer then either
 * raises the finish event or gives up after 90 seconds. Mouse events from the plug-in are routed
 * to registered GEwinObject instances, first by placemark id and otherwise by scanning each
 * object's soucasti.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using GEPlugin;
using GoogleEarth.GEObjects;

using GoogleEarth.GoogleMaps;

namespace GoogleEarth.UI
{
    /// <summary>
    ///  Tato instance je získaná z instance na více jak jednom místě,
    ///  je to tato sdílená instance.
    /// 
    ///  Jedna instance se chová tak, jakoby to bylo několik odělených
    ///  instancí. Při zničení jedné se zničí i všechny ostatní.
    /// 
    ///  Kdyby se danná instance zničila, tak je potřeba, aby se
    ///  nenačetla z hodnot, ale vytvořila.
    /// 
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public partial class GooglePlug
    {
        #region Private members
        //a hlavni instance ;)
        #region WinForm properties
        private Panel container;  //cointainer je ta posledni vnejsi vec, ktera se da nekam nacpat...
        /// <summary>
        /// The page loaded here reaches this class's public methods, such as JSInitSuccessCallback_
        /// and RetPolyline, because the constructor sets ObjectForScripting to this instance.
        /// </summary>
        private WebBrowser web; //web je plug-in image
        /// <summary>
        /// Backing field for MainInstance. DisposeFromControl sets it back to null, so the next
        /// access to MainInstance builds a fresh GooglePlug instead of returning the disposed one.
        /// </summary>
        private static GooglePlug mainInstance;
        private GoogleMapsControl googleMaps; //maps control
        #endregion

        /// <summary>
        /// Created in the constructor with a 500 ms interval. It is enabled only while a page load
        /// is in progress, by StartGoogleLoading, and tmrInitCheck_Tick switches it off again.
        /// </summary>
        private Timer tmrInitCheck;
        private GE_Options winOpt;
        #region Public members - touched by designer and others
        #region Styles for base objects
        protected internal KmlStyleCoClass styleBasicPointNormal = null;
        protected internal KmlStyleCoClass styleBasicPointHighLight = null;
        #endregion
        #endregion
        #region GEPlugin  properties

        private GEPluginCoClass plugin;
        /// <summary>
        /// LocInit starts a new load only while geIsReady and initializing are both false. geFailed
        /// and GEInstallFail clear both flags, so a later Initialize call can try again.
        /// </summary>
        private bool geIsReady;
        private bool initializing;
        /// <summary>
        /// Only GEInstallFail sets this and geFailed clears it, so callers can tell a missing
        /// plug-in from an ordinary load failure.
        /// </summary>
        private bool installfailed;
        /// <summary>
        /// Read from GeSettings.cfg in the constructor and never null afterwards.
        /// StartGoogleLoading loads a different host page when its Mode is critical.
        /// </summary>
        private GEUserMode geSet;
        #endregion


        #region Windows forms direct access properties
        #region Google Earth-DirectAccessProperty
        private GewinGlobe globe;
        private GewinScreen scr;
        private GE_Finder finder;
        private GE_Position position;

        /// <summary>
        /// useEarth and useMaps say which views are enabled, while earthFront says which of them
        /// was last brought to the front. The failure, install-failure and install-start events are
        /// raised only while earthFront is true.
        /// </summary>
        private bool useMaps;
        private bool useEarth;
        private bool earthFront;
        private Button btnMaps;

        #endregion

        #endregion
        #region Callbcacks/obsluzne ukazatelelogs on objects

        #region init control properties

        #region okolnosti kolem initu

        /// <summary>
        /// Every event of this class is raised with this as the sender and null as the event
        /// arguments.
        /// </summary>
        public event EventHandler GoogleEarthInitFinish;
        public event EventHandler GoogleEarthInitFail;
        public event EventHandler GoogleEarthInitIsntallFail;
        public event EventHandler GoogleEarthInitStart;
        public event EventHandler GoogleEarthInstallStart;
        public event EventHandler GoogleRunningTerminated;
        public event EventHandler GoogleRunningFail;
        public event EventHandler GoogleParentChange;


        #endregion

        #region mapType changed


        public event EventHandler GoogleViewModeChanged;


        #endregion

        #region GE BalloonsEvents

        public event EventHandler GE_BallonClosed;

        #endregion
        #endregion
        #region misc
        /// <summary>
        /// failed latches to true once CallGoogleFail has seen too many failures close together.
        /// After that, every later call returns at once and GoogleRunningFail is never raised
        /// again.
        /// </summary>
        private bool failed;
        private int failCounter;
        #endregion

        #endregion


        #endregion
        #region Singleton direct access
        public static GooglePlug MainInstance
        {
            get
            { //pokud se nedaří získat hlavní instance, tak vytvořime vlastní... :)))
                // Built on first access and reused by every caller until DisposeFromControl clears
                // the field.
                if (mainInstance == null)
                { //co se stane, kdyz jsem vše odinistoval? heh, nic, provede se zde uprostred bloku instance destroyed, takže objekt zde lze udržet pres aplikace, jen po restartu je potřeba to smazat a dělat nanovo.
                    mainInstance = new GooglePlug();
                }
                return mainInstance;
            }
        }
        #endregion
        #region Properties
        #region Settings
        /// <summary>
        /// Vlastní nastavení Google Earth zásuvného modulu
        /// </summary>
        [Browsable(false)]
        public GE_Options WindowSettings
        {
            get { return winOpt; }
        }
        #endregion
        public bool GoogleEarthInFront
        {
            get { return earthFront; }
        }
        public bool UseGoogleEarth
        {
            get { return useEarth; }
            set
            {
                // Returning early on an unchanged value stops repeated assignments from changing
                // the z-order of the two views.
                if (useEarth == value) return;
                useEarth = value;
                if (useEarth)
                {
                    web.BringToFront();
                    earthFront = true;
                }
                else
                {
                    // Switching Earth off brings the maps to the front only when maps are enabled.
                    // Otherwise the window order and earthFront stay exactly as they were.
                    if (useMaps)
                    {
                        googleMaps.GoogleMapsWindow.BringToFront();
                        earthFront = false;
                    }
                }
            }
        }
        public bool UseGoogleMaps
        {
            get { return useMaps; }
            set
            {
                if (useMaps == value) return;
                useMaps = value;
                // Mirrors UseGoogleEarth: enabling maps puts them on top, and disabling them
                // brings Earth forward only if Earth is enabled.
                if (useMaps)
                {
                    googleMaps.GoogleMapsWindow.BringToFront();
                    earthFront = false;
                }
                else
                {
                    if (useEarth)
                    {
                        web.BringToFront();
                        earthFront = true;
                    }
                }
            }
        }
        public GE_Finder FindControl
        {
            get { return finder; }
        }
        public GE_Position PositionControl
        {
            get { return position; }
        }
        /// <summary>
        /// Přístup přímo k hlavní plugin instanci
        /// 
        /// Tento objekt lze je držet mimo rozsah ovládáky, protože se předpokládá
        /// jediná sdílená instance.
        /// 
        /// </summary>
        [Browsable(false)]
        public GEPluginCoClass Plugin
        {
            get
            {
                return plugin;
            }
        }
        [Browsable(false)]
        /// <summary>
        ///  Přístup ke globálními GE objektu
        /// </summary>
        /// <seealso cref="GEwinGlobe"/>
        public GewinGlobe Globe
        {
            get { return globe; }
        }
        [Browsable(false)]
        /// <summary>
        ///  Přístup ke globálními GE objektu
        /// </summary>
        /// <seealso cref="GEwinGlobe"/>
        public GewinScreen ScreenWin
        {
            get { return scr; }
        }
        /// <summary>
        /// Prohlížeč využívající tuto DLL k běhu
        /// </summary>
        internal WebBrowser Browser
        {
            get { return web; }
        }
        /// <summary>
        /// Tuto WinForms komponenu lze použít na jakkémkoliv objektu, stejně jako jakoukoliv
        /// jinou WinForms komponentu
        /// </summary>
        public Control GoogleWin
        {
            get { return container; }
        }
        [Browsable(false)]
        public bool IsInitializing
        {
            get { return initializing; }
        }
        [Browsable(false)]
        public bool IsInitialized
        {
            get { return geIsReady; }
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Copies one plug-in mouse event into GEMouseEventArgs. Button 0 becomes Left and 1
        /// becomes Middle; any other value, such as 2, becomes Right.
        /// </summary>
        private GoogleEarth.GEObjects.GEMouseEventArgs constructEventArgs(
            KmlMouseEventCoClass @event,
            int capturePhase
        )
        {
            GoogleEarth.GEObjects.GEMouseEventArgs args = new GEObjects.GEMouseEventArgs();
            int button = @event.getButton();
            if (button == 0)
            {
                args.button = MouseButtons.Left;
            }
            else
            {
                if (button == 1)
                {
                    args.button = MouseButtons.Middle;
                }
                else
                {
                    args.button = MouseButtons.Right;
                }
            }
            args.altitude = @event.getAltitude();
            args.altKey = @event.getAltKey();
            args.clientX = @event.getClientX();
            args.clientY = @event.getClientY();
            args.cntrlKey = @event.getCtrlKey();
            args.globeHit = @event.getDidHitGlobe();
            args.latitude = @event.getLatitude();
            args.longitude = @event.getLongitude();
            args.screenX = @event.getScreenX();
            args.screenY = @event.getScreenY();
            args.shiftKey = @event.getShiftKey();
            args.capturePhase = capturePhase;
            return args;
        }
        #endregion
        #region Google Earth event handlers
        private void plugin_eventGEEventEmitterMousedown(
                IGEEventEmitter object_,
                int capturePhase_,
                KmlMouseEventCoClass @event
            )
        {//// volá se v pořádku, ale nezná delegáta... proto je zde zbytečně přes všechny objekty...
            // Mouse down, mouse up and click skip phase 0. Move, over, out and double click pass
            // events from every phase through.
            if (capturePhase_ == 0) return;//capturePhase hovori,ze se event byubble...!!! Proc bych se nad tim zlobil???Vsak staci jenom event byubble...To ze prvni se spusti jiný eventy a az v poslednim kroku procesu bubble spusti se tenegy, ktery me zajima???Cokoliv nez bubble je zbytecne a je potreba ho zahodit...
            // Fast path: a placemark's id is looked up in objectsIDTable. If there is no hit, or
            // the sender is not a placemark, the code scans every part of every object in
            // winObjects and compares references. The first match receives the event and the
            // handler returns, so at most one object is notified.
            IKmlPlacemark placemark = object_ as IKmlPlacemark;
            if (placemark != null)
            {
                string kry = placemark.getId();
                if (objectsIDTable.ContainsKey(kry))
                {
                    GEwinObject obj = objectsIDTable[kry];
                    obj.InternalMouseDown(constructEventArgs(@event, capturePhase_));
                    return;
                }
            }
            // This scan costs time in proportion to the total number of parts of all registered
            // objects. A sender that matches nothing is silently ignored.
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalMouseDown(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        private void plugin_eventGEPluginBalloonclose(
                GEPluginCoClass object_,
                int capturePhase_
            )
        {
            // Forwards the plug-in's balloon-close notification with null arguments, and does
            // nothing when nobody is subscribed.
            if (GE_BallonClosed != null)
            {
                GE_BallonClosed(this, null);
            }
        }
        private void plugin_eventGEEventEmitterMouseup(
                IGEEventEmitter object_,
                int capturePhase_,
                KmlMouseEventCoClass @event
            )
        {
            if (capturePhase_ == 0) return;
            IKmlPlacemark placemark = object_ as IKmlPlacemark;
            if (placemark != null)
            {
                string kry = placemark.getId();
                if (objectsIDTable.ContainsKey(kry))
                {
                    GEwinObject obj = objectsIDTable[kry];
                    obj.InternalMouseUp(constructEventArgs(@event, capturePhase_));
                    return;
                }
            }
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalMouseUp(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }

        }

        private void plugin_eventGEEventEmitterMouseover(
                IGEEventEmitter object_,
                int capturePhase_,
                KmlMouseEventCoClass @event
                )
        {
            // Mouse over, mouse out and double click do no id lookup; they use only the reference
            // scan over winObjects.
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalMouseOver(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        private void plugin_eventGEEventEmitterMouseout(
                IGEEventEmitter object_,
                int capturePhase_,
                KmlMouseEventCoClass @event
            )
        {
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalMouseOut(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        private void plugin_eventGEEventEmitterMousemove(
            IGEEventEmitter object_,
            int capturePhase_,
            KmlMouseEventCoClass @event)
        {
            // Mouse move has no capture-phase filter, unlike mouse down, mouse up and click, so it
            // is delivered for every phase.
            IKmlPlacemark placemark = object_ as IKmlPlacemark;
            if (placemark != null)
            {
                string kry = placemark.getId();
                if (objectsIDTable.ContainsKey(kry))
                {
                    GEwinObject obj = objectsIDTable[kry];
                    obj.InternalMouseMove(constructEventArgs(@event, capturePhase_));
                    return;
                }
            }
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalMouseMove(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        private void plugin_eventGEEventEmitterDblclick(
                IGEEventEmitter object_,
                int capturePhase_,
                KmlMouseEventCoClass @event)
        {
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalDoubleClick(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        private void plugin_eventGEEventEmitterClick(
            IGEEventEmitter object_,
            int capturePhase_,
            KmlMouseEventCoClass @event)
        {
            if (capturePhase_ == 0) return;
            IKmlPlacemark placemark = object_ as IKmlPlacemark;
            if (placemark != null)
            {
                string kry = placemark.getId();
                if (objectsIDTable.ContainsKey(kry))
                {
                    GEwinObject obj = objectsIDTable[kry];
                    obj.InternalClick(constructEventArgs(@event, capturePhase_));
                    return;
                }
            }
            foreach (GEwinObject W in winObjects)
            {
                foreach (GEEventEmitterCoClass place in W.soucasti)
                {
                    if (place == object_)
                    {
                        W.InternalClick(constructEventArgs(@event, capturePhase_));
                        return;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Maps a placemark id to the object that owns it, giving the mouse handlers their fast
        /// path. winObjects holds the same objects for the slower reference scan.
        /// </summary>
        protected internal Dictionary<string, GEwinObject> objectsIDTable = new Dictionary<string, GEwinObject>();
        protected internal List<GEwinObject> winObjects = new List<GEwinObject>();
        #region Inicialiase plugin
        /// <summary>
        /// Safe to call repeatedly: the view-switch handlers call it on each switch, and LocInit
        /// starts a new Earth load only when none is running or finished.
        /// </summary>
        public void Initialize()
        {
            LocInit();

        }
        private void LocInit()
        {

            if (useEarth)
            {
                if (!geIsReady && !initializing)
                {
                    // initializing is set before the load starts, so a second Initialize during
                    // loading does not restart the browser.
                    initializing = true;
                    StartGoogleLoading(null, null);
                }
                // The browser, and the button for switching to maps on top of it, come forward
                // when maps are off or when Earth was chosen as the front view.
                if (!useMaps || earthFront)
                {
                    web.BringToFront();
                    btnMaps.Visible = true;
                }
            }
            if (useMaps)
            {
                // Maps are initialized on every Initialize call while enabled. They are raised
                // above Earth only if Earth is not the chosen front view.
                googleMaps.InitialiteGoogleMaps();
                if (!earthFront || !useEarth)
                    googleMaps.GoogleMapsWindow.BringToFront();
            }
        }
        #region Google Callbacks
        #region Initialize agents...

        /// <summary>
        /// Called by the hosted page's script through ObjectForScripting; this is why these methods
        /// are public and the class is ComVisible. An error report goes straight to geFailed.
        /// </summary>
        public void JSInitErrorCallback_(object s)
        {
            geFailed();
        }
        public void JSInitSuccessCallback_(object o)
        {
            geReady(o);
        }
        #endregion

        #endregion
        #endregion
        #region misc

        /// <summary>
        /// Throttles failure reports. The first call records the time and sets failCounter to 1. A
        /// later call more than 10 s after that time resets the counter to 0, and the next call
        /// restarts the window. Within 10 s each call adds one until the counter reaches 5.
        /// Example: calls at 0, 1, 2, 3 and 4 s bring the counter to 5, and the call at 5 s sets
        /// failed and reports the error.
        /// </summary>
        internal void CallGoogleFail(Exception ex)
        {
            if (failed) return;
            if (failCounter == 0)
            {
                tmLastTerminate = DateTime.Now;
                failCounter++;
                return;
            }

            TimeSpan elapsed = DateTime.Now.Subtract(tmLastTerminate);
            if (elapsed.TotalSeconds > 10)
            {
                failCounter = 0;
                return;
            }

            if (failCounter < 5)
            {
                failCounter++;
                return;
            }

            failed = true;

            Program.ProgramError(ex);
            // The running-failure event is raised only when Earth is the front view; the error
            // itself is always passed to Program.ProgramError first.
            if (GoogleRunningFail != null)
                if (earthFront)
                    GoogleRunningFail(this, null);
        }
        private DateTime tmLastTerminate = DateTime.MinValue;
        /// <summary>
        /// The (object, EventArgs) signature matches EventHandler; LocInit calls it directly with
        /// nulls.
        /// </summary>
        private void StartGoogleLoading(object o, EventArgs e)
        {
            if (GoogleEarthInitStart != null)
                GoogleEarthInitStart(this, null);

            // Recording the start time and enabling the timer comes before navigation, so the
            // 90-second timeout in tmrInitCheck_Tick counts from this point.
            tmInitStart = DateTime.Now;
            tmrInitCheck.Enabled = true;
            // If a page is already set, for example on a retry after geFailed, the browser does a
            // complete reload instead of navigating again.
            if (web.Url != null)
            {
                web.Refresh(WebBrowserRefreshOption.Completely);
                return;
            }
            // The critical user mode loads a different host page; every other mode, including a
            // null geSet, uses the default page.
            if (geSet != null && geSet.Mode == GEUserMode.GeMode.critical)
            {
                web.Url = new Uri("http://earth-api-samples.googlecode.com/svn/trunk/demos/desktop-embedded/pluginhost.html");
            }
            else
            {
                web.Url = new Uri("http://geapp.example/ge/geApp.html");
            }


        }
        /// <summary>
        /// Acts only when c is non-null and is the panel's current parent. It detaches the panel,
        /// clears the shared instance and disposes this object, so any later use must go through
        /// MainInstance again.
        /// </summary>
        public void DisposeFromControl(Control c)
        {
            if (container.Parent != c || c == null) return;
            if (container.Parent != null)
                container.Parent.Controls.Remove(container);

            mainInstance = null;
            this.Dispose();

        }
        /// <summary>
        /// Moves the shared panel to c and fills it. Passing null only detaches it, and passing the
        /// current parent changes nothing.
        /// </summary>
        public void SetParentControl(Control c)
        {
            if (container.Parent == c) return;
            if (container.Parent != null)
                container.Parent.Controls.Remove(container);

            if (c != null)
            {
                c.Controls.Add(container);
                container.Dock = DockStyle.Fill;
            }
        }
        public void Dispose()
        {
            // Each release step has its own try block with an empty catch. A failure in one step
            // never stops the later steps, and Dispose never throws.
            try
            { //návodné je najít nejprve plugin - tomu poslat kill. Až potom uvolnit a aas. Předchází se tím chybám. Příslušenství nemusí existovat vždy...
                plugin.kill_();
            }
            catch { }
            try
            {
                web.Dispose();
                // googleMaps is set to null after disposal, so a second Dispose call skips it.
                if (googleMaps != null)
                {
                    googleMaps.Dispose();
                    googleMaps = null;
                }
            }
            catch { }
            try { finder.Dispose(); }
            catch { }

        }

        private DateTime tmInitStart = DateTime.MinValue;

        #endregion


        /// <summary>
        /// Builds the visible tree: the browser filling the panel, and a switch button laid over
        /// the browser. The button is anchored top-right and placed 30 px from the browser's right
        /// edge and 10 px from its top, measured from the browser's width at construction.
        /// </summary>
        public GooglePlug()
        {
            container = new Panel();
            web = new WebBrowser();
            container.Controls.Add(web);
            web.Dock = DockStyle.Fill;
            btnMaps = new Button();
            btnMaps.Width = 100;
            btnMaps.Height = 20;
            btnMaps.Text = "Switch to Maps";
            btnMaps.Click += new EventHandler(btnMaps_Click);
            web.Controls.Add(btnMaps);
            btnMaps.Dock = DockStyle.None;
            btnMaps.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnMaps.Location = new Point(web.Width - btnMaps.Width - 30, 10);
            // Loads the user mode from the data path. If that returns null, a default GEUserMode
            // is created and saved, so geSet is never null later.
            geSet = GEUserMode.LoadGEUserModeFromFile(Data.Utils.GetDataPath() + "GeSettings.cfg");
            if (geSet == null)
            {
                geSet = new GEUserMode();
                geSet.Save();
            }
            // The maps window is added after the browser and both fill the panel, so only
            // BringToFront decides which one the user sees.
            googleMaps = new GoogleMapsControl();
            container.Controls.Add(googleMaps.GoogleMapsWindow);
            googleMaps.GoogleMapsWindow.Dock = DockStyle.Fill;
            web.ScrollBarsEnabled = false;
            web.IsWebBrowserContextMenuEnabled = false;
            web.WebBrowserShortcutsEnabled = false;
            web.AllowWebBrowserDrop = false;
            // Exposes this object to the page's script, which is how the init callbacks and the
            // location results arrive.
            web.ObjectForScripting = this;
            web.ScriptErrorsSuppressed = true;
            container.ParentChanged += new EventHandler(container_ParentChanged);
            winOpt = new GE_Options(this);
            finder = new GE_Finder(this);
            tmrInitCheck = new Timer();
            // The timer stays disabled until StartGoogleLoading enables it.
            tmrInitCheck.Interval = 500;
            tmrInitCheck.Enabled = false;
            tmrInitCheck.Tick += new EventHandler(tmrInitCheck_Tick);
            googleMaps.onGoogleMapsPrepared += new EventHandler(googleMaps_onGoogleMapsPrepared);
            googleMaps.onGoogleEarthClick += new EventHandler(googleMaps_onGoogleEarthClick);



        }
        /// <summary>
        /// Raised by the maps control to ask for the Earth view. It sets the flags directly,
        /// bypassing the UseGoogleEarth setter, and Initialize then starts loading if Earth is not
        /// yet ready.
        /// </summary>
        void googleMaps_onGoogleEarthClick(object sender, EventArgs e)
        {
            useEarth = true;
            earthFront = true;
            Initialize();
            web.BringToFront();
            if (GoogleViewModeChanged != null) GoogleViewModeChanged(this, null);
        }
        void btnMaps_Click(object sender, EventArgs e)
        {
            // Initialize runs while earthFront may still be true, so it may raise the browser
            // first. Clearing earthFront and raising the maps window afterwards makes sure the
            // maps end up on top.
            useMaps = true;
            Initialize();
            earthFront = false;
            googleMaps.GoogleMapsWindow.BringToFront();
            if (GoogleViewModeChanged != null) GoogleViewModeChanged(this, null);
        }
        void googleMaps_onGoogleMapsPrepared(object sender, EventArgs e)
        {
            // When maps finish preparing late, they come forward only if Earth is not the chosen
            // front view, so they never cover an Earth view that is in use.
            if (!earthFront)
                googleMaps.GoogleMapsWindow.BringToFront();

        }



        /// <summary>
        /// Each tick either reports success or checks the timeout. For example, with a start at 0 s
        /// and no ready signal, the first tick after 90 s stops the timer and calls geFailed. Ticks
        /// are 500 ms apart, so this happens within about half a second after the limit.
        /// </summary>
        void tmrInitCheck_Tick(object sender, EventArgs e)
        {
            if (IsInitialized)
            {
                tmrInitCheck.Enabled = false;
                CallInitFinish();
            }
            else
            {
                TimeSpan elapsed = DateTime.Now.Subtract(tmInitStart);
                if (elapsed.TotalSeconds > 90)
                {
                    tmrInitCheck.Enabled = false;
                    geFailed();
                }
            }
        }
        void container_ParentChanged(object sender, EventArgs e)
        {
            if (GoogleParentChange != null)
                GoogleParentChange(this, null);
        }

        public bool InstallFailed
        {
            get { return installfailed; }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so a failing handler cannot break the
        /// timer tick that calls this method.
        /// </summary>
        protected void CallInitFinish()
        {
            try
            {
                if (GoogleEarthInitFinish != null)
                    GoogleEarthInitFinish(this, null);
            }
            catch { }
        }
        #region GE Location service
        public void geMapPointFound(double latitude, double longitude)
        {

        }

        /// <summary>
        /// Called by the page script with a coordinate string and an address. Country, Kraj and
        /// Mesto are left null before the result goes to the finder.
        /// </summary>
        public void RetPlacemark(string points, string address)
        {
            FindResult res = new FindResult();
            res.ParseSouradnice(points);
            res.Address = address;
            res.Country = null;
            res.Kraj = null;
            res.Mesto = null;
            finder.GetNearestRoadPointFinished(res);
        }
        public void RetPolyline(string o)
        {
            // Point pairs arrive as "(a,b),(c,d)". Commas also separate the numbers inside each
            // pair, so the pair separator is first rewritten to ';' and the split is done on that.
            // For example, "(1,2),(3,4)" gives "(1,2)" and "(3,4)". An empty string gives a
            // one-element array.
            o = o.Replace("),(", ");(");
            string[] souradnice = o.Split(';');
            GE_Finder.GPSPolyLinePoint[] rtne = new GE_Finder.GPSPolyLinePoint[souradnice.Length];
            for (int j = 0; j < souradnice.Length; j++)
            {
                rtne[j] = FindResult.ParseSouradniceToPoint(souradnice[j]);
            }
            finder.GetRoadLineFinished(rtne);
        }
        #endregion
        /// <summary>
        /// Marks the plug-in as not installed and ends initialization. The event is raised only
        /// when Earth is the front view.
        /// </summary>
        public void GEInstallFail()
        {
            initializing = false;
            geIsReady = false;
            installfailed = true;
            if (GoogleEarthInitIsntallFail != null)
                if (earthFront)
                    GoogleEarthInitIsntallFail(this, null);
        }
        /// <summary>
        /// Clears all three state flags, so the next Initialize call starts a fresh load. The timer
        /// timeout and the script's error callback both end here.
        /// </summary>
        public void geFailed()
        {
            installfailed = false;
            initializing = false;
            geIsReady = false;

            if (GoogleEarthInitFail != null)
                if (earthFront)
                    GoogleEarthInitFail(this, null);
        }
        /// <summary>
        /// Runs the setup program shipped in the geAPI folder under the startup path through the
        /// shell. If that file does not exist, it opens the Earth API web page in the shell's
        /// default handler instead.
        /// </summary>
        public static void InstallGlobal()
        {

            string path = Application.StartupPath + "\\geAPI\\GoogleEarthPluginSetup.exe";
            bool noInstallFound = false;
            if (!string.IsNullOrEmpty(path))
            {
                //try to run
                Process p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = path;
                if (File.Exists(p.StartInfo.FileName))
                    p.Start();
                else
                {
                    noInstallFound = true;
                }
            }
            else
            {
                noInstallFound = true;
            }
            if (noInstallFound)
            {
                Process p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = "http://code.google.com/intl/cs/apis/earth/";
                p.Start();

            }

        }
        /// <summary>
        /// Starts the global installer, then tells subscribers, but only while Earth is the front
        /// view.
        /// </summary>
        public void Install()
        {
            InstallGlobal();
            if (GoogleEarthInstallStart != null)
                if (earthFront)
                    GoogleEarthInstallStart(this, null);
        }
        /// <summary>
        /// Returns the user mode loaded or created in the constructor.
        /// </summary>
        public GEUserMode GoogleConfigFile { get { return geSet; } }
        public GoogleMapsControl GoogleMapsControl
        {
            get { return googleMaps; }
        }
    }
}
