/*
 * Drives the client through the dragon stage, the search scene that a round can open. The tests
 * cover reaching it from the saved account at level 3 and taking its prize, leaving it with and
 * without saving, pressing Return again while the begin is still on its way through a slowed link,
 * and pressing begin after the server has gone. Prizes, totals and stage options are read from the
 * replies the client prints rather than fixed in advance, as GameServer's 103 draws the prize at
 * random.
 */
using Xunit;

public class DragonTests
{
    /// <summary>
    /// The saved game in this account line has a fourth field, the five stage options, so in
    /// GameServer the 100 reply takes the 101 branch with 1 and those options.
    /// </summary>
    const string Stage = "stage 123456 100000 0 0 3;15,15,15;100;100,200,300,400,500";

    [Fact]
    public void CompletingLevel3_OpensTheStage_TheBallTakesThePrize_AndTheMenuShowsTheNewTotal()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("saved");
        game.Expect("spritetext_level: 3");
        // A 105 that carries the dragon options opens the stage (a frame later).
        string reply = "";
        // Presses start up to 30 times until a 105 reply has a fourth field; GameServer appends
        // the options (slot times 1 to 5) only when the round reports the stage.
        for (int i = 0; i < 30 && reply.Split('%').Length < 4; i++)
        {
            game.Send("OnStartPress");
            game.Expect("GameResponse:105%1%");
            reply = game.Expect("\n");
        }
        Assert.All(Game.Boards(game.Output), board => Assert.Equal(6, board.Length));
        game.Expect("scene: search");
        string[] shown = new string[5];
        for (int i = 0; i < 5; i++)
        {
            game.Expect("winScore" + i + ": ");
            shown[i] = game.Expect("\n");
        }
        // The five prize labels show the reply's options in any order, so both sides are compared
        // sorted.
        Assert.Equal(reply.Split('%')[3].Split(',').Select(int.Parse).OrderBy(v => v), shown.Select(int.Parse).OrderBy(v => v));
        game.Send("show button_searchbegin");
        // Begin stays disabled at first and is enabled after a 6-second wait.
        game.Expect("enabled=False");
        game.Send("wait 6", "show button_searchbegin");
        game.Expect("enabled=True");
        game.Send("key Return");
        // The 103 reply holds room 1, 0, the prize and the new total; prize and total are read up
        // to their separators.
        game.Expect("SearchResponse:103%1%0%");
        string prize = game.Expect("%");
        string total = game.Expect("\n");
        game.Expect("searchBegin!\n");
        string[] path = { game.Expect("\n"), game.Expect("\n"), game.Expect("\n") };
        // The ball leaves Cube00 and the three path cubes printed after searchBegin, then hits the
        // cube at the index where the prize was shown.
        game.Send("leave fireball Cube00", "leave fireball Cube" + path[0], "leave fireball Cube" + path[1], "leave fireball Cube" + path[2],
            "hit fireball Cube" + Array.IndexOf(shown, prize), "show zhongjiang");
        game.Expect("search_num_13X22_playscore: " + prize);
        game.Expect("zhongjiang: active=True position=(0, -3, -2) renderer=True");
        game.Expect("ballance_totalscore: " + total);
        game.Expect("ballance_todayscore: " + prize);
        game.Send("OnBallanceClosePress");
        game.Expect("scene: menu");
        game.Expect("spritetext_mainscore: " + total);
        game.Send("OnStartPress");
        game.Expect("MenuMenuResponse:100%1%");
        game.Send("OnMissionPress");
        game.Expect("GameResponse:123%1%");
        // The first field of 123 lists the mission states. The seventh is the dragon mission:
        // GameServer's Done counts it as 1 after 103, which meets its target, and since it is not
        // yet claimed its state is 1.
        Assert.Equal("1", game.Expect("%").Split(',')[6]);
    }

    [Fact]
    public void LeavingTheStage_SavedResumesIt_UnsavedStartsANewGame()
    {
        using Server server = new Server("1.1", Stage);
        using Game game = new Game(server.Port);
        game.StartGame("stage", "search");
        game.Expect("winScore4:");
        game.Send("OnExitPress", "OnSaveExit");
        game.Expect("scene: menu");
        game.Send("OnStartPress");
        // The saved exit kept the stage, so the start reply is 101 with 1 and the options again;
        // after the unsaved exit it is the plain 100.
        game.Expect("MenuMenuResponse:101%1%1%100,200,300,400,500%");
        game.Expect("scene: search");
        game.Send("OnExitPress", "OnUnSaveExit");
        game.Expect("scene: menu");
        game.Send("OnStartPress");
        game.Expect("MenuMenuResponse:100%1%");
    }

    // Return pressed again while the server's answer is on its way sends no second begin.
    [Fact]
    public void ReturnPressedAgainBeforeTheReply_SendsOneBegin()
    {
        using Server server = new Server("1.1", Stage);
        using SlowLink link = new SlowLink(server.Port, 300);
        using Game game = new Game(link.Port);
        game.StartGame("stage", "search");
        game.Send("wait 6", "show button_searchbegin");
        game.Expect("enabled=True");
        game.Send("key Return", "key Return", "key Return");
        game.Expect("SearchResponse:103%1%0%");
        game.Expect("searchBegin!");
        // Only one 103, in the xt%NAME%CMD%ROOM form, crossed the link.
        Assert.Single(link.Sent, line => line.StartsWith("xt%roomext%103%"));
    }

    [Fact]
    public void BeginWithTheServerGone_GivesTip9()
    {
        // Left out of a using so it can be disposed mid-test, cutting the client off.
        Server server = new Server("1.1", Stage);
        using Game game = new Game(server.Port);
        game.StartGame("stage", "search");
        game.Expect("winScore4:");
        server.Dispose();
        game.Send("wait 0.5", "OnBeginPress");
        // Begin after the loss gives the disconnected tip in field 0.
        game.Expect("field 0: 您已断线，请重新登陆");
    }
}
