/*
 * Static handlers whose signatures mirror the TeamSpeak 3 client library's event callbacks. They
 * cover connection status, protocol version, channel creation and deletion, client moves and
 * timeouts, talk status, ignored whispers, server errors and server stop. All twelve bodies are
 * empty, so an event reaching any of them changes no state and produces no output.
 */
using System;

namespace NetVoiceClient.TeamSpeak
{
    public static class callback
    {
        /// <summary>
        /// newStatus is the same kind of connection status value that TS3Client.Connected compares
        /// against 1, and errorNumber is the library's code for the change.
        /// </summary>
        public static void onConnectStatusChangeEvent(UInt64 serverConnectionHandlerID, Int32 newStatus, UInt32 errorNumber)
        {
            
        }

        public static void  onServerProtocolVersionEvent(UInt64 serverConnectionHandlerID, Int32 protocolVersion)
        {
          
        }

                                
        public static void onNewChannelEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID)
        {

        }
 

        public static void onNewChannelCreatedEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID, UInt16 invokerID, string invokerName, string invokerUniqueIdentifier)
        {
            
        }


       
        public static void onDelChannelEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt16 invokerID, string invokerName, string invokerUniqueIdentifier)
        {
            
        }


        /// <summary>
        /// oldChannelID and newChannelID name the channel the client left and the one it joined;
        /// TS3Client.MoveToChannel requests such moves for the client itself.
        /// </summary>
        public static void onClientMoveEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, string moveMessage)
        {
            
        }

        public static void onClientMoveSubscriptionEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility)
        {

        }

        public static void onClientMoveTimeoutEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, string timeoutMessage)
        {

        }
        

        public static void onTalkStatusChangeEvent(UInt64 serverConnectionHandlerID, int status, int isReceivedWhisper, UInt16 clientID)
        {
        }

        public static void onIgnoredWhisperEvent(UInt64 serverConnectionHandlerID, UInt16 clientID)
        {
            
        }

        /// <summary>
        /// returnCode carries the code string a request was sent with; TS3Client.MoveToChannel
        /// sends an empty one.
        /// </summary>
        public static void onServerErrorEvent(UInt64 serverConnectionHandlerID, string errorMessage, UInt32 error, string returnCode, string extraMessage)
        {
            
        }

        public static void onServerStopEvent(UInt64 serverConnectionHandlerID, string shutdownMessage)
        {
            
        }

    }

}
