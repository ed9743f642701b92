/*
 * End-to-end tests of the game's extras: each starts a server on a free loopback port and a game
 * process pointed at it, logs in, then drives the game by writing input lines and waiting for text
 * in its output. Expect only searches past the point where the previous Expect matched, so the
 * order of the Expect calls is the order in which the output must appear. The features covered are
 * the newcomer tip, the item shop, the two items, missions, system messages and loss of the
 * server.
 */
using Xunit;

public class ExtrasTests
{
    /// <summary>
    /// Plays one round and leaves the Expect position just after the 105 response, so a following
    /// Expect("%") returns the field printed after it.
    /// </summary>
    static void PlayARound(Game game)
    {
        game.Send("OnStartPress");
        game.Expect("GameResponse:105%1%");
    }

    [Fact]
    public void AFreshman_GetsTip14UntilTheBetIs200On5Lines_ThenOneFreeRound_AndTheBonus()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("newbie");
        game.Expect("spritetext_level: 1");
        game.Expect("spritetext_bricks: 0,0,0");
        // The start press and both exit buttons only bring up the newcomer tip, because the bet is
        // not yet 200 points on 5 lines.
        game.Send("OnStartPress", "OnSaveExit", "OnUnSaveExit");
        game.Expect("field 0: 请选择单线点数200，线数5");
        // A slider value of 1 gives 200 points a line, and four presses take the lines from 1 to
        // 5, so the bet is 1000 and the start press now plays a round.
        game.Send("set bar_score 1", "OnScoreBarMove", "OnLineAddPress", "OnLineAddPress", "OnLineAddPress", "OnLineAddPress", "OnStartPress");
        game.Expect("board:");
        game.Expect("scene: menu");
        game.Expect("spritetext_mainscore: 3000");
        // A 102 response is the one that takes a bet, so its absence shows the round was free.
        Assert.DoesNotContain("GameResponse:102", game.Output);
    }

    [Fact]
    public void ThePanelShowsPricesAndAmounts_BuyingGivesTip23_TooDear25_NotACount24()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Send("OnItemPress");
        game.Expect("label: 500 点");
        game.Expect("label: 1000 点");
        // Typing 2 into field 1 buys two of item 2 at 1000 points each, so 100000 drops by 2000 to
        // 98000.
        game.Send("type 1 2", "OnItem2BuyPress");
        game.Expect("spritetext_totalscore: 98000");
        game.Expect("label: 2\n  label: 1000 点\n  label: 购买道具成功！");
        // The waits let the previous tip close before the next buy; a million of item 1 costs more
        // than the balance, while -1 is refused as a count.
        game.Send("wait 3.5", "type 0 1000000", "OnItem1BuyPress");
        game.Expect("label: 金币不足！");
        game.Send("wait 3.5", "type 0 -1", "OnItem1BuyPress");
        game.Expect("label: 购买道具失败！");
    }

    [Fact]
    public void TheLoudspeaker_RunsTheMarqueeForEveryoneInTheGame_AfterItsRules()
    {
        using Server server = new Server();
        using Game bob = new Game(server.Port);
        bob.StartGame("bob");
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Send("OnItem1UsePress", "type 0 hello", "OnItem1UseConfirm");
        game.Expect("label: 道具数量为0, 请购买！");
        // Two of item 1 are bought, and the item panel is opened again so it shows the new count.
        game.Send("wait 3.5", "OnItemPress", "type 0 2", "OnItem1BuyPress", "wait 0.5", "OnItemPress");
        game.Expect("spritetext_item1: 2");
        game.Send("OnItem1UsePress", "type 0 hello", "OnItem1UseConfirm");
        // Owning the item is not enough: the loudspeaker also needs a played round on record.
        game.Expect("label: 无游戏记录，不能使用大喇叭！");
        PlayARound(game);
        game.Send("OnItem1UsePress", "type 0 hello", "OnItem1UseConfirm");
        game.ExpectAll("label: 道具使用成功！", "label: alice:hello");
        // The message must also reach the other game process connected to the same server, which
        // is allowed 20 seconds.
        bob.Expect("label: alice:hello", 20);
        game.Send("OnItem1UsePress", "type 0 again", "OnItem1UseConfirm");
        // A second message straight after the first is refused by the three-minute limit.
        game.Expect("label: 三分钟内只能发送一条喇叭消息！");
    }

    [Fact]
    public void TheLuckCard_GivesTip19AndOneFewer_OnceAGame()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Send("OnItem2UsePress", "OnItem2UseConfirm");
        game.Expect("label: 道具数量为0, 请购买！");
        game.Send("wait 3.5", "OnItemPress", "type 1 2", "OnItem2BuyPress", "wait 0.5", "OnItemPress");
        game.Expect("spritetext_item2: 2");
        game.Send("OnItem2UsePress", "OnItem2UseConfirm");
        game.ExpectAll("spritetext_item2: 1", "label: 道具使用成功！");
        // The luck card drops from 2 to 1 on its first use, and a second use in the same game is
        // refused.
        game.Send("wait 3.5", "OnItem2UsePress", "OnItem2UseConfirm");
        game.Expect("label: 该道具每局只能使用一次！");
    }

    [Fact]
    public void Missions_ShowTheirCounts_ADoneOneIsClaimedWithTip13_AnOpenOneGivesTip16_ThatClears()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        for (int i = 0; i < 10; i++) PlayARound(game);
        // After the tenth round this reads the field that follows the last 105 response, used
        // below as the total before the mission reward.
        int total = int.Parse(game.Expect("%"));
        game.Send("OnMissionPress");
        game.Expect("label: 10/10");
        game.Send("Mission1Done");
        game.ExpectAll("field 0: 恭喜您！完成任务", "GameResponse:123%1%2,");
        // The show command prints an object's state, so the claimed tip is active and the mission
        // 1 button is hidden.
        game.Send("show doneMissionTip1", "show button_mission1");
        game.Expect("doneMissionTip1: active=True");
        game.Expect("button_mission1: active=False");
        // The 124 response must carry the total plus the reward of 50: a total of 100200 requires
        // "GameResponse:124%1%0%100250".
        Assert.Contains("GameResponse:124%1%0%" + (total + 50), game.Output);
        game.Send("Mission2Done");
        // Mission 2 is still open, so claiming it gives an error tip, and the next gui dump,
        // beginning with the mission 1 label, shows that tip gone.
        game.Expect("field 0: 未知错误!");
        game.Expect("gui:\n  label: 任务1");
    }

    [Fact]
    public void ASystemMessage_RunsAsTheMarquee()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Expect("spritetext_item2:");
        // The server command broadcasts a system message, which the game shows with a
        // system-message prefix in its marquee label.
        server.Stand.Command("sys hello all");
        game.Expect("label: 【系统消息】:hello all");
    }

    [Fact]
    public void TheServerGone_GivesTip10_WhoseOkReturnsToLogin()
    {
        // The server is not in a using block because the test disposes of it halfway through to
        // cut the connection.
        Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Expect("spritetext_item2:");
        server.Dispose();
        game.Expect("field 0: 您已断线，请重新登陆");
        // The disconnect tip's button must return the game to login, and no exception may appear
        // anywhere in the output.
        game.Send("OnChangeAccount");
        game.Expect("scene: login");
        Assert.DoesNotContain("Exception", game.Output);
    }
}
