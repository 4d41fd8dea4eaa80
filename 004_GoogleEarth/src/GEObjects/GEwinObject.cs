/*
 * Base for map objects that group one or more plugin event emitters (held in soucasti) under a
 * single object with mouse events. The constructor registers the instance in the GooglePlug's
 * winObjects list, and Dispose takes it out again while also detaching each emitter from the
 * plugin's feature tree and releasing it. Each Mouse*Enabled setter stores a flag and pushes it as
 * 0 or 1 to every emitter in the list at that moment. The Internal* methods raise the matching
 * public event when code in the assembly or a subclass forwards a plugin event to this object.
 */
using System;
using System.Collections.Generic;
using GoogleEarth.UI;
using GEPlugin;

namespace GoogleEarth.GEObjects
{
    public abstract class GEwinObject
    {
        /// <summary>
        /// The owning plugin wrapper, set once by the constructor. The constructor dereferences it,
        /// so a null argument throws there.
        /// </summary>
        protected GooglePlug plugin;
        /// <summary>
        /// Holds the last value passed to MouseClickEnabled, which its getter returns. This flag
        /// and the six below it all start false.
        /// </summary>
        private bool click = false;
        private bool down = false;
        private bool up = false;
        private bool move = false;
        private bool over = false;
        private bool mout = false;
        private bool dclick = false;
        /// <summary>
        /// Plugin event emitters that make up this object. The setters and Dispose act on whatever
        /// the list holds at the moment they run.
        /// </summary>
        protected internal List<GEEventEmitterCoClass> soucasti = new List<GEEventEmitterCoClass>();

        /// <summary>
        /// Registration happens here, and Dispose is the matching removal from winObjects.
        /// </summary>
        public GEwinObject(GooglePlug p)
        {
            plugin = p;
            plugin.winObjects.Add(this);
        }

        public virtual void Dispose()
        {
            // A null plugin means there is nothing to unregister or detach.
            if (plugin == null) return;
            plugin.winObjects.Remove(this);
            // Each emitter has its own try block, so a failure is swallowed and the loop goes on
            // to the next emitter. If removeChild throws, release is not reached for that emitter.
            foreach (GEEventEmitterCoClass p in soucasti)
            {
                try
                {
                    plugin.Plugin.getFeatures().removeChild(p);
                    p.release();
                }
                catch
                {
                }
            }
        }

        public bool MouseClickEnabled
        {
            get
            {
                return click;
            }

            set
            {
                // The plugin API takes an integer switch, so true maps to 1 and false to 0. The
                // field is assigned before the loop, so if an emitter call throws, the getter
                // still reports the new value while later emitters keep their old setting. The
                // exception is handed to plugin.CallGoogleFail.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    click = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onClickEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseDownEnabled
        {
            get
            {
                return down;
            }

            set
            {
                // Same pattern as MouseClickEnabled, driving onMousedownEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    down = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onMousedownEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseUpEnabled
        {
            get
            {
                return up;
            }

            set
            {
                // Same pattern, driving onMouseupEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    up = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onMouseupEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseMoveEnabled
        {
            get
            {
                return move;
            }

            set
            {
                // Same pattern, driving onMousemoveEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    move = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onMousemoveEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseOutEnabled
        {
            get
            {
                return mout;
            }

            set
            {
                // Same pattern, driving onMouseoutEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    mout = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onMouseoutEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseOverEnabled
        {
            get
            {
                return over;
            }

            set
            {
                // Same pattern, driving onMouseoverEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    over = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onMouseoverEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public bool MouseDoubleClickEnabled
        {
            get
            {
                return dclick;
            }

            set
            {
                // Same pattern, driving onDblclickEventEnabled.
                try
                {
                    int v = 0;
                    if (value) v = 1;
                    dclick = value;
                    foreach (GEEventEmitterCoClass p in soucasti)
                    {
                        p.onDblclickEventEnabled(v);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        #region Events
        /// <summary>
        /// These events are raised only through the Internal* methods below, and handlers receive
        /// this object as sender.
        /// </summary>
        public event GEMouseEvent mouseClick;
        public event GEMouseEvent mouseDown;
        public event GEMouseEvent mouseUp;
        public event GEMouseEvent mouseMove;
        public event GEMouseEvent mouseOut;
        public event GEMouseEvent mouseOver;
        public event GEMouseEvent mouseDoubleClick;
        #endregion

        /// <summary>
        /// Raises mouseDoubleClick when it has subscribers and does nothing otherwise. The base
        /// version does not consult MouseDoubleClickEnabled.
        /// </summary>
        protected internal virtual void InternalDoubleClick(GEMouseEventArgs e)
        {
            if (mouseDoubleClick != null) mouseDoubleClick(this, e);
        }

        /// <summary>
        /// Raises mouseClick when it has subscribers. Like the other Internal* methods, it ignores
        /// the matching Enabled flag.
        /// </summary>
        protected internal virtual void InternalClick(GEMouseEventArgs e)
        {
            if (mouseClick != null) mouseClick(this, e);
        }

        /// <summary>
        /// Raises mouseDown when it has subscribers.
        /// </summary>
        protected internal virtual void InternalMouseDown(GEMouseEventArgs e)
        {
            if (mouseDown != null) mouseDown(this, e);
        }

        /// <summary>
        /// Raises mouseUp when it has subscribers.
        /// </summary>
        protected internal virtual void InternalMouseUp(GEMouseEventArgs e)
        {
            if (mouseUp != null) mouseUp(this, e);
        }

        /// <summary>
        /// Raises mouseMove when it has subscribers.
        /// </summary>
        protected internal virtual void InternalMouseMove(GEMouseEventArgs e)
        {
            if (mouseMove != null) mouseMove(this, e);
        }

        /// <summary>
        /// Raises mouseOut when it has subscribers.
        /// </summary>
        protected internal virtual void InternalMouseOut(GEMouseEventArgs e)
        {
            if (mouseOut != null) mouseOut(this, e);
        }

        /// <summary>
        /// Raises mouseOver when it has subscribers.
        /// </summary>
        protected internal virtual void InternalMouseOver(GEMouseEventArgs e)
        {
            if (mouseOver != null) mouseOver(this, e);
        }

    }
}
