/*
 * Uploads a training record file to the RENVEVIAService in fixed-size segments through
 * UploadRecordDataAsync. The record constructor first fills in a missing ascent, descent or energy
 * value, saving the record to the outbox when it changed, then points the operation at part 0,
 * segment 0. CallWebMethod reads the segment at SegmentIndex and sends it with the user name,
 * password, log number, part ID and total file length. The completion event reaches the inherited
 * ResultProccessing, and any negative return code, missing file or exception ends the operation
 * without the inherited retries. The XML-element properties let a queued upload be saved and
 * restored with its position.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

namespace NetSync.Operations
{
    /// <summary>
    /// Operation that upload training record
    /// </summary>
    public class NetUploadRecordOperation : NetOperationLoged
    {
        #region Constants

        /// <summary>
        /// Sending was not correct
        /// </summary>
        public const int UploadRecordData_ERROR_LOG = -1;
        /// <summary>
        /// Training was finished later than alowed
        /// </summary>
        public const int UploadRecordData_ERROR_OVER_COVERED = -2;
        /// <summary>
        /// Token general error
        /// </summary>
        public const int UploadRecordData_ERROR_GENERAL = -3;
        /// <summary>
        /// Invalid password
        /// </summary>
        public const int UploadRecordData_ERROR_PASSINCORECT = -4;
        /// <summary>
        /// Not exist profile for given user
        /// </summary>
        public const int UploadRecordData_ERROR_USERNOTEXIST = -6;
        /// <summary>
        /// Invalid data sent
        /// </summary>
        public const int UploadRecordData_ERROR_PARSEERROR = -5;
        /// <summary>
        /// Not existing part of record
        /// </summary>
        public const int UploadRecordData_ERROR_PART_NOT_EXIST = -7;
        /// <summary>
        /// Record was dtarted in future
        /// </summary>
        public const int UploadRecordData_ERROR_FUTURE_RECORD = -8;
        /// <summary>
        /// Success
        /// </summary>
        public const int UploadRecordData_SUCCESS = 0;
        /// <summary>
        /// Next part of record needed
        /// </summary>
        public const int UploadRecordData_SUCCESS_NEXT_PART_NEED = 1;

        /// <summary>
        /// Segment size in bytes
        /// </summary>
        public const long UploadRecordData_SEGMENT_SIZE = 524288L;

        #endregion

        /// <summary>
        /// Kept in a field so Dispose can detach the same delegate that Initialize attached.
        /// </summary>
        private NetSync.RENVEVIAService.UploadRecordDataCompletedEventHandler handler;
        private string filePath;
        private string pass;
        private string usrname;
        /// <summary>
        /// Both start at -1 and are set to 0 by the record constructor; an operation built with the
        /// parameterless constructor gets them from deserialization.
        /// </summary>
        private int partID = -1;
        private int segmentIndex = -1;
        /// <summary>
        /// Holds the last service reply even when its return code is negative.
        /// </summary>
        private NetSync.RENVEVIAService.UploadRecordDataResult result;
        private int transfareAttemp = 1;

        /// <summary>
        /// Gets a result of operation
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public NetSync.RENVEVIAService.UploadRecordDataResult Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Base constructor
        /// </summary>
        public NetUploadRecordOperation()
        {
            // Parameterless path used by the serializer; the handler is attached later in
            // Initialize.
            handler = new RENVEVIAService.UploadRecordDataCompletedEventHandler(ResultProccessing);
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            // Without this subscription completions never reach ResultProccessing and the
            // operation stays running.
            service.UploadRecordDataCompleted += handler;
        }
        public override void Dispose()
        {
            if (service != null)
            {
                // Detaching matters if the service object is shared by several operations, since
                // every subscribed handler would otherwise hear this service's completions.
                service.UploadRecordDataCompleted -= handler;
                service = null;
            }
            base.Dispose();
        }
        protected override void CallWebMethod()
        {
            try
            {
                //Load file
                FileInfo fi = new FileInfo(filePath);
                // 999 makes BadEndAction take its final branch at once, so a deleted file ends the
                // operation with an error instead of five retries.
                if (!fi.Exists)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);
                // Example: SegmentIndex 2 seeks to 2 × 524288 = 1048576; for a 1,200,000-byte file
                // the read below returns the last 151,424 bytes, and a position past the end
                // yields an empty array.
                reader.BaseStream.Seek((long)segmentIndex * UploadRecordData_SEGMENT_SIZE, SeekOrigin.Begin);

                byte[] segment = reader.ReadBytes((int)UploadRecordData_SEGMENT_SIZE);
                reader.Close();
                fs.Close();
                fs.Dispose();

                // The full file length goes with every segment.
                service.UploadRecordDataAsync(segment, usrname, pass, logNumber, segmentIndex, partID, fi.Length);

            }
            catch (Exception e)
            {
                // Local failures such as unreadable files end the operation immediately and are
                // reported through Program.ProgramError; no retry follows.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        private void CheckRecordValues(Data.Record.TrainingRecord rec)
        {
            bool datachanged = false;
            // Recomputed only when ascent is zero or negative and more than one altitude value
            // exists. Example: 100, 120, 110, 130 gives ascent 20 + 20 = 40 and descent 10; the
            // first value compared with itself adds 0.
            if (rec.RecordAscent <= 0)
            {
                Data.Record.TrainingRecordSample s = rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Altitude);
                if (s != null && s.Values.Count > 1)
                {
                    double lastV = s.Values[0].RecordValue;
                    double dec = 0;
                    double asc = 0;
                    foreach (Data.Record.TrainingRecordSampleValue v in s.Values)
                    {
                        if (v.RecordValue > lastV)
                            asc += (v.RecordValue - lastV);
                        else
                            dec += (lastV - v.RecordValue);
                        lastV = v.RecordValue;
                    }
                    rec.RecordAscent = asc;
                    rec.RecordDecent = dec;
                    datachanged = true;
                }
            }

            if (rec.Energy <= 0)
            {
                double hr_value = 0;
                // 140 is used unless the record's heart-rate average exceeds 50; weight is capped
                // at 150 and age at 100 inside the formulas.
                double hrAverage = 140;
                Data.Record.TrainingRecordSample hr = rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.HeartRate);
                if (hr != null && hr.Values.Average > 50)
                    hrAverage = hr.Values.Average;
                Data.User.User u = Program.Users.GetUserByUserName(rec.UserNick);
                if (u != null)
                {
                    if (u.Sex == Data.User.UserSex.Male)
                    {
                        hr_value = (-55.0969d + 0.6309d * hrAverage + 0.1988d * Math.Min(150, u.Weight) + 0.2017d * Math.Min(100, u.Age)) / 4.184;
                    }
                    else
                    {
                        hr_value = (-20.4022d + 0.4472d * hrAverage - 0.1263d * Math.Min(150, u.Weight) + 0.074d * Math.Min(100, u.Age)) / 4.184;
                    }
                }
                else
                {
                    // With no matching user the male formula runs with 75 and 30. Example: average
                    // 140 gives (−55.0969 + 88.326 + 14.91 + 6.051) / 4.184 ≈ 12.95, times a
                    // 60-minute record ≈ 777.1, stored as 777.
                    hr_value = (-55.0969d + 0.6309d * hrAverage + 0.1988d * (75) + 0.2017d * (30)) / 4.184;
                }
                hr_value *= rec.RecordLengh.TotalMinutes;
                rec.Energy = (int)hr_value;
                datachanged = true;
            }

            if (datachanged)
            {
                // The record is written back to the outbox store only when a value was filled in.
                rec.Save(Data.Record.TrainingRecord.TrainingRecordStoreType.OutBox);
            }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                NetSync.RENVEVIAService.UploadRecordDataCompletedEventArgs ea = e as NetSync.RENVEVIAService.UploadRecordDataCompletedEventArgs;
                // Stored before the code check so the caller can read the failing return code from
                // Result.
                result = ea.Result;
                // Every negative code ends the operation with the general error text and no retry;
                // zero and positive codes, including 1 for next part needed, go through the base
                // success path.
                if (ea.Result.returnCode < 0)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                // Also reached if the arguments are not UploadRecordDataCompletedEventArgs, since
                // ea is then null.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }


        /// <summary>
        /// Simple initialization
        /// </summary>
        /// <param name="rec">Record to transfare</param>
        /// <param name="pass">Password</param>
        public NetUploadRecordOperation(Data.Record.TrainingRecord rec, string pass)
        {
            handler = new NetSync.RENVEVIAService.UploadRecordDataCompletedEventHandler(ResultProccessing);
            // Runs before FilePath is read, so any filled-in values are already saved to the
            // outbox before the upload starts.
            CheckRecordValues(rec);
            filePath = rec.FilePath;
            // Uploads start at the first part and first segment.
            partID = 0;
            segmentIndex = 0;
            usrname = rec.UserNick;
            this.pass = pass;
        }


        /// <summary>
        /// Gets or sets transfare count
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public int TransfareAttemp
        {
            get
            {
                return transfareAttemp;
            }
            set
            {
                transfareAttemp = value;
            }
        }

        /// <summary>
        /// Gets or sets user nick name
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string UserName
        {
            set
            {
                usrname = value;
            }
            get
            {
                return usrname;
            }
        }
        /// <summary>
        /// Gets or sets password
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string Password
        {
            set
            {
                pass = value;
            }
            get
            {
                return pass;
            }
        }
        /// <summary>
        /// Gets or sets segment index
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public int SegmentIndex
        {
            set
            {
                // A restored operation resumes reading at this segment, since CallWebMethod seeks
                // by it.
                segmentIndex = value;
            }
            get
            {
                return segmentIndex;
            }
        }
        /// <summary>
        /// Gets or sets part ID
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public int PartID
        {
            set
            {
                partID = value;
            }
            get
            {
                return partID;
            }
        }
        /// <summary>
        /// Gets or sets local file path
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string FilePath
        {
            set
            {
                filePath = value;
            }
            get
            {
                return filePath;
            }
        }



    }
}
