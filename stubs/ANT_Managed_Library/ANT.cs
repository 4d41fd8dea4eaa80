// Stand-in for ANT_Managed_Library (the ANT USB stick library): a stick that is present, keeps the
// channel set-up it is given (network keys, channel type, ID, frequency, period, search timeouts,
// include/exclude lists, open/closed state) and finds no sensor by itself: no radio is behind it, so
// a channel only ever gets the messages handed to ReceiveMessage.
using System;
using System.Collections.Generic;

namespace ANT_Managed_Library
{
    public delegate void dChannelResponseHandler(ANT_Response response);

    public class ANT_Exception : Exception
    {
        public ANT_Exception(string message) : base(message) { }
    }

    public static class ANT_ReferenceLibrary
    {
        public enum ChannelType : byte
        {
            BASE_Slave_Receive_0x00 = 0x00,
            BASE_Master_Transmit_0x10 = 0x10,
        }

        public enum ANTMessageID : byte
        {
            RESPONSE_EVENT_0x40 = 0x40,
            BROADCAST_DATA_0x4E = 0x4E,
            ACKNOWLEDGED_DATA_0x4F = 0x4F,
            BURST_DATA_0x50 = 0x50,
            CHANNEL_ID_0x51 = 0x51,
            CHANNEL_STATUS_0x52 = 0x52,
            EXT_BROADCAST_DATA_0x5D = 0x5D,
            EXT_ACKNOWLEDGED_DATA_0x5E = 0x5E,
            EXT_BURST_DATA_0x5F = 0x5F,
        }

        public enum ANTEventID : byte
        {
            EVENT_CHANNEL_CLOSED_0x07 = 0x07,
            EVENT_RX_FAIL_GO_TO_SEARCH_0x08 = 0x08,
        }

        public enum BasicChannelStatusCode : byte
        {
            UNASSIGNED_0x0 = 0,
            ASSIGNED_0x1 = 1,
            SEARCHING_0x2 = 2,
            TRACKING_0x3 = 3,
        }

        public enum RequestMessageID : byte
        {
            CHANNEL_ID_0x51 = 0x51,
        }
    }

    public struct ANT_ChannelStatus
    {
        public ANT_ReferenceLibrary.BasicChannelStatusCode BasicStatus;
    }

    /// <summary>A message from the stick: the message ID and its contents (byte 0 is the channel).</summary>
    public class ANT_Response
    {
        public readonly byte antChannel;
        public readonly byte responseID;
        public readonly byte[] messageContents;

        internal ANT_Response(byte antChannel, byte responseID, byte[] messageContents)
        {
            this.antChannel = antChannel;
            this.responseID = responseID;
            this.messageContents = messageContents;
        }

        /// <summary>For a RESPONSE_EVENT: contents are channel, message code (1 = RF event), event code.</summary>
        public ANT_ReferenceLibrary.ANTEventID getChannelEventCode()
        {
            if (messageContents == null || messageContents.Length < 3)
                throw new InvalidOperationException("Not a channel event");
            return (ANT_ReferenceLibrary.ANTEventID)messageContents[2];
        }
    }

    public class ANT_Channel
    {
        public event dChannelResponseHandler channelResponse;

        readonly ANT_Device owner;
        readonly byte number;
        ANT_ChannelStatus status;
        ushort deviceNumber;
        bool pairing;
        byte deviceType, transmissionType, frequency = 66, searchTimeout = 12, lowPrioritySearchTimeout = 2;
        // Kept as the stick keeps them; with no radio behind the stand-in they change nothing.
        ushort period = 8192;
        byte listSize;
        bool listExclude;
        readonly Dictionary<byte, ushort> list = new Dictionary<byte, ushort>();

        internal ANT_Channel(ANT_Device owner, byte number)
        {
            this.owner = owner;
            this.number = number;
        }

        internal void Reset()
        {
            status = new ANT_ChannelStatus();
            list.Clear();
            listSize = 0;
        }

