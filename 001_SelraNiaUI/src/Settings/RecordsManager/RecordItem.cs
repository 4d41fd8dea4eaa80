/*
 * Turns a record file into a list row by reading its file name. The constructor splits the name on
 * underscores and takes the user from part 1, a year-month-day date from part 2, an hour-minute
 * time from part 3, and an error code from the first character of part 4. If any step fails it
 * returns early, so CorrectRecord stays false and no subitems are added. Only correct items get
 * their five subitems, and the RecordStatus setter refreshes the status and error cells only for
 * those items.
 */
using System;
using Data;
using System.IO;
using SelraNia.UI.GraphicList;
using Data.Record;

namespace SelraNia.UI.Settings.RecordsManager
{
    public class RecordItem : GraphicListItem
    {
        private FileInfo file;
        /// <summary>
        /// Stays DateTime.MinValue when the name cannot be parsed into a date.
        /// </summary>
        private DateTime recDate = DateTime.MinValue;
        bool correct;
        string username;
        RecordSendErrorReason errCode;
        TrainingRecord.TrainingRecordStoreType store;
        GraphicListSubItem subUser = null;
        GraphicListSubItem subDate = null;
        GraphicListSubItem subStatus = null;
        GraphicListSubItem subErr = null;
        GraphicListSubItem subSize = null;

        public RecordSendErrorReason ErrorCode
        {
            get { return errCode; }
        }

        public DateTime RecordDateTime
        {
            get { return recDate; }
        }

        public bool CorrectRecord
        {
            get { return correct; }
        }

        public FileInfo File
        {
            get { return file; }
        }

        public string RecordUserName
        {
            get { return username; }
        }

        public TrainingRecord.TrainingRecordStoreType RecordStatus
        {
            get { return store; }
            // An unchanged value does nothing. Incorrect items have null subitems, so the refresh
            // below is guarded by correct.
            set
            {
                if (store == value) return;
                store = value;
                if (!correct) return;
                SetStatusText();
                SetErrText();
            }
        }

        public RecordItem(FileInfo file, TrainingRecord.TrainingRecordStoreType s)
        {
            this.file = file;
            this.store = s;
            correct = false;

            if( file == null) return;

            // A name needs at least five underscore-separated parts. Three underscores give four
            // parts and are rejected, and any parts past index 4 are ignored.
            if (!file.Name.Contains("_")) return;
            string[] fileName = file.Name.Split('_');
            if (fileName.Length < 5) return;

            username = fileName[1];
            string date = fileName[2];
            if (!date.Contains("-")) return;
            string[] dateParts = date.Split('-');
            if (dateParts.Length != 3) return;
            string time = fileName[3];
            string[] timeParts = time.Split('-');
            if (timeParts.Length != 2) return;
            // int.Parse throws on non-digits and DateTime throws on out-of-range values such as
            // month 13. Either leaves the item incorrect. Seconds are always 0.
            try
            {
                recDate = new DateTime(int.Parse(dateParts[0]),
                    int.Parse(dateParts[1]), int.Parse(dateParts[2]),
                    int.Parse(timeParts[0]), int.Parse(timeParts[1]), 0);
            }
            catch
            {
                return;
            }

            try
            {
                // Only one character is read, so the code is a digit from 0 to 9, and an empty
                // fifth part makes Substring throw. The cast does not check that the value is an
                // enum member; a value missing from the switch in SetErrText leaves the error text
                // unset.
                errCode = (RecordSendErrorReason)int.Parse(fileName[4].Substring(0, 1));
            }
            catch
            {
                return;
            }

            // Set only after every parse has succeeded, and before the subitems that SetStatusText
            // and SetErrText write to are created.
            correct = true;

            subUser = new GraphicListSubItem();
            subUser.Text = username;
            // SortValue keeps typed values, so the date sorts by time and the size sorts by bytes
            // rather than by their display text.
            subUser.SortValue = username;
            this.Add(subUser);

            subDate = new GraphicListSubItem();
            subDate.Text = recDate.ToShortDateString() + " " + recDate.ToShortTimeString();
            subDate.SortValue = recDate;
            Add(subDate);

            subStatus = new GraphicListSubItem();
            SetStatusText();
            Add(subStatus);

            subSize = new GraphicListSubItem();
            subSize.Text = Utils.FileSizeHuman(file.Length);
            subSize.SortValue = file.Length;
            Add(subSize);

            subErr = new GraphicListSubItem();
            SetErrText();
            Add(subErr);
        }

        /// <summary>
        /// Error text appears only for ErrorItems. Other stores get empty text and a sort value of
        /// -1, which sorts them ahead of every digit-derived error code.
        /// </summary>
        private void SetErrText()
        {
            if (store == TrainingRecord.TrainingRecordStoreType.ErrorItems)
            {
                switch (errCode)
                {
                    case RecordSendErrorReason.UserPasswordIncorrect:
                        subErr.Text = Resource.ErrPass;
                        break;
                    case RecordSendErrorReason.UserNotInList:
                        subErr.Text = Resource.ErrUserNotInList;
                        break;
                    case RecordSendErrorReason.UserNotExist:
                        subErr.Text = Resource.ErrUserNotExist;
                        break;
                    case RecordSendErrorReason.Unknown:
                        subErr.Text = Resource.ErrConnection;
                        break;
                    case RecordSendErrorReason.Success:
                        subErr.Text = "";
                        break;
                    case RecordSendErrorReason.ProxyServerError:
                        subErr.Text = Resource.ErrProxy;
                        break;
                    case RecordSendErrorReason.OverCovering:
                        subErr.Text = Resource.ErrCovering;
                        break;
                    case RecordSendErrorReason.FutureRecord:
                        subErr.Text = Resource.ErrFuture; 
                        break;
                }
                subErr.SortValue = (int)errCode;
            }
            else
            {
                subErr.Text = "";
                subErr.SortValue = -1;
            }
        }

        private void SetStatusText()
        {
            // The sort values 0, 1 and 2 order not-sent, to-send and sent items. Any other store
            // value leaves the status cell unchanged.
            switch (store)
            {
                case TrainingRecord.TrainingRecordStoreType.ErrorItems:
                    subStatus.Text = Resource.StatusNotSent;
                    subStatus.SortValue = 0;
                    break;
                case TrainingRecord.TrainingRecordStoreType.OutBox:
                    subStatus.Text = Resource.StatusToSend;
                    subStatus.SortValue = 1;
                    break;
                case TrainingRecord.TrainingRecordStoreType.SentItems:
                    subStatus.SortValue = 2;
                    subStatus.Text = Resource.StatusSent;
                    break;
            }
        }
    }
}
