/*
 * Shows a finished network race's riders as ranked rows in a graphic text list. The constructor
 * styles the painter for display only, and DisplayData sorts the riders, numbers their ranks, then
 * adds one item per rider, each built with the first sorted rider's time. DisplayData adds to
 * Items without clearing them first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Data.NetTraining.NetProfileRide;
using SelraNia.UI.GraphicList.GraphicTextList;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.ResultList {
  public class raceFinishResultList : GraphicTextList {
    private IContainer components;
    private SelraNia.UI.GraphicList.GraphicListColumn clmStatus;
    private SelraNia.UI.GraphicList.GraphicListColumn clmRaceNo;
    private SelraNia.UI.GraphicList.GraphicListColumn clmDevice;
    private SelraNia.UI.GraphicList.GraphicListColumn clmUserTime;
    private SelraNia.UI.GraphicList.GraphicListColumn clmUserDistReal;
    private SelraNia.UI.GraphicList.GraphicListColumn clmRank;

    public raceFinishResultList() {
      this.InitializeComponent();
      this.Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
      this.Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
      this.Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
      this.Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);
      this.Painter.Font = new Font("Arial", 12f, FontStyle.Regular);
      this.Painter.ForeColor = Color.White;
      this.Painter.MultiSelect = false;
      // Selecting and focusing are off, so rows only show results.
      this.Painter.Selecting = false;
      this.Painter.Focusing = false;
      this.clmRank.ColumnSortIndex = 1;
    }

    public void DisplayData(NetProfileRace race) {
      if (race != null) {
        // Sorts race.Riders in place, so the caller's race keeps this order.
        race.Riders.Sort(new NetProfileRacerSorter());
        // Ranks follow sorted order from 1, so three riders get 1, 2, 3; ties still get distinct
        // ranks.
        for (int index = 1; index <= race.Riders.Count; ++index) {
          NetProfileRaceRider rider = (NetProfileRaceRider) race.Riders[index - 1];
          rider.Rank = index;
        }
      }
      if (race != null && race.Riders.Count > 0) {
        // RideTime is read as seconds, so 95 becomes 00:01:35; every item gets this same leading
        // time.
        TimeSpan timeSpan = TimeSpan.FromSeconds((double) race.Riders[0].RideTime);
        foreach (NetProfileRaceRider rider in race.Riders) {
          raceFinishResultListItem listItem = new raceFinishResultListItem(rider, timeSpan);
          this.Items.Add(listItem);
        }
      }
      // Runs even for a null or empty race.
      this.Refresh();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      ComponentResourceManager resourceManager = new ComponentResourceManager(typeof (raceFinishResultList));
      this.clmStatus = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.clmRaceNo = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.clmDevice = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.clmUserTime = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.clmUserDistReal = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.clmRank = new SelraNia.UI.GraphicList.GraphicListColumn();
      this.pnlBody.SuspendLayout();
      this.pnlTop.SuspendLayout();
      this.pnlLeft.SuspendLayout();
      this.SuspendLayout();
      this.pnlBody.AccessibleDescription = (string) null;
      this.pnlBody.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.pnlBody, "pnlBody");
      this.pnlBody.BackgroundImage = (Image) null;
      this.pnlBody.Font = (Font) null;
      this.pnlTop.AccessibleDescription = (string) null;
      this.pnlTop.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.pnlTop, "pnlTop");
      this.pnlTop.BackgroundImage = (Image) null;
      this.pnlTop.Controls.Add((Control) this.clmStatus);
      this.pnlTop.Controls.Add((Control) this.clmRaceNo);
      this.pnlTop.Controls.Add((Control) this.clmDevice);
      this.pnlTop.Controls.Add((Control) this.clmUserTime);
      this.pnlTop.Controls.Add((Control) this.clmUserDistReal);
      this.pnlTop.Controls.Add((Control) this.clmRank);
      this.pnlTop.Font = (Font) null;
      this.ScrollBar.AccessibleDescription = (string) null;
      this.ScrollBar.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.ScrollBar, "ScrollBar");
      this.ScrollBar.BackgroundImage = (Image) null;
      this.ScrollBar.Font = (Font) null;
      this.pnlList.AccessibleDescription = (string) null;
      this.pnlList.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.pnlList, "pnlList");
      this.pnlList.BackgroundImage = (Image) null;
      this.pnlList.Font = (Font) null;
      this.splitter.AccessibleDescription = (string) null;
      this.splitter.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.splitter, "splitter");
      this.splitter.BackgroundImage = (Image) null;
      this.splitter.Font = (Font) null;
      this.pnlLeft.AccessibleDescription = (string) null;
      this.pnlLeft.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this.pnlLeft, "pnlLeft");
      this.pnlLeft.BackgroundImage = (Image) null;
      this.pnlLeft.Font = (Font) null;
      this.clmStatus.AccessibleDescription = (string) null;
      this.clmStatus.AccessibleName = (string) null;
      this.clmStatus.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmStatus, "clmStatus");
      this.clmStatus.AutoFillToEnd = false;
      this.clmStatus.BackColor = Color.Transparent;
      this.clmStatus.BackgroundImage = (Image) null;
      this.clmStatus.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmStatus.ColumnIndex = -1;
      this.clmStatus.ColumnSortIndex = 0;
      this.clmStatus.Font = (Font) null;
      this.clmStatus.Name = "clmStatus";
      this.clmStatus.PercentSize = 30f;
      this.clmRaceNo.AccessibleDescription = (string) null;
      this.clmRaceNo.AccessibleName = (string) null;
      this.clmRaceNo.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmRaceNo, "clmRaceNo");
      this.clmRaceNo.AutoFillToEnd = false;
      this.clmRaceNo.BackColor = Color.Transparent;
      this.clmRaceNo.BackgroundImage = (Image) null;
      this.clmRaceNo.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmRaceNo.ColumnIndex = -2;
      this.clmRaceNo.ColumnSortIndex = 0;
      this.clmRaceNo.Font = (Font) null;
      this.clmRaceNo.Name = "clmRaceNo";
      this.clmRaceNo.PercentSize = 10f;
      this.clmDevice.AccessibleDescription = (string) null;
      this.clmDevice.AccessibleName = (string) null;
      this.clmDevice.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmDevice, "clmDevice");
      this.clmDevice.AutoFillToEnd = false;
      this.clmDevice.BackColor = Color.Transparent;
      this.clmDevice.BackgroundImage = (Image) null;
      this.clmDevice.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmDevice.ColumnIndex = 0;
      this.clmDevice.ColumnSortIndex = 0;
      this.clmDevice.Font = (Font) null;
      this.clmDevice.Name = "clmDevice";
      this.clmDevice.PercentSize = 15f;
      this.clmUserTime.AccessibleDescription = (string) null;
      this.clmUserTime.AccessibleName = (string) null;
      this.clmUserTime.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmUserTime, "clmUserTime");
      this.clmUserTime.AutoFillToEnd = true;
      this.clmUserTime.BackColor = Color.Transparent;
      this.clmUserTime.BackgroundImage = (Image) null;
      this.clmUserTime.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmUserTime.ColumnIndex = 2;
      this.clmUserTime.ColumnSortIndex = 0;
      this.clmUserTime.Font = (Font) null;
      this.clmUserTime.Name = "clmUserTime";
      this.clmUserTime.PercentSize = 0.0f;
      this.clmUserDistReal.AccessibleDescription = (string) null;
      this.clmUserDistReal.AccessibleName = (string) null;
      this.clmUserDistReal.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmUserDistReal, "clmUserDistReal");
      this.clmUserDistReal.AutoFillToEnd = false;
      this.clmUserDistReal.BackColor = Color.Transparent;
      this.clmUserDistReal.BackgroundImage = (Image) null;
      this.clmUserDistReal.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmUserDistReal.ColumnIndex = 1;
      this.clmUserDistReal.ColumnSortIndex = 0;
      this.clmUserDistReal.Font = (Font) null;
      this.clmUserDistReal.Name = "clmUserDistReal";
      this.clmUserDistReal.PercentSize = 15f;
      this.clmRank.AccessibleDescription = (string) null;
      this.clmRank.AccessibleName = (string) null;
      this.clmRank.AllowSizing = true;
      resourceManager.ApplyResources((object) this.clmRank, "clmRank");
      this.clmRank.AutoFillToEnd = false;
      this.clmRank.BackColor = Color.Transparent;
      this.clmRank.BackgroundImage = (Image) null;
      this.clmRank.ColumnFont = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, (byte) 0);
      this.clmRank.ColumnIndex = -3;
      this.clmRank.ColumnSortIndex = 0;
      this.clmRank.Font = (Font) null;
      this.clmRank.Name = "clmRank";
      this.clmRank.PercentSize = 10f;
      this.AccessibleDescription = (string) null;
      this.AccessibleName = (string) null;
      resourceManager.ApplyResources((object) this, "$this");
      this.AutoScaleMode = AutoScaleMode.None;
      this.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
      this.BackgroundImage = (Image) null;
      this.Font = (Font) null;
      this.Name = nameof (raceFinishResultList);
      this.pnlBody.ResumeLayout(false);
      this.pnlTop.ResumeLayout(false);
      this.pnlLeft.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
