/*
 * Downloads the track list from the web service in numbered packets and rebuilds a TrackNetManager
 * from them. Each reply must carry the expected packet position. The first reply's resultCode
 * becomes the list ID and its segmentCount the number of packets. Replies are collected in data,
 * and the next packet is requested until all have arrived. The bytes are then joined, read as text
 * and parsed. In CallFinish the parsed result is merged into the local manager on the main form's
 * thread.
 */
using System;
using System.Collections.Generic;
using NetSync.RENVEVIAService;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.Track;


namespace NetSync.Operations
{

    public class NetTracksListUpdate : NetOperationLoged
    {
        #region Get list reslut
        const int RoutesListResult_ERROR_LOG = -1;
        const int RoutesListResult_ERROR_NO_LIST_AVAEIABLE = -2;
        const int RoutesListResult_ERROR_TARGET_LIST_NO_AVAEIABLE = -2;
        /// <summary>
        /// Packet size used for the DataSize estimate: 256 KiB = 262144 bytes.
        /// </summary>
        const int RoutesListResult_PACKET_SIZE = 1024 * 256; //256 kByte
        const int RoutesListResult_ERROR_BIBARY_READ_ERROR = -3;
        const int RoutesListResult_ERROR_GENERAL = -4;
        #endregion

        TrackNetManager manager;
        GetRoutesListCompletedEventHandler handler;
        /// <summary>
        /// Received packet payloads in arrival order, which the position check keeps equal to
        /// packet order.
        /// </summary>
        List<byte[]> data = new List<byte[]>();
        TrackNetManager mannagerDownloaded;



        /// <summary>
        /// Fraction of packets received, for example 3 of 12 gives 0.25; it stays 0 until the first
        /// reply gives the packet count.
        /// </summary>
        public double Progress
        {
            get
            {
                if (this.pacCount == 0)
                    return 0;
                return (double)this.sequnceNumber / (double)this.pacCount;
            }
        }
        public long DataSize
        {
            get
            {
                // Estimate that counts every packet at full size; it is 0 before the first reply.
                return this.pacCount * RoutesListResult_PACKET_SIZE;
            }
        }
        /// <summary>
        /// 0 on the first request; afterwards it holds the list ID returned by the server, so later
        /// packets come from the same list.
        /// </summary>
        private int listID = 0;
        private int pacCount = 0;

        public NetTracksListUpdate(TrackNetManager man)
        {
            handler = new GetRoutesListCompletedEventHandler(ResultProccessing);
            manager = man;
        }

        /// <summary>
        /// Only for the serializer: it throws unless NetSynchronization.SerializationActive is set,
        /// and it leaves the manager null.
        /// </summary>
        public NetTracksListUpdate() : this(null) 
        {
            handler = new GetRoutesListCompletedEventHandler(ResultProccessing);
            if (!NetSynchronization.SerializationActive)
                throw new ApplicationException("This method can use only serializer !!!");
        }

       
        public override bool HotOperation
        {
            get
            {
                return true;
            }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GetRoutesListCompleted += handler;
        }

        public override void Dispose()
        {
            if (handler != null && this.service != null)
            {
                service.GetRoutesListCompleted -= handler;
                handler = null;
            }
            base.Dispose();
        }
        protected override void CallWebMethod()
        {
            // Requests the packet numbered sequnceNumber of list listID.
            service.GetRoutesListAsync(base.logNumber, this.sequnceNumber, this.listID);
        }

        protected override void BadEndAction()
        {
            base.BadEndAction();
        }

        /// <summary>
        /// Runs on the UI thread and merges the downloaded list into the local manager before
        /// saving it; failures are reported, not thrown.
        /// </summary>
        protected void UpdateManager(object o, EventArgs e)
        {
            try
            {
                manager.Update(mannagerDownloaded);
                manager.Save();
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }
        }

        internal override void CallFinish()
        {
            if (Program.MainForm != null)
            {
                // The two-element array passes null sender and args to UpdateManager. Without a
                // main form no merge takes place.
                Program.MainForm.BeginInvoke(new EventHandler(UpdateManager), new object[2]);
            }
            base.CallFinish();
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            GetRoutesListCompletedEventArgs er = (GetRoutesListCompletedEventArgs)e;
            if (er.Result == null)
            {
                attempt = 999;
                BadEndAction();
                return;
            }

            // A negative resultCode is a server error; a non-negative one is taken as the list ID
            // below.
            if (er.Result.resultCode < 0)
            {
                attempt = 999;
                BadEndAction();
                return;
            }

            // A reply out of order, for example position 2 while 3 is expected, fails the whole
            // download instead of storing misplaced data.
            if(er.Result.segmentPos != sequnceNumber)
            {
                attempt = 999;
                BadEndAction();
                return;
            }
            
           
            this.listID = er.Result.resultCode;
            this.pacCount = er.Result.segmentCount;
            // Advanced only after a reply passes the checks, so Progress counts accepted packets.
            sequnceNumber++;
            data.Add(er.Result.data);
            // Once the count reaches the total, the packets are assembled; otherwise the next
            // packet is requested.
            if (this.sequnceNumber >= this.pacCount)
            {
                try
                {
                    // The packets are written back to back into one stream, then rewound so they
                    // can be read from the start.
                    MemoryStream ms = new MemoryStream();
                    
                    BinaryWriter bw = new BinaryWriter(ms);
                    foreach(byte[] pac in data)
                    {
                        bw.Write(pac);
                    }

                    ms.Seek(0, SeekOrigin.Begin);
                    // StreamReader uses its default UTF-8 decoding and detects a byte order mark.
                    StreamReader sr = new StreamReader(ms);
                    string resultData = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    ms.Close();
                    ms.Dispose();

                    // A parse that returns null fails the operation, so CallFinish never merges a
                    // missing list.
                    TrackNetManager result = TrackNetManager.LoadFromString(resultData);
                    if (result != null)
                    {
                        mannagerDownloaded = result;
                    }
                    else
                    {
                        attempt = 999;
                        BadEndAction();
                        return;
                    }
                    base.SuccessAction(e);
                }
                catch (Exception ex)
                {
                    attempt = 999;
                    BadEndAction();
                    Program.ProgramError(ex);
                }
            }
           

            else
            {
                // The next packet is requested within the same operation, so one operation covers
                // the whole download.
                CallWebMethod();
            }

            
        }

        private void web_OpenReadCompleted(object sender, System.Net.OpenReadCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null || e.Cancelled || e.Result == null)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }

                
                

                this.SuccessAction(null);
            }
            catch (Exception ex)
            {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                this.errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }
    }
}
