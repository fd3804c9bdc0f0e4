/*
 * Starts the server process and talks to it through Ui.Send. A command without the token gets an
 * empty reply, while the tokenized status returns Ready. A begin for a project that cannot be
 * fetched later reports "failed", and end must make the process exit within ten seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace UpdateServer.Tests
{
    [Collection("stand-in")]
    public class ServerTests
    {
        [Fact]
        public void ServesOnlyItsTokenAndReportsAFailedDownload()
        {
            Process server = Ui.Serve();
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            Assert.Equal("", Ui.Send("status;"));
            Assert.Equal("Ready", Ui.Send(Ui.Token + " status;"));
            Ui.Send(Ui.Token + " begin project root<$=$>https://github.com/sampleowner/Missing/tree/master<$,$>current version<$=$>0<$,$>" +
                "latest version<$=$>1<$,$>v1 summary<$=$>Zip Parts = 1\r\nzip size = 0.01 MB<$,$>installation root<$=$>" + root + ";");
            Ui.WaitFor(() => Ui.Send(Ui.Token + " status;") == "failed");

            Ui.Send(Ui.Token + " end;");
            Assert.True(server.WaitForExit(10000));
        }
    }
}
