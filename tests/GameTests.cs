/*
 * Tests of the main game scene and of the scoring code: the scenario tests run the game process
 * against a server and read the scores, responses and boards it prints, while the grouping and
 * payout tests call game_controller directly. Boards are printed with the top row first; Types
 * turns them into an [x, y] grid with y counting up from the bottom, which is the layout
 * game_controller.Groups takes. Last returns group 1 of the final match of a pattern in the whole
 * output, or null when nothing matches, so it reads the latest value of a sprite text wherever
 * Expect has got to.
 */
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    static string Last(Game game, string pattern)
    {
        MatchCollection all = Regex.Matches(game.Output, pattern);
        return all.Count == 0 ? null : all[all.Count - 1].Groups[1].Value;
    }

    [Fact]
    public void StartFromTheMenu_OpensANewGameAtLevel1_WithTheScores()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Expect("spritetext_totalscore: 100000");
        game.Expect("spritetext_todayscore: 0");
        game.Expect("spritetext_slotscore: 0");
        game.Expect("spritetext_level: 1");
        game.Expect("spritetext_bricks: 0,0,0");
    }

    [Fact]
    public void TheBet_IsTheSlidersPointsTimesTheLines()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        // A slider value of 1 gives 200 points a line; later 0.01 gives 10, and with one line
        // removed from 5 the bet is 4 x 10 = 40.
        game.Send("set bar_score 1", "OnScoreBarMove");
        game.Expect("spritetext_scoreeachtype: 200");
        game.Send("OnLineAddPress", "OnLineAddPress", "OnLineAddPress", "OnLineAddPress", "OnLineAddPress");
        game.Expect("spritetext_bet: 1000");
        game.Send("OnLineSubPress", "set bar_score 0.01", "OnScoreBarMove");
        game.Expect("spritetext_lines: 4");
        game.Expect("spritetext_scoreeachtype: 10");
        game.Expect("spritetext_bet: 40");
    }

    // The config panel's keys: Enter starts a round, the arrows change the lines and the points a line;
    // a key set anew replaces the old one, and an unticked key does nothing.
    [Fact]
    public void TheConfigKeys_PlayTheGame_ANewKeyReplacesTheOld_AnUntickedOneDoesNothing()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        // Enter is the default start key, and the 102 response shows the 10-point bet taken from
        // 100000.
        game.Send("key Return");
        game.Expect("GameResponse:102%1%0%99990%0");
        game.Expect("GameResponse:105%1%");
        // Right and left change the lines (1, 2, 3, 2) and up and down the points a line (10, 20,
        // 30, 20), so the bet ends at 2 x 20 = 40.
        game.Send("key RightArrow", "key RightArrow", "key LeftArrow", "key UpArrow", "key UpArrow", "key DownArrow");
        game.Expect("spritetext_lines: 3");
        game.Expect("spritetext_lines: 2");
        game.Expect("spritetext_scoreeachtype: 30");
        game.Expect("spritetext_scoreeachtype: 20");
        game.Expect("spritetext_bet: 40");
        // Typing into the key field and pressing S rebinds the start key to S, and checkbox 2 is
        // pressed before OK closes the panel.
        game.Send("OnConfigPressed", "type 0 x", "key S", "OnConfigCheckBox2Press", "OnConfigOKPress");
        game.Expect("field 0: S");
        game.Expect("gui: (none)");
        game.Send("key Return", "key RightArrow", "show button_start");
        // Expect returns the output between the previous match and the marker, so the missing
        // lines text shows that neither Return nor RightArrow did anything.
        string before = game.Expect("show button_start: active=True position=(0, 0, 0) enabled=True");
        Assert.DoesNotContain("spritetext_lines:", before);
        // Only after this does a 102 response appear, so S alone now starts a round.
        game.Send("key S");
        game.Expect("GameResponse:102%1%0%");
    }

    [Fact]
    public void ARound_TakesTheBet_PlaysTheBoard_AndCreditsTheWin()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.StartGame("alice");
        game.Send("OnStartPress");
        game.Expect("GameResponse:102%1%0%99990%0");
        game.Expect("GameResponse:105%1%");
        // This is the field after the 105 response's "1%", the total once the round is settled.
        int total = int.Parse(game.Expect("%"));
        int win = int.Parse(Last(game, "spritetext_winscore: (\\d+)"));
        // The total is the starting 100000 minus the 10-point bet plus the win: a win of 30 gives
        // 100020.
        Assert.Equal(100000 - 10 + win, total);
        // The round's first printed board is 4 rows of 4 cells at level 1.
        int[][] first = Game.Boards(game.Output)[0];
        Assert.Equal(4, first.Length);
        Assert.All(first, row => Assert.Equal(4, row.Length));
        // The total score sprite can update after the response arrives, so this polls for up to
        // 100 x 20 ms until it shows the total.
        for (int i = 0; i < 100 && Last(game, "spritetext_totalscore: (\\d+)") != total.ToString(); i++) Thread.Sleep(20);
        Assert.Equal(total.ToString(), Last(game, "spritetext_totalscore: (\\d+)"));
    }

    [Fact]
    public void NotEnoughPoints_GivesTip8_AndNotConnected_Tip9()
    {
        // The appended account cannot cover the 10-point bet, and the server is disposed of by
        // hand later, hence no using.
        Server server = new Server("1.1", "poor 123456 5 0 0 -");
        using Game game = new Game(server.Port);
        game.StartGame("poor");
        game.Send("OnStartPress");
        game.Expect("field 0: 您余额不足，请充值");
        // No board is printed, so no round started, and the tip panel then closes on its own.
        Assert.DoesNotContain("board:", game.Output);
        game.Expect("gui: (none)");
        server.Dispose();
        game.Expect("field 0: 您已断线，请重新登陆");
        // The disconnect tip also clears, here within 30 seconds; a start pressed afterwards
        // brings the tip back instead of playing a round.
        game.Expect("gui: (none)", 30);
        game.Send("OnStartPress");
        game.Expect("field 0: 您已断线，请重新登陆");
    }

    // Drills dig bricks and their columns refill; 15 bricks complete level 1, and the next round is 5 x 5 at level 2.
    [Fact]
    public void Drills_DigBricks_TheColumnsFallAndRefill_And15BricksCompleteTheLevel()
    {
        using Server server = new Server("1.1", "digger 123456 100000 0 0 1;14,0,0;0");
        using Game game = new Game(server.Port);
        game.StartGame("digger");
        // The account begins one brick short of the 15 that complete level 1.
        game.Expect("spritetext_bricks: 14,0,0");
        // Rounds are played until the output reports the fifteenth brick, with at most 40 tries.
        for (int i = 0; i < 40 && !game.Output.Contains("drill digs a brick: 15"); i++)
        {
            game.Send("OnStartPress");
            game.Expect("GameResponse:105%1%");
        }
        Assert.Equal("2", Last(game, "spritetext_level: (\\d+)"));
        game.Send("OnStartPress");
        game.Expect("GameResponse:105%1%");
        // Only the output after the last 102 response belongs to the new round, and each of its
        // boards must have 5 rows.
        string lastRound = game.Output.Substring(game.Output.LastIndexOf("GameResponse:102"));
        Assert.All(Game.Boards(lastRound), board => Assert.Equal(5, board.Length));

        int steps = 0;
        // Splitting on the 102 response keeps each pair of consecutive boards within one round,
        // and steps > 0 proves that at least one pair was checked.
        foreach (string round in game.Output.Split("GameResponse:102").Skip(1))
        {
            List<int[][]> boards = Game.Boards(round);
            for (int i = 0; i + 1 < boards.Count; i++, steps++) AssertFellAndRefilled(boards[i], boards[i + 1]);
        }
        Assert.True(steps > 0);
    }

    static int[,] Types(int[][] rows)
    {
        // The board is taken to be square, and row 0 of the printed board is its top, so cell (x,
        // y) comes from row n-1-y: on a 4-row board, y = 0 is row 3.
        int n = rows.Length;
        int[,] types = new int[n, n];
        for (int x = 0; x < n; x++) for (int y = 0; y < n; y++) types[x, y] = rows[n - 1 - y][x];
        return types;
    }

    // The pieces left in each column keep their order at the bottom; the new ones fill the top.
    static void AssertFellAndRefilled(int[][] before, int[][] after)
    {
        int[,] types = Types(before), next = Types(after);
        int n = before.Length;
        // The cells removed in the step are the groups found on the board before it; when there
        // are none, the type 15 cells are counted as removed instead.
        var groups = game_controller.Groups(types).SelectMany(g => g).Select(c => (int.Parse(c.x), int.Parse(c.y))).ToList();
        for (int x = 0; x < n; x++)
        {
            List<int> left = Enumerable.Range(0, n).Where(y => groups.Count > 0 ? !groups.Contains((x, y)) : types[x, y] != 15).Select(y => types[x, y]).ToList();
            // The surviving types of column x, read bottom up, must equal the lowest left.Count
            // cells of that column after the step; the refilled cells above them are not checked.
            Assert.Equal(left, Enumerable.Range(0, left.Count).Select(y => next[x, y]).ToList());
        }
    }

    [Fact]
    public void Groups_AreFourOrMoreJoinedGemsOfOneType_NeverDrills()
    {
        int[][] rows =
        {
            new[] { 0, 0, 0, 0, 1 },
            new[] { 1, 2, 15, 15, 2 },
            new[] { 3, 3, 15, 15, 1 },
            new[] { 3, 1, 1, 1, 2 },
            new[] { 3, 3, 2, 0, 1 },
        };
        // In the grid, the top row's four 0s at y = 4 form one group and the five 3s at the bottom
        // left form the other; the three joined 1s at y = 1 are too few, and the 2 x 2 block of
        // 15s makes no group even though it has four cells.
        var groups = game_controller.Groups(Types(rows)).Select(g => g.Select(c => c.x + "," + c.y).OrderBy(c => c).ToArray()).ToList();
        Assert.Equal(2, groups.Count);
        Assert.Contains(new[] { "0,4", "1,4", "2,4", "3,4" }, groups);
        Assert.Contains(new[] { "0,0", "0,1", "0,2", "1,0", "1,2" }, groups);
    }

    [Fact]
    public void AGroupPays_TheBetTimesItsGemsRankTimesTheGemsOverThree_OverFive()
    {
        // game_controller.level is static and Pay's result depends on it, so it is set before each
        // expectation: for a bet of 100, type 0 with 4 gems gives 20 and type 4 with 6 gems gives
        // 300 at level 1, and type 9 with 4 gems gives 100 at level 2.
        game_controller.level = 1;
        Assert.Equal(20, game_controller.Pay(100, 0, 4));
        Assert.Equal(300, game_controller.Pay(100, 4, 6));
        game_controller.level = 2;
        Assert.Equal(100, game_controller.Pay(100, 9, 4));
    }

    [Fact]
    public void Exit_SaveResumesTheLevelAndBricks_UnsaveStartsANewGame_ChangeAccountGoesToLogin()
    {
        using Server server = new Server("1.1", "digger 123456 100000 0 0 2;15,3,0;0");
        using Game game = new Game(server.Port);
        game.StartGame("digger");
        game.Send("OnStartPress");
        game.Expect("GameResponse:105%1%");
        // total is the field after the round's 105 response and bricks the last brick counts
        // shown; the exit panel and the resumed game must repeat them.
        string total = game.Expect("%");
        string bricks = Last(game, "spritetext_bricks: (\\S+)");
        game.Send("OnExitPress", "show exit_panel");
        game.Expect("ST_exittotalscore: " + total);
        game.Expect("show exit_panel: active=True position=(0, 0, 0) children=[ST_exittotalscore, ST_exittodayscore, button_saveexit, button_unsaveexit]");
        // A save exit makes the next start resume: the menu's 101 response carries the saved
        // total, and the game reopens at level 2 with the same bricks.
        game.Send("OnSaveExit");
        game.Expect("scene: menu");
        game.Send("OnStartPress");
        game.Expect("MenuMenuResponse:101%1%0%-%" + total + "%");
        game.Expect("spritetext_level: 2");
        game.Expect("spritetext_bricks: " + bricks);
        // An unsave exit makes the next start a new game, which the server answers with 100
        // instead of 101.
        game.Send("OnExitPress", "OnUnSaveExit");
        game.Expect("scene: menu");
        game.Send("OnStartPress");
        game.Expect("MenuMenuResponse:100%1%");
        game.Expect("scene: game");
        game.Send("OnChangeAccount");
        game.Expect("scene: login");
    }
}
