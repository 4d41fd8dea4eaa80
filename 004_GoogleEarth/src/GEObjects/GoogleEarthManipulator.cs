/*
 * Contract for an object that exposes the globe, find and position controls, initialization, and
 * init-finished and balloon-closed events.
 */
using System;
using GEPlugin;
using GoogleEarth.GEObjects;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects
{
    public interface GoogleEarthManipulator
    {
        event EventHandler GoogleEarthInitFinish;
        event EventHandler GE_BallonClosed;

        GewinGlobe Globe { get; }
        GE_Finder FindControl { get; }
        GE_Position PositionControl { get; }
        void Initialize();

    }
}