        internal ushort DeviceNumber { get { return deviceNumber; } }
        internal byte DeviceTypeID { get { return deviceType; } }
        internal byte TransmissionType { get { return transmissionType; } }

        bool Assigned { get { return status.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0; } }

        public bool assignChannel(ANT_ReferenceLibrary.ChannelType channelTypeByte, byte networkNumber, uint responseWaitTime)
        {
            if (Assigned || !owner.HasNetwork(networkNumber)) return false;
            status.BasicStatus = ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1;
            return true;
        }

        public bool unassignChannel(uint responseWaitTime)
        {
            if (status.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1) return false;
            status.BasicStatus = ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0;
            return true;
        }

        public bool setChannelID(ushort deviceNumber, bool pairingEnabled, byte deviceTypeID, byte transmissionTypeID, uint responseWaitTime)
        {
            if (!Assigned) return false;
            this.deviceNumber = deviceNumber;
            pairing = pairingEnabled;
            deviceType = deviceTypeID;
            transmissionType = transmissionTypeID;
            return true;
        }

        public bool setChannelFreq(byte RFFreqOffset, uint responseWaitTime)
        {
            if (!Assigned || RFFreqOffset > 124) return false;
            frequency = RFFreqOffset;
            return true;
        }

        public bool setChannelPeriod(ushort messagePeriod, uint responseWaitTime)
        {
            if (!Assigned) return false;
            period = messagePeriod;
            return true;
        }

        public bool setChannelSearchTimeout(byte searchTimeout, uint responseWaitTime)
        {
            if (!Assigned) return false;
            this.searchTimeout = searchTimeout;
            return true;
        }

        public bool setLowPrioritySearchTimeout(byte searchTimeout, uint responseWaitTime)
        {
            if (!Assigned) return false;
            lowPrioritySearchTimeout = searchTimeout;
            return true;
        }

        public bool includeExcludeList_Configure(byte listSize, bool isExclusion, uint responseWaitTime)
        {
            if (!Assigned || listSize > 4) return false;
            this.listSize = listSize;
            listExclude = isExclusion;
            return true;
        }

        public bool includeExcludeList_addChannel(ushort deviceNumber, byte deviceTypeID, byte transmissionTypeID, byte listIndex, uint responseWaitTime)
        {
            if (!Assigned || listIndex > 3) return false;
            list[listIndex] = deviceNumber;
            return true;
        }

        public bool openChannel(uint responseWaitTime)
        {
            if (status.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1) return false;
            status.BasicStatus = ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2;
            return true;
        }

        /// <summary>Closing an open channel answers EVENT_CHANNEL_CLOSED, as the stick does.</summary>
        public bool closeChannel(uint responseWaitTime)
        {
            if (status.BasicStatus < ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2) return false;
            status.BasicStatus = ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1;
            ReceiveMessage((byte)ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40,
                new byte[] { number, 1, (byte)ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07 });
            return true;
        }

        public ANT_ChannelStatus requestStatus(uint responseWaitTime)
        {
            return status;
        }

        public bool sendBroadcastData(byte[] data)
        {
            return status.BasicStatus >= ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2 && data != null && data.Length == 8;
        }

        public bool sendBurstTransfer(byte[] data)
        {
            return status.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.TRACKING_0x3 && data != null && data.Length % 8 == 0;
        }

        /// <summary>
        /// A message the stick delivers on this channel (what a sensor in range would send): data
        /// messages put a searching channel into tracking; handlers get it as the stick's thread would.
        /// </summary>
        public void ReceiveMessage(byte responseID, byte[] messageContents)
        {
            ReceiveMessage(responseID, messageContents, 0, 0, 0);
        }

