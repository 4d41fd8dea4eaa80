/*
 * Previews an automatic elevation smoothing of a track and hands the result back only on Save. The
 * constructor computes before-statistics from the track's points, restores the stored smoothing
 * choice and slider value from ProgramSettings, and shows the before profile. btSmooth_Click
 * passes the grade and level sliders to SmoothTool.OptimalizeAuto, recomputes the after-statistics
 * from the returned points and enables Save. btSave_Click puts the previewed track into the field
 * that OptimizedTrack returns. Because the radio and slider handlers update one another and
 * ProgramSettings, assigning control values in code has the same effects as the user doing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Data;
using Data.Track;
using SelraNia.UI;
using SelraNia.UI.TrackEditorUI.RouteOptimalize;

namespace SelraNia.UI.TrackEditorUI.RouteOptimalize
{
	/// <summary>
	/// Shows elevation statistics of a track before and after smoothing. A preview replaces
	/// nothing; only Save swaps the track. The slider and checkbox handlers write user settings as
	/// they change.
	/// </summary>
	public class frmRouteOptimalizeDialog : Form
	{
		/// <summary>
		/// Input track until Save replaces it with the preview; OptimizedTrack returns the same
		/// field.
		/// </summary>
		public Track trackToOptimize;

		protected global::SelraNia.UI.Panels.ImagePanel pnlTabBody;

		protected global::SelraNia.UI.Panels.GraphicPanel imgHelp;

		protected global::System.Windows.Forms.Label lbHelp;

		private global::System.Windows.Forms.GroupBox groupBox3;

		private global::System.Windows.Forms.Label lbPointsValue;

		private global::System.Windows.Forms.Label lbDistanceValue;

		private global::System.Windows.Forms.CheckBox chkDeletePoints;

		/// <summary>
		/// Median distance in metres, 5 to 1000; its handler only relabels lbDistanceValue.
		/// </summary>
		private global::System.Windows.Forms.TrackBar trackDistance;

		/// <summary>
		/// Median point count, 2 to 50; its handler also stores the value in ProgramSettings.
		/// </summary>
		private global::System.Windows.Forms.TrackBar trackPoints;

		private global::System.Windows.Forms.RadioButton chkMedianDistance;

		private global::System.Windows.Forms.RadioButton chkMedianPoints;

		private global::System.Windows.Forms.Button btCancel;

		private global::System.Windows.Forms.Button btSave;

		private global::System.Windows.Forms.Button btSmooth;

		private global::System.Windows.Forms.Label lbTrackeBefore_title;

		private global::System.Windows.Forms.Label lbTrackAfter_title;

		private global::System.Windows.Forms.GroupBox groupBox2;

		private global::System.Windows.Forms.Label lbA_Slope_MIN;

		private global::System.Windows.Forms.Label lbA_Slope_MAX;

		private global::System.Windows.Forms.Label lbA_Slope_AVG;

		private global::System.Windows.Forms.Label lbA_Descending;

		private global::System.Windows.Forms.Label lbA_Ascending;

		private global::System.Windows.Forms.Label lbA_Distance;

		private global::System.Windows.Forms.Label label7;

		private global::System.Windows.Forms.Label label8;

		private global::System.Windows.Forms.Label label9;

		private global::System.Windows.Forms.Label label10;

		private global::System.Windows.Forms.Label label11;

		private global::System.Windows.Forms.Label label12;

		private global::System.Windows.Forms.GroupBox groupBox1;

		private global::System.Windows.Forms.Label lbB_Slope_Min;

		private global::System.Windows.Forms.Label lbB_Slope_Max;

		private global::System.Windows.Forms.Label lbB_Slope_Avg;

		private global::System.Windows.Forms.Label lbB_Descending;

		private global::System.Windows.Forms.Label lbB_Ascending;

		private global::System.Windows.Forms.Label lbB_Distance;

		private global::System.Windows.Forms.Label label6;

		private global::System.Windows.Forms.Label label5;

		private global::System.Windows.Forms.Label label4;

		private global::System.Windows.Forms.Label label3;

		private global::System.Windows.Forms.Label label2;

		private global::System.Windows.Forms.Label label1;

		private global::System.ComponentModel.IContainer components;

		/// <summary>
		/// Holds the previewed track; Save takes its Track, which a failed preview sets to null.
		/// </summary>
		private global::SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBox trkProfile_after;

		private global::SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBox trkProfile_before;

		private global::System.Windows.Forms.Label lbError;

		/// <summary>
		/// Allowed grade in tenths of a percent, 10 to 500, kept equal to upGrade times ten.
		/// </summary>
		private global::System.Windows.Forms.TrackBar trGrade;

		private global::System.Windows.Forms.RadioButton chkAutoSmooth;

		private global::System.Windows.Forms.Label lbGrade;

		/// <summary>
		/// Smoothing level 1 to 7, turned into maxDiff in btSmooth_Click.
		/// </summary>
		private global::System.Windows.Forms.TrackBar trLevel;

		private global::System.Windows.Forms.Label lbLevelTit;

		private global::System.Windows.Forms.Label lbAllowedGrade;

		/// <summary>
		/// The same grade in percent with one decimal, 1.0 to 50.0.
		/// </summary>
		private global::System.Windows.Forms.NumericUpDown upGrade;

		private global::System.Windows.Forms.Label label14;

		private global::System.Windows.Forms.Label label13;

		public frmRouteOptimalizeDialog(Track trackToOptimize)
		{
			this.trackToOptimize = trackToOptimize;
			// Attaches the ValueChanged and CheckedChanged handlers, so every later assignment to
			// those controls in this constructor runs them.
			InitializeComponent();
			// The statistics below read the parameter, which this call takes by ref and may
			// reassign. The field set above keeps the reference that was passed in, and the
			// profile box and OptimizedTrack use the field.
			SmoothTool.CheckAndFixBeginOfRoute(ref trackToOptimize);
			// Overrides the designer value of 500 and fires trGrade_ValueChanged, which moves
			// upGrade to 25.0 and fills lbGrade.
			trGrade.Value = 250;
			// Seeds for the running max and min. With fewer than two points the loop never runs,
			// and these seeds are what get formatted.
			double maxSlope = double.MinValue;
			double avgSlope = 0.0;
			double minSlope = double.MaxValue;
			double slopeValue = 0.0;
			double slopeLengthSum = 0.0;
			// An empty point list takes the else branch, which leaves the six before-labels blank
			// instead of showing the seeds.
			if (trackToOptimize.AltitudePoints.Count > 0)
			{
				for (int i = 1; i < trackToOptimize.AltitudePoints.Count; i++)
				{
					// One slope per pair of consecutive points, so n points give n − 1 slopes.
					slopeValue = Utils.GetSlopeValue(trackToOptimize.AltitudePoints[i - 1].Distance, trackToOptimize.AltitudePoints[i].Distance, trackToOptimize.AltitudePoints[i - 1].Altitude, trackToOptimize.AltitudePoints[i].Altitude);
					maxSlope = Math.Max(slopeValue, maxSlope);
					minSlope = Math.Min(slopeValue, minSlope);
					// Sum of slope times segment length. Divided by total distance, it gives a
					// length-weighted mean: 100 m at 2 % and 300 m at 6 % give (200 + 1800) / 400
					// = 5 %. A zero Distance makes the average NaN or infinite.
					slopeLengthSum += (trackToOptimize.AltitudePoints[i].Distance - trackToOptimize.AltitudePoints[i - 1].Distance) * slopeValue;
				}
				avgSlope = slopeLengthSum / trackToOptimize.Distance;
				// Anything but Metric takes the imperial branch.
				if (Program.Units == ProgramDataUnits.Metric)
				{
					// Distance is held in metres and shown in kilometres: 12340 m shows as 12.34
					// km, with the current culture's decimal separator.
					double distance = trackToOptimize.Distance;
					distance /= 1000.0;
					lbB_Distance.Text = distance.ToString("0.00") + " km";
					lbB_Ascending.Text = trackToOptimize.Ascent.ToString("0.00") + " m";
					lbB_Descending.Text = trackToOptimize.Descent.ToString("0.00") + " m";
					lbB_Slope_Avg.Text = avgSlope.ToString("0.00") + " %";
					lbB_Slope_Max.Text = maxSlope.ToString("0.00") + " %";
					lbB_Slope_Min.Text = minSlope.ToString("0.00") + " %";
				}
				else
				{
					double distance = trackToOptimize.Distance;
					distance /= 1000.0;
					// Imperial length converts from kilometres and heights from metres, both
					// passed as float.
					distance = ProgramDataUnit.ConvertLenghtUnit((float)distance, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbB_Distance.Text = distance.ToString("0.00") + " mils";
					distance = ProgramDataUnit.ConvertHeightUnit((float)trackToOptimize.Ascent, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbB_Ascending.Text = distance.ToString("0.00") + " ft";
					distance = ProgramDataUnit.ConvertHeightUnit((float)trackToOptimize.Descent, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbB_Descending.Text = distance.ToString("0.00") + " ft";
					// Slopes are percentages, so they are shown the same in both unit systems.
					lbB_Slope_Avg.Text = avgSlope.ToString("0.00") + " %";
					lbB_Slope_Max.Text = maxSlope.ToString("0.00") + " %";
					lbB_Slope_Min.Text = minSlope.ToString("0.00") + " %";
				}
			}
			else
			{
				lbB_Distance.Text = "";
				lbB_Ascending.Text = "";
				lbB_Descending.Text = "";
				lbB_Slope_Avg.Text = "";
				lbB_Slope_Max.Text = "";
				lbB_Slope_Min.Text = "";
			}
			// The after-side stays blank until a preview succeeds.
			lbA_Distance.Text = "";
			lbA_Ascending.Text = "";
			lbA_Descending.Text = "";
			lbA_Slope_AVG.Text = "";
			lbA_Slope_MAX.Text = "";
			lbA_Slope_MIN.Text = "";
			switch (ProgramSettings.Default.SmoothAlgoritm)
			{
			// These cases match what the CheckedChanged handlers store: 1 is points median, 2 is
			// distance median, anything else is auto. Setting Checked fires those handlers, which
			// write the setting back.
			case 1:
				chkMedianPoints.Checked = true;
				trackPoints.Enabled = true;
				// The bounds are strict, so a stored value equal to Minimum or Maximum is skipped
				// and the slider keeps its designer value of 3. TrackBar.Value throws outside its
				// range, so values must be filtered before assignment.
				if (trackPoints.Minimum < ProgramSettings.Default.SmoothAlgorithm_var_value && trackPoints.Maximum > ProgramSettings.Default.SmoothAlgorithm_var_value)
				{
					// Fires trackPoints_ValueChanged, which writes the same value back to settings.
					trackPoints.Value = ProgramSettings.Default.SmoothAlgorithm_var_value;
					lbPointsValue.Text = trackPoints.Value.ToString() + " " + Resource.Points;
				}
				break;
			case 2:
			{
				chkMedianDistance.Checked = true;
				trackDistance.Enabled = true;
				int smoothAlgorithm_var_value = ProgramSettings.Default.SmoothAlgorithm_var_value;
				if (trackDistance.Minimum < smoothAlgorithm_var_value && trackDistance.Maximum > smoothAlgorithm_var_value)
				{
					if (Program.Units == ProgramDataUnits.Metric)
					{
						trackDistance.Value = smoothAlgorithm_var_value;
						lbDistanceValue.Text = trackDistance.Value.ToString() + " m";
					}
					else
					{
						// The slider is in metres in both unit systems; only the label converts,
						// going through kilometres.
						trackDistance.Value = smoothAlgorithm_var_value;
						// A stored 500 goes in as 0.5 km and is shown with three decimals.
						lbDistanceValue.Text = ProgramDataUnit.ConvertLenghtUnit((float)(smoothAlgorithm_var_value / 1000.0), ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.000") + " mil";
					}
				}
				break;
			}
			default:
				chkAutoSmooth.Checked = true;
				// Called directly so the setting is written and the grade label is filled even if
				// checking the box raised no event.
				chkAutoSmooth_CheckedChanged(null, null);
				trGrade_ValueChanged(null, null);
				break;
			}
			// If this changes the box, its handler writes the same value straight back.
			chkDeletePoints.Checked = ProgramSettings.Default.Smooth_deletepoints;
			trkProfile_before.Track = this.trackToOptimize;
		}

		/// <summary>
		/// After Save this is the smoothed track; otherwise it is the track passed to the
		/// constructor.
		/// </summary>
		public Track OptimizedTrack => trackToOptimize;

		/// <summary>
		/// Each click passes the field trackToOptimize, which only Save replaces, so every preview
		/// is given the same track object and never an earlier preview.
		/// </summary>
		private void btSmooth_Click(object sender, EventArgs e)
		{
			double AscentAfterSmooth = 0.0;
			double DescentAfterSmooth = 0.0;
			double AvgSlopeAfterSmooth = 0.0;
			double MaxSlopeAfterSmooth = 0.0;
			double MinSlopeAfterSmooth = 0.0;
			// Fallback only. trLevel's designer range is 1 to 7, so every position maps to a case;
			// level 3, the designer default, gives 50.
			int maxDiff = 100;
			// The levels follow a 1, 2, 5 series (10, 20, 50, 100, 200, 500, 1000), so each step
			// roughly doubles or halves maxDiff.
			switch (trLevel.Value)
			{
			case 1:
				maxDiff = 10;
				break;
			case 2:
				maxDiff = 20;
				break;
			case 3:
				maxDiff = 50;
				break;
			case 4:
				maxDiff = 100;
				break;
			case 5:
				maxDiff = 200;
				break;
			case 6:
				maxDiff = 500;
				break;
			case 7:
				maxDiff = 1000;
				break;
			}
			// Only trGrade and trLevel reach the smoothing call; the median radio buttons decide
			// only which error text appears below. The grade goes in as a fraction: slider 250
			// shows 25.0 % and passes 0.25.
			Track track = SmoothTool.OptimalizeAuto(trackToOptimize, trGrade.Value / 1000.0, maxDiff, out MaxSlopeAfterSmooth, out MinSlopeAfterSmooth, out AvgSlopeAfterSmooth, out AscentAfterSmooth, out DescentAfterSmooth);
			// Null means the smoother produced no track; the else branch shows an error and clears
			// the after-side.
			if (track != null)
			{
				// The after profile takes the smoothed track before the statistics are recomputed
				// from it.
				trkProfile_after.Track = track;
				double slopeLengthSum = 0.0;
				// The out values are discarded and recomputed from the returned points, so the
				// after-slopes use the same per-segment formula as the before-slopes.
				MaxSlopeAfterSmooth = double.MinValue;
				MinSlopeAfterSmooth = double.MaxValue;
				AscentAfterSmooth = 0.0;
				DescentAfterSmooth = 0.0;
				// With fewer than two points the loop adds nothing, and the seeds reach the labels
				// unchanged, as in the constructor.
				if (track.AltitudePoints.Count > 0)
				{
					for (int i = 1; i < track.AltitudePoints.Count; i++)
					{
						double slopeValue = Utils.GetSlopeValue(track.AltitudePoints[i - 1].Distance, track.AltitudePoints[i].Distance, track.AltitudePoints[i - 1].Altitude, track.AltitudePoints[i].Altitude);
						MaxSlopeAfterSmooth = Math.Max(slopeValue, MaxSlopeAfterSmooth);
						MinSlopeAfterSmooth = Math.Min(slopeValue, MinSlopeAfterSmooth);
						slopeLengthSum += (track.AltitudePoints[i].Distance - track.AltitudePoints[i - 1].Distance) * slopeValue;
						// Equal altitudes fall into the ascent branch and add zero.
						if (track.AltitudePoints[i - 1].Altitude > track.AltitudePoints[i].Altitude)
						{
							// Rises and drops sum separately: altitudes 100, 110, 105 give 10 m
							// ascent and 5 m descent.
							DescentAfterSmooth += track.AltitudePoints[i - 1].Altitude - track.AltitudePoints[i].Altitude;
						}
						else
						{
							AscentAfterSmooth += track.AltitudePoints[i].Altitude - track.AltitudePoints[i - 1].Altitude;
						}
					}
				}
				// Weighted by segment length like the before average, so the two columns compare
				// directly.
				AvgSlopeAfterSmooth = slopeLengthSum / track.Distance;
				if (Program.Units == ProgramDataUnits.Metric)
				{
					double distance = track.Distance;
					distance /= 1000.0;
					lbA_Distance.Text = distance.ToString("0.00") + " km";
					lbA_Ascending.Text = AscentAfterSmooth.ToString("0.00") + " m";
					lbA_Descending.Text = DescentAfterSmooth.ToString("0.00") + " m";
					lbA_Slope_AVG.Text = AvgSlopeAfterSmooth.ToString("0.00") + " %";
					lbA_Slope_MAX.Text = MaxSlopeAfterSmooth.ToString("0.00") + " %";
					lbA_Slope_MIN.Text = MinSlopeAfterSmooth.ToString("0.00") + " %";
				}
				else
				{
					double distance = track.Distance;
					distance /= 1000.0;
					distance = ProgramDataUnit.ConvertLenghtUnit((float)distance, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbA_Distance.Text = distance.ToString("0.00") + " mils";
					distance = ProgramDataUnit.ConvertHeightUnit((float)AscentAfterSmooth, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbA_Ascending.Text = distance.ToString("0.00") + " ft";
					distance = ProgramDataUnit.ConvertHeightUnit((float)DescentAfterSmooth, ProgramDataUnits.Metric, ProgramDataUnits.English);
					lbA_Descending.Text = distance.ToString("0.00") + " ft";
					lbA_Slope_AVG.Text = AvgSlopeAfterSmooth.ToString("0.00") + " %";
					lbA_Slope_MAX.Text = MaxSlopeAfterSmooth.ToString("0.00") + " %";
					lbA_Slope_MIN.Text = MinSlopeAfterSmooth.ToString("0.00") + " %";
				}
				// Save is enabled on each successful preview and disabled on each failure.
				lbError.Visible = false;
				btSave.Enabled = true;
			}
			else
			{
				lbError.Visible = true;
				// Points median checked shows BadAlgorithm; any other choice, auto included, shows
				// TooSmallDistance.
				if (chkMedianPoints.Checked)
				{
					lbError.Text = Resource.BadAlgorithm;
				}
				else
				{
					lbError.Text = Resource.TooSmallDistance;
				}
				// Save is disabled below because the after profile no longer holds a track.
				trkProfile_after.Track = null;
				lbA_Distance.Text = "";
				lbA_Ascending.Text = "";
				lbA_Descending.Text = "";
				lbA_Slope_AVG.Text = "";
				lbA_Slope_MAX.Text = "";
				lbA_Slope_MIN.Text = "";
				btSave.Enabled = false;
			}
		}

		private void btSave_Click(object sender, EventArgs e)
		{
			// Replaces the field with the previewed track; callers read it back through
			// OptimizedTrack after DialogResult.OK.
			trackToOptimize = trkProfile_after.Track;
			// DialogResult is set before Close so a ShowDialog caller receives OK.
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void trackPoints_ValueChanged(object sender, EventArgs e)
		{
			// Runs on every slider move, programmatic ones included, so the stored setting follows
			// the slider immediately.
			ProgramSettings.Default.SmoothAlgorithm_var_value = trackPoints.Value;
			lbPointsValue.Text = trackPoints.Value.ToString() + " " + Resource.Points;
		}

		/// <summary>
		/// Each median handler unchecks the other box and calls the other handler with null. That
		/// handler sees its own box unchecked and only disables its slider, so the recursion stops
		/// after one step.
		/// </summary>
		private void chkMedianPoints_CheckedChanged(object sender, EventArgs e)
		{
			if (chkMedianPoints.Checked)
			{
				chkMedianDistance.Checked = false;
				trackPoints.Enabled = true;
				ProgramSettings.Default.SmoothAlgoritm = 1;
				chkMedianDistance_CheckedChanged(null, null);
			}
			else
			{
				// Unchecking stores nothing; the button that became checked writes its own number.
				trackPoints.Enabled = false;
			}
		}

		private void chkMedianDistance_CheckedChanged(object sender, EventArgs e)
		{
			if (chkMedianDistance.Checked)
			{
				chkMedianPoints.Checked = false;
				trackDistance.Enabled = true;
				ProgramSettings.Default.SmoothAlgoritm = 2;
				chkMedianPoints_CheckedChanged(null, null);
			}
			else
			{
				trackDistance.Enabled = false;
			}
		}

		private void chkDeletePoints_CheckedChanged(object sender, EventArgs e)
		{
			ProgramSettings.Default.Smooth_deletepoints = chkDeletePoints.Checked;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			// The field is left as passed in, so OptimizedTrack returns the input track.
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void trackDistance_ValueChanged_1(object sender, EventArgs e)
		{
			// Formats through Utils.FormatDistance, while the constructor builds this label itself
			// for the same value.
			lbDistanceValue.Text = Utils.FormatDistance(trackDistance.Value, Program.Units);
		}

		/// <summary>
		/// The three radio buttons share groupBox3 and uncheck one another, so this also runs when
		/// another choice is made, and it disables trGrade.
		/// </summary>
		private void chkAutoSmooth_CheckedChanged(object sender, EventArgs e)
		{
			if (chkAutoSmooth.Checked)
			{
				trGrade.Enabled = true;
				// 0 marks auto; the constructor treats any stored value other than 1 or 2 the same
				// way.
				ProgramSettings.Default.SmoothAlgoritm = 0;
			}
			else
			{
				trGrade.Enabled = false;
			}
		}

		private void trGrade_ValueChanged(object sender, EventArgs e)
		{
			// The label is written inside this check too, so it stays unset until upGrade exists.
			if (!(upGrade == null))
			{
				// These checks stop the two handlers from updating each other forever. trGrade 250
				// sets upGrade to 25.0, and upGrade's handler then sees 25.0 × 10 = 250 and does
				// not write back.
				if (upGrade.Value != trGrade.Value / 10.0m)
				{
					// Decimal division keeps tenths exactly: 255 gives 25.5. The ranges line up,
					// 10 to 500 against 1.0 to 50.0, so this assignment stays in range.
					upGrade.Value = trGrade.Value / 10.0m;
				}
				lbGrade.Text = $"{trGrade.Value / 10.0:0.0} %";
			}
		}

		private void upGrade_ValueChanged(object sender, EventArgs e)
		{
			if (!(trGrade == null) && trGrade.Value != upGrade.Value * 10m)
			{
				// 12.3 becomes 123; the cast drops any fraction past the first decimal.
				trGrade.Value = (int)(upGrade.Value * 10m);
			}
		}

		/// <summary>
		/// Frees the designer components when they exist; base.Dispose always runs afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the control ranges the code above relies on: trLevel 1 to 7 (default 3), trGrade 10
		/// to 500, trackPoints 2 to 50, trackDistance 5 to 1000.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(frmRouteOptimalizeDialog));
			this.pnlTabBody = new global::SelraNia.UI.Panels.ImagePanel();
			this.trkProfile_after = new global::SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBox();
			this.lbError = new global::System.Windows.Forms.Label();
			this.imgHelp = new global::SelraNia.UI.Panels.GraphicPanel();
			this.lbHelp = new global::System.Windows.Forms.Label();
			this.groupBox3 = new global::System.Windows.Forms.GroupBox();
			this.lbGrade = new global::System.Windows.Forms.Label();
			this.trLevel = new global::System.Windows.Forms.TrackBar();
			this.lbLevelTit = new global::System.Windows.Forms.Label();
			this.lbAllowedGrade = new global::System.Windows.Forms.Label();
			this.upGrade = new global::System.Windows.Forms.NumericUpDown();
			this.trGrade = new global::System.Windows.Forms.TrackBar();
			this.chkAutoSmooth = new global::System.Windows.Forms.RadioButton();
			this.lbPointsValue = new global::System.Windows.Forms.Label();
			this.lbDistanceValue = new global::System.Windows.Forms.Label();
			this.chkDeletePoints = new global::System.Windows.Forms.CheckBox();
			this.trackDistance = new global::System.Windows.Forms.TrackBar();
			this.trackPoints = new global::System.Windows.Forms.TrackBar();
			this.chkMedianDistance = new global::System.Windows.Forms.RadioButton();
			this.chkMedianPoints = new global::System.Windows.Forms.RadioButton();
			this.btCancel = new global::System.Windows.Forms.Button();
			this.btSave = new global::System.Windows.Forms.Button();
			this.btSmooth = new global::System.Windows.Forms.Button();
			this.lbTrackeBefore_title = new global::System.Windows.Forms.Label();
			this.lbTrackAfter_title = new global::System.Windows.Forms.Label();
			this.groupBox2 = new global::System.Windows.Forms.GroupBox();
			this.lbA_Slope_MIN = new global::System.Windows.Forms.Label();
			this.lbA_Slope_MAX = new global::System.Windows.Forms.Label();
			this.lbA_Slope_AVG = new global::System.Windows.Forms.Label();
			this.lbA_Descending = new global::System.Windows.Forms.Label();
			this.lbA_Ascending = new global::System.Windows.Forms.Label();
			this.lbA_Distance = new global::System.Windows.Forms.Label();
			this.label7 = new global::System.Windows.Forms.Label();
			this.label8 = new global::System.Windows.Forms.Label();
			this.label9 = new global::System.Windows.Forms.Label();
			this.label10 = new global::System.Windows.Forms.Label();
			this.label11 = new global::System.Windows.Forms.Label();
			this.label12 = new global::System.Windows.Forms.Label();
			this.groupBox1 = new global::System.Windows.Forms.GroupBox();
			this.lbB_Slope_Min = new global::System.Windows.Forms.Label();
			this.lbB_Slope_Max = new global::System.Windows.Forms.Label();
			this.lbB_Slope_Avg = new global::System.Windows.Forms.Label();
			this.lbB_Descending = new global::System.Windows.Forms.Label();
			this.lbB_Ascending = new global::System.Windows.Forms.Label();
			this.lbB_Distance = new global::System.Windows.Forms.Label();
			this.label6 = new global::System.Windows.Forms.Label();
			this.label5 = new global::System.Windows.Forms.Label();
			this.label4 = new global::System.Windows.Forms.Label();
			this.label3 = new global::System.Windows.Forms.Label();
			this.label2 = new global::System.Windows.Forms.Label();
			this.label1 = new global::System.Windows.Forms.Label();
			this.trkProfile_before = new global::SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBox();
			this.label13 = new global::System.Windows.Forms.Label();
			this.label14 = new global::System.Windows.Forms.Label();
			this.pnlTabBody.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.trLevel).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.upGrade).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.trGrade).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.trackDistance).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.trackPoints).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.pnlTabBody.BackColor = global::System.Drawing.Color.Transparent;
			this.pnlTabBody.Controls.Add(this.trkProfile_after);
			this.pnlTabBody.Controls.Add(this.lbError);
			this.pnlTabBody.Controls.Add(this.imgHelp);
			this.pnlTabBody.Controls.Add(this.lbHelp);
			this.pnlTabBody.Controls.Add(this.groupBox3);
			this.pnlTabBody.Controls.Add(this.btCancel);
			this.pnlTabBody.Controls.Add(this.btSave);
			this.pnlTabBody.Controls.Add(this.btSmooth);
			this.pnlTabBody.Controls.Add(this.lbTrackeBefore_title);
			this.pnlTabBody.Controls.Add(this.lbTrackAfter_title);
			this.pnlTabBody.Controls.Add(this.groupBox2);
			this.pnlTabBody.Controls.Add(this.groupBox1);
			this.pnlTabBody.Controls.Add(this.trkProfile_before);
			componentResourceManager.ApplyResources(this.pnlTabBody, "pnlTabBody");
			this.pnlTabBody.ImageDown = null;
			this.pnlTabBody.ImageFill = (global::System.Drawing.Image)componentResourceManager.GetObject("pnlTabBody.ImageFill");
			this.pnlTabBody.ImageFillColor = global::System.Drawing.Color.Transparent;
			this.pnlTabBody.ImageLeft = null;
			this.pnlTabBody.ImageLeftDownCorner = (global::System.Drawing.Image)componentResourceManager.GetObject("pnlTabBody.ImageLeftDownCorner");
			this.pnlTabBody.ImageLeftTopCorner = (global::System.Drawing.Image)componentResourceManager.GetObject("pnlTabBody.ImageLeftTopCorner");
			this.pnlTabBody.ImageRight = null;
			this.pnlTabBody.ImageRightDownCorner = (global::System.Drawing.Image)componentResourceManager.GetObject("pnlTabBody.ImageRightDownCorner");
			this.pnlTabBody.ImageRightTopCorner = (global::System.Drawing.Image)componentResourceManager.GetObject("pnlTabBody.ImageRightTopCorner");
			this.pnlTabBody.ImageTop = null;
			this.pnlTabBody.Name = "pnlTabBody";
			componentResourceManager.ApplyResources(this.trkProfile_after, "trkProfile_after");
			this.trkProfile_after.ColorBorder = global::System.Drawing.Color.FromArgb(66, 66, 66);
			this.trkProfile_after.ColorIn = global::System.Drawing.Color.FromArgb(85, 85, 85);
			this.trkProfile_after.ColorProfile = global::System.Drawing.Color.FromArgb(105, 182, 54);
			this.trkProfile_after.Name = "trkProfile_after";
			this.trkProfile_after.Track = null;
			componentResourceManager.ApplyResources(this.lbError, "lbError");
			this.lbError.ForeColor = global::System.Drawing.Color.Red;
			this.lbError.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbError.Name = "lbError";
			componentResourceManager.ApplyResources(this.imgHelp, "imgHelp");
			this.imgHelp.Name = "imgHelp";
			componentResourceManager.ApplyResources(this.lbHelp, "lbHelp");
			this.lbHelp.ForeColor = global::System.Drawing.Color.White;
			this.lbHelp.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbHelp.Name = "lbHelp";
			componentResourceManager.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.label14);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.lbGrade);
			this.groupBox3.Controls.Add(this.trLevel);
			this.groupBox3.Controls.Add(this.lbLevelTit);
			this.groupBox3.Controls.Add(this.lbAllowedGrade);
			this.groupBox3.Controls.Add(this.upGrade);
			this.groupBox3.Controls.Add(this.trGrade);
			this.groupBox3.Controls.Add(this.chkAutoSmooth);
			this.groupBox3.Controls.Add(this.lbPointsValue);
			this.groupBox3.Controls.Add(this.lbDistanceValue);
			this.groupBox3.Controls.Add(this.chkDeletePoints);
			this.groupBox3.Controls.Add(this.trackDistance);
			this.groupBox3.Controls.Add(this.trackPoints);
			this.groupBox3.Controls.Add(this.chkMedianDistance);
			this.groupBox3.Controls.Add(this.chkMedianPoints);
			this.groupBox3.ForeColor = global::System.Drawing.Color.White;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			componentResourceManager.ApplyResources(this.lbGrade, "lbGrade");
			this.lbGrade.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbGrade.Name = "lbGrade";
			componentResourceManager.ApplyResources(this.trLevel, "trLevel");
			this.trLevel.BackColor = global::System.Drawing.Color.Gray;
			this.trLevel.Maximum = 7;
			this.trLevel.Minimum = 1;
			this.trLevel.Name = "trLevel";
			this.trLevel.Value = 3;
			componentResourceManager.ApplyResources(this.lbLevelTit, "lbLevelTit");
			this.lbLevelTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbLevelTit.Name = "lbLevelTit";
			componentResourceManager.ApplyResources(this.lbAllowedGrade, "lbAllowedGrade");
			this.lbAllowedGrade.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbAllowedGrade.Name = "lbAllowedGrade";
			this.upGrade.DecimalPlaces = 1;
			this.upGrade.Increment = new global::System.Decimal(new int[4] { 1, 0, 0, 65536 });
			componentResourceManager.ApplyResources(this.upGrade, "upGrade");
			this.upGrade.Maximum = new global::System.Decimal(new int[4] { 50, 0, 0, 0 });
			this.upGrade.Minimum = new global::System.Decimal(new int[4] { 1, 0, 0, 0 });
			this.upGrade.Name = "upGrade";
			this.upGrade.Value = new global::System.Decimal(new int[4] { 1, 0, 0, 0 });
			this.upGrade.ValueChanged += new global::System.EventHandler(upGrade_ValueChanged);
			componentResourceManager.ApplyResources(this.trGrade, "trGrade");
			this.trGrade.BackColor = global::System.Drawing.Color.Gray;
			this.trGrade.Maximum = 500;
			this.trGrade.Minimum = 10;
			this.trGrade.Name = "trGrade";
			this.trGrade.TickFrequency = 10;
			this.trGrade.Value = 500;
			this.trGrade.ValueChanged += new global::System.EventHandler(trGrade_ValueChanged);
			componentResourceManager.ApplyResources(this.chkAutoSmooth, "chkAutoSmooth");
			this.chkAutoSmooth.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.chkAutoSmooth.Name = "chkAutoSmooth";
			this.chkAutoSmooth.TabStop = true;
			this.chkAutoSmooth.UseVisualStyleBackColor = true;
			this.chkAutoSmooth.CheckedChanged += new global::System.EventHandler(chkAutoSmooth_CheckedChanged);
			componentResourceManager.ApplyResources(this.lbPointsValue, "lbPointsValue");
			this.lbPointsValue.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbPointsValue.Name = "lbPointsValue";
			componentResourceManager.ApplyResources(this.lbDistanceValue, "lbDistanceValue");
			this.lbDistanceValue.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbDistanceValue.Name = "lbDistanceValue";
			componentResourceManager.ApplyResources(this.chkDeletePoints, "chkDeletePoints");
			this.chkDeletePoints.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.chkDeletePoints.Name = "chkDeletePoints";
			this.chkDeletePoints.UseVisualStyleBackColor = true;
			this.chkDeletePoints.CheckedChanged += new global::System.EventHandler(chkDeletePoints_CheckedChanged);
			componentResourceManager.ApplyResources(this.trackDistance, "trackDistance");
			this.trackDistance.BackColor = global::System.Drawing.Color.Gray;
			this.trackDistance.LargeChange = 50;
			this.trackDistance.Maximum = 1000;
			this.trackDistance.Minimum = 5;
			this.trackDistance.Name = "trackDistance";
			this.trackDistance.SmallChange = 10;
			this.trackDistance.TickFrequency = 10;
			this.trackDistance.Value = 200;
			this.trackDistance.ValueChanged += new global::System.EventHandler(trackDistance_ValueChanged_1);
			componentResourceManager.ApplyResources(this.trackPoints, "trackPoints");
			this.trackPoints.BackColor = global::System.Drawing.Color.Gray;
			this.trackPoints.Maximum = 50;
			this.trackPoints.Minimum = 2;
			this.trackPoints.Name = "trackPoints";
			this.trackPoints.Value = 3;
			this.trackPoints.ValueChanged += new global::System.EventHandler(trackPoints_ValueChanged);
			componentResourceManager.ApplyResources(this.chkMedianDistance, "chkMedianDistance");
			this.chkMedianDistance.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.chkMedianDistance.Name = "chkMedianDistance";
			this.chkMedianDistance.TabStop = true;
			this.chkMedianDistance.UseVisualStyleBackColor = true;
			this.chkMedianDistance.CheckedChanged += new global::System.EventHandler(chkMedianDistance_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkMedianPoints, "chkMedianPoints");
			this.chkMedianPoints.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.chkMedianPoints.Name = "chkMedianPoints";
			this.chkMedianPoints.TabStop = true;
			this.chkMedianPoints.UseVisualStyleBackColor = true;
			this.chkMedianPoints.CheckedChanged += new global::System.EventHandler(chkMedianPoints_CheckedChanged);
			componentResourceManager.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.BackColor = global::System.Drawing.Color.WhiteSmoke;
			this.btCancel.ForeColor = global::System.Drawing.Color.Black;
			this.btCancel.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = false;
			this.btCancel.Click += new global::System.EventHandler(btCancel_Click);
			componentResourceManager.ApplyResources(this.btSave, "btSave");
			this.btSave.BackColor = global::System.Drawing.Color.WhiteSmoke;
			this.btSave.ForeColor = global::System.Drawing.Color.Black;
			this.btSave.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btSave.Name = "btSave";
			this.btSave.UseVisualStyleBackColor = false;
			this.btSave.Click += new global::System.EventHandler(btSave_Click);
			componentResourceManager.ApplyResources(this.btSmooth, "btSmooth");
			this.btSmooth.BackColor = global::System.Drawing.Color.WhiteSmoke;
			this.btSmooth.ForeColor = global::System.Drawing.Color.Black;
			this.btSmooth.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btSmooth.Name = "btSmooth";
			this.btSmooth.UseVisualStyleBackColor = false;
			this.btSmooth.Click += new global::System.EventHandler(btSmooth_Click);
			componentResourceManager.ApplyResources(this.lbTrackeBefore_title, "lbTrackeBefore_title");
			this.lbTrackeBefore_title.ForeColor = global::System.Drawing.Color.Gold;
			this.lbTrackeBefore_title.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackeBefore_title.Name = "lbTrackeBefore_title";
			componentResourceManager.ApplyResources(this.lbTrackAfter_title, "lbTrackAfter_title");
			this.lbTrackAfter_title.ForeColor = global::System.Drawing.Color.Gold;
			this.lbTrackAfter_title.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackAfter_title.Name = "lbTrackAfter_title";
			componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.lbA_Slope_MIN);
			this.groupBox2.Controls.Add(this.lbA_Slope_MAX);
			this.groupBox2.Controls.Add(this.lbA_Slope_AVG);
			this.groupBox2.Controls.Add(this.lbA_Descending);
			this.groupBox2.Controls.Add(this.lbA_Ascending);
			this.groupBox2.Controls.Add(this.lbA_Distance);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.ForeColor = global::System.Drawing.Color.White;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(this.lbA_Slope_MIN, "lbA_Slope_MIN");
			this.lbA_Slope_MIN.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Slope_MIN.Name = "lbA_Slope_MIN";
			componentResourceManager.ApplyResources(this.lbA_Slope_MAX, "lbA_Slope_MAX");
			this.lbA_Slope_MAX.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Slope_MAX.Name = "lbA_Slope_MAX";
			componentResourceManager.ApplyResources(this.lbA_Slope_AVG, "lbA_Slope_AVG");
			this.lbA_Slope_AVG.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Slope_AVG.Name = "lbA_Slope_AVG";
			componentResourceManager.ApplyResources(this.lbA_Descending, "lbA_Descending");
			this.lbA_Descending.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Descending.Name = "lbA_Descending";
			componentResourceManager.ApplyResources(this.lbA_Ascending, "lbA_Ascending");
			this.lbA_Ascending.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Ascending.Name = "lbA_Ascending";
			componentResourceManager.ApplyResources(this.lbA_Distance, "lbA_Distance");
			this.lbA_Distance.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbA_Distance.Name = "lbA_Distance";
			componentResourceManager.ApplyResources(this.label7, "label7");
			this.label7.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label7.Name = "label7";
			componentResourceManager.ApplyResources(this.label8, "label8");
			this.label8.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label8.Name = "label8";
			componentResourceManager.ApplyResources(this.label9, "label9");
			this.label9.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label9.Name = "label9";
			componentResourceManager.ApplyResources(this.label10, "label10");
			this.label10.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label10.Name = "label10";
			componentResourceManager.ApplyResources(this.label11, "label11");
			this.label11.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label11.Name = "label11";
			componentResourceManager.ApplyResources(this.label12, "label12");
			this.label12.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label12.Name = "label12";
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.lbB_Slope_Min);
			this.groupBox1.Controls.Add(this.lbB_Slope_Max);
			this.groupBox1.Controls.Add(this.lbB_Slope_Avg);
			this.groupBox1.Controls.Add(this.lbB_Descending);
			this.groupBox1.Controls.Add(this.lbB_Ascending);
			this.groupBox1.Controls.Add(this.lbB_Distance);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.ForeColor = global::System.Drawing.Color.White;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.lbB_Slope_Min, "lbB_Slope_Min");
			this.lbB_Slope_Min.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Slope_Min.Name = "lbB_Slope_Min";
			componentResourceManager.ApplyResources(this.lbB_Slope_Max, "lbB_Slope_Max");
			this.lbB_Slope_Max.ForeColor = global::System.Drawing.Color.White;
			this.lbB_Slope_Max.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Slope_Max.Name = "lbB_Slope_Max";
			componentResourceManager.ApplyResources(this.lbB_Slope_Avg, "lbB_Slope_Avg");
			this.lbB_Slope_Avg.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Slope_Avg.Name = "lbB_Slope_Avg";
			componentResourceManager.ApplyResources(this.lbB_Descending, "lbB_Descending");
			this.lbB_Descending.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Descending.Name = "lbB_Descending";
			componentResourceManager.ApplyResources(this.lbB_Ascending, "lbB_Ascending");
			this.lbB_Ascending.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Ascending.Name = "lbB_Ascending";
			componentResourceManager.ApplyResources(this.lbB_Distance, "lbB_Distance");
			this.lbB_Distance.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbB_Distance.Name = "lbB_Distance";
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label6.Name = "label6";
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label5.Name = "label5";
			componentResourceManager.ApplyResources(this.label4, "label4");
			this.label4.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label4.Name = "label4";
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label3.Name = "label3";
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label2.Name = "label2";
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.trkProfile_before, "trkProfile_before");
			this.trkProfile_before.ColorBorder = global::System.Drawing.Color.FromArgb(66, 66, 66);
			this.trkProfile_before.ColorIn = global::System.Drawing.Color.FromArgb(85, 85, 85);
			this.trkProfile_before.ColorProfile = global::System.Drawing.Color.FromArgb(105, 182, 54);
			this.trkProfile_before.Name = "trkProfile_before";
			this.trkProfile_before.Track = null;
			componentResourceManager.ApplyResources(this.label13, "label13");
			this.label13.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label13.Name = "label13";
			componentResourceManager.ApplyResources(this.label14, "label14");
			this.label14.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label14.Name = "label14";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			this.Font = new global::System.Drawing.Font("Arial", 10f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Pixel);
			base.Controls.Add(this.pnlTabBody);
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmRouteOptimalizeDialog";
			base.ShowInTaskbar = false;
			this.pnlTabBody.ResumeLayout(false);
			this.pnlTabBody.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.trLevel).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.upGrade).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.trGrade).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.trackDistance).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.trackPoints).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
