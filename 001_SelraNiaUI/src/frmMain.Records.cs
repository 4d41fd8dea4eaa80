using System;
using System.IO;
using Data.Record;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using SelraNia.UI.Settings.RecordsManager;

namespace SelraNia.UI
{
    /// <summary>
    /// The records of the main window: one row for each record file kept, to send, sent or failed,
    /// with its rider, time, state, size and send error.
    /// </summary>
    public partial class frmMain
    {
        private GraphicTextList lstRecords;

        partial void InitRecords()
        {
            this.lstRecords = new GraphicTextList();
            string[] columns = { "User", "Date", "State", "Size", "Error" };
            float[] sizes = { 0.25f, 0.2f, 0.15f, 0.1f, 0.3f };
            for (int i = 0; i < columns.Length; i++)
            {
                GraphicListColumn col = new GraphicListColumn();
                col.ColumnText = columns[i];
                col.ColumnIndex = i;
                col.PercentSize = sizes[i];
                this.lstRecords.Columns.Add(col);
            }

            AddScreenButton("Records", delegate
            {
                FillRecords();
                ShowScreen(this.lstRecords);
            });
        }

        private void FillRecords()
        {
            this.lstRecords.Items.Clear();
            AddRecords(TrainingRecord.TrainingRecordStoreType.OutBox);
            AddRecords(TrainingRecord.TrainingRecordStoreType.SentItems);
            AddRecords(TrainingRecord.TrainingRecordStoreType.ErrorItems);
        }

        private void AddRecords(TrainingRecord.TrainingRecordStoreType store)
        {
            DirectoryInfo dir = new DirectoryInfo(TrainingRecord.GetRecordFolder(store));
            if (!dir.Exists)
                return;
            foreach (FileInfo file in dir.GetFiles("*.xml"))
            {
                RecordItem item = new RecordItem(file, store);
                if (item.CorrectRecord)
                    this.lstRecords.Items.Add(item);
            }
        }
    }
}
