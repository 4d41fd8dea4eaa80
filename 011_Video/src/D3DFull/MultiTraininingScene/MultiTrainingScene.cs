/*
 * Draws the on-screen overlay for a training session with several points: frames, buttons, one
 * element per training point, and an elapsed-time readout drawn over the video through Direct3D.
 * Init builds every element once a device exists. It turns each pixel rectangle from the
 * definition into fractions of the video control's size and also creates the point elements.
 * Events from the definition re-run that layout through definition_OnReset. Events from the
 * training only flip the start, pause and play/pause state. Init must have run before any of these
 * events arrive, because the handlers call the element fields that Init assigns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Training.Profile;
using Video;
using Microsoft.DirectX.Direct3D;
using Video.D3DFull.SingleTrainingScene;
using System.Collections.Generic;
using Training;

namespace Video.D3DFull.MultiTraininingScene
{
    using Device = Microsoft.DirectX.Direct3D.Device;
    public class MultiTrainingScene : SceneControlForm
    {
        #region Fields



        /// <summary>
        /// Static, so every instance of the scene shares one font. Init rebuilds it for its own
        /// device. Dispose on any instance releases it and sets it to null, and PostRendering
        /// recreates it when it finds null.
        /// </summary>
        private static Microsoft.DirectX.Direct3D.Font d3dFont;

        private ProfileTraining trining;
        private MultiTrainingSceneDefinition definition;

        /// <summary>
        /// These stay null until Init assigns them. definition_OnReset,
        /// definition_OnPointsBasePosChange and the training handlers all dereference them.
        /// </summary>
        SceneFrameElement profile, boxPause, boxStart, boxSecWin, boxTimePanel, boxControlPanel;
        SceneButtonElement buttonExit, buttonSettings, buttonPlay;
        SceneButtonModeChange buttonModeChange;

        /// <summary>
        /// The delegates are kept so that Dispose can remove the same instances it added in the
        /// constructor.
        /// </summary>
        EventHandler handlerDefReset, handlerDefVisibleChange, handlerDefPosChange;
        Training.Training.TrainingAction handlerStatusChange, handlerStart;



        #endregion

        #region Overwrittens

        /// <summary>
        /// Init turns the control panel's DrawElementEnabled off, so the panel is drawn here
        /// explicitly, and only while definition.DrawElements is true.
        /// </summary>
        protected override void PreRendering()
        {
            base.PreRendering();

            if (definition.DrawElements)
            {
                boxControlPanel.Draw();
            }

            // The profile's visibility is read from the definition on every frame, so a change to
            // DrawProfile shows on the next frame without any reset.
            profile.DrawElementEnabled = definition.DrawProfile;
        }

        protected override void PostRendering()
        {
            base.PostRendering();

            // Adding the running time to midnight of a fixed date lets the "HH:mm:ss" format show
            // elapsed time: 1 h 2 min 3 s becomes "01:02:03". HH is the hour of the day, so 25
            // hours would show as "01:00:00".
            DateTime date = new DateTime(1900, 1, 1, 0, 0, 0, 0).Add(trining.RunningTime);

            if (definition.DrawElements)
            {
                // The render target is fetched only to read its size and is released straight
                // away.
                Surface renderTarget = device.GetRenderTarget(0);
                Size surfaceSize = new Size(renderTarget.Description.Width, renderTarget.Description.Height);
                renderTarget.Dispose();

                // The scale is control size divided by back-buffer size, and the panel rectangle
                // in control pixels is divided by it. For example, with a control 1280 wide and a
                // surface 640 wide the scale is 2, so Left 400 becomes 200. Top is shifted 3
                // pixels after scaling, and the height is fixed at 50.
                float drawingFontScale_w = (float)control.Width / (float)surfaceSize.Width;
                float drawingFontScale_h = (float)control.Height / (float)surfaceSize.Height;

                // This recreates the font if Dispose on some instance has set the shared field to
                // null.
                if (d3dFont == null)
                {
                    d3dFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 22.0f, FontStyle.Bold));
                }

                d3dFont.DrawText(null, date.ToString("HH:mm:ss"), new Rectangle(
                    (int)(definition.RectTimePanelDrawValue.Left / drawingFontScale_w),
                    (int)(definition.RectTimePanelDrawValue.Top / drawingFontScale_h + 3),
                    (int)(definition.RectTimePanelDrawValue.Width / drawingFontScale_w),
                    50
                    ),
                    DrawTextFormat.Center, Color.White);
            }
        }

        static MultiTrainingScene()
        {


        }

        #endregion

        #region Suppoting Classes

        /// <summary>
        /// Maps each training position to its point element. Init clears it and refills it from
        /// trining.Points, and Dictionary.Add throws if the same position appears twice.
        /// </summary>
        Dictionary<ProfileTrainingPosition, MultiTrainingPointElement> points = new Dictionary<ProfileTrainingPosition, MultiTrainingPointElement>();

        #endregion

        #region Ctor

        /// <summary>
        /// Only stores the inputs and subscribes to events. No scene elements exist until Init is
        /// called with a device.
        /// </summary>
        public MultiTrainingScene(Control cntVideo, ProfileTraining trn, MultiTrainingSceneDefinition set)
            : base(cntVideo)
        {
            definition = set;
            // The base class's drawElements flag starts from the definition and is copied again on
            // every reset or visibility change.
            drawElements = definition.DrawElements;

            // определяем обработчики событий

            handlerDefPosChange = new EventHandler(definition_OnPointsBasePosChange);
            handlerDefReset = new EventHandler(definition_OnReset);
            handlerDefVisibleChange = new EventHandler(definition_OnVisibleChange);

            definition.OnReset += handlerDefReset;
            definition.OnVisibleChange += handlerDefVisibleChange;
            definition.OnPointsBasePosChange += handlerDefPosChange;


            // для тренировочки.
            trining = trn;
            // onResume and onPause share one handler, which reads the training's current state
            // instead of relying on which event fired.
            handlerStatusChange = new Training.Training.TrainingAction(trining_PlayStatusChanged);
            handlerStart = new Training.Training.TrainingAction(trining_onStarted);

            trining.onResume += handlerStatusChange;
            trining.onPause += handlerStatusChange;
            trining.onStarted += handlerStart;
        }

        /// <summary>
        /// Raised by the definition's ResetPointsBasePosition. This refreshes only the secondary
        /// window's visibility and the point layout, which is cheaper than a full
        /// definition_OnReset.
        /// </summary>
        private void definition_OnPointsBasePosChange(object sender, EventArgs e)
        {
            boxSecWin.DrawElementEnabled = definition.DrawSecondaryWindow;

            MultiTrainingPointElement.ResetSettings(control.Bounds, definition);
        }

        // обработчик события, когда ты нажал СТАРТ тренировки (ура! ура!)
        private void trining_onStarted(Training.Training t)
        {
            // The start window is hidden once the training starts. definition_OnReset and Init
            // derive the same state from !trining.IsRunning.
            boxStart.DrawElementEnabled = false;
        }

        // обработчик события, когда ты нажал на кнопку Play/Pause
        private void trining_PlayStatusChanged(Training.Training t)
        {
            // The definition's rectangles are in control pixels, and dividing by the control's
            // size gives fractions of it: Left 100 on a control 800 wide becomes 0.125.
            RectangleF playPauseButtonOriginal = definition.RectButtonPlay;

            RectangleF playPauseButtonTransformed = new RectangleF(
                (float)(playPauseButtonOriginal.Left) / (float)control.Width,
                (float)(definition.RectButtonPlay.Top) / (float)control.Height,
                (float)(definition.RectButtonPlay.Width) / (float)control.Width,
                (float)(definition.RectButtonPlay.Height) / (float)control.Height);

            // The button shows Pause both before the start and while running. It shows Play only
            // when the training is running and paused.
            SceneButtonType playPauseType = SceneButtonType.Pause;

            if (trining.IsRunning && trining.Paused)
            {
                playPauseType = SceneButtonType.Play;
            }

            buttonPlay.Reset(playPauseButtonTransformed, playPauseType);

            // The pause window is visible under exactly the same condition that puts the Play icon
            // on the button.
            boxPause.DrawElementEnabled = trining.IsRunning && trining.Paused;
        }

        // обработчик события, когда изменилась необходимость отрисовки или  битмапки для профиля
        private void definition_OnVisibleChange(object sender, EventArgs e)
        {
            // The flag is copied first, and then the full reset lays out and re-skins every
            // element.
            drawElements = definition.DrawElements;

            definition_OnReset(null, null); // ну и ресетаем
        }

        // обработчик события, когда парааметры сцены изменились
        private void definition_OnReset(object sender, EventArgs e)
        {
            // Recomputes the layout and bitmaps of every element from the current definition and
            // control size, using the same normalisation as Init. This makes it usable after a
            // resize or a settings change. It assumes Init has already created the elements.
            drawElements = definition.DrawElements;

            // *** training SceneSecondaryWinowElement
            Rectangle rectOriginal = definition.RectBoxSecondaryWin;
            RectangleF rectTransformed = new RectangleF(
                (float)(rectOriginal.Left) / (float)control.Width,
                (float)(definition.RectBoxSecondaryWin.Top) / (float)control.Height,
                (float)(definition.RectBoxSecondaryWin.Width) / (float)control.Width,
                (float)(definition.RectBoxSecondaryWin.Height) / (float)control.Height);

            // *** training SceneFrameElement: SecondaryWindow
            boxSecWin.Reset(rectTransformed, definition.BitmapBoxSecondaryWin);
            boxSecWin.DrawElementEnabled = definition.DrawSecondaryWindow;


            // *** SceneFrameElement: ControlPanel
            Rectangle rectOriginalbox = definition.RectControlPanel;
            RectangleF rectTransformedbox = new RectangleF(
                (float)(rectOriginalbox.Left) / (float)control.Width,
                (float)(definition.RectControlPanel.Top) / (float)control.Height,
                (float)(definition.RectControlPanel.Width) / (float)control.Width,
                (float)(definition.RectControlPanel.Height) / (float)control.Height);
            boxControlPanel.Reset(rectTransformedbox, definition.BitmapControlPanel);

            // *** SceneFrameElement: TimePanel
            Rectangle rectOriginalboxtp = definition.RectTimePanel;
            RectangleF rectTransformedboxtp = new RectangleF(
                (float)(rectOriginalboxtp.Left) / (float)control.Width,
                (float)(definition.RectTimePanel.Top) / (float)control.Height,
                (float)(definition.RectTimePanel.Width) / (float)control.Width,
                (float)(definition.RectTimePanel.Height) / (float)control.Height);
            boxTimePanel.Reset(rectTransformedboxtp, definition.BitmapTimePanel);

            // *** SceneFrameElement: StartWindow
            Rectangle rectOriginalbox1 = definition.RectBoxStartWin;
            RectangleF rectTransformedbox1 = new RectangleF(
                (float)(rectOriginalbox1.Left) / (float)control.Width,
                (float)(definition.RectBoxStartWin.Top) / (float)control.Height,
                (float)(definition.RectBoxStartWin.Width) / (float)control.Width,
                (float)(definition.RectBoxStartWin.Height) / (float)control.Height);
            boxStart.Reset(rectTransformedbox1, definition.BitmapBoxStartWin);
            // Visibility comes from the current training state, so a reset in the middle of a
            // session keeps the correct window shown.
            boxStart.DrawElementEnabled = !trining.IsRunning;

            // *** SceneFrameElement: PausedWindow
            Rectangle rectOriginalbox2 = definition.RectBoxPauseWin;
            RectangleF rectTransformedbox2 = new RectangleF(
                (float)(rectOriginalbox2.Left) / (float)control.Width,
                (float)(definition.RectBoxPauseWin.Top) / (float)control.Height,
                (float)(definition.RectBoxPauseWin.Width) / (float)control.Width,
                (float)(definition.RectBoxPauseWin.Height) / (float)control.Height);
            boxPause.Reset(rectTransformedbox2, definition.BitmapBoxPauseWin);
            boxPause.DrawElementEnabled = trining.IsRunning && trining.Paused;


            // *** SceneFrameElement: Profile
            Rectangle rectOriginalp = definition.RectProfile;
            RectangleF rectTransformedp = new RectangleF(
                (float)(rectOriginalp.Left) / (float)control.Width,
                (float)(definition.RectProfile.Top) / (float)control.Height,
                (float)(definition.RectProfile.Width) / (float)control.Width,
                (float)(definition.RectProfile.Height) / (float)control.Height);
            profile.Reset(rectTransformedp, definition.BitmapProfile);


            // *** SceneButtonElement: exit
            Rectangle rectOriginalbe = definition.RectButtonExit;
            RectangleF rectTransformedbe = new RectangleF(
                (float)(rectOriginalbe.Left) / (float)control.Width,
                (float)(definition.RectButtonExit.Top) / (float)control.Height,
                (float)(definition.RectButtonExit.Width) / (float)control.Width,
                (float)(definition.RectButtonExit.Height) / (float)control.Height);
            buttonExit.Reset(rectTransformedbe, SceneButtonType.End);


            // *** SceneButtonElement: settings
            Rectangle rectOriginalbs = definition.RectButtonSettings;
            RectangleF rectTransformedbs = new RectangleF(
                (float)(rectOriginalbs.Left) / (float)control.Width,
                (float)(definition.RectButtonSettings.Top) / (float)control.Height,
                (float)(definition.RectButtonSettings.Width) / (float)control.Width,
                (float)(definition.RectButtonSettings.Height) / (float)control.Height);
            buttonSettings.Reset(rectTransformedbs, SceneButtonType.Settings);

            // *** SceneButtonElement: playPause
            Rectangle rectOriginalbp = definition.RectButtonPlay;
            RectangleF rectTransformedbp = new RectangleF(
                (float)(rectOriginalbp.Left) / (float)control.Width,
                (float)(definition.RectButtonPlay.Top) / (float)control.Height,
                (float)(definition.RectButtonPlay.Width) / (float)control.Width,
                (float)(definition.RectButtonPlay.Height) / (float)control.Height);


            // Same Play/Pause rule as trining_PlayStatusChanged, so a reset does not change which
            // icon the button shows.
            SceneButtonType rectTransformedbpType = SceneButtonType.Pause;

            if (trining.IsRunning && trining.Paused)
            {
                rectTransformedbpType = SceneButtonType.Play;
            }

            buttonPlay.Reset(rectTransformedbp, rectTransformedbpType);

            // *** SceneButtonModeChange
            Rectangle rectOriginalbmc = definition.RectButtonModeChange;
            RectangleF rectTransformedbmc = new RectangleF(
                (float)(rectOriginalbmc.Left) / (float)control.Width,
                (float)(definition.RectButtonModeChange.Top) / (float)control.Height,
                (float)(definition.RectButtonModeChange.Width) / (float)control.Width,
                (float)(definition.RectButtonModeChange.Height) / (float)control.Height);
            // The mode-change button has a second rectangle for its focused or clicked state,
            // normalised the same way as the normal one.
            Rectangle rectOriginalbmcFocused = definition.RectButtonModeChangeClick;
            RectangleF rectTransformedbmcFocused = new RectangleF(
                (float)(rectOriginalbmcFocused.Left) / (float)control.Width,
                (float)(definition.RectButtonModeChangeClick.Top) / (float)control.Height,
                (float)(definition.RectButtonModeChangeClick.Width) / (float)control.Width,
                (float)(definition.RectButtonModeChangeClick.Height) / (float)control.Height);

            buttonModeChange.Reset(rectTransformedbmc, rectTransformedbmcFocused, definition.BitmapButtonChangeNormal, definition.BitmapButtonChangeFocused);


            // The point elements are re-laid out last, from the control bounds and the updated
            // definition.
            MultiTrainingPointElement.ResetSettings(control.Bounds, definition);
        }

        /// <summary>
        /// Unsubscribing stops the definition and the training from calling back into a disposed
        /// scene. The font is static, so releasing it here also affects any other live instance
        /// until its next Init or frame.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            definition.OnReset -= handlerDefReset;
            definition.OnVisibleChange -= handlerDefVisibleChange;
            definition.OnPointsBasePosChange -= handlerDefPosChange;

            trining.onResume -= handlerStatusChange;
            trining.onPause -= handlerStatusChange;
            trining.onStarted -= handlerStart;

            if (d3dFont != null)
            {
                d3dFont.Dispose();
                d3dFont = null;
            }
        }

        /// <summary>
        /// Returns the base's nonzero code unchanged and skips building elements. On success it
        /// builds everything and returns 0.
        /// </summary>
        public override int Init(Device d3dDev)
        {
            int ret = base.Init(d3dDev);

            if (ret != 0)
            {
                return ret;
            }

            // сбрасываем кеш точек
            points.Clear();

            // The font is tied to the device given to Init, so any existing one is released and a
            // new one is made on the current device.
            if (d3dFont != null)
            {
                d3dFont.Dispose();
            }

            d3dFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 22.0f, FontStyle.Bold));

            // *** training SceneFrameElement: Profile
            Rectangle rectOriginal = definition.RectProfile;
            RectangleF rectTransformed = new RectangleF(
                (float)(rectOriginal.Left) / (float)control.Width,
                (float)(definition.RectProfile.Top) / (float)control.Height,
                (float)(definition.RectProfile.Width) / (float)control.Width,
                (float)(definition.RectProfile.Height) / (float)control.Height);
            // Each frame element receives the control bounds, its fractional rectangle, the device
            // and its bitmap, and is added to the base elements collection.
            this.profile = new SceneFrameElement(control.Bounds, rectTransformed, device, definition.BitmapProfile);
            this.elements.Add(profile);


            // *** training SceneFrameElement: TimePanel
            Rectangle rectOriginaltp = definition.RectTimePanel;
            RectangleF rectTransformedtp = new RectangleF(
                (float)(rectOriginaltp.Left) / (float)control.Width,
                (float)(definition.RectTimePanel.Top) / (float)control.Height,
                (float)(definition.RectTimePanel.Width) / (float)control.Width,
                (float)(definition.RectTimePanel.Height) / (float)control.Height);
            this.boxTimePanel = new SceneFrameElement(control.Bounds, rectTransformedtp, device, definition.BitmapTimePanel);
            this.elements.Add(boxTimePanel);


            // *** training SceneFrameElement: controlPanel
            Rectangle rectOriginalbox = definition.RectControlPanel;
            RectangleF rectTransformedbox = new RectangleF(
                (float)(rectOriginalbox.Left) / (float)control.Width,
                (float)(definition.RectControlPanel.Top) / (float)control.Height,
                (float)(definition.RectControlPanel.Width) / (float)control.Width,
                (float)(definition.RectControlPanel.Height) / (float)control.Height);
            this.boxControlPanel = new SceneFrameElement(control.Bounds, rectTransformedbox, device, definition.BitmapControlPanel);
            this.elements.Add(boxControlPanel);
            // Its drawing flag is off here because PreRendering draws it directly.
            boxControlPanel.DrawElementEnabled = false;

            // *** training SceneFrameElement: secondaryWin
            Rectangle rectOriginalbox1 = definition.RectBoxSecondaryWin;
            RectangleF rectTransformedbox1 = new RectangleF(
                (float)(rectOriginalbox1.Left) / (float)control.Width,
                (float)(definition.RectBoxSecondaryWin.Top) / (float)control.Height,
                (float)(definition.RectBoxSecondaryWin.Width) / (float)control.Width,
                (float)(definition.RectBoxSecondaryWin.Height) / (float)control.Height);
            this.boxSecWin = new SceneFrameElement(control.Bounds, rectTransformedbox1, device, definition.BitmapBoxSecondaryWin);
            this.elements.Add(boxSecWin);
            boxSecWin.DrawElementEnabled = definition.DrawSecondaryWindow;

            // *** training SceneFrameElement: StartWin
            Rectangle rectOriginalbox2 = definition.RectBoxStartWin;
            RectangleF rectTransformedbox2 = new RectangleF(
                (float)(rectOriginalbox2.Left) / (float)control.Width,
                (float)(definition.RectBoxStartWin.Top) / (float)control.Height,
                (float)(definition.RectBoxStartWin.Width) / (float)control.Width,
                (float)(definition.RectBoxStartWin.Height) / (float)control.Height);
            boxStart = new SceneFrameElement(control.Bounds, rectTransformedbox2, device, definition.BitmapBoxStartWin);
            elements.Add(boxStart);
            boxStart.DrawElementEnabled = !trining.IsRunning;

            // *** training SceneFrameElement: PausedWin
            Rectangle rectOriginalbox3 = definition.RectBoxPauseWin;
            RectangleF rectTransformedbox3 = new RectangleF(
                (float)(rectOriginalbox3.Left) / (float)control.Width,
                (float)(definition.RectBoxPauseWin.Top) / (float)control.Height,
                (float)(definition.RectBoxPauseWin.Width) / (float)control.Width,
                (float)(definition.RectBoxPauseWin.Height) / (float)control.Height);
            boxPause = new SceneFrameElement(control.Bounds, rectTransformedbox3, device, definition.BitmapBoxPauseWin);
            elements.Add(boxPause);
            boxPause.DrawElementEnabled = trining.IsRunning && trining.Paused;

            // *** SceneButtonElement: exit
            Rectangle rectOriginalbe = definition.RectButtonExit;
            RectangleF rectTransformedbe = new RectangleF(
                (float)(rectOriginalbe.Left) / (float)control.Width,
                (float)(definition.RectButtonExit.Top) / (float)control.Height,
                (float)(definition.RectButtonExit.Width) / (float)control.Width,
                (float)(definition.RectButtonExit.Height) / (float)control.Height);
            // Clicks are not handled in the scene. They are passed on to the definition through
            // the handlers below.
            buttonExit = new SceneButtonElement(control, control.Bounds, rectTransformedbe, device, SceneButtonType.End);
            buttonExit.OnClick += new EventHandler(buttonExit_OnClick);
            this.elements.Add(buttonExit);

            // *** SceneButtonElement: settings
            Rectangle rectOriginalbs = definition.RectButtonSettings;
            RectangleF rectTransformedbs = new RectangleF(
                (float)(rectOriginalbs.Left) / (float)control.Width,
                (float)(definition.RectButtonSettings.Top) / (float)control.Height,
                (float)(definition.RectButtonSettings.Width) / (float)control.Width,
                (float)(definition.RectButtonSettings.Height) / (float)control.Height);
            buttonSettings = new SceneButtonElement(control, control.Bounds, rectTransformedbs, device, SceneButtonType.Settings);
            buttonSettings.OnClick += new EventHandler(buttonSettings_OnClick);
            this.elements.Add(buttonSettings);

            // *** SceneButtonElement: playPause
            Rectangle rectOriginalbp = definition.RectButtonPlay;
            RectangleF rectTransformedbp = new RectangleF(
                (float)(rectOriginalbp.Left) / (float)control.Width,
                (float)(definition.RectButtonPlay.Top) / (float)control.Height,
                (float)(definition.RectButtonPlay.Width) / (float)control.Width,
                (float)(definition.RectButtonPlay.Height) / (float)control.Height);

            SceneButtonType rectTransformedbpType = SceneButtonType.Pause;

            if (trining.IsRunning && trining.Paused)
            {
                rectTransformedbpType = SceneButtonType.Play;
            }

            buttonPlay = new SceneButtonElement(control, control.Bounds, rectTransformedbp, device, rectTransformedbpType);
            buttonPlay.OnClick += new EventHandler(buttonPlay_OnClick);
            // Whether the play/pause button is visible depends on trining.IsPauseEnabled, and that
            // is checked only here in Init.
            buttonPlay.DrawElementEnabled = trining.IsPauseEnabled;
            this.elements.Add(buttonPlay);


            // *** SceneButtonModeChange
            Rectangle rectOriginalbmc = definition.RectButtonModeChange;
            RectangleF rectTransformedbmc = new RectangleF(
                (float)(rectOriginalbmc.Left) / (float)control.Width,
                (float)(definition.RectButtonModeChange.Top) / (float)control.Height,
                (float)(definition.RectButtonModeChange.Width) / (float)control.Width,
                (float)(definition.RectButtonModeChange.Height) / (float)control.Height);
            Rectangle rectOriginalbmcFocused = definition.RectButtonModeChangeClick;
            RectangleF rectTransformedbmcFocused = new RectangleF(
                (float)(rectOriginalbmcFocused.Left) / (float)control.Width,
                (float)(definition.RectButtonModeChangeClick.Top) / (float)control.Height,
                (float)(definition.RectButtonModeChangeClick.Width) / (float)control.Width,
                (float)(definition.RectButtonModeChangeClick.Height) / (float)control.Height);

            // Unlike the other buttons, this one is not added to elements. Its OnModeChange event
            // is wired to a handler.
            buttonModeChange = new SceneButtonModeChange(control, control.Bounds, rectTransformedbmc, rectTransformedbmcFocused, device, definition.BitmapButtonChangeNormal, definition.BitmapButtonChangeFocused);
            buttonModeChange.OnModeChange += new EventHandler(buttonModeChange_OnModeChange);


            // кладем элементы для всех точек тренировки
            {
                MultiTrainingPointElement p;

                foreach (ProfileTrainingPosition prp in trining.Points)
                {
                    // Each point starts with an empty rectangle. Its real placement comes from the
                    // ResetSettings call after the loop.
                    p = new MultiTrainingPointElement(prp, control.Bounds, RectangleF.Empty, device, definition);
                    elements.Add(p);
                    points.Add(prp, p);
                }
                MultiTrainingPointElement.ResetSettings(control.Bounds, definition);
            }

            return 0;
        }

        /// <summary>
        /// Forwards the mode change to the definition. The scene does not change its own mode.
        /// </summary>
        private void buttonModeChange_OnModeChange(object sender, EventArgs e)
        {
            definition._CallModeChangeClick();
        }

        // обработчик события, когда мы кликнули по кнопке плэй/пауза
        private void buttonPlay_OnClick(object sender, EventArgs e)
        {
            // Only forwards the click to the definition. The button icon changes later, through
            // the training's onPause or onResume and trining_PlayStatusChanged.
            definition._CallPlayPauseClick();
        }

        // обработчик события, когда мы кликнули по кнопке СЕТТИНГС
        private void buttonSettings_OnClick(object sender, EventArgs e)
        {
            // Forwards the settings click to the definition without acting on it.
            definition._CallSettingsClick();
        }

        // обработчик события, когда мы кликнули по кнопке ЭКЗИТ
        private void buttonExit_OnClick(object sender, EventArgs e)
        {
            // Forwards the exit click to the definition without closing anything here.
            definition._CallButtonExitClick();
        }


        #endregion
    }
}
