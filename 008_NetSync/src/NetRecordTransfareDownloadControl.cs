using System.IO;
using Data.Track;
using Data.Record;
using NetSync.Operations;

namespace NetSync
{
    /// <summary>
    /// Класс отвечает за загрузку записи из сети
    /// </summary>
    public class NetRecordTransfareDownloadControl
    {
        /// <summary>
        /// Делегат событий загрузки записи
        /// </summary>
        public delegate void NetRecordTransfareDownloadControlAction(NetRecordTransfareDownloadControl cont);

        NetSynchronization sync;
        /// <summary>
        /// Выполняется после успешной загрузки записи
        /// </summary>
        public event NetRecordTransfareDownloadControlAction onSuccess;
        /// <summary>
        /// Выполняется по окончании ошибки загрузки
        /// </summary>
        public event NetRecordTransfareDownloadControlAction onFail;
        /// <summary>
        /// Выполняется при успешном завершении одного из веб-методов загрузки записи
        /// </summary>
        public event NetRecordTransfareDownloadControlAction onProgress;

        MemoryStream strm;
        BinaryWriter wrt;
        /// <summary>
        /// size_total is replaced with the server value after every segment, and size_downloaded
        /// adds up the bytes actually received.
        /// </summary>
        long size_total, size_downloaded;

        /// <summary>
        /// Общий размер записи в байтах
        /// </summary>
        public long TotalSize
        {
            get
            {
                return size_total;
            }
        }

        /// <summary>
        /// Размер загруженной записи в байтах
        /// </summary>
        public long DownloadedSize
        {
            get
            {
                return size_downloaded;
            }
        }

        /// <summary>
        /// Процент загрузки записи. 1 - загрузка записи закончена
        /// </summary>
        public double PercentStatus
        {
            get
            {
                // The guard avoids dividing by zero before the first segment arrives. For example,
                // 300000 bytes of 1200000 gives 0.25.
                if (size_total == 0)
                    return 0;
                return (double)size_downloaded / (double)size_total;
            }
        }

        /// <summary>
        /// Загруженный тренировочный результат
        /// </summary>
        TrainingRecord rec;

        /// <summary>
        /// Загруженный тренировочный результат
        /// </summary>
        public TrainingRecord DownloadedRecord
        {
            get { return this.rec; }
        }
        
        /// <summary>
        /// Сетевой веб-метод, реализующий операцию загрузки
        /// </summary>
        NetDownloadRecord operation;
        
        /// <summary>
        /// The phase ID is kept so that each segment request after the first asks for the same
        /// phase.
        /// </summary>
        int phaseID = -1;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="s">Объект контроля состояния синхронизации</param>
        public NetRecordTransfareDownloadControl(int phaseID, NetSynchronization s)
        {
            this.phaseID = phaseID;
            sync = s;
            operation = new NetDownloadRecord(phaseID, 0);
            operation.Finished += new NetOperationAction(operation_Finished);
            // Only the first segment is requested here; each later segment is queued from
            // operation_Finished.
            sync.Operations.Add(operation);
        }

        private void operation_Finished(NetOperation op)
        {
            // A failed segment raises onFail and drops what was buffered; nothing is retried from
            // here.
            if (op.IsError)
            {
                if (onFail != null)
                    onFail(this);
                return;
            }
            // The buffer is created lazily on the first successful segment, and segments are
            // appended in the order they arrive.
            if (strm == null)
            {
                strm = new MemoryStream();
                wrt = new BinaryWriter(strm);
            }
            wrt.Write(operation.DownloadedData);
            size_total = operation.TotalSize;
            size_downloaded += operation.DownloadedData.Length;
            // The >= comparison ends the download even if the server reports a total smaller than
            // the bytes received. A total of 0 ends it after the first segment.
            if (size_downloaded >= size_total)
            {
                strm.Seek(0, SeekOrigin.Begin);
                // The buffer is read as text using StreamReader's default UTF-8 detection and then
                // parsed into a training record.
                StreamReader s = new StreamReader(strm);
                string text = s.ReadToEnd();
                rec = TrainingRecord.LoadTrainingRecordFromString(text);
                s.Close();
                wrt.Close();
                strm.Dispose();
                if (onSuccess != null)
                    onSuccess(this);
                return;
            }
            // The next operation replaces the current one, so the field always points to the
            // segment still in flight.
            operation = new NetDownloadRecord(phaseID, operation.SegmentID + 1);
            operation.Finished += new NetOperationAction(operation_Finished);
            sync.Operations.Add(operation);
            if (onProgress != null)
                onProgress(this);
        }
    }
}
