/*
 * Turns mouse-downs on a list of altitude points into selection changes, and supplies a resource
 * accessor for the strings and bitmaps this list uses. OnMouseDown maps the click's Y coordinate
 * to a row using the row pitch and the offset. It then either passes the click on to the row item
 * (when point selection is off) or applies plain, Ctrl and Shift selection rules, keeping
 * clickIndex between calls as the anchor for Shift ranges. Large selection changes run inside a
 * progress dialog shown on another thread, with the main form disabled and the GPS tool and
 * altitude point edits opened before the loop and closed after it. Resource creates one
 * ResourceManager on first use and looks up each entry by name under an optional culture.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using TrackEditor;

using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;


namespace SelraNia.UI.TrackEditorUI.PointList
{
    /// <summary>
    /// PL-SpecialItem 전용 PrintFunction
    /// </summary>
    public class PointListPainter : SelraNia.UI.GraphicList.GraphicRegionList.GraphicRegionListPainter
	{
		/// <summary>
		/// Select Range 선택을 완료했을때 그려주어야 하는 Number를 기억해 놓는다.
		/// </summary>
		protected int clickIndex;

		/// <summary>
		/// track Editor 이벤트를 감지하고 실행하는 클래스 입니다
		/// </summary>
		private TrackEditorController editor;

		/// <summary>
		/// 갯수가 20개 이상이 될때 리스트를 선택하면 Dialog 를 열어주되
		/// 이 변수는 Dialog 를 가르킨다.
		/// </summary>
		private RENVEVIADialogProgress dialSelectChange;

		/// <summary>
		/// 리스트에서 Item 을 클릭했을때 발생하는 이벤트 핸들러입니다.
		/// </summary>
		public override event GraphicListItemAction ItemClick;

		/// <summary>
		/// 이 paint 가 가지고있는 PointSelecting 을 반환(셋)한다.
		/// </summary>
		public bool PointSelecting
		{
			// Read only by OnMouseDown: false sends every click down the region-item branch, which
			// skips Ctrl/Shift range selection and the progress dialog.
			get { return pointSelecting; }
			set { pointSelecting = value; }
		}

		/// <summary>
		/// 포인트를 선택할지 아닐지 결정할 수 있다.
		/// pointselecting 이 FALSE 이면 오직 포인트중에서 HotSpot 만 핸들한다.
		/// </summary>
		private bool pointSelecting = true;

		/// <summary>
		/// 생성자 입니다.
		/// </summary>
		/// <param name="lst">그리기위해 접근해야하는 리스트</param>
		/// <param name="e">사용할 editor 입니다</param>
		public PointListPainter(GraphicList.GraphicList lst, TrackEditorController e) : base(lst)
		{
			// The editor may be null, and OnMouseDown checks for that before the progress path, so
			// a null editor only turns off the progress dialog.
			editor = e;
		}

		/// <summary>
		/// 트렉 에디터 돌아가는것 전체를 관리하는 핸들러입니다.
		/// </summary>
		public TrackEditorController Editor
		{
			get { return editor; }
			set { editor = value; }
		}

		/// <summary>
		/// 포인트 수정을 끝냈을때의 이벤트를 전달받습니다.
		/// </summary>
		public override void EndMultiEdit()
		{
			// foreach casts every list item to AltitudePointListItem, so each item must be of that
			// type. The slope check runs on all items, selected or not, before the base class
			// finishes the multi-edit.
			foreach (AltitudePointListItem item in list.Items)
			{
				item.SubItemInlicne.ManualSlopeCheck();
			}
			base.EndMultiEdit();
		}

		/// <summary>
		/// 리스트가 클릭되면 호출이 되는 이벤트 핸들러입니다.
		/// 클릭된 항목으로 이벤트에 Object를 넘깁니다.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Region-only mode: the click goes to the row item and the ItemClick event, without
			// modifier-key selection.
			if (!pointSelecting)
			{
				// With selecting off, the click is ignored entirely in this mode and is not even
				// passed to the item.
				if (!selecting) return;
				// The remainder places the click inside one row pitch. For example, with
				// paddingVertical 2 and itmHeight 18 the pitch is 20: Y 45 leaves 5 and lands on a
				// row, while Y 41 leaves 1, falls in the padding gap and returns.
				int gridNum = e.Y % (paddingVertical + itmHeight);
				if (gridNum <= paddingVertical) return;
				// Y 45 with pitch 20 gives row 2 on screen, and adding offset (say 10) turns it
				// into list index 12.
				int pickNum = e.Y / (paddingVertical + itmHeight);
				pickNum += offset;
				if (list.Items.Count <= pickNum) return;
				GraphicRegionListItem item = list.Items[pickNum] as GraphicRegionListItem;
				// The as-cast yields null for items that are not region items, so those clicks do
				// nothing here.
				if (item is GraphicRegionListItem)
				{
					((GraphicRegionListItem)item).MouseDown(e);
					// A right click still reaches the item's MouseDown. It then only shows the
					// menu and returns before ItemClick fires or other items are cleared.
					if (e.Button == MouseButtons.Right) //RIGHT CLICK 이면
					{
						// 팝업 메뉴를 띄어줄까?
						if (base.ContextMenuStrip != null)
							base.ContextMenuStrip.Show(this, e.X, e.Y); // 오른 쪽 클릭과 동시에 마우스 좌표의 이벤트 발생
						return;
					}

					// Subscribers are notified before the other selections are cleared, so they
					// see the selection as it stood at the click.
					if (ItemClick != null)
					{
						ItemClick(item);
					}
					// Without multiselect, every other selected item is deselected and redrawn on
					// its own, leaving the clicked item as the only one changed by this click.
					if (!multiselect)
					{
						GraphicListItem[] grarr = list.SelectedItems;
						foreach (GraphicListItem itm in grarr)
						{
							if (itm != item)
							{
								itm.Selected = false;
								RedrawItem(itm);
							}
						}
					}
					RedrawItem(item);
				}
				return;
			}

			// Right click이면 Contextmenu 만 Show 하고
			// 선택 상태를 바꾸지는 않는다.
			if (e.Button == MouseButtons.Right) 
			{
				// 팝업 메뉴를 띄어줄까?
				if (base.ContextMenuStrip != null)
					base.ContextMenuStrip.Show(this, e.X, e.Y);
				return;
			}

			// Modifiers are read from the live keyboard state. When multiselect is off both are
			// forced to false, so every click behaves as a plain click.
			bool bControlDown = (ModifierKeys & Keys.Control) == Keys.Control;
			bool bShiftDown = (ModifierKeys & Keys.Shift) == Keys.Shift;
			// Each item processed adds 1/Count, so the bar climbs to about 1 by the end of the
			// loop. With 50 items, for example, each step adds 0.02.
			float progressValue = 0;
			if (!multiselect)
			{
				bControlDown = false;
				bShiftDown = false;
			}

			int gridNumber = e.Y % (paddingVertical + itmHeight);
			// 공백이면 전체 선택 해제
			if (gridNumber <= paddingVertical) // padding 영역에 좌표
			{
				// A click in a padding gap with no modifiers clears the whole selection. With Ctrl
				// or Shift held it changes nothing.
				if (selecting)
				{
					// Ctrl or Shift 키를 동시에 누르고 있으면,
					if (bControlDown || bShiftDown) return;

					bool doProgressProcess = false;

					// The threshold counts the items selected before clearing, so 21 or more
					// selected items bring up the dialog. A GPS tool must also be present, because
					// its BeginPointEdit is called below.
					if (list.SelectedItems.Length > 20 && editor != null && editor.GPSTool != null)
					{
						doProgressProcess = true;
						// The returned handle is kept in the field so the same dialog can be
						// updated and disposed from the calls that follow.
						dialSelectChange = RENVEVIADialogProgress.ShowInDifferentThread(
							Resource.PointSelectProgressTitle,
							Resource.PointSelectProgressText,
							Resource.PointSelectProgressHelp);
						// The main form is disabled for the length of the loop, and both edits
						// stay open until the loop ends. Each Begin call here is matched by an
						// EndEdit after the loop.
						Program.MainForm.Enabled = false;
						editor.GPSTool.BeginPointEdit();
						editor.Track.AltitudePoints.BeginEdit();
					}
					// 모두 선택 취소를 하라는 것이다.
					foreach (GraphicListItem itm in list.Items)
					{
						if (itm.Selected) itm.Selected = false;
						if (doProgressProcess)
						{
							progressValue += (1 / (float)list.Items.Count);
							RENVEVIADialogProgress.SetProgressValueInDifferentThread(dialSelectChange, progressValue);
						}
					}
					if (doProgressProcess)
					{
						// Making the form TopMost, pausing, focusing and bringing it to front,
						// then clearing TopMost pulls the main form back in front of other windows
						// after the dialog thread closes.
						Program.MainForm.TopMost = true;
						editor.Track.AltitudePoints.EndEdit();
						if (editor.GPSTool != null)
						{
							editor.GPSTool.EndEdit();
						}
						RENVEVIADialogProgress.DisposeInDifferentThread(dialSelectChange);
						Program.MainForm.Enabled = true;

						// 강제로 Focus 를 옮겨준다.
						System.Threading.Thread.Sleep(100);
						Program.MainForm.Focus();
						Program.MainForm.BringToFront();
						Program.MainForm.TopMost = false;
					}
				}
				return;
			}

			// A click below the last item is treated like a click in a gap: the same clear-all
			// steps follow.
			int pickNumber = e.Y / (paddingVertical + itmHeight);
			pickNumber += offset;
			if (list.Items.Count <= pickNumber) // list.Count 보다 크면
			{
				if (selecting)
				{
					// Ctrl or Shift 키를 동시에 누르고 있으면,
					if (bControlDown || bShiftDown) return;

					bool doProgressProcess = false;

					if (list.SelectedItems.Length > 20 && editor != null && editor.GPSTool != null)
					{
						doProgressProcess = true;
						dialSelectChange = RENVEVIADialogProgress.ShowInDifferentThread(
							Resource.PointSelectProgressTitle,
							Resource.PointSelectProgressText,
							Resource.PointSelectProgressHelp);
						Program.MainForm.Enabled = false;
						editor.GPSTool.BeginPointEdit();
						editor.Track.AltitudePoints.BeginEdit();
					}
					// 모두 선택 취소를 하라는 것이다.
					foreach (GraphicListItem itm in list.Items)
					{
						if (itm.Selected) itm.Selected = false;
						if (doProgressProcess)
						{
							progressValue += (1 / (float)list.Items.Count);
							RENVEVIADialogProgress.SetProgressValueInDifferentThread(dialSelectChange, progressValue);
						}
					}
					if (doProgressProcess)
					{
						Program.MainForm.TopMost = true;
						editor.Track.AltitudePoints.EndEdit();
						if (editor.GPSTool != null)
						{
							editor.GPSTool.EndEdit();
						}
						RENVEVIADialogProgress.DisposeInDifferentThread(dialSelectChange);
						Program.MainForm.Enabled = true;

						// 강제로 Focus 를 옮겨준다.
						System.Threading.Thread.Sleep(100);
						Program.MainForm.Focus();
						Program.MainForm.BringToFront();
						Program.MainForm.TopMost = false;
					}
				}

				return;
			}
			GraphicListItem gritem = list.Items[pickNumber] as GraphicListItem;
			if (gritem != null)
			{
				GraphicRegionListItem item = gritem as GraphicRegionListItem;
				if (item is GraphicRegionListItem)
				{
					// The item receives the mouse-down before the selecting check, so region hot
					// spots still respond when selection is off.
					item.MouseDown(e);
				}

				if (!selecting) return;
		
				// Ctrl 과 Shift 둘다 눌러져 있지 않다면
				// 클릭한 아이템만 선택한다
				if (!(bShiftDown || bControlDown))
				{
					// The clicked item is selected first, so it is counted in SelectedItems below.
					// For example, 20 other selected items plus a newly selected one makes 21,
					// which starts the dialog.
					gritem.Selected = true;

					bool doProgressProcess = false;

					if (list.SelectedItems.Length > 20 && editor != null && editor.GPSTool != null)
					{
						doProgressProcess = true;
						dialSelectChange = RENVEVIADialogProgress.ShowInDifferentThread(
							Resource.PointSelectProgressTitle,
							Resource.PointSelectProgressText,
							Resource.PointSelectProgressHelp);
						Program.MainForm.Enabled = false;
						editor.GPSTool.BeginPointEdit();
						editor.Track.AltitudePoints.BeginEdit();
					}
		
					foreach (GraphicListItem itm in list.Items)
					{
						// Every selected item except the clicked one is cleared, leaving a single
						// selection.
						if (itm.Selected && itm != gritem) itm.Selected = false;
						if (doProgressProcess)
						{
							progressValue += (1 / (float)list.Items.Count);
							RENVEVIADialogProgress.SetProgressValueInDifferentThread(dialSelectChange, progressValue);
						}
					}
					if (doProgressProcess)
					{
						Program.MainForm.TopMost = true;
						editor.Track.AltitudePoints.EndEdit();
						if (editor.GPSTool != null)
						{
							editor.GPSTool.EndEdit();
						}
						RENVEVIADialogProgress.DisposeInDifferentThread(dialSelectChange);
						Program.MainForm.Enabled = true;

						// 강제로 Focus 를 옮겨준다.
						System.Threading.Thread.Sleep(100);
						Program.MainForm.Focus();
						Program.MainForm.BringToFront();
						Program.MainForm.TopMost = false;
					}

					// Shift 범위 선택의 기준이 되는 인덱스를 기억한다.
					clickIndex = pickNumber;
				}
					// SHIFT 키를 누르지 않았다면
				else if (!bShiftDown)
				{
					// Ctrl alone toggles the clicked item, leaves the others as they are, and
					// moves the Shift anchor to this row. No progress dialog is used.
					if (bControlDown)
					{
						// 컨트롤 키가 눌려져 있다면, 선택 상태를 뒤집는다.
						gritem.Selected = !gritem.Selected;
						clickIndex = pickNumber;
					}
				} // SHIFT MODE

				// Shift, with or without Ctrl, selects the inclusive range between the anchor and
				// the clicked row.
				if (bShiftDown) 
				{
					// An anchor at or past the end of a list that has since shrunk falls back to
					// index 0.
					if(list.Items.Count <= clickIndex) clickIndex = 0;
					int fromIndex = clickIndex;
					int tillIndex = pickNumber;

					// 만약 마지막클릭 인덱스가 현클릭 인덱스의 이전꺼라면 교체해 주자.
					if (fromIndex > tillIndex)
					{
						fromIndex = pickNumber;
						tillIndex = clickIndex;
					}

					bool doProgressProcess = false;

					// This threshold uses the index span, not the item count. The range 3..25 has
					// a span of 22 and shows the dialog, while a 21-item range has a span of 20
					// and does not.
					if (tillIndex - fromIndex > 20 && editor != null && editor.GPSTool != null)
					{
						doProgressProcess = true;
						dialSelectChange = RENVEVIADialogProgress.ShowInDifferentThread(
							Resource.PointSelectProgressTitle, 
							Resource.PointSelectProgressText, 
							Resource.PointSelectProgressHelp);
						Program.MainForm.Enabled = false;
						editor.GPSTool.BeginPointEdit();
						editor.Track.AltitudePoints.BeginEdit();
					}
					// Items inside the range are selected. Items outside it are cleared, unless
					// Ctrl is held, in which case they keep their state and the range is added to
					// the existing selection.
					for (int i = 0; i < list.Items.Count; i++)
					{
						GraphicListItem itm = list.Items[i];
						if (((i >= fromIndex) && (i <= tillIndex)))
						{
							if (!itm.Selected)
								itm.Selected = true;
						}
						else
						{
							if (bControlDown) continue;
							if (itm.Selected)
								itm.Selected = false;
						}
						if (doProgressProcess)
						{
							progressValue += (1 / (float)list.Items.Count);
							RENVEVIADialogProgress.SetProgressValueInDifferentThread(dialSelectChange, progressValue);
						}
					}
					if (doProgressProcess)
					{
						// This branch closes the GPS tool edit before the altitude point edit, the
						// reverse of the order in the other three blocks.
						if (editor.GPSTool != null)
						{
							editor.GPSTool.EndEdit();
						}
						editor.Track.AltitudePoints.EndEdit();
						Program.MainForm.TopMost = true;
						RENVEVIADialogProgress.DisposeInDifferentThread(dialSelectChange);
						Program.MainForm.Enabled = true;

						// 강제로 Focus 를 옮겨준다.
						System.Threading.Thread.Sleep(100);
						Program.MainForm.Focus();
						Program.MainForm.BringToFront();
						Program.MainForm.TopMost = false;
					}

					// 컨트롤 키도 함께 눌려 있다면 기준 인덱스를 현재 클릭한 아이템으로 옮긴다.
					if (bControlDown)
					{
						// Shift alone keeps the anchor, so repeated Shift-clicks all extend from
						// the same row. Ctrl+Shift moves the anchor to the row just clicked.
						clickIndex = pickNumber;
					}
				}
			}
		}
	}

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        /// <summary>
        /// Created on the first read of ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While null, lookups fall back to the thread's current UI culture, as ResourceManager
        /// does for a null culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's name in this assembly, or
                    // lookups will fail to find the resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrackEditorUI.PointList.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Setting this changes the culture used by every accessor below from the next read
                // onward.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AltEditSlopeKey {
            get {
                // Each string accessor looks up its key on every read and does not cache the
                // value. GetString returns null when the key is absent.
                return ResourceManager.GetString("AltEditSlopeKey", resourceCulture);
            }
        }
        
        internal static string AltEditSlopeNormal {
            get {
                return ResourceManager.GetString("AltEditSlopeNormal", resourceCulture);
            }
        }
        
        internal static string AltNoKeyPointHelp {
            get {
                return ResourceManager.GetString("AltNoKeyPointHelp", resourceCulture);
            }
        }
        
        internal static string AltNoKeyPointText {
            get {
                return ResourceManager.GetString("AltNoKeyPointText", resourceCulture);
            }
        }
        
        internal static string AltNoKeyPointTitle {
            get {
                return ResourceManager.GetString("AltNoKeyPointTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap BadSlope {
            get {
                // Bitmap accessors fetch the object by key and cast it. A missing key gives null,
                // and the cast lets null pass through.
                object obj = ResourceManager.GetObject("BadSlope", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FixAltitudeHelpText {
            get {
                return ResourceManager.GetString("FixAltitudeHelpText", resourceCulture);
            }
        }
        
        internal static string FixDistanceHelpText {
            get {
                return ResourceManager.GetString("FixDistanceHelpText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap key_gray_normal {
            get {
                object obj = ResourceManager.GetObject("key_gray_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap key_gray_select {
            get {
                object obj = ResourceManager.GetObject("key_gray_select", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap key_red_normal {
            get {
                object obj = ResourceManager.GetObject("key_red_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap key_red_select {
            get {
                object obj = ResourceManager.GetObject("key_red_select", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap locked {
            get {
                object obj = ResourceManager.GetObject("locked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap locked_H {
            get {
                object obj = ResourceManager.GetObject("locked_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap locked_not {
            get {
                object obj = ResourceManager.GetObject("locked_not", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This entry and the progress text and title below are the three strings passed to the
        /// progress dialog in OnMouseDown.
        /// </summary>
        internal static string PointSelectProgressHelp {
            get {
                return ResourceManager.GetString("PointSelectProgressHelp", resourceCulture);
            }
        }
        
        internal static string PointSelectProgressText {
            get {
                return ResourceManager.GetString("PointSelectProgressText", resourceCulture);
            }
        }
        
        internal static string PointSelectProgressTitle {
            get {
                return ResourceManager.GetString("PointSelectProgressTitle", resourceCulture);
            }
        }
        
        internal static string SetAltitudeHelpText {
            get {
                return ResourceManager.GetString("SetAltitudeHelpText", resourceCulture);
            }
        }
        
        internal static string SetDIstanceHelpText {
            get {
                return ResourceManager.GetString("SetDIstanceHelpText", resourceCulture);
            }
        }
        
        internal static string SetInclineHelpText {
            get {
                return ResourceManager.GetString("SetInclineHelpText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap sound {
            get {
                object obj = ResourceManager.GetObject("sound", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Read by VerticalToolLabel as the text it draws vertically.
        /// </summary>
        internal static string ToolLabel {
            get {
                return ResourceManager.GetString("ToolLabel", resourceCulture);
            }
        }
        
        internal static string UnFixAltitudeHelpText {
            get {
                return ResourceManager.GetString("UnFixAltitudeHelpText", resourceCulture);
            }
        }
        
        internal static string UnFixDistanceHelpText {
            get {
                return ResourceManager.GetString("UnFixDistanceHelpText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap unlock {
            get {
                object obj = ResourceManager.GetObject("unlock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap unlock_H {
            get {
                object obj = ResourceManager.GetObject("unlock_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap unlock_not {
            get {
                object obj = ResourceManager.GetObject("unlock_not", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VideoTranslateBadValueHelp {
            get {
                return ResourceManager.GetString("VideoTranslateBadValueHelp", resourceCulture);
            }
        }
        
        internal static string VideoTranslateBadValueText {
            get {
                return ResourceManager.GetString("VideoTranslateBadValueText", resourceCulture);
            }
        }
        
        internal static string VideoTranslateBadValueTitle {
            get {
                return ResourceManager.GetString("VideoTranslateBadValueTitle", resourceCulture);
            }
        }
    }
}
