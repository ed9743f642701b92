// Stand-in for the game's server (not the real one): loopback TCP, the server's replies in the line protocol that it
// shares with the client's replacement (one message a line); the accounts in a text file, everything else in memory. Its console takes "admin TEXT" and "sys TEXT".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class GameServer
{
    static readonly int[] Prices = { 500, 1000 };
    static readonly int[] MissionTargets = { 10, 30, 50, 80, 100, 1, 1, 5 };
    // Mission rewards, as function_controller's mission texts list them: points, loudspeakers, luck cards.
    static readonly int[,] Rewards = { { 50, 0, 0 }, { 50, 1, 0 }, { 100, 1, 0 }, { 200, 0, 1 }, { 300, 0, 1 }, { 300, 0, 0 }, { 300, 0, 0 }, { 500, 0, 0 } };
    const int FreshmanBonus = 2000;

    class Account
    {
        public string Name, Password, Saved;
        public int Total, Today, Rounds;
        public bool Freshman, Banned, BigRound, DragonDone;
        public int[] Items = new int[2];
        public bool[] Claimed = new bool[8];
        public DateTime LastSpeaker = DateTime.MinValue;
    }

    class Session
    {
        public StreamWriter Writer;
        public Account User;
        public int Room = -1, Bet;
        public string Game;
        public bool LuckUsed;
    }

    class Arena
    {
        public int Id, Score, OwnerChoice, ChallengerChoice = -1, Result = -1;
        public string Name, Owner, Pwd, Challenger = "-", Time;
    }

    readonly string accountsFile;
    readonly string version;
    readonly List<Account> accounts = new List<Account>();
    readonly List<Session> sessions = new List<Session>();
    readonly List<Arena> arenas = new List<Arena>();
    readonly object state = new object();
    readonly Random random = new Random();
    TcpListener listener;

    public GameServer(string accountsFile, string version)
    {
        this.accountsFile = accountsFile;
        this.version = version;
        foreach (string line in File.ReadAllLines(accountsFile))
        {
            string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (f.Length < 6 || f[0].StartsWith("#")) continue;
            accounts.Add(new Account { Name = f[0], Password = f[1], Total = int.Parse(f[2]), Freshman = f[3] == "1", Banned = f[4] == "1", Saved = f[5] == "-" ? null : f[5] });
        }
    }

    public static void Main(string[] args)
    {
        int port = 9339;
        string version = "1.1", file = Path.Combine(AppContext.BaseDirectory, "accounts.txt");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--version") version = args[i + 1];
            else if (args[i] == "--accounts") file = args[i + 1];
        }
        GameServer server = new GameServer(file, version);
        server.Start(port);
        System.Console.WriteLine("GameServer listening on 127.0.0.1:" + port + " (client version " + version + ", accounts " + file + ")");
        string command;
        while ((command = System.Console.ReadLine()) != null) server.Command(command);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
        lock (state) foreach (Session s in sessions.ToArray()) s.Writer.BaseStream.Close();
    }

    // The console: "admin TEXT" to all, "sys TEXT" (155) to all in the room.
    public void Command(string command)
    {
        string[] f = command.Split(' ', 2);
        string text = f.Length > 1 ? f[1] : string.Empty;
        lock (state)
            foreach (Session s in sessions)
            {
                if (f[0] == "admin") Send(s, "admin%" + text);
                else if (f[0] == "sys" && s.Room != -1) Send(s, "xt%155%" + s.Room + "%" + text);
            }
    }

    void Serve(TcpClient client)
    {
        NetworkStream stream = client.GetStream();
        Session s = new Session { Writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
        lock (state) sessions.Add(s);
        try
        {
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            string line;
            while ((line = reader.ReadLine()) != null)
                lock (state)
                {
                    try { Handle(s, line.Split('%')); }
                    catch (Exception e) { System.Console.WriteLine("refused " + line + ": " + e.Message); }
                }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        lock (state) sessions.Remove(s);
        client.Close();
    }

    static void Send(Session s, string line)
    {
        try { s.Writer.WriteLine(line); }
        catch (Exception) { }
    }

    void Reply(Session s, string cmd, params object[] values)
    {
        Send(s, "xt%" + cmd + "%" + s.Room + (values.Length > 0 ? "%" + string.Join("%", values) : string.Empty));
    }

    static string Md5(string text)
    {
        return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
    }

    void Save()
    {
        List<string> lines = File.ReadAllLines(accountsFile).Where(l => l.StartsWith("#")).ToList();
        foreach (Account a in accounts)
            lines.Add(string.Join(" ", a.Name, a.Password, a.Total, a.Freshman ? 1 : 0, a.Banned ? 1 : 0, a.Saved ?? "-"));
        File.WriteAllLines(accountsFile, lines);
    }

    void Handle(Session s, string[] f)
    {
        switch (f[0])
        {
            case "login":
                Login(s, f[2], f[3]);
                return;
            case "logout":
                s.User = null;
                s.Room = -1;
                return;
            case "autojoin":
                s.Room = 1;
                Send(s, "join%1%GemRoom");
                return;
            case "xt":
                if (s.User != null) Extension(s, f[2], f.Skip(4).ToArray());
                return;
        }
    }

    void Login(Session s, string name, string pwd)
    {
        if (pwd == "100:0:0")
        {
            Send(s, "xt%10000%-1%" + (name == version ? 8 : 9));
            return;
        }
        Account a = accounts.Find(x => x.Name == name);
        int code = a == null ? 2 : pwd != "0:0:" + Md5(a.Password) ? 3 : a.Banned ? 5 : sessions.Any(o => o != s && o.User == a) ? 1 : 0;
        Send(s, "xt%10000%-1%" + code);
        if (code != 0) return;
        s.User = a;
        Send(s, "rooms%1%GemRoom");
    }

    void Amounts(Session s) { Reply(s, "151", "1," + s.User.Items[0] + ";2," + s.User.Items[1]); }

    void Extension(Session s, string cmd, string[] p)
    {
        Account a = s.User;
        switch (cmd)
        {
            case "300":
                Reply(s, "300");
                break;
            case "113":
                Reply(s, "113", a.Total);
                break;
            case "100":
                Reply(s, "150", "1," + Prices[0] + ";2," + Prices[1]);
                Amounts(s);
                s.LuckUsed = false;
                s.Game = a.Saved ?? "1;0,0,0;0";
                string[] g = s.Game.Split(';');
                if (a.Freshman) Reply(s, "120", FreshmanBonus);
                else if (g.Length > 3) Reply(s, "101", 1, g[3], a.Total, a.Today, g[0], g[1], g[2]);
                else if (a.Saved != null) Reply(s, "101", 0, "-", a.Total, a.Today, g[0], g[1], g[2]);
                else Reply(s, "100", a.Total, a.Today, g[0], g[1], g[2]);
                break;
            case "102":
                int bet = (int)float.Parse(p[0]) * int.Parse(p[1]);
                if (a.Total < bet)
                {
                    Reply(s, "102", 1);
                    break;
                }
                a.Total -= bet;
                s.Bet = bet;
                Save();
                Reply(s, "102", 0, a.Total, a.Today);
                break;
            case "105":
                int win = int.Parse(p[0]);
                a.Total += win;
                a.Today += win;
                a.Rounds++;
                if (int.Parse(p[3]) >= 12) a.BigRound = true;
                int slot = int.Parse(s.Game.Split(';')[2]) + s.Bet / 10;
                s.Game = p[1] + ";" + p[2] + ";" + slot;
                if (p[4] == "1")
                {
                    s.Game += ";" + string.Join(",", Enumerable.Range(1, 5).Select(i => slot * i));
                    Reply(s, "105", a.Total, a.Today, slot, s.Game.Split(';')[3]);
                }
                else Reply(s, "105", a.Total, a.Today, slot);
                Save();
                break;
            case "103":
                string[] options = s.Game.Split(';')[3].Split(',');
                int prize = int.Parse(options[random.Next(options.Length)]);
                a.Total += prize;
                a.Today += prize;
                a.DragonDone = true;
                a.Saved = null;
                s.Game = null;
                Save();
                Reply(s, "103", 0, prize, a.Total);
                break;
            case "104":
                if (s.Game != null) a.Saved = s.Game;
                Save();
                break;
            case "114":
                a.Saved = null;
                s.Game = null;
                Save();
                break;
            case "120":
                a.Total += FreshmanBonus;
                a.Freshman = false;
                Save();
                Reply(s, "113", a.Total);
                break;
            case "115":
                Reply(s, "115", a.Saved == null ? 0 : 1);
                break;
            case "106":
                int score = int.Parse(p[2]);
                int error = arenas.Any(x => x.Result == -1 && x.Name == p[0]) ? 1 : score < 5000 || score > a.Total ? 3 : p[3].Length > 10 ? 4 : 0;
                if (error != 0)
                {
                    Reply(s, "106", 0, error);
                    break;
                }
                a.Total -= score;
                Save();
                arenas.Insert(0, new Arena { Id = arenas.Count + 1, Name = p[0], Owner = a.Name, OwnerChoice = int.Parse(p[1]), Score = score, Pwd = p[3], Time = DateTime.Now.ToString("MM-dd HH:mm") });
                Reply(s, "106", 1);
                break;
            case "109":
                Reply(s, "109", arenas.Select(x => string.Join(",", x.Id, x.Name, x.Owner, x.Score, x.Pwd.Length == 0 ? 0 : 1, x.Challenger,
                    x.ChallengerChoice, x.Result, x.Result == -1 ? -1 : x.OwnerChoice, x.Time)).ToArray());
                break;
            case "107":
                Arena locked = arenas.Find(x => x.Id.ToString() == p[0]);
                Reply(s, "107", locked != null && locked.Pwd == p[1] ? 1 : 0);
                break;
            case "108":
                Challenge(s, arenas.Find(x => x.Id.ToString() == p[0]), int.Parse(p[2]));
                break;
            case "123":
                int[] done = Done(a);
                Reply(s, "123", string.Join(",", Enumerable.Range(0, 8).Select(i => a.Claimed[i] ? 2 : done[i] >= MissionTargets[i] ? 1 : 0)),
                    string.Join(",", done), string.Join(",", MissionTargets));
                break;
            case "124":
                int n = int.Parse(p[0]) - 1;
                if (a.Claimed[n] || Done(a)[n] < MissionTargets[n])
                {
                    Reply(s, "124", 1);
                    break;
                }
                a.Claimed[n] = true;
                a.Total += Rewards[n, 0];
                a.Items[0] += Rewards[n, 1];
                a.Items[1] += Rewards[n, 2];
                Save();
                Reply(s, "124", 0, a.Total);
                Amounts(s);
                break;
            case "151":
                Amounts(s);
                break;
            case "152":
                int item = Array.IndexOf(new[] { "1", "2" }, p[0]), count;
                if (item < 0 || !int.TryParse(p[1], out count) || count < 1) Reply(s, "152", 24, a.Total);
                else if (Prices[item] * count > a.Total) Reply(s, "152", 25, a.Total);
                else
                {
                    a.Total -= Prices[item] * count;
                    a.Items[item] += count;
                    Save();
                    Reply(s, "152", 23, a.Total);
                    Amounts(s);
                }
                break;
            case "153":
                if (p[0] == "1")
                {
                    int code = a.Items[0] < 1 ? 22 : a.Rounds == 0 ? 26 : DateTime.Now - a.LastSpeaker < TimeSpan.FromMinutes(3) ? 30 : 19;
                    if (code == 19)
                    {
                        a.Items[0]--;
                        a.LastSpeaker = DateTime.Now;
                        foreach (Session o in sessions) if (o.Room == s.Room) Reply(o, "154", a.Name, p[1]);
                    }
                    Reply(s, "153", code, 1);
                    if (code == 19) Amounts(s);
                }
                else
                {
                    int code = a.Items[1] < 1 ? 22 : s.LuckUsed ? 21 : 19;
                    if (code == 19)
                    {
                        a.Items[1]--;
                        s.LuckUsed = true;
                    }
                    Reply(s, "153", code, 2);
                    if (code == 19) Amounts(s);
                }
                break;
        }
    }

    // What each mission counts today: rounds for 1 to 5, a round of 12 gems or more, a dragon stage, missions 1 to 7 done.
    static int[] Done(Account a)
    {
        int[] done = { a.Rounds, a.Rounds, a.Rounds, a.Rounds, a.Rounds, a.BigRound ? 1 : 0, a.DragonDone ? 1 : 0, 0 };
        done[7] = Enumerable.Range(0, 7).Count(i => done[i] >= MissionTargets[i]);
        return done;
    }

    void Challenge(Session s, Arena arena, int choice)
    {
        Account a = s.User;
        int result = arena == null || arena.Result != -1 ? 4 : a.Total < arena.Score ? 6 : arena.Owner == a.Name ? 7 : -1;
        if (result != -1)
        {
            Reply(s, "108", result, -1, -1, 0);
            return;
        }
        Account owner = accounts.Find(x => x.Name == arena.Owner);
        // rock 0 beats scissors 1 beats paper 2 beats rock
        result = choice == arena.OwnerChoice ? 2 : (choice + 1) % 3 == arena.OwnerChoice ? 1 : 0;
        if (result == 1) a.Total += arena.Score;
        else if (result == 0)
        {
            a.Total -= arena.Score;
            owner.Total += 2 * arena.Score;
        }
        else owner.Total += arena.Score;
        arena.Result = result;
        arena.Challenger = a.Name;
        arena.ChallengerChoice = choice;
        Save();
        Reply(s, "108", result, arena.OwnerChoice, choice, arena.Score);
    }
}
