/*
 * Runs the live screen of a section-based training session. It binds the training object and its
 * first device to the value labels, graphs, media list and overlay panels. Device buttons, polled
 * keyboard state, pedalling on the start screen and the low-power autopause all end up in the same
 * few handlers, chiefly btnAction_MouseDown, which starts the training when it is not running and
 * otherwise toggles pause. training_onTrainingTimeChanged is the per-update refresh: it formats
 * current values, record statistics, section progress and zones, and it can trigger an autopause.
 * tmrMediaCheck_Tick runs every second and plays the profile's media items one after another,
 * either as an MCI sound alias kept in mediaPlayID or as an embedded video player. Only
 * training.Devices[0], Records[0] and Users[0] are read, and the flag enden keeps the finish
 * handler from showing the end panel once CallEnd has run.
 */
using System ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Drawing ;
using System.IO ;
using System.Resources ;
using System.Text ;
using System.Windows.Forms ;
using SelraNia.UI.Dialog ;
using SelraNia.UI.Panels ;
using SelraNia.UI.TrainingUI.Section.Editor ;
using SelraNia.UI.TrainingUI.Section.TrainingProgress.Settings ;
using SelraNia.UI.User ;
using Data ;
using Data.Record ;
using Data.User ;
using Device ;
using Device.TalroDor ;
using System.Diagnostics;

namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    public  partial class SectionTrainingProgressPanel : GraphicControl
    {
        
        /// <summary>
        /// The session shown and controlled by this panel; it is set once in the constructor and
        /// read by every handler, so none of them can run before construction completes.
        /// </summary>
        private Training.Section.SectionsTraining training ;
        /// <summary>
        /// Overlay shown centred when the panel is built; it is hidden as the first step of every
        /// btnAction_MouseDown call, so any start path removes it.
        /// </summary>
        private PanelStart pnlStart ;
        /// <summary>
        /// Created on the first finish that did not come from CallEnd, then hidden and reused on
        /// later repeats.
        /// </summary>
        private PanelEnd pnlEnd ;
        /// <summary>
        /// Created on the first pause, then shown or hidden on each pause and resume.
        /// </summary>
        private PanelPause pnlPause ;
        /// <summary>
        /// Polls every 100 ms to refocus the key sink and read key state; it is stopped and
        /// disposed in Dispose.
        /// </summary>
        private Timer tmrKeyLooker ;
        /// <summary>
        /// Non-null exactly while the minimized window holds the main graph and the bottom control
        /// strip; btnMinimalize_Click switches between the two layouts based on this.
        /// </summary>
        private frmMinimizeWindow frmMin ;
        private frmVideoAdd frmvAdd ;
        /// <summary>
        /// MCI alias of the sound that is currently open, built as "MED" plus an id from
        /// MCI.GetPlayID. Null or empty means no sound is open, and every path that closes the
        /// alias sets it back to null.
        /// </summary>
        private string mediaPlayID ;
        /// <summary>
        /// Embedded player for the current video item, or null when none is shown; while it is set,
        /// tmrMediaCheck_Tick starts no further media.
        /// </summary>
        private Video.VideoPlayerControlable player ;
        /// <summary>
        /// Mini profile docked at the bottom of the video player; it is created and disposed
        /// together with player and receives the ride time on each update.
        /// </summary>
        private SectionMiniProfile playerProfile ;
        private frmSectionTrainingSettings frmSet ;
        /// <summary>
        /// Non-null while the end confirmation dialog is open, so a second end request from a key,
        /// device button or panel returns early instead of opening another dialog.
        /// </summary>
        private RENVEVIADialog dialEnd ;
        /// <summary>
        /// MinValue makes the first running key-timer tick move focus to btnKeyFocus at once.
        /// </summary>
        private DateTime lastFocusChange = DateTime.MinValue ;
        /// <summary>
        /// Time of the last pause, resume or autopause; the autopause check in
        /// training_onTrainingTimeChanged waits more than 10 seconds after it before pausing again.
        /// </summary>
        private DateTime lastAutopause=DateTime.Now;
        /// <summary>
        /// Index into training.Profile.Media of the next item tmrMediaCheck_Tick will start; it is
        /// incremented right after an item starts and reset by list selection.
        /// </summary>
        private int mediaIndex  ;
        /// <summary>
        /// Set by CallEnd. Afterwards training_onFinished returns without showing the end panel,
        /// and the time-limit check in training_onTrainingTimeChanged is skipped.
        /// </summary>
        private bool enden=false;
        /// <summary>
        /// The three device delegates are kept in fields so Dispose can unsubscribe the very same
        /// instances from Devices[0].
        /// </summary>
        private DeviceButtonAction handlerClick;
        private DeviceAction handlerConnect ;
        private DeviceAction handlerDisconnect;

        /// <summary>
        /// True only when the pause came from the low-power check; tmrMediaCheck_Tick resumes
        /// automatically only in that case, never after a manual pause.
        /// </summary>
        private bool autopaused = false;
        /// <summary>
        /// True while tmrMediaCheck_Tick changes the list selection itself, so
        /// Items_ItemSelectChange ignores those events and does not restart playback.
        /// </summary>
        private bool mediaChenaging;
        /// <summary>
        /// Builds the screen for training t. It subscribes to training and device events, fills the
        /// media list and scale choices, and shows or hides panels by device sport and profile
        /// mode. The start overlay is added last so it covers the body until the training starts.
        /// </summary>
        public SectionTrainingProgressPanel(Training.Section.SectionsTraining t)
        {
            InitializeComponent();
            // Video is forced to be the main view on every new panel and the choice is saved, so
            // the first video that starts is shown over the graphs.
            SectionTrainingSettings.Default.MainViewVideo = true;
            SectionTrainingSettings.Default.Save();

            tmrKeyLooker = new Timer();
            tmrKeyLooker.Tick+=new EventHandler(tmrKeyLooker_Tick);
            tmrKeyLooker.Interval = 100;
            tmrKeyLooker.Enabled = true;
            // btnVideo stays hidden until a player exists; CheckMainVideoMode later sets its
            // visibility from player.
            btnVideo.Visible = false;
            
            

            training = t;
            training.onFinished += new Training.Training.TrainingAction(training_onFinished);
            handlerClick = new DeviceButtonAction(SectionTrainingProgressPanel_ButtonClick);
            handlerConnect = new DeviceAction(SectionTrainingProgressPanel_DeviceConnected);
            handlerDisconnect = new DeviceAction(SectionTrainingProgressPanel_DeviceDisconnected);


            // Each entry is numbered by its position plus one, so the first profile item shows 1
            // and the third shows 3.
            foreach (Training.Section.SectionProfileMediaInfo m in training.Profile.Media)
            {
                listMedia.Items.Add(new MediaListItem(m, training.Profile.Media.IndexOf(m)+1));
            }

            listMedia.Items.ItemSelectChange += new UI.GraphicList.GraphicListItemAction(Items_ItemSelectChange);
            // All device subscriptions use Devices[0], so the training must have at least one
            // device before this panel is created.
            training.Devices[0].ButtonClick += handlerClick;
            training.Devices[0].DeviceDisconnected += handlerDisconnect;
            training.Devices[0].DeviceConnected += handlerConnect;

            // The disconnected overlay starts from the current device status and is then kept in
            // step by the connect and disconnect events and by every time update.
            imgDeviceDisconnected.Visible = lbDeviceDisconnected.Visible = training.Devices[0].DeviceStatus != TalroDorDevice.CONNECTION_STATUS.Connected;
            training.onTrainingTimeChanged +=new Training.Training.TrainingAction(training_onTrainingTimeChanged);

            training.OnMediaSkip += new EventHandler(training_OnMediaSkip);
            btnAction.Text = Resource.ActionStart;

            
            
            // Called once directly so the labels are filled before the first training event
            // arrives. When the training is not running yet, it returns right after the player
            // check.
            training_onTrainingTimeChanged(training);
            
            box.Profile = training.Profile;
            box.Record = training.Records[0];

            // The order of these seven entries must match cases 0 to 6 in
            // cmbScale_SelectedIndexChanged, where index 0 means the whole profile and the others
            // are fixed spans in seconds.
            cmbScale.Items.AddRange(new object[]{Editor.Resource.ScaleFull,Editor.Resource.ScaleMinute,Editor.Resource.ScaleMinute10,Editor.Resource.ScaleMinute30,Editor.Resource.ScaleHour,Editor.Resource.ScaleHour2,Editor.Resource.ScaleHour5});
            cmbScale.SelectedIndex = 0;
            // Index 0 is the full view, so the graph spans the whole profile length in seconds.
            box.Scale = training.Profile.Sections.ProfileLenght;
            // The second graph, boxSlope, is shown only for cycling devices; for any other sport
            // its splitter half is collapsed.
            splitter.Panel2Collapsed = training.Devices[0].DeviceSport != DeviceSportType.cycling;

            lbSlopeVal.LabelText = lbSpeedVal.LabelText = lbWatKgVal.LabelText = lbWatVal.LabelText = lbCadVal.LabelText = lbHrmVal.LabelText =  "";

            // Cycling shows slope and speed and hides the cadence and power panels and their
            // statistics; any other sport hides slope and speed instead.
            if (training.Devices[0].DeviceSport == DeviceSportType.cycling)
            {
                boxSlope.Profile = box.Profile;
                boxSlope.Record = training.Records[0];
                boxSlope.Scale = box.Scale;
                pnlCad.Visible = false ;
                pnlCadStat.Visible = false ;
                pnlWat.Visible = pnlWatKg.Visible = false ;
                pnlPowerStat.Visible=pnlPowerKgStat.Visible=false;

                
            } 
            else 
            {
                pnlSlope.Visible=pnlSpeed.Visible = false ;
                pnlSlopeStat.Visible=pnlSpeedStat.Visible = false;
            }

            
            // Only the main graph draws speed; the slope graph shares the same profile, record and
            // scale but not that trace.
            boxSlope.DisplaySpeed = false ;
            box.DisplaySpeed =  true ;

            
            lbTrainingTimeVal.LabelText = "";
            lbTrainingToEndVal.LabelText = ""; 
            pnLVideo.Visible = true;
            lbSectionName.LabelText= "";
            lbSectionProgress.LabelText= "";

            // The start panel offers the video option only when the profile has no downloaded
            // video yet and has both a video brand and a download link.
            pnlStart = new PanelStart(!training.Profile.ContainsDownloadedVideo  && !string.IsNullOrEmpty(training.Profile.VideoBrand)   && !string.IsNullOrEmpty(training.Profile.DownloadLink));
            pnlStart.OnEnd +=new EventHandler(pnlStart_OnEnd);
            pnlStart.OnStart += new EventHandler(pnlStart_OnStart);
            pnlStart.OnVideo += new EventHandler(pnlStart_OnVideo);
            this.Controls.Add(pnlStart);
            // The panel is centred on the current size, and Anchor None keeps it centred when the
            // control is resized.
            pnlStart.Left = (this.Width - pnlStart.Width) / 2 ;
            pnlStart.Top = (this.Height - pnlStart.Height) / 2 ;
            pnlStart.Anchor = AnchorStyles.None;
            pnlStart.BringToFront();
            // Zone lines are drawn for the first user only while the HRZoneLines setting is on;
            // frmSet_OnSettingsChanged switches them later.
            if (SectionTrainingSettings.Default.HRZoneLines)
            {
                box.UserZoneDraw = training.Users[0];
                boxSlope.UserZoneDraw = training.Users[0];
            }

            box.TrainingDisplay = training ;
            boxSlope.TrainingDisplay = training ;
            
            // Only the title changes with the unit system; the values are converted separately
            // when the statistics are formatted.
            if (Program.Units  == ProgramDataUnits.Metric) {
                lbSpeedStatTit.Text = string.Format(Resource.SpeedStatTit, "km/h");
            } else {
                lbSpeedStatTit.Text = string.Format(Resource.SpeedStatTit, "mph");
            }
            // No player exists yet, so this hides btnVideo and shows the scale selector.
            CheckMainVideoMode();
            
            IDeviceBikeProfiled bp = training.Devices[0] as IDeviceBikeProfiled;
            // Gear controls appear only when the device exposes a bike profile, supports gears and
            // the profile runs in running mode. The label shows front and rear counts and a
            // 1-based gear position; for example, front 2, rear 5 and index 3 of 22 gears reads
            // "2-5    4/22".
            if (bp != null && training.Devices[0].SupportGear && training.Profile.SectionsMode == Training.Section.SectionControlType.running)
            {
                
                btnGearDown.Visible = btnGearUp.Visible = lblGear.Visible = true;
                lblGear.LabelText = string.Format( "{0}-{1}    {2}/{3}", new Object[] { bp.BikeProfile.ActualGear.FrontCount,bp.BikeProfile.ActualGear.RearCount,bp.BikeProfile.ActualGerIndex +1,bp.BikeProfile.Gears.Count});

                
            }


            // The compact bottom strip reuses the statistics titles so both places read the same.
            lbDownCadence.Text=lbCadStatTit.Text;
            lbDownHeartrate.Text = lbHrmStatTit.Text;

            // The resize handler only changes anything while the minimized window is open.
            pnlMinmizeContent.Resize+=new EventHandler(pnlMinmizeContent_Resize);
        }

        /// <summary>
        /// While minimized, the compact cadence and heart-rate values are shown only when they fit
        /// left of the disconnected icon, that is, when the icon's Left is greater than the values
        /// panel's Right.
        /// </summary>
        private void pnlMinmizeContent_Resize(object sender, EventArgs e)
        {
            if (frmMin != null)
            {
                lbDownValues.Visible = imgDeviceDisconnected.Left > lbDownValues.Right; 
            }
        }

       

        /// <summary>
        /// Opens the video dialog modally over the main form; its download and select events are
        /// handled by the two methods below.
        /// </summary>
        private void pnlStart_OnVideo(object sender, EventArgs e)
        {
            frmvAdd = new frmVideoAdd(training.Profile);
            frmvAdd.onVideoDownload+=new EventHandler(frmvAdd_onVideoDownload);
            frmvAdd.onVideoSelect+=new EventHandler(frmvAdd_onVideoSelect);
            frmvAdd.ShowDialog(Program.MainForm);

        }

        /// <summary>
        /// Reuses the normal add-media file dialog. If the profile then reports a downloaded video,
        /// the dialog closes and the start panel drops its video option.
        /// </summary>
        private void frmvAdd_onVideoSelect(object sender, EventArgs e)
        {

            btnAddMedia_Click(null, null);
            if (training.Profile.ContainsDownloadedVideo)
            {
                frmvAdd.Close();
                pnlStart.Video = false;
            }
        }

        private void frmvAdd_onVideoDownload(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(training.Profile.DownloadLink)) return ;
            try
            {
                string link = training.Profile.DownloadLink;
                if (!link.ToLower().StartsWith("http://") && !link.ToLower().StartsWith("https://")) link = "http://" + link;
                Process p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = link;
                p.Start();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Moves an open video to the target section's MediaTime when the training skips media; a
        /// sound opened through MCI is not moved.
        /// </summary>
        private void training_OnMediaSkip(object sender, EventArgs e)
        {
            if(player!=null)
            {
                player.Skip((double)training.TargetSection.MediaTime);
            }
        }

        

        /// <summary>
        /// Runs every 100 ms. While the training runs, including while it is paused, focus moves to
        /// btnKeyFocus at most every 10 seconds and the key state is polled. Separately, while the
        /// start panel is still visible and the training has not started, device power above 20 W
        /// starts it, so pedalling alone begins the session.
        /// </summary>
        private void tmrKeyLooker_Tick(object sender, EventArgs e)
        {
            
            if (training.IsRunning)
            {
                if (DateTime.Now.Subtract(lastFocusChange).TotalSeconds > 10)
                {
                    btnKeyFocus.Focus();
                    lastFocusChange = DateTime.Now;
                }
                MakeKeysPressControl();
            }
            if (pnlStart.Visible == true && training.IsRunning == false && training.Devices[0].RealWat >20)
            {
                btnAction_MouseDown(null, null);
            }
        }

        /// <summary>
        /// A single user selection stops any sound or video and points mediaIndex at the chosen
        /// item. The media tick is then run at once, so the item starts without waiting up to a
        /// second. Before the training runs, the tick returns early and only mediaIndex changes.
        /// </summary>
        private void Items_ItemSelectChange(UI.GraphicList.GraphicListItem item)
        {
            // Selections made by tmrMediaCheck_Tick itself are ignored, otherwise marking the
            // playing item would restart it.
            if (mediaChenaging) return ;
            if (listMedia.SelectedItems.Length != 1) return;

            MediaListItem mi= listMedia.SelectedItems[0] as MediaListItem;

            // The sound alias is closed before a new item starts, so two MCI sounds never play at
            // once from this panel.
            if (!string.IsNullOrEmpty(mediaPlayID))
            {
                StringBuilder retMessage = new StringBuilder();
                Training.Section.MCI.mciSendString(string.Format("close {0}",mediaPlayID), retMessage, 0, IntPtr.Zero);
                mediaPlayID = null;
            }
            if (player != null)
            {
                // The player is removed from its parent before disposal. CheckMainVideoMode then
                // shows the graphs and scale controls again, because player is null.
                player.Parent.Controls.Remove(player);
                playerProfile.Dispose();
                player.Dispose();
                player=null;
                playerProfile = null;
                CheckMainVideoMode();
            }
            
            // mediaIndex is the item's current 0-based position in the profile's media list.
            mediaIndex = training.Profile.Media.IndexOf(mi.MediaInfo);

            // The tick starts the item at mediaIndex and advances mediaIndex past it.
            tmrMediaCheck_Tick(null, null);

        }

         
        /// <summary>
        /// Sets enden before training.End, so a finish event raised while ending returns early
        /// instead of showing the end panel. OnFinish is then raised with null event arguments so
        /// the owner can close this panel.
        /// </summary>
        private void CallEnd()
        {
            enden = true;
            training.End();
            if (OnFinish != null) OnFinish(this, null);
        }

        /// <summary>
        /// Handles a finish from the training itself. A minimized layout is restored first so the
        /// graph is back in this panel, whether or not the end was requested through CallEnd.
        /// </summary>
        private void training_onFinished(Training.Training t)
        {
            
            if (frmMin != null)
            {
                btnMinimalize_Click(null, null);
            }

            if (enden) return ;

            // After a natural finish, any open sound and video are closed before the end panel
            // with its repeat and end choices is shown.
            if (!string.IsNullOrEmpty(mediaPlayID))
            {
                StringBuilder retMessage = new StringBuilder();
                Training.Section.MCI.mciSendString(string.Format("close {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                mediaPlayID = null;
            }
            if (player != null)
            {
                player.Parent.Controls.Remove(player);
                player.Dispose();
                playerProfile.Dispose();
                playerProfile = null;
                player = null;
            }
            // The end panel is created and centred once and reused for later finishes after a
            // repeat.
            if (pnlEnd == null)
            {
                pnlEnd = new PanelEnd();
                pnlEnd.OnEnd +=new EventHandler(pnlEnd_OnEnd);
                pnlEnd.OnRepeat += new EventHandler(pnlEnd_OnRepeat); ;
                this.Controls.Add(pnlEnd);
                pnlEnd.Left = (this.Width - pnlEnd.Width) / 2;
                pnlEnd.Top = (this.Height - pnlEnd.Height) / 2;
                pnlEnd.Anchor = AnchorStyles.None;
                
            }
            // Both graphs are redrawn so they show the final state under the end panel.
            box.Invalidate();
            boxSlope.Invalidate();
            pnlEnd.Visible = true;
            pnlEnd.BringToFront();

        }

        /// <summary>
        /// Restarts the same profile: the training repeats, and both graphs reload their sections
        /// before the end panel hides.
        /// </summary>
        private void pnlEnd_OnRepeat(object sender, EventArgs e)
        {
            
            training.Repeat();
            box.ManualSectionsRefresh();
            boxSlope.ManualSectionsRefresh();
            // Only the full-profile scale, index 0, depends on the profile's length. Because the
            // selector already holds that index, the handler is called directly rather than by
            // setting the index.
            if (cmbScale.SelectedIndex == 0)
            {
                cmbScale_SelectedIndexChanged(null, null);
            }
            pnlEnd.Visible = false;
            CheckMainVideoMode();
        }

        private void pnlEnd_OnEnd(object sender, EventArgs e)
        {
            CallEnd();
        }

        /// <summary>
        /// Hides the disconnected overlay when the device reconnects; each time update also
        /// re-applies the current status.
        /// </summary>
        void SectionTrainingProgressPanel_DeviceConnected(GeneralDevice dev)
        {
            imgDeviceDisconnected.Visible = lbDeviceDisconnected.Visible = false;
        }

        /// <summary>
        /// Shows the overlay as soon as the device reports a disconnect, without waiting for the
        /// next time update.
        /// </summary>
        void SectionTrainingProgressPanel_DeviceDisconnected(GeneralDevice dev)
        {
            imgDeviceDisconnected.Visible = lbDeviceDisconnected.Visible = true;
        }

        /// <summary>
        /// btnVideo is visible only while a player exists. The video is shown in front, with the
        /// scale selector hidden, only when the video main-view setting is on and a player exists;
        /// in every other case the graphs and selector are shown. btnVideo is brought to the front
        /// last so the player never covers it.
        /// </summary>
        private void CheckMainVideoMode()
        {
            btnVideo.Visible = player != null ;
            if (SectionTrainingSettings.Default.MainViewVideo && player != null)
            {
                player.Visible = true;
                lbScale.Visible = cmbScale.Visible = false;
                player.BringToFront();
            }
            else
            {
                if (player != null)
                {
                    player.Visible = false;
                }
                lbScale.Visible = cmbScale.Visible = true;
            }
            btnVideo.BringToFront();
        }

        /// <summary>
        /// Maps device buttons onto the panel's handlers. Before the training runs, any button goes
        /// to btnAction_MouseDown, which starts it; after that, each button is switched by its
        /// kind.
        /// </summary>
        void SectionTrainingProgressPanel_ButtonClick(GeneralDevice dev, DeviceButton button)
        {
            if (!training.IsRunning)
            {
                btnAction_MouseDown(null, null);
                return ;
            }
            switch (button)
            {
                // Resistance-up and plus buttons raise resistance; down, minus and the left remote
                // button lower it.
                case DeviceButton.ResistanceUpButton:
                case DeviceButton.ElitePlus:
                    training.AddResistance();
                    break;
                case DeviceButton.ResistanceDownButton:
                case DeviceButton.EliteMinus:
                case DeviceButton.RemoteControlLeft:
                    training.SubsractResistance();
                    break;
                // The middle remote button toggles between video and graphs when that is possible,
                // otherwise it pauses or resumes.
                case DeviceButton.RemoteControlMiddle:
                    if (btnVideo.Visible)
                    {
                        btnVideo_Click(null, null);
                    }
                    else
                    {
                        btnAction_MouseDown(null, null);
                    }
                    break;
                // All pause, resume, start, stop and OK style buttons share the single toggle, so
                // each press flips between paused and running.
                case DeviceButton.PauseWorkoutButton:
                case DeviceButton.ResumeWorkoutButton:
                case DeviceButton.CyclusLeft:
                case DeviceButton.CyclusRight:
                case DeviceButton.RunningStopButton:
                case DeviceButton.RunningStartButton:
                case DeviceButton.CyclusOK:
                    btnAction_MouseDown(null, null);
                    break;
                case DeviceButton.EndWorkoutButton:
                    btnEnd_MouseDown(null, null);
                    break;
                // The interval button and the long right-remote press both skip to the next
                // section.
                case DeviceButton.IntervalButton:
                case DeviceButton.RemoteControlRightLong:
                    btnSkipSection_MouseDown(null, null);
                    break;
                // When the gear controls are visible, the gear buttons shift gears; otherwise they
                // change resistance. The short right-remote press then adds resistance, and
                // without gears it skips a section.
                case DeviceButton.GearUpButton:
                    if (btnGearUp.Visible)
                    {
                        btnGearUp_Click(null, null);
                    }else{
                        training.AddResistance();
                    }
                    break;
                case DeviceButton.RemoteControlRight:
                    if (btnGearUp.Visible)
                    {
                        training.AddResistance();
                    }
                    else
                    {
                        btnSkipSection_MouseDown(null, null);
                    }
                    break;
                case DeviceButton.GearDownButton:
                    if (btnGearUp.Visible)
                    {
                        btnGearDown_Click(null, null);
                    }
                    else
                    {
                        training.SubsractResistance();
                    }
                        break;
            }
        }

        /// <summary>
        /// Start and End on the start panel reuse the normal handlers, so the same confirmation and
        /// start rules apply.
        /// </summary>
        private void pnlStart_OnStart(object sender, EventArgs e)
        {
            btnAction_MouseDown(this, null);
        }

        private void pnlStart_OnEnd(object sender, EventArgs e)
        {
            btnEnd_MouseDown(this, null);
        }
        
        /// <summary>
        /// Polls key state instead of handling key events, because focus is moved to btnKeyFocus
        /// and the keys must work whatever control is focused. When the training is not running,
        /// any key starts it. Otherwise each key group calls the same handler as the matching
        /// device button.
        /// </summary>
        private void MakeKeysPressControl()
        {
            if (!training.IsRunning)
            {
                if (UI.TrainingUI.KeyBoard.KeyboardControl.IsAnyKeyPressed())
                {
                    btnAction_MouseDown(null, null);
                }
                return; 
            }
           // Minus shifts a gear down when the device has a gear-capable bike profile, otherwise
           // it lowers resistance. Unlike the constructor's gear controls, this check does not
           // need running mode.
           if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_SUBTRACT))
            {
                IDeviceBikeProfiled bp = training.Devices[0] as IDeviceBikeProfiled;
                if (bp != null && training.Devices[0].SupportGear )
                {
                    btnGearDown_Click(null, null);
                }
                else
                {
                    SectionTrainingProgressPanel_ButtonClick(null, DeviceButton.ResistanceDownButton);
                }
            }
            // Plus mirrors minus: gear up when gears are supported, otherwise more resistance.
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_ADD))
            {
                IDeviceBikeProfiled bp = training.Devices[0] as IDeviceBikeProfiled;
                if (bp != null && training.Devices[0].SupportGear )
                {
                    btnGearUp_Click(null, null);
                }
                else
                {
                    SectionTrainingProgressPanel_ButtonClick(null, DeviceButton.ResistanceUpButton);
                }
            }
            // Down arrow, numpad 2 and S lower resistance; up arrow, numpad 8 and W raise it.
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_DOWN) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_NUMPAD2) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_S))
            {
                SectionTrainingProgressPanel_ButtonClick(null, DeviceButton.ResistanceDownButton);
            }
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_UP) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_NUMPAD8) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_W))
            {
                SectionTrainingProgressPanel_ButtonClick(null, DeviceButton.ResistanceUpButton);
            }
            // Enter or R toggle the video view; btnVideo_Click returns at once when btnVideo is
            // hidden, so these keys do nothing without a player.
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_RETURN) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_R))
            {
                    btnVideo_Click(null, null);
                
            }
            // Right arrow, numpad 6 and D skip the section; Space, numpad 7 and P pause or resume.
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_RIGHT) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_NUMPAD6) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_D))
            {
                btnSkipSection_MouseDown(null, null);

            }
            if (UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_SPACE) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_NUMPAD7) ||
                UI.TrainingUI.KeyBoard.KeyboardControl.GeyKeyDownStatus(UI.TrainingUI.KeyBoard.NativeImport.VirtualKeyStates.VK_P))
            {
                btnAction_MouseDown(null,null);
            }
        }

        /// <summary>
        /// Per-update refresh. It formats current device values, the target comparison, elapsed and
        /// remaining time, record statistics, section progress and zones, and it autopauses on low
        /// power. The mini profile gets the ride time even when the training is not running;
        /// everything after the running check needs a running training.
        /// </summary>
        private void training_onTrainingTimeChanged(Training.Training t)
        {
            if (playerProfile != null)
            {
                playerProfile.RideTime = (float)training.RunningTime.TotalSeconds;

            }
            if (!t.IsRunning) return;

            // LITE Code - time limitation
            if (!enden && Program.Distribution == ProgramDistribution.Lite)
            {
                // The limit is 1200 seconds of running time, that is 20 minutes. CallEnd runs
                // first and sets enden, so the dialog appears once and later updates skip this
                // check.
                if (t.RunningTime.TotalSeconds > 1200)
                {
                    CallEnd();
                    RENVEVIADialog dial = new RENVEVIADialog();
                    dial.DialogButtonsFormat = RENVEVIADialogButton.OK;
                    dial.DialogHelpText = Resource.TrainingLimitationHelp;
                    dial.DialogText = Resource.TrainingLimitationText;
                    dial.DialogTitle = Resource.TrainingLimitationTitle;
                    dial.Text = Resource.TrainingLimitationTitle;
                    dial.ShowDialog();
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                
                    return ;
                }
            }

            

            // Slope is a fraction shown as a percent, so 0.045 reads "4.5 %". Speed is multiplied
            // by 3.6 as from m/s to km/h, so 5 reads "18.0 km/h"; for English units that km/h
            // value is then converted.
            lbSlopeVal.LabelText = string.Format("{0:0.0} %", t.Devices[0].Slope * 100);
            if (Program.Units == ProgramDataUnits.Metric)
            {
                lbSpeedVal.LabelText = string.Format("{0:0.0} km/h", t.Devices[0].Speed*3.6f);
            }
            else
            {
                lbSpeedVal.LabelText = string.Format("{0:0.0} mph", ProgramDataUnit.ConvertLenghtUnit(t.Devices[0].Speed * 3.6f, ProgramDataUnits.Metric, ProgramDataUnits.English));
            }
            // Power per kilogram uses the first user's weight; for example, 240 W at 80 kg shows
            // "3.00 W/kg".
            float watperkg = t.Devices[0].RealWat / t.Users[0].Weight;
            lbWatKgVal.LabelText =string.Format("{0:0.00} W/kg", watperkg);
            lbWatVal.LabelText = string.Format("{0:0} W", t.Devices[0].RealWat);
            lbCadVal.LabelText = string.Format("{0:0} rpm", t.Devices[0].Cadence);
            lbDownCadenceVal.LabelText = t.Devices[0].Cadence.ToString();
            lbDownHeartRateVal.LabelText = t.Devices[0].HeartRate.ToString();
            imgWatEquel.Visible = true;

            // In the power modes and the cardio mode, the marker shows "equal" when the measured
            // value is within 20 of the target, an up arrow when it is above, and a down arrow
            // when it is below. In power mode the target is Value1 in watts.
            if (training.Profile.SectionsMode == Training.Section.SectionControlType.power)
            {
                lbWatMe.LabelText = string.Format("{0:0}", t.Devices[0].RealWat);
                lbWatProf.LabelText = training.TargetSection.Value1.ToString("0");
                if (Math.Abs(t.Devices[0].RealWat - training.TargetSection.Value1) < 20)
                {
                    imgWatEquel.BackgroundImage = Resource.it_equal;
                }
                else
                {
                    if (t.Devices[0].RealWat > training.TargetSection.Value1)
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_up;
                    }
                    else
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_down;
                    }
                }
            } else if (training.Profile.SectionsMode == Training.Section.SectionControlType.powerWeight)
            {
                lbWatMe.LabelText = string.Format("{0:0}", t.Devices[0].RealWat);
                // In power-per-weight mode the target is Value1 times the user's weight; for
                // example, 3.0 at 70 kg gives 210 W.
                double val = training.TargetSection.Value1 * training.Users[0].Weight;
                lbWatProf.LabelText = val.ToString("0");
                if (Math.Abs(t.Devices[0].RealWat-val) < 20)
                {
                    imgWatEquel.BackgroundImage = Resource.it_equal;
                }
                else
                {
                    if (t.Devices[0].RealWat > val )
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_up;
                    }
                    else
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_down;
                    }
                }
            } else if (training.Profile.SectionsMode == Training.Section.SectionControlType.cardio)
            {
                // In cardio mode heart rate is compared with Value1 in bpm, using the same 20-unit
                // tolerance as the power modes.
                lbWatMe.LabelText = string.Format("{0:0}", t.Devices[0].HeartRate );
                double val = training.TargetSection.Value1 ;
                lbWatProf.LabelText = val.ToString("0");
                if (Math.Abs(t.Devices[0].HeartRate - val) < 20)
                {
                    imgWatEquel.BackgroundImage = Resource.it_equal;
                }
                else
                {
                    if (t.Devices[0].HeartRate > val)
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_up;
                    }
                    else
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_down;
                    }
                }
            }
            else if (training.Profile.SectionsMode == Training.Section.SectionControlType.ftp)
            {
                lbWatMe.LabelText = string.Format("{0:0}", t.Devices[0].RealWat);
                // In FTP mode Value1 is a percent of the user's FTP; for example, 90 with an FTP
                // of 250 gives a target of 225 W.
                double val = training.TargetSection.Value1 * ((training.Users[0].FTP)/100d);
                lbWatProf.LabelText = val.ToString("0");
                if (Math.Abs(t.Devices[0].RealWat-val) < 20)
                {
                    imgWatEquel.BackgroundImage = Resource.it_equal;
                }
                else
                {
                    if (t.Devices[0].RealWat > val )
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_up;
                    }
                    else
                    {
                        imgWatEquel.BackgroundImage = Resource.it_arrow_down;
                    }
                }
            }
            else if (training.Profile.SectionsMode == Training.Section.SectionControlType.running)
            {
                // In running mode the target Value1 is shown with one decimal and a "%" unit, and
                // the comparison marker is hidden.
                lbWatMe.LabelText = string.Format("{0:0}", t.Devices[0].RealWat);
                double val = training.TargetSection.Value1;
                lbWatProf.LabelText = val.ToString("0.0");
                label3.Text = "%";
                imgWatEquel.Visible = false;
                   
             }


            lbHrmVal.LabelText = string.Format("{0:0} bpm", t.Devices[0].HeartRate);
            // Times are rendered by adding whole seconds to a fixed midnight and formatting as
            // HH:mm:ss; for example, 3725.4 s rounds to 3725 and reads 01:02:05. The remaining
            // time is the profile length minus the running time.
            lbTrainingTimeVal.LabelText = new DateTime(1900, 1, 1, 0, 0, 0, 0).Add(TimeSpan.FromSeconds(Math.Round(t.RunningTime.TotalSeconds))).ToString("HH:mm:ss");
            lbTrainingToEndVal.LabelText = new DateTime(1900, 1, 1, 0, 0, 0, 0).Add(TimeSpan.FromSeconds(Math.Round(training.Profile.Sections.ProfileLenght-t.RunningTime.TotalSeconds))).ToString("HH:mm:ss");

            // For zoomed scales the graph follows the record. The ideal offset puts the record's
            // end mid-window: a 1000 s record at a 600 s scale gives 700. The offset moves only
            // when the graph is ahead of that, or lags by more than a quarter of the scale (150 s
            // here), so the view jumps in steps instead of on every update.
            if (cmbScale.SelectedIndex > 0)
            {
                double newoffset = training.Records[0].RecordLengh.TotalSeconds  - (box.Scale / 2);
                if (newoffset < 0) newoffset = 0;
                if (box.OffSet > newoffset || newoffset - box.OffSet > box.Scale/4)
                {
                    box.OffSet = newoffset;
                    boxSlope.OffSet = newoffset;
                }
            }

            // Statistics come from the first record's samples. A missing attribute leaves its
            // labels unchanged, except energy, which shows "-".
            TrainingRecord rec = training.Records[0];
            TrainingRecordSample pow = rec.Samples.GetSampleByAtribute(RecordAtributeType.Power);
            TrainingRecordSample pow2 = rec.Samples.GetSampleByAtribute(RecordAtributeType.WatKG);
            TrainingRecordSample spd = rec.Samples.GetSampleByAtribute(RecordAtributeType.Speed);
            TrainingRecordSample cad = rec.Samples.GetSampleByAtribute(RecordAtributeType.RPM);
            TrainingRecordSample hrm = rec.Samples.GetSampleByAtribute(RecordAtributeType.HeartRate);
            TrainingRecordSample slope = rec.Samples.GetSampleByAtribute(RecordAtributeType.Inclination);

            if (pow != null)
            {
                lbPowerStatMax.LabelText = string.Format("{0:0}", pow.Values.Maximum);
                lbPowerStatAvg.LabelText = string.Format("{0:0}", Math.Round(pow.Values.Average, 0));

                // Energy is the average power times the sample count divided by 1000; this equals
                // kilojoules when samples are one second apart. For example, 200 W over 1800
                // samples gives 360 KJ. The value is also written, truncated, to the record's
                // WorkKJ.
                double WattCal = pow.Values.Average * pow.Values.Count / 1000;
                lbCalVal.LabelText = string.Format("{0:0} KJ", WattCal);
                training.Records[0].WorkKJ = (int)WattCal;
            }
            else
            {
                lbCalVal.LabelText = "-";
            }
            if (pow2 != null)
            {
                lbPowerKgStatMax.LabelText = string.Format("{0:0.00}", pow2.Values.Maximum);
                lbPowerKgStatAvg.LabelText = string.Format("{0:0.00}", pow2.Values.Average);
            }
            if (spd != null)
            {
                if (Program.Units == ProgramDataUnits.Metric)
                {
                    lbSpeedStatMax.LabelText = string.Format("{0:0.0}", spd.Values.Maximum * 3.6);
                    lbSpeedStatAvg.LabelText = string.Format("{0:0.00}", spd.Values.Average * 3.6);
                }
                else
                {
                    lbSpeedStatMax.LabelText = string.Format("{0:0.0}", ProgramDataUnit.ConvertLenghtUnit((float)spd.Values.Maximum * 3.6f, ProgramDataUnits.Metric, ProgramDataUnits.English));
                    lbSpeedStatAvg.LabelText = string.Format("{0:0.00}", ProgramDataUnit.ConvertLenghtUnit((float)spd.Values.Average * 3.6f, ProgramDataUnits.Metric, ProgramDataUnits.English));
                }
            }
            if (cad != null)
            {
                lbCadStatMax.LabelText = string.Format("{0:0}", cad.Values.Maximum);
                lbCadStatAvg.LabelText = string.Format("{0:0}", cad.Values.Average);
            }
            if (hrm != null)
            {
                lbHrmStatMax.LabelText = string.Format("{0:0}", hrm.Values.Maximum);
                lbHrmStatAvg.LabelText = string.Format("{0:0}", hrm.Values.Average);
            }
            if (slope != null)
            {
                lbSlopeStatMax.LabelText = string.Format("{0:0.0}", slope.Values.Maximum);
                lbSlopeStatAvg.LabelText = string.Format("{0:0.00}", slope.Values.Average);
            }

            // The section name is the section's own text, or a default numbered from 1 by its
            // position.
            int ind =  training.Profile.Sections.IndexOf(training.TargetSection);
            double secCount = 0;
            if (string.IsNullOrEmpty(training.TargetSection.Text))
            {
                lbSectionName.LabelText = string.Format(Resource.SectionName, ind + 1);
            }
            else
            {
                lbSectionName.LabelText = training.TargetSection.Text;
            }
            
            // The end of the target section is the sum of all section lengths up to and including
            // it, and the remaining time is that end minus TargetTime. With lengths 300 and 600
            // and the second section as target, the end is 900; at a TargetTime of 650 the label
            // shows 00:04:10.
            for (int i = 0; i < ind; i++)
            {
                secCount += training.Profile.Sections[i].Lenght;
            }
            secCount += training.TargetSection.Lenght;

            
            TimeSpan reaming = TimeSpan.FromSeconds(secCount - training.TargetTime);
                       
            DateTime text = new DateTime(1900, 1, 1, 0, 0, 0).Add(reaming);
            
            
            // The target is labelled per mode. In slope mode Value2 is shown as speed and Value1
            // as slope percent, and the speed is unit-converted for English units.
            switch (training.Profile.SectionsMode)
            {
                case Training.Section.SectionControlType.cardio:
                    lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, training.TargetSection.Value1.ToString("0")+ " BMP");
                    break ;
                case Training.Section.SectionControlType.power:
                    lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, training.TargetSection.Value1.ToString("0") + " W");
                    break;
                case Training.Section.SectionControlType.powerWeight:
                    lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, training.TargetSection.Value1.ToString("0.00") + " W/Kg");
                    break;
                case Training.Section.SectionControlType.ftp:
                    lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text , training.TargetSection.Value1.ToString("0") + " % FTP");
                    break;
                case Training.Section.SectionControlType.running:
                    lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, training.TargetSection.Value1.ToString("0.0") + "%");
                    break;
                case Training.Section.SectionControlType.slope:
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, string.Format("{0:0.0} km/h {1:0.0}", training.TargetSection.Value2, training.TargetSection.Value1) + " %");
                    }
                    else
                    {
                        lbSectionProgress.LabelText = string.Format(Resource.SectionProgress, text, string.Format("{0:0.0} km/h {1:0.0}",ProgramDataUnit.ConvertLenghtUnit((float) training.TargetSection.Value2,ProgramDataUnits.Metric,ProgramDataUnits.English), training.TargetSection.Value1) + " %");
                    }
                    break;

            }

           


            // Finds the first heart-rate zone whose border is at least the current heart rate,
            // capped at the last zone. With borders 120, 140, 160 and 180 and a heart rate of 150,
            // the index is 2 and the resource key is "HRMZone_3_ShortName". The loop reads
            // Zones[i3] before testing the count, so the profile needs at least one zone.
            Data.User.User us = training.Users[0];
            int i3 = 0;
            while (t.Devices[0].HeartRate > us.TrainingProfiles.DefaultHRMProfile.Zones[i3].BorderValue && i3 < us.TrainingProfiles.DefaultHRMProfile.Zones.Count - 1)
            {
                i3++;
            }
            // The short zone name is wrapped in brackets with "HR " removed, and it takes the
            // zone's colour.
            lbHrmZone.Text = string.Format("( {0} )", User.Resource.ResourceManager.GetString(string.Format("HRMZone_{0}_ShortName", i3 + 1))).Replace("HR ", "");
            lbHrmZone.ForeColor = us.TrainingProfiles.DefaultHRMProfile.Zones[i3].Color;

            int i4 = 0;
            // The power zone is picked the same way from the default power profile, using keys
            // "WATZone_n_ShortName" without removing anything.
            while (t.Devices[0].RealWat > us.TrainingProfiles.DefaultWatProfile.Zones[i4].BorderValue && i4 < us.TrainingProfiles.DefaultWatProfile.Zones.Count - 1)
            {
                i4++;
            }
            lbWatZone.Text = string.Format("( {0} )", User.Resource.ResourceManager.GetString(string.Format("WATZone_{0}_ShortName", i4 + 1)));
            lbWatZone.ForeColor = us.TrainingProfiles.DefaultWatProfile.Zones[i4].Color;

            imgDeviceDisconnected.Visible = lbDeviceDisconnected.Visible = training.Devices[0].DeviceStatus != TalroDorDevice.CONNECTION_STATUS.Connected;
            

            // The video overlay shows the current instruction text, or an empty string when there
            // is none.
            if (player != null)
            {
                if (training.CurrentInstruction == null)
                {
                    player.InstructionText = "";
                }
                else
                {
                    player.InstructionText = training.CurrentInstruction.Text;
                }
            }

            // Autopause: at 5 W or less while not paused, and more than 10 seconds after the last
            // pause event, the toggle pauses the training. autopaused is set only after the call,
            // because btnAction_MouseDown clears it. tmrMediaCheck_Tick resumes once power rises
            // above 5 W.
            if (training.Devices[0].RealWat <= 5 && !training.Paused)
            {
                if (DateTime.Now.Subtract(lastAutopause).TotalSeconds > 10)
                {
                    btnAction_MouseDown(null, null);
                    autopaused = true;
                    lastAutopause = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Toggles pause on the training directly, without the pause panel, button text or player
        /// changes that btnAction_MouseDown makes.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (training.Paused)
            {
                training.Resume() ;
            }
            else
            {
                training.Pause();
            }
        }

        /// <summary>
        /// Maps the scale choice to a window in seconds: 0 is the profile length (1800 when there
        /// is no profile), and 1 to 6 are 60, 600, 1800, 3600, 7200 and 18000. The slope graph
        /// always copies the main graph's scale.
        /// </summary>
        private void cmbScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cmbScale.SelectedIndex)
            {
                case 0:
                    if (training.Profile != null)
                    {
                        box.Scale = training.Profile.Sections.ProfileLenght;
                    }
                    else
                    {
                        box.Scale = 1800;
                    }
                    break ;
                case 1 :
                    box.Scale = 60 ;
                    break;
                case 2 :
                    box.Scale = 600 ;
                    break;
                case 3 :
                    box.Scale = 1800;
                    break;
                case 4:
                    box.Scale = 3600;
                    break;
                case 5:
                    box.Scale = 7200;
                    break;
                case 6:
                    box.Scale = 18000;
                    break;
            }
            boxSlope.Scale = box.Scale;
            // A zoomed view starts centred on the record's current end, for example offset 700 for
            // a 1000 s record at 600; the full view starts at 0.
            if (cmbScale.SelectedIndex > 0)
            {
                double newoffset = training.Records[0].RecordLengh.TotalSeconds - (box.Scale / 2);
                if (newoffset < 0) newoffset = 0;
                box.OffSet = boxSlope.OffSet = newoffset;
            }
            else
            {
                box.OffSet = boxSlope.OffSet = 0;
            }
        }

        /// <summary>
        /// Runs every second, but only while the training runs. It resumes after an autopause,
        /// keeps an open sound in step with the pause state, and starts the next media item when
        /// nothing is playing.
        /// </summary>
        private void tmrMediaCheck_Tick(object sender, EventArgs e)
        {
            if (!training.IsRunning) return;

            // Resuming here resets lastAutopause, so the low-power check waits another 10 seconds
            // before pausing again.
            if (training.Devices[0].RealWat > 5 && training.Paused && autopaused)
            {
                btnAction_MouseDown(null, null);
                autopaused = false;
                lastAutopause = DateTime.Now;
            }

            // The MCI mode reply is read into a 100-character buffer. While the training is paused
            // a playing sound is paused; while it runs a paused sound is resumed. A sound that is
            // neither playing nor paused is closed and cleared, so the next tick starts the
            // following item.
            if (!string.IsNullOrEmpty(mediaPlayID))
            {
                StringBuilder retMessage = new StringBuilder();
                Training.Section.MCI.mciSendString(string.Format("status {0} mode", mediaPlayID), retMessage, 100, IntPtr.Zero);
                if (training.Paused) {
                    if (retMessage.ToString().ToLower().Contains("playing"))
                    {
                         Training.Section.MCI.mciSendString(string.Format("pause {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                    }
                } else {
                    if ( retMessage.ToString().ToLower().Contains("paused"))
                    {
                         Training.Section.MCI.mciSendString(string.Format("play {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                    }
                    else if (!retMessage.ToString().ToLower().Contains("playing"))
                    {
                        Training.Section.MCI.mciSendString(string.Format("close {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                        mediaPlayID = null;
                        pnlMedia.Visible= true;
                    }

                }
            }
            else
            {
                // A shown video blocks the next item until player_OnFinish, a list change or
                // removal clears player.
                if (player!= null) return ;
                // Past the last item, playback restarts from the first item only when that item is
                // not a video; otherwise it stays past the end. Either way the list selection is
                // cleared and the media panel shown.
                if (mediaIndex >= training.Profile.Media.Count)
                {
                    if (training.Profile.Media.Count > 0)
                    {
                        if (training.Profile.Media[0].MediaType != Training.Section.SectionMediaType.Video)
                        {
                            mediaIndex = 0;
                        }
                    }
                    foreach (MediaListItem i in listMedia.Items)
                    {
                        i.Selected = false;
                    }
                    pnlMedia.Visible = true;
                    
                    return;
                }
                // Set before the list selection changes below and cleared after it, so
                // Items_ItemSelectChange ignores those updates.
                mediaChenaging = true;
                Training.Section.SectionProfileMediaInfo info = training.Profile.Media[mediaIndex];
                

                if (info.MediaType == Training.Section.SectionMediaType.Sound)
                {
                    // Sounds play through an MCI alias kept in mediaPlayID; the file path is
                    // quoted so paths with spaces open.
                    int i = Training.Section.MCI.GetPlayID();
                    
                    mediaPlayID = "MED" + i.ToString();

                    StringBuilder returnMessage = new StringBuilder();
                    Training.Section.MCI.mciSendString(string.Format("open \"{0}\" alias {1}", info.FilePath, mediaPlayID), returnMessage, 0, IntPtr.Zero);
                    pnlMedia.Visible = true;
                    Training.Section.MCI.mciSendString(string.Format("play {0}", mediaPlayID), returnMessage, 0, IntPtr.Zero);
                }
                else
                {

                    // A video gets a player with the mini profile docked 70 px high at its bottom,
                    // placed over the body.
                    player = new Video.VideoPlayerControlable(info.FilePath) ;
                    playerProfile = new SectionMiniProfile(training.Profile);
                    player.Controls.Add(playerProfile);
                    playerProfile.Dock = DockStyle.Bottom ;
                    playerProfile.Height = 70;
                    playerProfile.Visible = true;
                    
                    pnlTabBody.Controls.Add(player);
                    // The player is placed at imagePanel3's location and is as wide as the graphs
                    // frame. Its height works out so its bottom edge sits 5 px above the bottom of
                    // pnlGraphsBounding: imagePanel3.Top plus this height equals
                    // pnlGraphsBounding.Bottom minus 5.
                    player.Size = new Size(pnlGraphsBounding.Width, pnlGraphsBounding.Height + imagePanel3.Height + pnlGraphsBounding.Top - imagePanel3.Bottom-5);
                    player.Location = imagePanel3.Location;
                    player.OnFinish += new EventHandler(player_OnFinish);
                    CheckMainVideoMode();

                    // When the current section has a media time, the new video jumps there at
                    // once, just as a media skip would.
                    if (training.TargetSection != null)
                    {
                        if (training.TargetSection.MediaTime > 0)
                        {
                            training_OnMediaSkip(training.TargetSection, null);
                        }

                    }

                }

                // Marks the started item in the list, then advances mediaIndex to the following
                // item.
                foreach (MediaListItem i in listMedia.Items)
                {
                    i.Selected = i.MediaInfo == info;
                }
                mediaChenaging = false;
                mediaIndex++;

            }
        }

        /// <summary>
        /// Detaches the finished player and clears the field, so the graphs return and the next
        /// tick can start the following item.
        /// </summary>
        private void player_OnFinish(object sender, EventArgs e)
        {

            player.Parent.Controls.Remove(player);
            
            player = null;
            CheckMainVideoMode();
           
        }

        /// <summary>
        /// Re-applies the zone-line setting to both graphs and refreshes the main view after the
        /// settings dialog reports a change.
        /// </summary>
        private void frmSet_OnSettingsChanged(object sender, EventArgs e)
        {
            if (SectionTrainingSettings.Default.HRZoneLines)
            {
                box.UserZoneDraw = training.Users[0];
                boxSlope.UserZoneDraw = training.Users[0];
            }
            else
            {
                box.UserZoneDraw = null;
                boxSlope.UserZoneDraw = null;
            }

            CheckMainVideoMode();
        }

        /// <summary>
        /// Removes the single selected item. Playback stops first, then the item leaves both the
        /// list and the profile, and the tick starts whatever now sits at mediaIndex.
        /// </summary>
        private void btnRemoveMedia_Click(object sender, EventArgs e)
        {
            if (listMedia.SelectedItems.Length != 1) return;

            MediaListItem mi = listMedia.SelectedItems[0] as MediaListItem;
            if (!string.IsNullOrEmpty(mediaPlayID))
            {
                StringBuilder retMessage = new StringBuilder();
                Training.Section.MCI.mciSendString(string.Format("close {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                mediaPlayID = null;
            }
            if (player != null)
            {
                player.Parent.Controls.Remove(player);
                playerProfile.Dispose();
                playerProfile = null;
                player.Dispose();
                player = null;
                CheckMainVideoMode();
            }

            listMedia.Items.Remove(mi);
            training.Profile.Media.Remove(mi.MediaInfo);
            tmrMediaCheck_Tick(null, null);

        }

        /// <summary>
        /// Opens the file under a temporary "tst" alias only to read its length in milliseconds,
        /// then closes it. Whole seconds are kept, so a reply of "185400" becomes 185; a reply that
        /// cannot be parsed gives 0. The item is appended to the profile and listed with its
        /// 1-based position.
        /// </summary>
        private void AddSound(string f)
        {
            
            StringBuilder returnMessage = new StringBuilder();
            int i = Training.Section.MCI.GetPlayID();
            string playID = "tst" + i.ToString();
            
            Training.Section.MCI.mciSendString(string.Format("open \"{0}\" alias {1}", f, playID), returnMessage, 0, IntPtr.Zero);
            
            Training.Section.MCI.mciSendString(string.Format("set {0} time format ms",playID),returnMessage, 0, IntPtr.Zero);
            Training.Section.MCI.mciSendString(string.Format("status {0} length", playID), returnMessage, 100, IntPtr.Zero);
            int length = 0;
            int.TryParse(returnMessage.ToString(), out length);
            length = length / 1000;
            Training.Section.MCI.mciSendString(string.Format("close {0}", playID), returnMessage, 0, IntPtr.Zero);

            Training.Section.SectionProfileMediaInfo m = new Training.Section.SectionProfileMediaInfo((double)length, f, Training.Section.SectionMediaType.Sound);
            training.Profile.Media.Add(m);
            listMedia.Items.Add(new MediaListItem(m, training.Profile.Media.IndexOf(m) + 1));
        }

        /// <summary>
        /// Same length probe as AddSound, but the item is stored as a video, so tmrMediaCheck_Tick
        /// will show it in an embedded player.
        /// </summary>
        private void AddVideo(string f)
        {
            
            StringBuilder returnMessage = new StringBuilder();
            int i = Training.Section.MCI.GetPlayID();
            string playID = "tst" + i.ToString();
            
            Training.Section.MCI.mciSendString(string.Format("open \"{0}\" alias {1}", f, playID), returnMessage, 0, IntPtr.Zero);
            
            Training.Section.MCI.mciSendString(string.Format("set {0} time format ms", playID), returnMessage, 0, IntPtr.Zero);
            Training.Section.MCI.mciSendString(string.Format("status {0} length", playID), returnMessage, 100, IntPtr.Zero);
            int length = 0;
            int.TryParse(returnMessage.ToString(), out length);
            length = length / 1000;
            Training.Section.MCI.mciSendString(string.Format("close {0}", playID), returnMessage, 0, IntPtr.Zero);

            Training.Section.SectionProfileMediaInfo m = new Training.Section.SectionProfileMediaInfo((double)length, f, Training.Section.SectionMediaType.Video);
            training.Profile.Media.Add(m);
            listMedia.Items.Add(new MediaListItem(m, training.Profile.Media.IndexOf(m) + 1));
        }

        /// <summary>
        /// Allows several files at once. A cancelled dialog leaves FileNames empty and returns. Any
        /// extension containing "mp3" or "wav" is added as a sound, and every other file as a
        /// video.
        /// </summary>
        private void btnAddMedia_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = Editor.Resource.OpenFileMediaFilter;
            d.Title = Editor.Resource.OpenFileMediaTilte;
            d.Multiselect = true;
            d.ShowDialog();
            if (d.FileNames.Length == 0) return;

            foreach (string f in d.FileNames)
            {
                FileInfo fi = new FileInfo(f);
                if (fi.Extension.ToLower().Contains("mp3"))
                {
                    AddSound(f);
                }
                else if (fi.Extension.ToLower().Contains("wav"))
                {
                    AddSound(f);
                }
                else
                {
                    AddVideo(f);
                }
            }  
        }

        /// <summary>
        /// dialEnd guards against a second request. Confirmation is asked only when some running
        /// time has passed and the training has not finished; otherwise the training ends at once.
        /// Any answer other than Yes disposes the dialog and keeps training, and the main form is
        /// brought back to the front after the modal dialog.
        /// </summary>
        private void btnEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (dialEnd != null) return;
            if (training.RunningTime.TotalSeconds > 0 && !training.Finished)
            {
                
                dialEnd = new RENVEVIADialog();
                dialEnd.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                dialEnd.DialogText = Resource.EndConfirmText;
                dialEnd.DialogTitle = Resource.EndConfirmTitle;
                dialEnd.Text = Resource.EndConfirmTitle;
                dialEnd.DialogHelpText = Resource.EndConfirmHelp;
                dialEnd.ShowDialog(Program.MainForm);
                Program.MainForm.BringToFront();
                Program.MainForm.Focus();
                Program.MainForm.Activate();
                if (dialEnd.DialogResult != System.Windows.Forms.DialogResult.Yes)
                {
                    dialEnd.Dispose();
                    dialEnd = null;
                    return;
                }
                dialEnd = null;
            }


            CallEnd();
        }

        /// <summary>
        /// Central start, pause and resume toggle; the start overlay is hidden first on every path.
        /// While running and not paused, it shows the pause panel (created and centred on first
        /// use), resets the autopause state, and pauses the training and any video. While paused,
        /// it hides the panel and resumes both.
        /// </summary>
        private void btnAction_MouseDown(object sender, MouseEventArgs e)
        {
            pnlStart.Visible = false;
            if (training.IsRunning)
            {
                if (!training.Paused)
                {
                    //pause
                    if (pnlPause == null)
                    {
                        pnlPause = new PanelPause();
                        pnlPause.OnEnd +=new EventHandler(pnlPause_OnEnd);
                        pnlPause.OnResume+=new EventHandler(pnlPause_OnResume);
                        this.Controls.Add(pnlPause);
                        pnlPause.Left = (this.Width - pnlPause.Width) / 2;
                        pnlPause.Top = (this.Height - pnlPause.Height) / 2;
                        pnlPause.Anchor = AnchorStyles.None;
                    }
                    pnlPause.Visible = true;
                    pnlPause.BringToFront();

                    lastAutopause = DateTime.Now;
                    autopaused = false;

                    training.Pause();
                    btnAction.Text = Resource.ActionResume;
                    if (player != null) player.Pause();
                }
                else
                {
                    
                    if (pnlPause != null)
                    {
                        pnlPause.Visible = false;
                    }
                    
                    lastAutopause = DateTime.Now;
                    autopaused = false;

                    training.Resume();
                    btnAction.Text = Resource.ActionPause;
                    if (player != null) player.Play();
                }
            }
            else
            {
                // Before the first start the device control mode is chosen: Slope for running
                // profiles, Wat for every other mode.
                if (pnlPause != null)
                {
                    pnlPause.Visible = false;
                }
                if (training.Profile.SectionsMode != Training.Section.SectionControlType.running)
                {
                    training.Devices[0].ControlMode = ControlModeType.Wat;
                }
                else
                {
                    training.Devices[0].ControlMode = ControlModeType.Slope;
                }
                training.Start();
                btnAction.Text = Resource.ActionPause;
            }
        }

        private void pnlPause_OnEnd(object sender, EventArgs e)
        {
            btnEnd_MouseDown(this, null);
        }

        /// <summary>
        /// The autopause state is cleared before the toggle; since the training is paused at this
        /// point, the toggle resumes it.
        /// </summary>
        private void pnlPause_OnResume(object sender, EventArgs e)
        {
            lastAutopause = DateTime.Now;
            autopaused = false;
            btnAction_MouseDown(this, null);
        }

        /// <summary>
        /// The section name is updated from the index taken before SkipSection. The TargetSection
        /// read after the skip gets the length TargetTime minus the summed lengths before that old
        /// index, plus 1. For example, 300 s of earlier sections and a TargetTime of 420 give 121.
        /// </summary>
        private void btnSkipSection_MouseDown(object sender, MouseEventArgs e)
        {
            if (!training.IsRunning) return;

            int ind = training.Profile.Sections.IndexOf(training.TargetSection);
            double secCount = 0;
            lbSectionName.LabelText = string.Format(Resource.SectionName, ind + 1);
           
            training.SkipSection();
            
            for (int i = 0; i < ind; i++)
            {
                secCount += training.Profile.Sections[i].Lenght;
            }

            training.TargetSection.Lenght = training.TargetTime - secCount + 1;
            
        }

        /// <summary>
        /// frmSet guards against opening the settings twice; the dialog is modal over the main
        /// form, and the field is cleared once it closes.
        /// </summary>
        private void btnSettings_MouseDown(object sender, MouseEventArgs e)
        {
            if (frmSet!= null) return;
            
            frmSet = new frmSectionTrainingSettings();
            frmSet.OnSettingsChanged+= new EventHandler(frmSet_OnSettingsChanged);
            frmSet.ShowDialog(Program.MainForm);
            Program.MainForm.BringToFront();
            Program.MainForm.Focus();
            Program.MainForm.Activate();
            frmSet = null;
        }

        /// <summary>
        /// Flips the saved main-view choice and labels the button with the other view: while video
        /// is the main view the text offers the graph.
        /// </summary>
        private void btnVideo_Click(object sender, EventArgs e)
        {
            if (!btnVideo.Visible) return ;
            SectionTrainingSettings.Default.MainViewVideo=!SectionTrainingSettings.Default.MainViewVideo;
            SectionTrainingSettings.Default.Save();
            if(SectionTrainingSettings.Default.MainViewVideo)
            {
                btnVideo.Text = UI.TrainingUI.Section.Resource.ShowGraph;
            }
            else
            {
                btnVideo.Text = UI.TrainingUI.Section.Resource.ShowVideo;
            }
            CheckMainVideoMode();
        }

        /// <summary>
        /// Minimizing moves the main graph and the bottom control strip into a small window and
        /// hides the main form. Restoring moves both back and disposes the window; they are removed
        /// from it first because disposing a form also disposes the controls it still contains.
        /// </summary>
        private void btnMinimalize_Click(object sender, EventArgs e)
        {
            if (frmMin == null)
            {
                frmMin = new frmMinimizeWindow();
                frmMin.FormClosed+=new FormClosedEventHandler(frmMin_FormClosed);
                lbDownValues.Visible = imgDeviceDisconnected.Left > lbDownValues.Right;
                pnlDown.Controls.Remove(pnlMinmizeContent);
                splitter.Panel1.Controls.Remove(box);
                frmMin.pnlDown.Controls.Add(pnlMinmizeContent);
                frmMin.pnlBody.Controls.Add(box);
                box.Dock= DockStyle.Fill ;
                pnlMinmizeContent.Dock=DockStyle.Fill;
                Program.MainForm.Visible = false;
                frmMin.Show();
                btnMinimalize.Text = Resource.TrainingMaximalize ;
            }else
            {
                lbDownValues.Visible = false;
                frmMin.pnlDown.Controls.Remove(pnlMinmizeContent);
                frmMin.pnlBody.Controls.Remove(box);
                splitter.Panel1.Controls.Add(box);
                pnlDown.Controls.Add(pnlMinmizeContent);
                pnlMinmizeContent.Dock=DockStyle.Fill;
                box.Dock= DockStyle.Fill ;
                frmMin.Dispose();
                frmMin = null;
                Program.MainForm.Visible = true;
                btnMinimalize.Text = Resource.TrainingMinimalize;
            }
        }

        /// <summary>
        /// Closing the small window by its frame runs the same restore path as the button.
        /// </summary>
        private void frmMin_FormClosed(object sender, FormClosedEventArgs e)
        {
            btnMinimalize_Click(null,null);
        }

        /// <summary>
        /// Gear shifts go through the device's bike profile and refresh the gear label in the same
        /// format as the constructor; without gear support nothing happens.
        /// </summary>
        private void btnGearDown_Click(object sender, EventArgs e)
        {
            
            
            IDeviceBikeProfiled bp = training.Devices[0] as IDeviceBikeProfiled;
            if (bp != null && training.Devices[0].SupportGear)
            {
                bp.BikeProfile.GerDown();
                lblGear.LabelText = string.Format("{0}-{1}    {2}/{3}", new Object[] { bp.BikeProfile.ActualGear.FrontCount, bp.BikeProfile.ActualGear.RearCount, bp.BikeProfile.ActualGerIndex + 1, bp.BikeProfile.Gears.Count });
            }
        }

        private void btnGearUp_Click(object sender, EventArgs e)
        {

            
            IDeviceBikeProfiled bp = training.Devices[0] as IDeviceBikeProfiled;
            if (bp != null && training.Devices[0].SupportGear)
            {
                bp.BikeProfile.GearUp();
                lblGear.LabelText = string.Format("{0}-{1}    {2}/{3}", new Object[] { bp.BikeProfile.ActualGear.FrontCount, bp.BikeProfile.ActualGear.RearCount, bp.BikeProfile.ActualGerIndex + 1, bp.BikeProfile.Gears.Count });

                
            }
        }

        /// <summary>
        /// Stops the key timer and unsubscribes the three device handlers. Clearing handlerClick
        /// makes that step run only once across repeated Dispose calls. Any open sound alias is
        /// closed before the designer components and the base control are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (tmrKeyLooker != null)
            {
                tmrKeyLooker.Enabled = false;
                tmrKeyLooker.Dispose();
                tmrKeyLooker = null;
            }
            if (training.Devices.Length > 0 && handlerClick != null)
            {
                training.Devices[0].ButtonClick -= handlerClick;
                training.Devices[0].DeviceDisconnected -= handlerDisconnect ;
                training.Devices[0].DeviceConnected -= handlerConnect ;
                handlerClick = null ;
            }
            if (!string.IsNullOrEmpty(mediaPlayID))
            {
                StringBuilder retMessage = new StringBuilder();
                Training.Section.MCI.mciSendString(string.Format("close {0}", mediaPlayID), retMessage, 0, IntPtr.Zero);
                mediaPlayID = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised by CallEnd with null event arguments once the training has been ended from this
        /// panel.
        /// </summary>
        public event EventHandler OnFinish;
    }
}
