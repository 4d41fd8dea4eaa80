using NetVoiceClient;
using Xunit;

namespace SelraNia.Tests.Import
{
    public class VoiceClientTests
    {
        // The voice library stand-in is loaded, but no voice server answers on the configured
        // address: joining a ride's channel leaves the client disconnected and in no channel.
        [Fact]
        public void ConnectToServerWithoutServerStaysDisconnected()
        {
            NativeStandIns.Load("libts3client_win32.so");
            VoiceClientSettings.Default.VoiceServer = "127.0.0.1";
            VoiceClient client = VoiceClient.GlobalInstance;

            client.ApplySettings();
            client.ConnectToServer(5);

            Assert.False(client.Connected);
            Assert.Equal(0, client.ChannelID);
            // The library answered the device query (an empty list: no sound devices here).
            Assert.NotNull(client.GetSettings().CaptureDevices);
            Assert.True(client.CaptureDecibele <= -50f);
        }
    }
}
