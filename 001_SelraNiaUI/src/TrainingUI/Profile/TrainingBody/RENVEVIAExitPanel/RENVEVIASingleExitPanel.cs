/*
 * Shows the steps after a ride one at a time inside one black host: an optional race result, then
 * the ride figures, then optional track passage and track rating steps. Each step panel fills the
 * host, and its OnContinue builds the next step before the current panel is removed and disposed.
 * Program settings can skip passage and rating, and some tracks end right after the figures. After
 * the last step the host disposes itself, and its Dispose override tears down whichever step panel
 * is still attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Device;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// Панель с шагами по окончании заезда
    /// </summary>
    public class RENVEVIASingleExitPanel : GraphicControl
    {
        GeneralDevice device;
        /// <summary>
        /// Оценка прохождения трека
        /// </summary>
        RENVEVIAExitPanelTrackPassage pnlPassage;
        /// <summary>
        /// Рейтинг трека
        /// </summary>
        RENVEVIAExitPanelTrackRating pnlRating;
        /// <summary>
        /// Результаты гонки
        /// </summary>
        RENVEVIAExitPanelResult pnlRaceResult;
        /// <summary>
        /// Данные: дистанция, скорость, время, мощность, сгоревшие каллории
        /// </summary>
        RENVEVIAExitPanelValues pnlVals;
        ProfileTraining training;
        private IContainer components;

        public RENVEVIASingleExitPanel(
            ProfileTraining trn, 
            GeneralDevice device)
        {
            this.training = trn;
            this.device = device;

            InitializeComponent();

            // Only local races (against a virtual friend or the AI) start with the result step;
            // other rides go straight to the figures.
            if (trn.ProfileTrainingType == ProfileTrainingType.LocalRace)
            {
                pnlRaceResult = new RENVEVIAExitPanelResult(trn, device);
                pnlRaceResult.OnContinue += new EventHandler(pnlRaceResult_OnContinue);
                Controls.Add(pnlRaceResult);
                pnlRaceResult.Dock = DockStyle.Fill;
                pnlRaceResult.BringToFront();
                return;
            }

            pnlVals = new RENVEVIAExitPanelValues(training, device);
            Controls.Add(pnlVals);
            pnlVals.Dock = DockStyle.Fill;
            pnlVals.BringToFront();
            pnlVals.OnContinue += new EventHandler(pnlVals_OnContinue);
        }

        /// <summary>
        /// Переход от результата гонки на значения
        /// </summary>
        void pnlRaceResult_OnContinue(object sender, EventArgs e)
        {
            // The figures panel is added and brought to front before the result panel is removed,
            // so the host is never left empty between steps.
            pnlVals = new RENVEVIAExitPanelValues(training, device);
            Controls.Add(pnlVals);
            pnlVals.Dock = DockStyle.Fill;
            pnlVals.BringToFront();
            pnlVals.OnContinue += new EventHandler(pnlVals_OnContinue);

            Controls.Remove(pnlRaceResult);
            pnlRaceResult.Dispose();
            pnlRaceResult = null;
        }

     

        /// <summary>
        /// Посчитаны и выведены все результаты(время, скорость, каллории)
        /// </summary>
        void pnlVals_OnContinue(object sender, EventArgs e)
        {
           
            // For RLVTrack or IsLocalNew tracks the ride ends after the figures; Dispose also
            // removes pnlVals, so no passage or rating step appears.
            if (training.Track.RLVTrack || training.Track.IsLocalNew)
            {
                this.Dispose();
                return;
            }

            //Пользователь может выбрать опцию не тратить на это время
            if (ProgramSettings.Default.DefaultPass == 1)
            {
                // DefaultPass 1 asks the user; the passage panel's OnContinue leads on to the
                // rating step.
                pnlPassage = new RENVEVIAExitPanelTrackPassage(training, device);
                Controls.Add(pnlPassage);
                pnlPassage.Dock = DockStyle.Fill;
                pnlPassage.BringToFront();
                pnlPassage.OnContinue += 
                    new EventHandler(pnlPassage_OnContinue);
               
            }
            else
            {
                // Any other DefaultPass sets the first record without asking: 0 means passed, any
                // other value, for example 2, means not passed.
                if (ProgramSettings.Default.DefaultPass == 0)
                {
                    ((Training.Training)training).Records[0].TrackPassage = true;
                }
                else
                {
                    ((Training.Training)training).Records[0].TrackPassage = false;
                }
                // Called synchronously, so if the rating is also skipped, this host is already
                // disposed when the call returns.
                pnlPassage_OnContinue(null, null);
            }

            // Needed because the chain above may have run Dispose, which nulls pnlVals: with
            // DefaultPass 0 and DefaultRating 1, Dispose runs before this point.
            if (pnlVals != null)
            {
                Controls.Remove(pnlVals);
                pnlVals.Dispose();
                pnlVals = null;
            }
        }

        /// <summary>
        /// Перехватчик перехода от панели прохождения трека к панели рейтинга
        /// </summary>
        void pnlPassage_OnContinue(
            object sender, EventArgs e)
        {
            // DefaultRating 0 shows the rating panel; any other value skips the rating and ends
            // the ride.
            if (ProgramSettings.Default.DefaultRating == 0)
            {
                pnlRating = new RENVEVIAExitPanelTrackRating(training, device);
                Controls.Add(pnlRating);
                pnlRating.Dock = DockStyle.Fill;
                pnlRating.BringToFront();
                pnlRating.OnContinue +=
                    new EventHandler(pnlRating_OnContinue);
            }
            else
            {
                pnlRating_OnContinue(null, null);
            }
            // Null when the passage step was skipped and never built, or when Dispose already ran
            // on the skip-rating path.
            if (pnlPassage != null)
            {
                Controls.Remove(pnlPassage);
                pnlPassage.Dispose();
                pnlPassage = null;
            }
        }

        /// <summary>
        /// Панель сохранения и рейтинга
        /// </summary>
        void pnlRating_OnContinue(object sender, EventArgs e)
        {
            // Null when the rating step was skipped; either way the host then disposes itself to
            // end the sequence.
            if (pnlRating != null)
            {
                Controls.Remove(pnlRating);
                pnlRating.Dispose();
                pnlRating = null;
            }

            Dispose();
        }

        /// <summary>
        /// Lets the host be disposed from any step; each field is nulled so the handlers' later
        /// null checks see the panel as gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (pnlRaceResult != null)
            {
                Controls.Remove(pnlRaceResult);
                pnlRaceResult.Dispose();
                pnlRaceResult = null;
            }
            if (pnlVals != null)
            {
                Controls.Remove(pnlVals);
                pnlVals.Dispose();
                pnlVals = null;
            }
            if (pnlPassage != null)
            {
                Controls.Remove(pnlPassage);
                pnlPassage.Dispose();
                pnlPassage = null;
            }
            if (pnlRating != null)
            {
                Controls.Remove(pnlRating);
                pnlRating.Dispose();
                pnlRating = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Step panels docked to Fill take the 794 by 538 area inside the 20-pixel padding.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.Black;
            this.Name = "singleExitPanel";
            this.Padding = new Padding(20);
            this.Size = new Size(794, 538);
            this.ResumeLayout(false);
        }
    }
}
