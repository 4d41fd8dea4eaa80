/*
 * A list cell shows the slope from the previous altitude point in the track to this one, with a
 * warning icon when the slope's magnitude exceeds 0.5. The constructor subscribes to the point's
 * change event so the slope is recomputed and repainted, and Dispose detaches that handler. Mouse
 * movement splits the cell into an icon area and a text area. Clicking the icon opens the route
 * optimize dialog and can replace the track's altitude points; clicking the text opens the
 * altitude edit dialog unless an edit is refused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Data.Track;
using SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList;
using SelraNia.UI.TrackEditorUI.RouteOptimalize;
using SelraNia.UI.TrackEditorUI.Tools;

namespace SelraNia.UI.TrackEditorUI.PointList
{
	public class AltitudePointListSubItemSlope: GraphicRegionListSubItem
	{
		AltitudePoint pnt;
		/// <summary>
		/// Kept so Dispose can detach the handler added in the constructor.
		/// </summary>
		TrackPoint.TrackPointAction changeHandler;
		/// <summary>
		/// Slope as a fraction, so 0.5 is the warning threshold; it drives the icon and the text.
		/// </summary>
		double lstSlope;
		bool warningFocused = false;
		bool textFocused = false;
		Track track;

		public AltitudePointListSubItemSlope(Track t, AltitudePoint p)
		{
			this.track = t;

			changeHandler = new TrackPoint.TrackPointAction(p_onChange);
			p.onChange += changeHandler;

			pnt = p;

			double slope = 0;
			// The first point (index 0) or a point missing from the list (-1) keeps slope 0.
			int i = track.AltitudePoints.IndexOf(pnt);
			if (i > 0)
			{
				AltitudePoint p1 = track.AltitudePoints[i - 1];
				slope = Data.Utils.GetSlopeValue(p1.Distance, pnt.Distance, p1.Altitude, pnt.Altitude) / 100.0;
			}
			lstSlope = slope;
			sortVal = slope;
			
		}

		public override void MouseLeave()
		{
			base.MouseLeave();
			// Repaints only when a highlight was actually shown; the flags are cleared either way.
			if (warningFocused || textFocused)
			{
				warningFocused = textFocused = false;
				this.RepaintCall();
				return;
			}
			warningFocused = textFocused = false;
		}

		public override void MouseDown(Rectangle drawRect, MouseEventArgs e)
		{
			base.MouseDown(drawRect, e);

			if (warningFocused)
			{
				bool changes = false;
				TrackEditor.TrackEditorController edit = TrackEditorEditControl.MainEditorInstance;
				if (edit.GPSTool != null)
				{
					edit.GPSTool.BeginPointEdit();
				}

				// BeginEdit and EndEdit bracket the dialog whether it is accepted or cancelled.
				track.AltitudePoints.BeginEdit();
				frmRouteOptimalizeDialog dia = new frmRouteOptimalizeDialog(track);
				if (dia.ShowDialog() == DialogResult.OK)
				{
					Dialog.RENVEVIADialogWait wt = Dialog.RENVEVIADialogWait.ShowInDifferentThread(Tools.Resource.AltitudeOperationProcessTitle, Tools.Resource.AltitudeOperationProcessText, Tools.Resource.AltitudeOperationProcessHelp);
					// The points are replaced wholesale by the dialog's optimized copy.
					track.AltitudePoints.Clear();
					track.AltitudePoints.AddRange(dia.trackToOptimize.AltitudePoints);
					changes = true;
					Dialog.RENVEVIADialogWait.DisposeInDifferentThread(wt);
				}
				track.AltitudePoints.EndEdit();
				if (edit.GPSTool != null)
				{
					edit.GPSTool.EndEdit();
				}
				// An edit step is recorded only when the dialog returned OK.
				if (changes)
				{
					edit.EditAddStep(new TrackEditor.EditStep(edit, ""));
				}
			}
			else if (textFocused)
			{
				// The track comes from the main form's editor, not from the track field; if the
				// point is not in it, nothing happens.
				Track t = ((SelraNia.UI.frmMain)Program.MainForm).PanelEditor.EditorControler.Track;
				int ind = t.AltitudePoints.IndexOf(pnt);
				if (ind < 0)
				{
					return;
				}
				// A point that is not a key point and has key points on both sides is refused with
				// an info dialog; the forward search runs only if a key point was found before it.
				if (!pnt.KeyPoint)
				{
					bool prev = false;
					bool next = false;
					for (int i = ind - 1; i>=0;i--)
					{
						AltitudePoint p1 = t.AltitudePoints[i];
						if (p1.KeyPoint)
						{
							prev = true;
							break;
						}
					}
					if (prev)
					{
						for (int i = ind + 1; i < t.AltitudePoints.Count; i++)
						{
							AltitudePoint p1 = t.AltitudePoints[i];
							if (p1.KeyPoint)
							{
								next = true;
								break;
							}
						}
					}
					if ((prev) && (next))
					{
						Dialog.RENVEVIADialogInfo infoDlg = new Dialog.RENVEVIADialogInfo();
						infoDlg.DialogHelpText = Resource.AltNoKeyPointHelp;
						infoDlg.DialogText = Resource.AltNoKeyPointText;
						infoDlg.DialogTitle = Resource.AltNoKeyPointTitle;
						infoDlg.Text = Resource.AltNoKeyPointTitle;
						infoDlg.ShowDialog();
						Program.MainForm.BringToFront();
						Program.MainForm.Focus();
						Program.MainForm.Activate();
						return;
					}
				}
				frmAltitudeSetDialog dia = new frmAltitudeSetDialog(pnt);
				dia.ShowDialog();
				Program.MainForm.BringToFront();
				Program.MainForm.Focus();
				Program.MainForm.Activate();
			}
		}

		public override void MouseMove(Rectangle drawRect, MouseEventArgs e)
		{
			base.MouseMove(drawRect, e);
			if ((lstSlope > 0.5) || (lstSlope < -0.5))
			{
				// The icon area is a square of the cell's height minus 2 at its left edge, e.g. 18
				// by 18 at (X+1, Y+1) for a 20-pixel cell. Inside it the icon is focused,
				// elsewhere the text.
				Rectangle warningRect = new Rectangle(drawRect.X + 1, drawRect.Y + 1, drawRect.Height - 2, drawRect.Height - 2);
				bool tmp = (warningRect.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)));
				bool tmp2 = !tmp;
				if ((tmp != warningFocused) || (tmp2 != textFocused))
				{
					this.textFocused = tmp2;
					this.warningFocused = tmp;
					this.RepaintCall();
				}
			}
			else
			{
				// Without a warning, the whole cell counts as text.
				if (!textFocused)
				{
					this.textFocused = true;
					this.RepaintCall();
				}
			}
		}

		public override void Draw(PaintEventArgs e, bool focused)
		{
			Graphics g = e.Graphics;
			Rectangle warningRect = new Rectangle(e.ClipRectangle.X + 1, e.ClipRectangle.Y + 1, e.ClipRectangle.Height - 2, e.ClipRectangle.Height - 2);
			if ((lstSlope > 0.5) || (lstSlope < -0.5))
			{
				g.DrawImage(Resource.BadSlope, warningRect, new Rectangle(0, 0, 48, 48), GraphicsUnit.Pixel);
			}
			else
			{
				// A zero-width rectangle makes the text start at ClipRectangle.X + 1.
				warningRect = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, 0, 0);
			}

			// The "%" format multiplies by 100, so 0.123 prints as "12.3 %".
			string s = lstSlope.ToString("0.0 %");
			if (textFocused)
			{
				TextRenderer.DrawText(g, s, font, new Rectangle(warningRect.Right + 1, e.ClipRectangle.Y + 1, e.ClipRectangle.Right - warningRect.Right - 1, e.ClipRectangle.Height - 2), Color.Gold, Color.Transparent, TextFormatFlags.VerticalCenter);
			}
			else
			{
				TextRenderer.DrawText(g, s, font, new Rectangle(warningRect.Right + 1, e.ClipRectangle.Y + 1, e.ClipRectangle.Right - warningRect.Right - 1, e.ClipRectangle.Height - 2), Color.White, Color.Transparent, TextFormatFlags.VerticalCenter);
			}
		}

		/// <summary>
		/// Recomputes without repainting or updating sortVal, and leaves the old value when the
		/// point is first or missing.
		/// </summary>
		public void ManualSlopeCheck()
		{
			int i = track.AltitudePoints.IndexOf(pnt);
			if (i > 0)
			{
				AltitudePoint p1 = track.AltitudePoints[i - 1];
				lstSlope = Data.Utils.GetSlopeValue(p1.Distance, pnt.Distance, p1.Altitude, pnt.Altitude) / 100.0;
			}
		}

		void p_onChange(TrackPoint p)
		{
			double slope = 0;
			int i = track.AltitudePoints.IndexOf(pnt);
			if (i > 0)
			{
				AltitudePoint p1 = track.AltitudePoints[i - 1];
				slope = Data.Utils.GetSlopeValue(p1.Distance, pnt.Distance, p1.Altitude, pnt.Altitude) / 100.0;
			}
			// Only a changed slope updates the sort value and triggers a repaint.
			if (lstSlope != slope)
			{
				lstSlope = slope;
				sortVal = slope;
				RepaintCall();
			}
		}

		public void Dispose()
		{
				pnt.onChange -= changeHandler;
		}
	}
}
