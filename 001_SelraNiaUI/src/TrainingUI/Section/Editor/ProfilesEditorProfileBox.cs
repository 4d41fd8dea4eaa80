/*
 * Draws an editable workout profile as a bar chart of sections, optionally overlaid with recorded
 * heart-rate, cadence and power traces, and lets the user resize sections by dragging their edges.
 * Sections_ChangeAction turns each section's length and value into a rectangle in sectionRects. It
 * uses the plot area and the axis range for the profile's mode, and runs when the profile, scale,
 * speed display, size or section list changes. OnPaint draws those rectangles shifted left by the
 * scroll offset, and the mouse handlers hit-test the same rectangles to set the cursor, start a
 * drag, change Lenght or Value1/Value2, and update selection. The Record setter seeds the trace
 * point lists, and each repaint appends any newly recorded samples.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelraNia.UI.Tracks.Local.GraphicTracksList;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.Local;
using Training.Section;
using Data.User;
using Data.Record;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
	/// <summary>
	/// The plot rectangle is inset 65 px left, 20 px top, 45 px bottom and 30 px right, or 70 px
	/// right when a record is shown to leave room for the heart-rate axis. OnPaint and each mouse
	/// handler rebuild it separately and must agree, or clicks miss the drawn sections.
	/// </summary>
	public class ProfilesEditorProfileBox : GraphicPanel
	{
		/// <summary>
		/// Raised from OnMouseDoubleClick with the section that the preceding mouse press landed
		/// on.
		/// </summary>
		public event SectionsListItemAction ItemDoubleClick;
		public event EventHandler onSelectedChanged;

		/// <summary>
		/// Top of the y axis per mode. Sections_ChangeAction copies the one for the current mode
		/// into maxVal, and the trace and FTP-line scaling in OnPaint divide the plot height by
		/// these.
		/// </summary>
		public const double MAX_WAT_AXIS = 650;
		public const double MAX_FTP_AXIS = 200;
		public const double MAX_WKG_AXIS = 10;
		public const double MAX_SLOPE_AXIS = 30;
		public const double MAX_SPEED_AXIS = 20;

		/// <summary>
		/// The sizing and drawing code in this class scales against the *_AXIS constants above, not
		/// these.
		/// </summary>
		public const double MAX_WAT_VALUE = 1500;
		public const double MAX_FTP_VALUE = 300;
		public const double MAX_WKG_VALUE = 20;
		public const double MAX_SLOPE_VALUE = 15;
		public const double MAX_SPEED_VALUE = 30;

		/// <summary>
		/// Six ticks give five equal intervals across each axis.
		/// </summary>
		private const int TICKS_X_COUNT = 6;

		private const int TICKS_Y_COUNT = 6;



		private SectionsProfile prof = null;
		/// <summary>
		/// Moves the three section-list subscriptions from the old profile to the new one, so only
		/// the shown profile triggers rebuilds. It then resets the scale to 30 and rebuilds the
		/// rectangles. Assigning the same profile does nothing.
		/// </summary>
		public SectionsProfile Profile
		{
			get { return prof; }
			set
			{
				if (prof == value)
					return;

				if (prof != null)
				{
					prof.Sections.onSectionAdded -= handlerAction;
					prof.Sections.onSectionChanged -= handlerAction;
					prof.Sections.onSectionRemoved -= handlerAction;
					prof = null;
				}

				prof = value;
				scale = 30;

				if (prof != null)
				{
					prof.Sections.onSectionAdded += handlerAction;
					prof.Sections.onSectionChanged += handlerAction;
					prof.Sections.onSectionRemoved += handlerAction;
				}

				// Passing null is fine: the handler ignores its argument and rebuilds every
				// rectangle.
				Sections_ChangeAction(null);
			}
		}

		/// <summary>
		/// Rebuilds the rectangles and repaints for changes that do not arrive through the section
		/// list's events.
		/// </summary>
		public void ManualSectionsRefresh()
		{
			Sections_ChangeAction(null);
		}


		/// <summary>
		/// Shared by all instances. The first constructed box loads its border images, and OnPaint
		/// only updates its size.
		/// </summary>
		private static ImagePanelContent boxProfile = null;
		static ProfilesEditorProfileBox()
		{

		}

		Data.Record.TrainingRecord record = null;
		/// <summary>
		/// Created once in the constructor so the same delegate instance can later be removed from
		/// a sample's onValuesChange.
		/// </summary>
		Data.Record.TrainingRecordSample.TrainingRecordSampleAction recordHander = null;

		/// <summary>
		/// Section under the pointer at the last mouse press, or null; OnMouseDown resets it on
		/// each press.
		/// </summary>
		private global::Training.Section.SectionsListItem lastItemMove = null;

		Data.User.User userZones = null;

		/// <summary>
		/// When a record is shown, this user's heart-rate zones are drawn as dotted lines over the
		/// traces; setting it only repaints.
		/// </summary>
		public Data.User.User UserZoneDraw
		{
			get { return userZones; }
			set
			{
				userZones = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Training object for preview
		/// </summary>
		SectionsTraining training = null;
		/// <summary>
		/// Moves the OnInstructionDisplay subscription to the new training so instruction changes
		/// repaint. A training also enables the running cursor, the target-section highlight and
		/// the watt labels in OnPaint.
		/// </summary>
		public SectionsTraining TrainingDisplay
		{
			get { return training; }
			set
			{
				if (training == value)
					return;

				if (training != null)
					training.OnInstructionDisplay -= new EventHandler(training_OnInstructionDisplay);
				training = value;
				if (training != null)
					training.OnInstructionDisplay += new EventHandler(training_OnInstructionDisplay);
			}
		}

		void training_OnInstructionDisplay(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Trace points in data units: x is the sample index and y is 250 minus the value (power
		/// uses a mode-dependent form), so larger values plot higher once OnPaint's transforms map
		/// them into the plot.
		/// </summary>
		List<PointF> hrmLine = new List<PointF>();
		List<PointF> cadLine = new List<PointF>();
		List<PointF> realWatLine = new List<PointF>();

		double offset = 0;
		/// <summary>
		/// Scroll position in the same units as section length. sectionRects stay unscrolled, so
		/// the setter only repaints, and drawing and hit-testing subtract offset times the x scale.
		/// </summary>
		public double OffSet
		{
			get { return offset; }
			set
			{
				offset = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Anchor index for Shift-click range selection; -1 until a section is clicked.
		/// </summary>
		int shiftIndex = -1;

		double scale = 1800;
		/// <summary>
		/// Length span shown across the plot width; the x-axis labels treat it as seconds. Changing
		/// it rebuilds the rectangles because their widths depend on it.
		/// </summary>
		public double Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				Sections_ChangeAction(null);
			}
		}

		bool runStyleSpeed = true;
		/// <summary>
		/// In running mode, true plots and edits Value2 as speed; false plots and edits Value1
		/// against a 0-30 axis.
		/// </summary>
		public bool DisplaySpeed
		{
			get { return runStyleSpeed; }
			set
			{
				if (value == runStyleSpeed)
					return;

				runStyleSpeed = value;
				Sections_ChangeAction(null);
			}
		}

		/// <summary>
		/// Y-axis range for the current mode, set in Sections_ChangeAction and shared by painting,
		/// tick labels and vertical dragging.
		/// </summary>
		double minVal = 0;
		double maxVal = 0;

		/// <summary>
		/// Each section's rectangle in unscrolled pixel coordinates, rebuilt from scratch by
		/// Sections_ChangeAction. The mouse handlers and OnPaint look it up for every section in
		/// the profile, so it has to be rebuilt whenever the list changes.
		/// </summary>
		Dictionary<global::Training.Section.SectionsListItem, RectangleF> sectionRects = new Dictionary<global::Training.Section.SectionsListItem, RectangleF>();



		/// <summary>
		/// Section being dragged, set by a press on an edge strip and cleared on mouse up.
		/// </summary>
		global::Training.Section.SectionsListItem secEdit = null;
		Training.Section.SectionsListItemAction handlerAction;

		/// <summary>
		/// Drag mode bits from OnMouseDown: 1 means the top strip was grabbed (change the value), 2
		/// the right strip (change the length), 3 both at the corner.
		/// </summary>
		int edtStyle = 0;

		public ProfilesEditorProfileBox()
		{

			handlerAction = new SectionsListItemAction(Sections_ChangeAction);
			recordHander = new Data.Record.TrainingRecordSample.TrainingRecordSampleAction(Record_onValuesChange);

			// Only the first instance fills the shared border images.
			if (boxProfile == null)
			{
				boxProfile = new ImagePanelContent();
				boxProfile.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
				boxProfile.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
				boxProfile.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
				boxProfile.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
				boxProfile.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
				boxProfile.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
				boxProfile.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
				boxProfile.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
				boxProfile.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;

			}
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// The plot rectangle depends on the control size, so resizing has to recompute every
			// section rectangle.
			Sections_ChangeAction(null);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Releasing the button ends any drag; the rest recomputes hover cursor and Focused
			// flags at the release point.
			secEdit = null;

			if (prof == null)
				return;

			Cursor c = Cursors.Default;

			foreach (global::Training.Section.SectionsListItem item in prof.Sections)

			{

				RectangleF rec = sectionRects[item];

				// Grab strips are 5 px thick: one along the section's top edge, one along its
				// right edge.
				RectangleF topBar = new RectangleF(rec.X, rec.Y, rec.Width, 5);
				RectangleF rightBar = new RectangleF(rec.Right - 5, rec.Top, 5, rec.Height);



				bool eqTopBar = topBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));

				bool eqRightBar = rightBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));



				// A later matching section overwrites the cursor chosen for an earlier one; a
				// corner hit gets the four-way cursor.
				if (eqTopBar && eqRightBar)

				{

					c = Cursors.SizeAll;

				}

				else if (eqTopBar)

				{

					c = Cursors.SizeNS;

				}

				else if (eqRightBar)

				{

					c = Cursors.SizeWE;

				}



				// Focused makes OnPaint draw the section fully opaque.
				item.Focused = eqTopBar || eqRightBar;

			}



			this.Cursor = c;

		}

		protected override void OnMouseMove(MouseEventArgs e)
		{

			base.OnMouseMove(e);



			if (prof == null)

				return;



			// An empty list leaves nothing to hover or drag.
			if (prof.Sections.Count == 0)

				return;



			#region Configura parâmetros



			Rectangle bnd = new Rectangle(65, 20, Width - 95, Height - 65);

			if (record != null)

				bnd = new Rectangle(65, 20, Width - 135, Height - 65);



			// xScale is pixels per length unit and yScale pixels per y unit; e.g. a 600 px wide
			// plot with scale 1800 gives 1/3 px per unit.
			float xScale = (float)(bnd.Width / (float)(scale));

			float yScale = (float)(bnd.Height / (maxVal - minVal));



			// Pixels the view is scrolled. Strips built from unscrolled rectangles are shifted
			// left by this so they line up with the screen.
			float mOffSetX = (float)(xScale * offset);



			#endregion



			#region Atualiza o cursor



			// Without an active drag the move only updates hover feedback and returns.
			if (secEdit == null)

			{

				Cursor c = Cursors.Default;



				foreach (global::Training.Section.SectionsListItem item in prof.Sections)

				{

					RectangleF rec = sectionRects[item];



					RectangleF topBar = new RectangleF(rec.X - mOffSetX, rec.Y, rec.Width, 5);

					RectangleF rightBar = new RectangleF(rec.Right - 5 - mOffSetX, rec.Top, 5, rec.Height);



					bool eqTopBar = topBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));

					bool eqRightBar = rightBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));



					if (eqTopBar && eqRightBar)

					{

						c = Cursors.SizeAll;

					}

					else if (eqTopBar)

					{

						c = Cursors.SizeNS;

					}

					else if (eqRightBar)

					{

						c = Cursors.SizeWE;

					}



					item.Focused = eqTopBar || eqRightBar;

				}



				this.Cursor = c;



				return;

			}

			#endregion



			#region Edita a tela

			if ((edtStyle & 2) == 2)    //Modo horizontal

			{

				// pos accumulates the lengths of the sections before the dragged one, which is
				// where it starts.
				double pos = 0;

				foreach (global::Training.Section.SectionsListItem item in prof.Sections)

				{

					if (item == secEdit)

						break;



					pos += item.Lenght;

				}



				// Converts the pointer x back to profile units: with bnd.X 65, xScale 1/3 and
				// offset 0, a pointer at x 365 maps to 900, so a section starting at 600 becomes
				// 300 long.
				double newPos = (double)((e.X - bnd.X) / xScale) + offset;



				// The length changes only while the new end lies at least MAX_WKG_AXIS units past
				// the section start. Dragging further left keeps the last accepted length.
				if (newPos >= pos + MAX_WKG_AXIS)

				{

					secEdit.Lenght = newPos - pos;

				}

			}



			if ((edtStyle & 1) == 1)    //Modo vertical

			{

				// Inverts the y mapping: in power mode with maxVal 650 and yScale 0.5, a pointer
				// 100 px below the plot top gives 450. The result is clamped to the axis range.
				double val = maxVal - ((e.Y - bnd.Top) / (yScale));



				if (val > maxVal)

					val = maxVal;



				if (val < minVal)

					val = minVal;



				// The field written for each mode is the same one Sections_ChangeAction reads to
				// size the bar.
				switch (prof.SectionsMode)

				{

					case SectionControlType.cardio: secEdit.Value1 = val; break;

					case SectionControlType.running:

						{

							if (runStyleSpeed)

								secEdit.Value2 = val;

							else

								secEdit.Value1 = val;



							return;

						}



					case SectionControlType.power:

					case SectionControlType.powerWeight:

					case SectionControlType.ftp:

					case SectionControlType.slope: secEdit.Value1 = val; break;



				}

			}

			#endregion

		}



		protected override void OnMouseDoubleClick(MouseEventArgs e)

		{

			base.OnMouseDoubleClick(e);



			// Fires only when the press before the double click landed on a section.
			if (lastItemMove != null && ItemDoubleClick != null)

			{

				ItemDoubleClick(lastItemMove);

			}

		}



		protected override void OnMouseDown(MouseEventArgs e)

		{

			base.OnMouseDown(e);



			if (prof == null)

				return;



			// Modifier state is read at press time to decide between single, added and range
			// selection.
			bool cKey = ((Control.ModifierKeys & Keys.Control) == Keys.Control);

			bool sKey = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);



			global::Training.Section.SectionsListItem temp = null;

			lastItemMove = null;

			Rectangle bnd = new Rectangle(65, 20, Width - 95, Height - 65);

			if (record != null)

				bnd = new Rectangle(65, 20, Width - 135, Height - 65);



			float xScale = (float)(bnd.Width / (float)(scale));



			float mOffSetX = (float)(xScale * offset);



			foreach (global::Training.Section.SectionsListItem item in prof.Sections)

			{

				RectangleF rec = sectionRects[item];



				// Shifts the pointer right by the scroll amount to test it against the unscrolled
				// rectangle.
				if (rec.IntersectsWith(RectangleF.FromLTRB((float)(e.X + mOffSetX), (float)(e.Y), (float)(e.X + mOffSetX + (1)), (float)(e.Y + (1)))))

				{

					temp = item;

					lastItemMove = item;



					RectangleF topBar = new RectangleF(rec.X - mOffSetX, rec.Y, rec.Width, 5);

					RectangleF rightBar = new RectangleF(rec.Right - 5 - mOffSetX, rec.Top, 5, rec.Height);



					bool eqTopBar = topBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));

					bool eqRightBar = rightBar.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1));



					// Pressing an edge strip starts a drag; edtStyle gets bit 1 for the top strip
					// and bit 2 for the right strip.
					if (eqTopBar || eqRightBar)

					{

						secEdit = item;

						edtStyle = 0;

						if (eqTopBar) edtStyle += 1;

						if (eqRightBar) edtStyle += 2;

					}

				}

			}



			int index;

			if (temp != null)

			{

				//Defines if is a single or list selection against shift and control keys

				index = prof.Sections.IndexOf(temp);



				// With Shift and no anchor yet, the clicked section becomes the anchor and is
				// added to the selection.
				if (sKey)

				{

					if (shiftIndex < 0)

					{

						shiftIndex = index;

						temp.Selected = true;

						return;

					}



					// Shift+Ctrl adds the range between anchor and clicked section to the existing
					// selection. Shift alone replaces the selection with that range, e.g. anchor 2
					// and a click on 5 selects sections 2 to 5 only.
					if (cKey)

					{

						//Add to selection

						for (int i = Math.Min(shiftIndex, index); i <= Math.Max(shiftIndex, index); i++)

							prof.Sections[i].Selected = true;

					}

					else

					{

						//New selection

						for (int i = 0; i < prof.Sections.Count; i++)

						{

							prof.Sections[i].Selected = (i >= Math.Min(shiftIndex, index) && i <= Math.Max(shiftIndex, index));

						}

					}



				}

				else

				{

					// A plain or Ctrl click moves the anchor. Ctrl adds the section without
					// clearing others; a plain click selects only that section.
					shiftIndex = index;



					if (cKey)

					{

						temp.Selected = true;

						return;

					}





					for (int i = 0; i < prof.Sections.Count; i++)

					{

						prof.Sections[i].Selected = (i == index);

					}

				}



				return;

			}

		}



		/// <summary>
		/// Draws in layers. First come the section bars under the scroll transform. If a record is
		/// set, the running cursor, traces, right heart-rate axis and zones follow. Last come the
		/// frame, time axis, left value axis, instruction text and FTP line in plain pixel
		/// coordinates.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)

		{

			base.OnPaint(e);



			if (prof == null)

				return;



			// Too small to fit the axis margins.
			if (Height < 80 || Width < 30)

				return;



			//Draw preview

			Graphics g = e.Graphics;

			// After the margins applied below, this yields the same plot rectangle the mouse
			// handlers build.
			RectangleF bnd = new RectangleF(5, 5, Width - 10, Height - 10);



			boxProfile.PanelSize = new Size((int)bnd.Size.Width, (int)bnd.Size.Height);



			g.FillRectangle(Brushes.White, new Rectangle(0, 0, Width, Height));



			if (record == null)

				bnd = RectangleF.FromLTRB(bnd.Left + 60, bnd.Top + 15, bnd.Right - 25, bnd.Bottom - 40);

			else

				bnd = RectangleF.FromLTRB(bnd.Left + 60, bnd.Top + 15, bnd.Right - 65, bnd.Bottom - 40);



			float lxScale = (float)(bnd.Width / (float)(scale));



			// Clips to the plot's horizontal extent so bars scrolled past the left edge do not
			// cover the axis labels.
			g.SetClip(new RectangleF(bnd.X, 0, bnd.Width + 1, Height + 1));



			Matrix m = new Matrix();

			// Scrolls the unscrolled section rectangles left by offset times the x scale.
			m.Translate((float)(offset * lxScale) * -1, 0);

			g.Transform = m;



			//Draw the section in his scale

			foreach (global::Training.Section.SectionsListItem item in prof.Sections)

			{

				// The gradient spans the whole plot height, not the bar, so a bar's colours depend
				// on how high it reaches: red near the top, orange mid-height, green at the
				// bottom.
				LinearGradientBrush wt = new LinearGradientBrush(new Point(0, (int)bnd.Top), new Point(0, (int)bnd.Bottom), Color.Red, Color.Black);

				ColorBlend cb = new ColorBlend();



				cb.Positions = new float[] { 0.0f, 0.5f, 1.0f };

				cb.Colors = new Color[]

				{

					Color.Red,

					Color.Orange,

					Color.Green

				};



				RectangleF rec = sectionRects[item];

				// Alpha shows state: 255 when hovered, 220 when selected and no training preview
				// is attached, 150 otherwise.
				if (item.Focused)
				{
					cb.Colors = new Color[]

				    {

					    Color.FromArgb(255, Color.Red),

					    Color.FromArgb(255, Color.Orange),

					    Color.FromArgb(255, Color.Green)

				    };

					wt.InterpolationColors = cb;



					g.FillRectangle(wt, rec);
				}

				else
					if (item.Selected && training == null)
					{
						cb.Colors = new Color[]

					{

						Color.FromArgb(220, Color.Red),

						Color.FromArgb(220, Color.Orange),

						Color.FromArgb(220, Color.Green)

					};

						wt.InterpolationColors = cb;



						g.FillRectangle(wt, rec);
					}

					else
					{
						cb.Colors = new Color[]

					{

						Color.FromArgb(150, Color.Red),

						Color.FromArgb(150, Color.Orange),

						Color.FromArgb(150, Color.Green)

					};

						wt.InterpolationColors = cb;



						g.FillRectangle(wt, rec);
					}



				g.DrawRectangle(Pens.Gray, Rectangle.FromLTRB((int)Math.Round(rec.Left), (int)Math.Round(rec.Top), (int)Math.Round(rec.Right), (int)Math.Round(rec.Bottom)));

			}



			//Draw the X and Y ticks

			StringFormat sf = new StringFormat();

			sf.Alignment = StringAlignment.Center;

			sf.LineAlignment = StringAlignment.Center;



			Size strRect = Size.Empty;



			#region Tracer

			if (record != null)

			{

				//Desenha o CURSOR do intervalo que está sendo executando atualmentes

				if (training != null && training.Running)

				{

					LinearGradientBrush wt = new LinearGradientBrush(new Point(0, (int)bnd.Top), new Point(0, (int)bnd.Bottom), Color.Red, Color.Black);

					ColorBlend cb = new ColorBlend();



					cb.Positions = new float[] { 0.0f, 0.5f, 1.0f };

					cb.Colors = new Color[]

					{

						Color.Red,

						Color.Orange,

						Color.Green

					};



					// Cursor position from elapsed running time at one length unit per second. It
					// is drawn under the scroll transform, so the check below subtracts the scroll
					// before comparing with the plot's right edge.
					int px = (int)(bnd.Left + ((int)(training.RunningTime.TotalSeconds+1) * lxScale));



					global::Training.Section.SectionsListItem sel = training.TargetSection;



					// Highlights the section the training currently targets, unless hovering
					// already draws it opaque. ContainsKey skips a target that has no rectangle in
					// the shown profile.
					if (!sel.Focused)

					{

						if (sectionRects.ContainsKey(sel))

						{

							cb.Colors = new Color[]

						    {

							    Color.FromArgb(255, Color.Red),

							    Color.FromArgb(255, Color.Orange),

							    Color.FromArgb(255, Color.Green)

						     };

							wt.InterpolationColors = cb;



							RectangleF rec = sectionRects[training.TargetSection];





							g.FillRectangle(wt, rec);



							g.DrawRectangle(Pens.Gray, Rectangle.FromLTRB((int)Math.Round(rec.Left), (int)Math.Round(rec.Top), (int)Math.Round(rec.Right), (int)Math.Round(rec.Bottom)));
						}



					}



					if (px - (offset * lxScale) < bnd.Right)

						g.DrawLine(new Pen(Color.Gray, 1), new Point(px, (int)bnd.Top), new Point(px, (int)bnd.Bottom));

				}



				//Atualiza os traçados

				#region Obtem os traços

				Data.Record.TrainingRecordSample sc = record.Samples[Data.Record.RecordAtributeType.Cadence];

				// Points are appended only for samples not yet converted, so each repaint handles
				// only the new samples.
				if (sc != null)

				{

					while (sc.Values.Count > cadLine.Count)

					{

						Data.Record.TrainingRecordSampleValue v = sc.Values[cadLine.Count];

						// v/250*250 is v, so y = 250 - v: a value of 0 maps to 250, the bottom of
						// the 0-250 trace axis.
						cadLine.Add(new PointF((float)(cadLine.Count), (float)(250 - (((float)v.RecordValue / (float)250) * 250))));

					}

				}



				Data.Record.TrainingRecordSample hs = record.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.HeartRate);

				if (hs != null)

				{

					while (hs.Values.Count > hrmLine.Count)

					{

						Data.Record.TrainingRecordSampleValue v = hs.Values[hrmLine.Count];

						hrmLine.Add(new PointF((float)(hrmLine.Count), (float)(250 - (((float)v.RecordValue / (float)250) * 250))));

					}

				}





				//Trata das linhas que possuem seus eixos próprios

				Data.Record.TrainingRecordSample rw = null;

				float yScaleTemp = 1;



				// The power trace needs a training whose first device reports real watts. Its y
				// units follow the profile mode so it lines up with the bars: watts in cardio,
				// slope and power modes, otherwise W/kg or percent of FTP.
				if (training != null && training.Devices[0].SupportRealWat)

				{

					rw = record.Samples.GetSampleByAtribute(RecordAtributeType.Power);



					switch (prof.SectionsMode)

					{

						case SectionControlType.cardio:

						case SectionControlType.slope:

						case SectionControlType.power: yScaleTemp = (float)(bnd.Height / MAX_WAT_AXIS); break;

						case SectionControlType.powerWeight: yScaleTemp = (float)(bnd.Height / MAX_WKG_AXIS); break;

						case SectionControlType.ftp: yScaleTemp = (float)(bnd.Height / MAX_FTP_AXIS); break;

					}



					if (rw != null)

					{

						while (rw.Values.Count > realWatLine.Count)

						{

							Data.Record.TrainingRecordSampleValue v = rw.Values[realWatLine.Count];

							switch (prof.SectionsMode)

							{

								case SectionControlType.cardio:

								case SectionControlType.slope:

								case SectionControlType.power: realWatLine.Add(new PointF((float)(realWatLine.Count), (float)((MAX_WAT_AXIS - ((float)v.RecordValue / (float)MAX_WAT_AXIS) * (float)MAX_WAT_AXIS)))); break;

								case SectionControlType.powerWeight: realWatLine.Add(new PointF((float)(realWatLine.Count), (float)((MAX_WKG_AXIS) - ((float)v.RecordValue / (float)training.Users[0].Weight)))); break;

								// E.g. 250 W with an FTP of 250 gives 200 - 100 = 100, the middle
								// of the 0-200 percent axis.
								case SectionControlType.ftp: realWatLine.Add(new PointF((float)(realWatLine.Count), (float)(((200) - ((float)((float)v.RecordValue / (float)training.Users[0].FTP) * 100))))); break;

							}



						}

					}

				}



				#endregion



				//Calcula eixo dos traços

				float xScale = (float)(bnd.Width / (float)scale);

				// Since xScale equals lxScale, this is bnd.Left/xScale minus offset, which moves
				// sample index x to pixel bnd.Left + (x - offset) * xScale.
				float xArea = (float)((bnd.Left / xScale) - (float)(offset * lxScale) / xScale);

				float mxScale = (float)(bnd.Height / (float)250);



				float mxScale2 = (float)(bnd.Height / (float)250);



				Matrix m2 = new Matrix();

				Matrix m3 = new Matrix();

				Matrix m4 = new Matrix();

				Matrix m5 = new Matrix();



				// Prepending the translate applies it in data units before scaling, so y = 250 - v
				// becomes bnd.Top + (250 - v) * height/250. m4 does the same with the power axis
				// scale.
				m2.Scale(xScale, mxScale, MatrixOrder.Append);

				m2.Translate(xArea, bnd.Top / mxScale, MatrixOrder.Prepend);



				m3.Scale(xScale, mxScale2, MatrixOrder.Append);

				m3.Translate(xArea, bnd.Top / mxScale2, MatrixOrder.Prepend);



				m4.Scale(xScale, yScaleTemp, MatrixOrder.Append);

				m4.Translate(xArea, bnd.Top / yScaleTemp, MatrixOrder.Prepend);



				g.Transform = m2;

				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;



				// Pen widths are in data units and get scaled by the transform; dividing 2 by the
				// scales keeps the line near 2 px on the axis that is stretched more.
				Pen penHR = new Pen(Color.Red, (float)Math.Min(2 / xScale, 2 / mxScale));

				Pen penCD = new Pen(Color.Green, (float)Math.Min(2 / xScale, 2 / mxScale2));

				Pen penWT = new Pen(Color.Black, (float)Math.Min(2 / xScale, 2 / yScaleTemp));



				if (hrmLine.Count > 1)

				{

					g.DrawLines(penHR, hrmLine.ToArray());

				}



				g.Transform = m3;



				if (cadLine.Count > 1)

				{

					g.DrawLines(penCD, cadLine.ToArray());

				}



				g.Transform = m4;



				if (realWatLine.Count > 1)

				{

					g.DrawLines(penWT, realWatLine.ToArray());

				}



				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;



				g.Transform = m5;

				Matrix m6 = new Matrix();

				// Rotating 90 degrees and moving right by Width writes the trace legend downward
				// along the right edge.
				m6.Rotate(90);



				strRect = TextRenderer.MeasureText(Resource.ScaleDescHrm, new Font("Arial", 10, FontStyle.Bold));

				m6.Translate((float)Width, 0, MatrixOrder.Append);



				g.Transform = m6;

				g.SetClip(new Rectangle(0, 0, Width, Height));



				sf.Alignment = StringAlignment.Near;

				g.DrawString(Resource.ScaleDescHrm, new Font("Arial", 10, FontStyle.Bold), Brushes.Red, new RectangleF(bnd.Height / 2 - strRect.Width, 0, bnd.Height, 30), sf);

				g.DrawString("Cadence [RPM]", new Font("Arial", 10, FontStyle.Bold), Brushes.Green, new RectangleF(bnd.Height / 2, 0, bnd.Height, 30), sf);

				sf.Alignment = StringAlignment.Center;



				g.Transform = new Matrix();

				g.SetClip(new Rectangle(0, 0, Width, Height));



				// Right-hand axis for heart rate and cadence: six ticks from 0 to 250 in steps of
				// 50, spaced to match the 250-unit trace scale.
				for (int i = 0; i < TICKS_X_COUNT; i++)

				{

					//Desenha TICK e Valor alinhados, Eixo Y de BPM e CAD 



					double fV = (50 * (double)i);

					int mV = (int)Math.Round(bnd.Bottom - ((float)bnd.Height / (TICKS_Y_COUNT - 1) * i));



					sf.Alignment = StringAlignment.Near;

					g.DrawString(fV.ToString("0"), new Font("Arial", 10, FontStyle.Bold), Brushes.Red, new RectangleF(bnd.Right + 10, mV - 20, 75, 40), sf);

					g.DrawLine(Pens.Gray, new PointF(bnd.Right - 5, mV), new PointF(bnd.Right + 5, mV));

				}



				//Desenha a LINHA de valores do heart rate de acordo com as zonas



				if (userZones != null)

				{

					Pen p = new Pen(Color.Red);



					p.DashStyle = DashStyle.Dot;

					p.DashPattern = new float[] { 2f, 2f, 2f };

					p.Width = 1;



					sf.Alignment = StringAlignment.Far;



					for (int i = 0; i < userZones.TrainingProfiles.DefaultHRMProfile.Zones.Count; i++)

					{

						TrainingProfileZone tz = userZones.TrainingProfiles.DefaultHRMProfile.Zones[i];



						// Same 0-250 mapping as the traces, so a border of 150 sits 60% of the way
						// up the plot.
						int mV = (int)Math.Round(bnd.Bottom - ((float)bnd.Height * (tz.BorderValue / 250f)));



						p.Color = tz.Color;

						g.DrawLine(p, new Point((int)bnd.X, mV), new Point((int)(bnd.Right), mV));



						sf.LineAlignment = StringAlignment.Near;

						// Labels come from resources named by zone position, counted from 1.
						g.DrawString(SelraNia.UI.User.Resource.ResourceManager.GetString("HRMZone_" + (i + 1) + "_ShortName"), new Font("Arial", 10, FontStyle.Bold), new SolidBrush(tz.Color), new RectangleF(bnd.X, mV + 5, bnd.Width - 10, 25), sf);



					}



				}



			}

			#endregion



			#region YAXIS

			sf.Alignment = StringAlignment.Center;

			sf.LineAlignment = StringAlignment.Center;



			g.Transform = new Matrix();

			g.SetClip(new Rectangle(0, 0, Width, Height));

			g.DrawRectangle(Pens.Gray, Rectangle.FromLTRB((int)Math.Round(bnd.Left), (int)Math.Round(bnd.Top), (int)Math.Round(bnd.Right), (int)Math.Round(bnd.Bottom)));



			#endregion



			#region XAXIS

			sf.Alignment = StringAlignment.Center;

			sf.LineAlignment = StringAlignment.Center;



			// Tick values span the visible range: with scale 1800 the ticks fall every 360 units,
			// and with offset 600 the second tick reads 00:16:00.
			for (int i = 0; i < TICKS_X_COUNT; i++)

			{

				//Desenha TICK e Valor alinhados para o eixo X - Tempo

				double pos = (scale / (TICKS_X_COUNT - 1) * i);



				float mXP = (float)(Math.Round((pos * lxScale) + bnd.X));



				//Pega o tempo em segundos e converte para o tempo real do traço

				pos = pos + offset;



				// The date only carries the elapsed time into the HH:mm:ss format.
				DateTime a = new DateTime(1900, 1, 1, 0, 0, 0);

				a = a.Add(TimeSpan.FromSeconds(pos));



				string tick = a.ToString("HH:mm:ss");

				strRect = TextRenderer.MeasureText(tick, new Font("Arial", 10, FontStyle.Bold));



				g.DrawLine(Pens.Gray, new PointF(mXP, bnd.Bottom - 5), new PointF(mXP, bnd.Bottom + 5));

				g.DrawString(tick, new Font("Arial", 10, FontStyle.Bold), Brushes.Black, new RectangleF(mXP - strRect.Width / 2, bnd.Bottom + 5, strRect.Width, strRect.Height));

			}



			#endregion



			#region YAXIS



			string descr = "";



			// The caption names the unit of the left axis for the profile mode; running switches
			// between speed and slope with DisplaySpeed.
			switch (prof.SectionsMode)

			{

				case SectionControlType.cardio: descr = Resource.ScaleDescHrm; break;

				case SectionControlType.power: descr = Resource.ScaleDescWat; break;

				case SectionControlType.slope: descr = Resource.ScaleSlope; break;

				case SectionControlType.ftp: descr = Resource.ScaleFTP; break;

				case SectionControlType.powerWeight: descr = Resource.ScaleDescWatKg; break;

				case SectionControlType.running:

					{

						if (runStyleSpeed)

							if (Program.Units == Data.ProgramDataUnits.Metric)
								descr = string.Format(Resource.ScaleDescSpeed, "km/h");

							else
								descr = string.Format(Resource.ScaleDescSpeed, "mph");

						else

							descr = Resource.ScaleDescSlope;



						break;

					}

			}



			Matrix m1 = new Matrix();

			// Rotating -90 and moving down by the plot height writes the caption upward along the
			// left margin.
			m1.Rotate(-90);



			strRect = TextRenderer.MeasureText(descr, new Font("Arial", 10, FontStyle.Bold));

			m1.Translate(0, bnd.Height * (1), MatrixOrder.Append);



			g.Transform = m1;

			g.DrawString(descr, new Font("Arial", 10, FontStyle.Bold), Brushes.Black, new RectangleF(0, 0, bnd.Height, 30), sf);



			g.Transform = new Matrix();



			for (int i = 0; i < TICKS_X_COUNT; i++)

			{



				//Desenha TICK e Valor alinhados, Eixo Y de wat,RPM,etc (nesse caso controlado pelo intervalo)

				double fV = (((maxVal - minVal) / (TICKS_Y_COUNT - 1)) * i) + minVal;

				// fV is the tick value, e.g. 0, 130, ... 650 in power mode. fV2 steps by 120 and
				// is used only for the slope-mode second line.
				double fV2 = (120 * (double)i);

				int mV = (int)Math.Round(bnd.Bottom - ((float)bnd.Height / (TICKS_Y_COUNT - 1) * i));



				string str = "";



				//Dependendo do tipo de intervalo o formato do texto do eixo Y se altera

				switch (prof.SectionsMode)

				{

					case SectionControlType.cardio: str = string.Format("{0:0}", fV); break;

					// Tick 0 and the no-training case show only the percent. Otherwise the watts
					// line is the first user's FTP times fV/100, e.g. 40% of an FTP of 250 is 100
					// W.
					case SectionControlType.ftp:

						{

							if (i == 0 || training == null)

								str = string.Format("{0:0} %", fV);

							else

								str = string.Format("{0:0} %\n{1:0}W", fV, training.Users[0].FTP * (fV / 100));



							break;

						}

					case SectionControlType.power: str = string.Format("{0:0}", fV); break;

					case SectionControlType.slope:

						{

							if (i == 0 || training == null)

								str = string.Format("{0:0} %", fV);

							else

								str = string.Format("{0:0.0} %\n{1:0}W", fV, fV2);



							break;

						}

					// The second line is the first user's weight times the W/kg tick.
					case SectionControlType.powerWeight:

						{

							if (i == 0 || training == null)

								str = string.Format("{0:0}", fV);

							else

								str = string.Format("{0:0.0}\n{1:0}W", fV, training.Users[0].Weight * fV);



							break;

						}

					case SectionControlType.running:

						{

							if (runStyleSpeed)

							{

								// Imperial speeds are converted from the tick value for display
								// only; the bars and dragging stay in the axis units.
								if (Program.Units == Data.ProgramDataUnits.Metric)

									str = string.Format("{0:0.0}", fV);

								else

									str = string.Format("{0:0.0}", Data.ProgramDataUnit.ConvertLenghtUnit((float)fV, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English));

							}

							else

								str = string.Format("{0:0.0}", fV);



							break;

						}

				}



				sf.Alignment = StringAlignment.Far;



				g.DrawString(str, new Font("Arial", 10, FontStyle.Bold), Brushes.Black, new RectangleF(bnd.X - 80, mV - 20, 75, 40), sf);

				g.DrawLine(Pens.Gray, new PointF(bnd.X - 5, mV), new PointF(bnd.X + 5, mV));

			}



			#endregion



			#region PREVIEW Instruction

			// Shows the current instruction of the previewed training in large text across the
			// upper part of the control.
			if (training != null && training.CurrentInstruction != null)
			{
				Font f = new Font("Arial", 50, FontStyle.Bold);

				StringFormat ks = new StringFormat();
				ks.Alignment = StringAlignment.Center;
				ks.LineAlignment = StringAlignment.Near;

				g.DrawString(training.CurrentInstruction.Text, f, Brushes.Black, new RectangleF(0, 50, Width, Height - 50), ks);

			}



			#endregion	



			#region DRAW FTP LINE



			//ALWAYS DRAW FTP LIKE IN %

			double yScaleTemp1 = -1;

			// yScaleTemp1 is pixels per percent of the owner's FTP, chosen so the dashed line at
			// 100% lands on the FTP value of the current axis. Running mode leaves it at -1, so no
			// line is drawn.
			switch (prof.SectionsMode)

			{

				case SectionControlType.cardio:

				case SectionControlType.slope:

				case SectionControlType.power: yScaleTemp1 = (float)(bnd.Height / ((float)(MAX_WAT_AXIS / Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner.FTP) * 100)); break;

				case SectionControlType.powerWeight: yScaleTemp1 = (float)(bnd.Height / (MAX_WKG_AXIS * ((double)Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner.Weight / (double)Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner.FTP) * 100)); break;

				// In FTP mode the axis is 0-200%, so the line sits at mid-height.
				case SectionControlType.ftp: yScaleTemp1 = (float)(bnd.Height / 200); break;

			}



			if (yScaleTemp1 > 0)
			{
				Pen p = new Pen(Color.Black, 2);

				p.DashStyle = DashStyle.Dash;



				g.DrawString("FTP", new Font("Arial", 10, FontStyle.Bold), Brushes.Black, bnd.Left + 10, (float)(bnd.Bottom - (float)yScaleTemp1 * 100 - 10));

				g.DrawLine(p, bnd.Left + 50, (float)(bnd.Bottom - (float)yScaleTemp1 * 100), bnd.Right, (float)(bnd.Bottom - (float)yScaleTemp1 * 100));
			}


			#endregion



		}



		/// <summary>
		/// Rebuilds every section rectangle; the argument is ignored. It also sets minVal and
		/// maxVal for the mode, which OnPaint and vertical dragging read.
		/// </summary>
		void Sections_ChangeAction(global::Training.Section.SectionsListItem i)

		{

			if (prof == null)

				return;



			sectionRects.Clear();



			Rectangle bnd = new Rectangle(65, 20, Width - 95, Height - 65);

			if (record != null)

				bnd = new Rectangle(65, 20, Width - 135, Height - 65);



			switch (prof.SectionsMode)

			{

				case SectionControlType.cardio:

					{

						minVal = 0;

						maxVal = 250;

						break;

					}

				case SectionControlType.ftp:

					{

						minVal = 0;

						maxVal = MAX_FTP_AXIS;

						break;

					}

				case SectionControlType.slope:

					{

						minVal = 0;

						maxVal = MAX_SLOPE_AXIS;

						break;

					}

				case SectionControlType.power:

					{

						minVal = 0;

						maxVal = MAX_WAT_AXIS;

						break;

					}

				case SectionControlType.powerWeight:

					{

						minVal = 0;

						maxVal = MAX_WKG_AXIS;

						break;

					}

				case SectionControlType.running:

					{

						if (runStyleSpeed)

						{

							minVal = 0;

							maxVal = MAX_SPEED_AXIS;

						}

						else

						{

							minVal = 0;

							maxVal = 30;

						}



						break;

					}

			}





			// E.g. Width 695 and scale 1800 give 1/3 px per unit; Height 390 and the 650 W power
			// axis give 0.5 px per watt.
			double xScale = (bnd.Width / (float)(scale));

			double yScale = (bnd.Height / (maxVal - minVal));



			double pos = 0;

			double yS = 0;

			RectangleF rf;



			foreach (global::Training.Section.SectionsListItem crr in prof.Sections)

			{



				switch (prof.SectionsMode)

				{

					case SectionControlType.power:

					case SectionControlType.slope:

					case SectionControlType.ftp:

					case SectionControlType.cardio: yS = crr.Value1; break;

					case SectionControlType.powerWeight: yS = crr.Value1; break;

					case SectionControlType.running: if (runStyleSpeed) yS = crr.Value2; else yS = crr.Value1; break;

				}



				// Bars stand on the plot bottom and are laid end to end: a 300-long section at 200
				// W is 100 px wide and 100 px tall and starts where the previous one ended.
				rf = RectangleF.FromLTRB(bnd.Left + (float)pos, (float)(bnd.Bottom - (yS - minVal) * yScale), (float)(bnd.Left + pos + crr.Lenght * xScale), (float)(bnd.Bottom));



				pos += (crr.Lenght * xScale);



				sectionRects.Add(crr, rf);



			}



			Invalidate();

		}



		/// <summary>
		/// Swapping records moves the heart-rate subscription, clears all three traces and seeds
		/// heart rate and cadence from samples already recorded. OnPaint fills in the power trace
		/// later.
		/// </summary>
		public Data.Record.TrainingRecord Record

		{

			get
			{

				return record;

			}

			set

			{

				if (record == value)

					return;



				if (record != null)

				{

					Data.Record.TrainingRecordSample r = record.Samples.GetSampleByAtribute(RecordAtributeType.HeartRate);



					if (r != null)
					{
						r.onValuesChange -= recordHander;
					}

					record = null;

				}



				record = value;

				hrmLine.Clear();

				cadLine.Clear();

				realWatLine.Clear();



				if (record != null)

				{

					Data.Record.TrainingRecordSample r = record.Samples.GetSampleByAtribute(RecordAtributeType.HeartRate);



					if (r != null)

					{

						r.onValuesChange += recordHander;



						foreach (Data.Record.TrainingRecordSampleValue v in r.Values)

						{

							hrmLine.Add(new PointF((float)(hrmLine.Count), (float)(250 - (((float)v.RecordValue / (float)250) * 250))));

						}

					}



					r = record.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Cadence);



					if (r != null)

					{

						foreach (Data.Record.TrainingRecordSampleValue v in r.Values)

						{

							cadLine.Add(new PointF((float)(v.SampleOrder), (float)(250 - (((float)v.RecordValue / (float)250) * 250))));

						}

					}



				}



				Invalidate();

			}

		}



		/// <summary>
		/// Only heart-rate updates arrive here; repainting lets OnPaint append the new points of
		/// every trace.
		/// </summary>
		void Record_onValuesChange(Data.Record.TrainingRecordSample s)

		{

			if (record == null)

				return;



			Invalidate();

		}

	}

}
