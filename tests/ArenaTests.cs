/*
 * Drives a client by named inputs against its own server and checks the text the client prints,
 * for the arena scene, where players stake points on a rock-paper-scissors hand. Stone logs a
 * player in and enters that scene, and each test builds on it. The tests cover the create panel's
 * opening values, its rule tips in order, the list at ten rows a page, and challenges whose
 * outcomes are read back from the accounts file. Reply texts follow GameServer's
 * xt%COMMAND%ROOM%VALUES form, with room 1.
 */
using Xunit;

public class ArenaTests
{
    /// <summary>
    /// Logs NAME in and expects the menu's main score before pressing the arena button, then
    /// expects the arena scene; the caller disposes the returned game.
    /// </summary>
    static Game Stone(Server server, string name)
    {
        Game game = new Game(server.Port);
        game.LogIn(name);
        game.Expect("spritetext_mainscore:");
        game.Send("OnStonePress");
        game.Expect("scene: stone");
        return game;
    }

    [Fact]
    public void TheArenaButton_OpensTheCreatePanelWithTheTotal_CloseReturns_ASavedGameGivesTip12()
    {
        using Server server = new Server();
        using (Game game = Stone(server, "alice"))
        {
            // The create panel opens with three empty fields and the 5000 minimum stake, which
            // GameServer's 106 also enforces with error 3 below it. The total arrives as 113 for
            // room 1 with 100000 points.
            game.ExpectAll("field 0: \n  field 1: \n  field 2: \n  label: 5000", "stoneResponse:113%1%100000");
            game.Send("show bar_betscore", "OnClose");
            // The stake slider starts at the minimum as a share of the total: 5000 of 100000 is
            // 0.05.
            game.Expect("bar_betscore: active=True position=(0, 0, 0) Value=0.05");
            game.Expect("scene: menu");
        }
        using Game saved = new Game(server.Port);
        saved.LogIn("saved");
        saved.Expect("spritetext_mainscore:");
        saved.Send("OnStonePress");
        // The account named saved holds a saved game, so the arena button gives a tip instead of a
        // scene change, and no scene change may appear in the output.
        saved.Expect("label: 本账号已保存有游戏进度,");
        Assert.DoesNotContain("scene: stone", saved.Output);
    }

    [Fact]
    public void CreatingAnArena_HoldsItsPoints_AfterTheTipsOfItsRules()
    {
        using Server server = new Server();
        using Game game = Stone(server, "alice");
        // Each even entry is a batch of inputs and the next entry the texts it must produce, in
        // order: no name, no hand, two differing passwords, an 11-character password, a valid
        // arena staking all of alice's 100000, a second arena with nothing left, and 50000 on the
        // taken name a1. In GameServer's 106 the open-name check comes before the points check
        // (error 1 before 3), so the duplicate name is the answer there even with 0 points left.
        string[][] tries =
        {
            new[] { "OnBaiLeiPress" }, new[] { " 擂台名不能为空" },
            new[] { "type 0 a1", "OnBaiLeiPress" }, new[] { " 请 选 择 手 势 " },
            new[] { "Radio1Select", "type 1 x", "OnBaiLeiPress" }, new[] { "两次输入的密码不同" },
            new[] { "type 1 12345678901", "type 2 12345678901", "OnBaiLeiPress" }, new[] { " 密码超过有限长度" },
            new[] { "ScoreMax", "type 1 ", "type 2 ", "OnBaiLeiPress" }, new[] { "label: 100,000", "stoneResponse:106%1%1" },
            new[] { "BaiLei", "type 0 a2", "OnBaiLeiPress" }, new[] { "擂台点数不够最低标准" },
            new[] { "ScoreSub", "set bar_betscore 0.5", "OnScoreBarMove", "type 0 a1", "OnBaiLeiPress" }, new[] { "label: 50,000", " 擂 台 名 已 存 在" },
        };
        for (int i = 0; i < tries.Length; i += 2)
        {
            game.Send(tries[i]);
            foreach (string expected in tries[i + 1]) game.Expect(expected);
            game.Send("wait 3.5");
        }
        game.Send("OnClose");
        // All of alice's points sit in arena a1, so the menu shows 0.
        game.Expect("spritetext_mainscore: 0");
    }

    [Fact]
    public void TheList_ShowsTenArenasAPage()
    {
        using Server server = new Server();
        using Game game = Stone(server, "alice");
        game.Send("Radio2Select");
        // Twelve arenas at the 5000 minimum take 60000 of alice's 100000.
        for (int i = 1; i <= 12; i++) game.Send("BaiLei", "type 0 a" + i, "OnBaiLeiPress", "wait 0.2");
        game.Send("LeiTaiList");
        // GameServer inserts each new arena at the front, so page 1 runs from a12 down to a3, ten
        // rows, out of two pages.
        game.Expect("label: a12");
        game.Expect("label: a3");
        game.Expect("label: 1/2");
        // Rows are numbered from 0, so row 10 on a full page, and row 2 on the second page (which
        // holds only a2 and a1), have nothing to answer the press.
        game.Send("OnPress 10", "NextPage", "OnPress 2");
        game.Expect("no receiver: OnPress 10");
        game.Expect("label: a2");
        game.Expect("label: a1");
        game.Expect("label: 2/2");
        game.Expect("no receiver: OnPress 2");
        game.Send("PreviousPage");
        game.Expect("label: 1/2");
        game.Send("EndPage");
        game.Expect("label: 2/2");
        game.Send("HomePage");
        game.Expect("label: 1/2");
        // Row 9, the tenth row on page 1, opens a3's details with its owner.
        game.Send("OnPress 9");
        game.Expect("label: a3\n  label: alice");
    }

