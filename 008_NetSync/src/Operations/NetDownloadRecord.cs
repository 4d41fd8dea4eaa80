using NetSync.RENVEVIAService;
using System.ComponentModel;

namespace NetSync.Operations
{
    /// <summary>
    /// Операция, загружающая запись
    /// </summary>
    public class NetDownloadRecord : NetOperationLoged
    {
        /// <summary>
        /// Событие, возвращающее ответ
        /// </summary>
        DownloadRecordDataCompletedEventHandler handler;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="phaseID">Идентификатор фазы</param>
        /// <param name="segNum">номер запрашиваемого сегмента</param>
        public NetDownloadRecord( int phaseID,int segNum)
        {
            handler = new DownloadRecordDataCompletedEventHandler(ResultProccessing);
            this.phaseID = phaseID;
            // Segments are numbered from 0; the download control starts at 0 and asks for
            // SegmentID + 1 after each reply.
            this.segNum = segNum;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NetDownloadRecord()
            : this(0, 0)
        { }

        private int phaseID;

        /// <summary>
        /// Данные
        /// </summary>
        private DownloadRecordDataResult result;

        /// <summary>
        /// Данные
        /// </summary>
        public byte[] DownloadedData
        {
            get
            {
                // Before a successful reply this returns null, and TotalSize returns 0.
                if (result == null)
                    return null;
                return this.result.data;
            }

        }

        /// <summary>
        /// Номер запрашиваемого сегмента
        /// </summary>
        private int segNum;

        /// <summary>
        /// Идентификатор запрашиваемого сегмента
        /// </summary>
        public int SegmentID
        {
            get
            {
                return this.segNum;
            }
        }

        /// <summary>
        /// Подключает операцию к сервису
        /// </summary>
        /// <param name="s"></param>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.DownloadRecordDataCompleted += handler;
        }

        /// <summary>
        /// Вызывает метод веб-сервиса
        /// </summary>
        protected override void CallWebMethod()
        {
            this.service.DownloadRecordDataAsync(phaseID,segNum,logNumber);
        }

        /// <summary>
        /// Выполняеься после успешного вызова
        /// </summary>
        /// <param name="e"></param>
        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            DownloadRecordDataCompletedEventArgs args = (DownloadRecordDataCompletedEventArgs)e;
            result = args.Result;
            // Both a missing result and a nonzero return code end the operation at once; the
            // attempt counter is set to 999 so the failure is not retried.
            if (result == null)
            {
                attempt = 999;
                BadEndAction();
                return;
            }
            if (result.returnCode != 0)
            {
                attempt = 999;
                BadEndAction();
                return;
            }
            // Only a reply with return code 0 reaches the base success path, so the download
            // control sees data only from valid segments.
            base.SuccessAction(e);
        }

        /// <summary>
        /// Размер загружаемой записи в байтах
        /// </summary>
        public long TotalSize
        {
            get
            {
                if (result == null)
                    return 0;
                return this.result.totalSize;
            }
        }

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        public override void Dispose()
        {
            // The handler is cleared only when a service is attached, so a second Dispose finds it
            // null and does nothing.
            if (handler != null)
                if (service != null)
                {
                    service.DownloadRecordDataCompleted -= handler;
                    handler = null;
                }
            base.Dispose();
        }

        public override bool HotOperation
        {
            get
            {
                return true;
            }
        }


    }
}
