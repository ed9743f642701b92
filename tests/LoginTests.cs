/*
 * Tests of the launch, login and menu scenes, each driving a fresh game process against a server
 * on a free loopback port. Several of them check lines the game prints for actions outside itself,
 * such as opening an address or starting the updater. One test reuses a single game folder across
 * three runs, so the remembered-account setting saved on quit is read back at the next start.
 */
using Xunit;

public class LoginTests
{
    [Fact]
    public void AnotherCurrentVersion_StartsTheUpdater_AndQuits()
    {
        using Server server = new Server("1.2");
        using Game game = new Game(server.Port);
        // The game reports version 1.1, so a server reporting 1.2 makes it start the updater and
        // exit without ever reaching the login scene.
        game.Expect("update.exe: -n LianHuanDuoBao -s ");
        Assert.True(game.Exits());
        Assert.DoesNotContain("scene: login", game.Output);
    }

    [Fact]
    public void LogIn_OpensTheMenuWithTheTotal()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.LogIn("alice");
        game.Expect("scene: menu");
        game.Expect("spritetext_mainscore: 100000");
    }

    [Fact]
    public void RefusedLogins_ShowTheirTips_ThatClear_AndTheNextTryWorks()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        // An empty password gets the generic wrong-name-or-password tip.
        game.LogIn("alice", "");
        game.Expect("field 0: 用户名或密码错误!");
        foreach (var (name, password, tip) in new[] { ("alice", "wrong", " 密码错误 "), ("nobody", "123456", "用户不存在"), ("banned", "123456", "本账号被禁用") })
        {
            // Each try first waits for field 1 to print empty, then logs in with Return instead of
            // the login button.
            game.Expect("field 1: \n");
            game.Send("type 0 " + name, "type 1 " + password, "key Return");
            game.Expect("field 0: " + tip);
        }
        game.Expect("field 1: \n");
        game.Send("type 0 alice", "type 1 123456", "OnLoginPress");
        game.Expect("scene: menu");
    }

    [Fact]
    public void TheSameAccountLoggedInElsewhere_IsRefused()
    {
        using Server server = new Server();
        using Game first = new Game(server.Port);
        first.LogIn("alice");
        first.Expect("scene: menu");
        using Game second = new Game(server.Port);
        second.LogIn("alice");
        // The first process still holds the login, so the server refuses the same account to the
        // second one.
        second.Expect("field 0: 本账号已登陆");
    }

    [Fact]
    public void RememberedAccount_IsFilledInAtTheNextStart_KwTickToggles_RegisterAndClose()
    {
        using Server server = new Server();
        string dir;
        using (Game game = new Game(server.Port))
        {
            // The folder is kept so that the next two runs start from the preferences this run
            // saves when it quits.
            dir = game.Dir;
            game.Expect("scene: login");
            // The kw tick shows its checkmark, the register button prints an OpenURL line, and
            // remember is ticked before logging in.
            game.Send("OnCheckBoxKWPress", "show checkbox_rightKwUser", "OnRegisterPress", "OnRememberCheckBoxPress");
            game.Expect("checkbox_rightKwUser: active=True position=(0, 0, 0) renderer=True");
            game.Expect("OpenURL: http://localhost/register");
            game.Send("type 0 alice", "type 1 123456", "OnLoginPress");
            game.Expect("scene: menu");
            game.Send("OnQuitAll");
            Assert.True(game.Exits());
        }
        using (Game game = new Game(server.Port, dir))
        {
            game.Expect("scene: login");
            // The second run finds the name filled in, and pressing remember again unticks it, so
            // the third run shows an empty name field.
            game.Expect("field 0: alice");
            game.Send("OnRememberCheckBoxPress", "type 1 123456", "OnLoginPress");
            game.Expect("scene: menu");
            game.Send("OnQuitAll");
            Assert.True(game.Exits());
        }
        using (Game game = new Game(server.Port, dir))
        {
            game.Expect("scene: login");
            game.Expect("field 0: \n");
            game.Send("OnClosePress");
            // The close button in the login scene makes the game disconnect.
            game.Expect("disconnect");
        }
    }

    [Fact]
    public void Menu_OpensItsAddresses_ClosingTheWindowShowsTheQuitPanel_ChangeAccountReturnsToLogin()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.LogIn("alice");
        game.Expect("spritetext_mainscore: 100000");
        // Quit here stands for closing the window, and it opens the quit panel instead of exiting.
        game.Send("OnChargePress", "OnSitePress", "quit", "show quit_panel");
        game.Expect("OpenURL: http://localhost/charge");
        game.Expect("OpenURL: http://localhost/");
        game.Expect("show quit_panel: active=True position=(0, 0, 0) children=[button_quitall, button_quitclose]");
        // Closing the panel and changing account returns to login with the name field empty, from
        // where a new login works.
        game.Send("OnQuitClosePress", "OnChangeAccount");
        game.Expect("scene: login");
        game.Expect("field 0: \n");
        game.LogIn("alice");
        game.Expect("scene: menu");
        // From the menu, quit followed by quit-all does end the process.
        game.Send("OnQuitPress", "OnQuitAll");
        Assert.True(game.Exits());
    }

    [Fact]
    public void HelpPages_AndConfig_KeysTicksAndMusic()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.LogIn("alice");
        game.Expect("scene: menu");
        game.Send("OnHelpPressed", "OnHelpGamePointPress");
        game.Expect("label: 1/4");
        // Four next presses from page 1 stop at 4/4, and one previous press gives 3/4.
        game.Send("OnHelpNextPressed", "OnHelpNextPressed", "OnHelpNextPressed", "OnHelpNextPressed");
        game.Expect("label: 4/4");
        game.Send("OnHelpPreviousPressed");
        game.Expect("label: 3/4");
        game.Send("OnHelpGameStatePress", "OnHelpClosePressed", "OnConfigPressed");
        game.Expect("field 0: Enter");
        // Typing x and pressing A rebinds the start key to A.
        game.Send("type 0 x", "key A");
        game.Expect("field 0: A");
        // After checkbox 1 is pressed its tick no longer renders, and pressing B no longer rebinds
        // the key.
        game.Send("OnConfigCheckBox1Press", "type 0 x", "key B", "show config1right");
        game.Expect("config1right: active=True position=(0, 0, 0) renderer=False");
        Assert.DoesNotContain("field 0: B", game.Output);
        game.Send("OnConfigDefaultPress");
        game.Expect("field 0: Enter");
        // The two music presses must print 0.35 and then 0.45, and OK closes the config panel,
        // since the next gui dump begins with the name field.
        game.Send("OnBackgroundMusicAddPress", "OnGameMusicSubPress", "OnConfigOKPress");
        game.Expect("0.35");
        game.Expect("0.45:");
        game.Expect("gui:\n  field 0: alice");
    }

    [Fact]
    public void AdminMessages_ShowAsTip11()
    {
        using Server server = new Server();
        using Game game = new Game(server.Port);
        game.LogIn("alice");
        game.Expect("spritetext_mainscore: 100000");
        // An admin command on the server shows its text in the tip field.
        server.Stand.Command("admin first");
        game.Expect("field 0: first");
    }
}