        /// <summary>
        /// As above, from the transmitter with this channel ID: a wildcard part of the channel ID
        /// (0) takes the transmitter's, as the stick does when it pairs during a search.
        /// </summary>
        public void ReceiveMessage(byte responseID, byte[] messageContents, ushort transmitterNumber, byte transmitterType, byte transmissionType)
        {
            if (responseID != (byte)ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40 && transmitterNumber != 0)
            {
                // A closed channel hears nothing; a channel set to another device number, or a
                // search whose include/exclude list rules the transmitter out, does not pair.
                if (status.BasicStatus < ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2)
                    return;
                if (deviceNumber != 0 && deviceNumber != transmitterNumber)
                    return;
                if (status.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2 && listSize > 0)
                {
                    bool listed = false;
                    for (byte i = 0; i < listSize; i++)
                        listed |= list.ContainsKey(i) && list[i] == transmitterNumber;
                    if (listed == listExclude)
                        return;
                }
            }
            if (deviceNumber == 0) deviceNumber = transmitterNumber;
            if (deviceType == 0) deviceType = transmitterType;
            if (this.transmissionType == 0) this.transmissionType = transmissionType;
            if (responseID != (byte)ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40
                && status.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.SEARCHING_0x2)
                status.BasicStatus = ANT_ReferenceLibrary.BasicChannelStatusCode.TRACKING_0x3;
            var h = channelResponse;
            if (h != null)
                h(new ANT_Response(number, responseID, messageContents));
        }
    }

    public class ANT_Device
    {
        public delegate void dDeviceResponseHandler(ANT_Response response);
        public event dDeviceResponseHandler deviceResponse;

        const int NUM_CHANNELS = 8;
        /// <summary>One stick is plugged in: a second instance finds none until the first is shut down.</summary>
        const int STICKS = 1;
        static readonly object sticksLock = new object();
        static int sticksOpen;

        readonly ANT_Channel[] channels = new ANT_Channel[NUM_CHANNELS];
        readonly Dictionary<byte, byte[]> networkKeys = new Dictionary<byte, byte[]>();
        bool shutdown;

        public ANT_Device()
        {
            lock (sticksLock)
            {
                if (sticksOpen >= STICKS)
                    throw new ANT_Exception("No unused ANT USB stick found");
                sticksOpen++;
            }
            for (byte i = 0; i < NUM_CHANNELS; i++)
                channels[i] = new ANT_Channel(this, i);
        }

        public ANT_Channel getChannel(int num)
        {
            if (shutdown) throw new ObjectDisposedException("ANT_Device");
            if (num < 0 || num >= NUM_CHANNELS) throw new ArgumentOutOfRangeException("num");
            return channels[num];
        }

        internal bool HasNetwork(byte network) { return network == 0 || networkKeys.ContainsKey(network); }

        /// <summary>Resets the stick: every channel back to unassigned, network keys dropped.</summary>
        public void ResetSystem()
        {
            foreach (var ch in channels)
                ch.Reset();
            networkKeys.Clear();
        }

        public bool setNetworkKey(byte netNumber, byte[] networkKey, uint responseWaitTime)
        {
            if (shutdown || networkKey == null || networkKey.Length != 8 || netNumber > 7) return false;
            networkKeys[netNumber] = (byte[])networkKey.Clone();
            return true;
        }

        /// <summary>Answers a CHANNEL_ID request with the channel's ID (device number low byte first).</summary>
        public void requestMessage(byte channelNum, ANT_ReferenceLibrary.RequestMessageID messageID)
        {
            var ch = getChannel(channelNum);
            byte[] contents = { channelNum, (byte)(ch.DeviceNumber & 0xFF), (byte)(ch.DeviceNumber >> 8), ch.DeviceTypeID, ch.TransmissionType };
            var h = deviceResponse;
            if (h != null)
                h(new ANT_Response(channelNum, (byte)messageID, contents));
        }

        public static void shutdownDeviceInstance(ref ANT_Device deviceToShutdown)
        {
            if (deviceToShutdown != null && !deviceToShutdown.shutdown)
            {
                deviceToShutdown.shutdown = true;
                lock (sticksLock)
                    sticksOpen--;
            }
            deviceToShutdown = null;
        }
    }
}
