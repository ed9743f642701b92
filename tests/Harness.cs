using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game as a user runs it: the start's program in a folder of its own, its input typed, its output read.
public sealed class Game : IDisposable
{
    /// <summary>
    /// The player build is expected at the same path as the test build, with "/tests/bin/" swapped
    /// for "/player/bin/". If that segment is absent, the path is left unchanged.
    /// </summary>
    static readonly string PlayerDir = AppContext.BaseDirectory.Replace("/tests/bin/", "/player/bin/");
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    int seen;
    public readonly string Dir;

    public Game(int port, string dir = null)
    {
        // A given dir is reused as it is, so files the game saved in an earlier run, such as its
        // prefs, are still there at the next start.
        Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
        if (dir == null)
            foreach (string file in Directory.GetFiles(PlayerDir, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Dir, Path.GetRelativePath(PlayerDir, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        string config = Path.Combine(Dir, "LianHuanDuoBao_Data", "Config.xml");
        // The port is rewritten at every start, including in a reused dir, so the game always
        // connects to this test's server.
        File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "<ServerPort>\\d+</ServerPort>", "<ServerPort>" + port + "</ServerPort>"));
        process = new Process { StartInfo = new ProcessStartInfo(Path.Combine(Dir, "player")) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Dir } };
        // This handler runs on another thread while Output is being read, so both take the same
        // lock. A null Data marks the end of the stream.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        // Stderr is read and thrown away so its pipe never fills and stalls the game.
        process.ErrorDataReceived += (s, e) => { };
        process.Start();
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public string Output { get { lock (output) return output.ToString(); } }

    public void Send(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    // Waits for the text after what was last expected; returns what came before it.
    public string Expect(string text, int seconds = 15)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            string all = Output;
            // The search starts at seen, so text that an earlier Expect already consumed is never
            // matched again.
            int at = all.IndexOf(text, seen, StringComparison.Ordinal);
            if (at >= 0)
            {
                string before = all.Substring(seen, at - seen);
                // A text printed twice needs two Expects.
                seen = at + text.Length;
                return before;
            }
            Thread.Sleep(20);
        }
        // The message shows the unread tail first, then the whole output for context.
        throw new Xunit.Sdk.XunitException("expected \"" + text + "\" after:\n" + Output.Substring(seen) + "\n--- whole output:\n" + Output);
    }

    // Waits for each of the texts after what was last expected, in any order.
    public void ExpectAll(params string[] texts)
    {
        // Every text is searched from the same start. Afterwards seen sits past whichever match
        // ended furthest, so texts at 40 and 12 leave seen after the one at 40.
        int from = seen, end = seen;
        foreach (string text in texts)
        {
            seen = from;
            Expect(text);
            end = Math.Max(end, seen);
        }
        seen = end;
    }

    /// <summary>
    /// This returns false on timeout and does not kill the game.
    /// </summary>
    public bool Exits(int seconds = 10) { return process.WaitForExit(seconds * 1000); }

    // Logs in from the login scene and waits for the menu's total.
    public void LogIn(string name, string password = "123456")
    {
        // Typing waits until field 1 has been printed. The caller expects whatever the login leads
        // to.
        Expect("field 1:");
        Send("type 0 " + name, "type 1 " + password, "OnLoginPress");
    }

    // Logs in and starts a game from the menu.
    public void StartGame(string name, string scene = "game")
    {
        LogIn(name);
        Expect("scene: menu");
        Expect("spritetext_mainscore:");
        Send("OnStartPress");
        Expect("scene: " + scene);
    }

    // The boards printed after each step, rows from the top, cells as types.
    public static List<int[][]> Boards(string output)
    {
        // Each board is "board:" followed by lines of space-led integers, so "board:\n 1 2\n 3
        // 4\n" gives [[1,2],[3,4]].
        return Regex.Matches(output, "board:\n((?:(?: +\\d+)+\n)+)").Select(m => m.Groups[1].Value.TrimEnd('\n').Split('\n')
            .Select(row => row.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToArray()).ToList();
    }

    public void Dispose()
    {
        // Dir is left in place, so a later Game can start from it.
        if (!process.HasExited) process.Kill();
    }

    public static int FreePort()
    {
        // Port 0 lets the system pick an unused port, which is released again before returning.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}

// The server's stand-in, started by the test on a free loopback port with a copy of its accounts.
public sealed class Server : IDisposable
{
    public readonly int Port = Game.FreePort();
    public readonly GameServer Stand;
    public readonly string Accounts = Path.GetTempFileName();

    public Server(string version = "1.1", params string[] moreAccounts)
    {
        // GetTempFileName has already created the file, so the copy must overwrite it.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "accounts.txt"), Accounts, true);
        // Extra accounts are appended as whole lines after the copied ones.
        File.AppendAllLines(Accounts, moreAccounts);
        Stand = new GameServer(Accounts, version);
        Stand.Start(Port);
    }

    public void Dispose() { Stand.Stop(); }
}

// A slow network between the game and the server: each line from the server reaches the game delayMs ms late;
// the lines that the game sends are kept in Sent.
public sealed class SlowLink : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly List<string> sent = new List<string>();
    public readonly int Port;

    public SlowLink(int serverPort, int delayMs)
    {
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // The accept loop ends when Dispose stops the listener and AcceptTcpClient throws.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient game = listener.AcceptTcpClient(), server = new TcpClient();
                    server.Connect(IPAddress.Loopback, serverPort);
                    // Game-to-server lines pass without delay and are recorded. Only
                    // server-to-game lines are delayed.
                    Pass(game, server, 0, sent);
                    Pass(server, game, delayMs, null);
                }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
    }

    public string[] Sent { get { lock (sent) return sent.ToArray(); } }

    static void Pass(TcpClient from, TcpClient to, int delayMs, List<string> keep)
    {
        new Thread(() =>
        {
            try
            {
                StreamReader reader = new StreamReader(from.GetStream());
                // Lines leave one at a time, ended with "\n", whatever ending they arrived with.
                StreamWriter writer = new StreamWriter(to.GetStream()) { AutoFlush = true, NewLine = "\n" };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (keep != null) lock (keep) keep.Add(line);
                    // Lines are delayed one after another, so three lines sent together at 500 ms
                    // reach the game about 500, 1000 and 1500 ms late.
                    Thread.Sleep(delayMs);
                    writer.WriteLine(line);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            // Closing both ends makes the opposite direction's read fail, which ends that thread
            // too.
            from.Close();
            to.Close();
        }) { IsBackground = true }.Start();
    }

    public void Dispose() { listener.Stop(); }
}
