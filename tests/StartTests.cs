/*
 * Tests of start-up before login: with no server the game reports a connection failure and saves a
 * preference when it quits, and with a bare listener the first line the game sends is its version
 * check.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

public class StartTests
{
    [Fact]
    public void WithNoServer_TheConnectionFails_AndQuitEndsThroughOnApplicationQuit()
    {
        using Game game = new Game(Game.FreePort());
        game.Expect("scene: loading");
        game.Expect("scene: init");
        game.Expect("index0:");
        game.Expect("Connection fail !");
        game.Send("quit");
        Assert.True(game.Exits());
        // Quitting must have saved changeAccountLogin as 1 in the game folder's preferences file.
        Assert.Contains("changeAccountLogin\t1", File.ReadAllText(Path.Combine(game.Dir, "LianHuanDuoBao_Data", "PlayerPrefs.txt")));
    }

    [Fact]
    public async Task Init_SendsItsVersionCheck()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using Game game = new Game(((IPEndPoint)listener.LocalEndpoint).Port);
        // A plain listener accepts the game's connection, and the wait fails the test after 15
        // seconds.
        TcpClient client = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(15));
        using StreamReader reader = new StreamReader(client.GetStream());
        Assert.Equal("login%MyMultiGameRoom2%1.1%100:0:0", reader.ReadLine());
        listener.Stop();
    }
}
