/*
 * Read-only view of a training body: its profile cursors and windows, its secondary window and its
 * scene definition.
 */
using System;

using Video.D3DFull.SingleTrainingScene;
using System.Windows.Forms;


namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    public interface ITrainingBodyContent
    {
        bool TrainingClosedManual { get;  }
        singleProfileCursor[] Cursors {get;}
        singleProfileBox ProfileWindow { get; }
        Control ProfilePredictWindow { get;  }
        SingleSecondaryWindow SecondaryWindow { get; }

        /// <summary>
        /// SettingsChanged tells listeners to reread settings; UpdateGoogleRegion and Refresh let
        /// the caller push updates in.
        /// </summary>
        event EventHandler SettingsChanged;

        void UpdateGoogleRegion();
        void Refresh();

        bool GoogleMode { get; }
        TrainingSceneDefinition SceneDefinition { get; }
    }
}