    [Fact]
    public void ChallengingAnArena_AndItsResult_MoveBothPlayersPoints()
    {
        using Server server = new Server("1.1", "poor 123456 10 0 0 -");
        using Game alice = Stone(server, "alice");
        // ScoreAdd raises the stake of "open" to 5100, as the later 108 reply shows; "locked" ends
        // at 5000 with password abc. Being the newer arena, locked is row 0 and open is row 1.
        alice.Send("type 0 open", "Radio1Select", "ScoreAdd", "OnBaiLeiPress");
        alice.Expect("stoneResponse:106%1%1");
        alice.Send("BaiLei", "type 0 locked", "Radio0Select", "ScoreSub", "type 1 abc", "type 2 abc", "OnBaiLeiPress");
        alice.Expect("stoneResponse:106%1%1");
        alice.Send("LeiTaiList");
        alice.Expect("stoneResponse:109");
        // Row 1 is alice's own arena, so the challenge is refused.
        alice.Send("OnPress 1", "Radio4Select", "ChallengeOK");
        alice.Expect("label:  不能挑战自己的擂台 ");
        alice.Expect("label: 1/1");

        using (Game poor = Stone(server, "poor"))
        {
            poor.Send("LeiTaiList");
            poor.Expect("stoneResponse:109");
            poor.Send("OnPress 1", "Radio3Select", "ChallengeOK");
            // poor's 10 points are below open's 5100 stake.
            poor.Expect("label: 游戏点数少于擂台点数");
        }

        using Game bob = Stone(server, "bob");
        bob.Send("LeiTaiList");
        bob.Expect("stoneResponse:109");
        bob.Send("OnPress 0", "type 0 wrong", "LoginOK");
        bob.Expect("label: 密码错误！");
        bob.Send("type 0 abc", "LoginOK");
        // 107 with 1 means the password matches locked's.
        bob.Expect("stoneResponse:107%1%1");
        bob.Send("Radio5Select", "ChallengeOK");
        // The 108 reply for room 1 gives result 0, the owner's hand 1, bob's hand 2 and the stake
        // 5000. In GameServer, equal hands give 2, (2 + 1) % 3 == 1 would give 1, and anything
        // else gives 0, so bob loses: he pays 5000 and alice gains twice the stake, 10000.
        bob.Expect("stoneResponse:108%1%0%1%2%5000");
        bob.Expect("label: alice\n  label: bob\n");
        bob.Send("show jiesuan");
        bob.Expect("children=[win(inactive), lost, plane(inactive), panel_VS, panel_VS1(inactive), result(inactive), timeout(inactive), butBack, shitou(inactive), shitou2(inactive), jiandao, jiandao2(inactive), bu(inactive), bu2, betscore]");
        bob.Send("LeiTaiList");
        bob.Expect("stoneResponse:109");
        bob.Send("OnPress 1", "Radio5Select", "ChallengeOK");
        // Against open's hand 0, (2 + 1) % 3 == 0, so bob wins the 5100 and alice gets nothing
        // back.
        bob.Expect("stoneResponse:108%1%1%0%2%5100");
        bob.Send("show jiesuan");
        bob.Expect("children=[win, lost(inactive), plane(inactive), panel_VS, panel_VS1(inactive), result(inactive), timeout(inactive), butBack, shitou, shitou2(inactive), jiandao(inactive), jiandao2(inactive), bu(inactive), bu2, betscore]");
        bob.Send("LeiTaiList");
        bob.Expect("stoneResponse:109");
        // Row 0 is the finished locked arena; opening it shows its record (name, owner,
        // challenger, stake) in the result panel instead of the win and lost panels.
        bob.Send("OnPress 0", "show jiesuan");
        bob.Expect("label: locked\n  label: alice\n  label: bob\n  label: 5000");
        bob.Expect("children=[win(inactive), lost(inactive), plane(inactive), panel_VS(inactive), panel_VS1, result, timeout(inactive), butBack, shitou(inactive), shitou2(inactive), jiandao, jiandao2(inactive), bu(inactive), bu2, betscore]");

        // Totals as traced: alice 100000 - 5100 - 5000 + 10000 = 99900, and bob 100000 - 5000 +
        // 5100 = 100100.
        string[] accounts = File.ReadAllLines(server.Accounts);
        Assert.Contains("alice 123456 99900 0 0 -", accounts);
        Assert.Contains("bob 123456 100100 0 0 -", accounts);
    }
}
