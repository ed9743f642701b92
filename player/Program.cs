// The start: the scene table (the objects that carry the game's scripts, and what the scenes would fill in their
// public fields), then the engine's frame loop from "loading", with the SmartFox client's events raised once a frame.
using System;
using SmartFoxClientAPI;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Build fills a scene by name, so every scene name the scripts load needs a case in its
        // switch; an unmatched name falls through and creates nothing.
        Engine.Run("loading", Build, SmartFoxClient.DispatchEvents, Console.In);
    }

    // An object with its named children, each child given as "name" or "name[child,child]".
    static GameObject Obj(string name, params string[] children)
    {
        GameObject go = new GameObject(name);
        foreach (string child in children)
        {
            int open = child.IndexOf('[');
            // The text between the first '[' and the final character becomes the child list, split
            // at every comma; "quit_panel[button_quitall,button_quitclose]" gives quit_panel with
            // two children. The split ignores brackets, so a bracketed child cannot hold its own
            // comma list.
            GameObject c = open < 0 ? new GameObject(child) : Obj(child.Substring(0, open), child.Substring(open + 1, child.Length - open - 2).Split(','));
            // Child finds this object only because it is parented through the transform, since
            // Child walks only a transform's direct children.
            c.transform.parent = go.transform;
        }
        return go;
    }

    /// <summary>
    /// Looks one level down only and returns the first child with exactly this name, or null; a
    /// deeper or misspelt name yields null, which Build then stores in a field or fails on when it
    /// reads .transform.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        foreach (Transform t in parent.transform) if (t.gameObject.name == name) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Names are numbered from 1, so Blanks("doneMissionTip", 8) makes doneMissionTip1 through
    /// doneMissionTip8.
    /// </summary>
    static GameObject[] Blanks(string name, int count)
    {
        GameObject[] all = new GameObject[count];
        for (int i = 0; i < count; i++) all[i] = new GameObject(name + (i + 1));
        return all;
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "loading":
                // The bare loading object is built first so the script's lambda can assign it to
                // Loading.
                GameObject loading = Obj("loading");
                Engine.AddScript<loading_controller>(Obj("loading_controller"), c => { c.loadingAni = Engine.Asset("loadingAni"); c.Loading = loading; });
                break;
            case "init":
                GameObject panel = Obj("function_panel", "door1", "door2",
                    "tip_panel[tip_bg,laba_bg,button_tipok,button_tipYes,button_tipNo]",
                    "help_panel[help_GameState,button_helpGameState,button_helpGamePoint,button_helpclose,button_helpnext,button_helpprevious]",
                    "config_panel[config1right,config2right,config3right,config4right,config5right,config6right,config7right,musicbar1,musicbar2,button_configok,button_configdefault]",
                    "exit_panel[ST_exittotalscore,ST_exittodayscore,button_saveexit,button_unsaveexit]",
                    "quit_panel[button_quitall,button_quitclose]",
                    "item_panel[button_item1buy,button_item2buy,button_itemclose]",
                    "mission_panel[button_mission1,button_mission2,button_mission3,button_mission4,button_mission5,button_mission6,button_mission7,button_mission8]",
                    "ballance_panel[ballance_totalscore,ballance_todayscore,button_ballanceclose]");
                // The eight tips are built separately and attached under mission_panel beside its
                // eight mission buttons; the count matches game_controller's eight-entry mission
                // arrays.
                GameObject[] doneTips = Blanks("doneMissionTip", 8);
                foreach (GameObject tip in doneTips) tip.transform.parent = Child(panel, "mission_panel").transform;
                GameObject tips = Child(panel, "tip_panel"), help = Child(panel, "help_panel");
                GameObject config = Child(panel, "config_panel");
                // The music sliders get a script but no setup; the empty lambda leaves every field
                // at its default.
                Engine.AddScript<sliderController>(Child(config, "musicbar1"), c => { });
                Engine.AddScript<sliderController>(Child(config, "musicbar2"), c => { });
                // Every field here is looked up under the panel built above, so a renamed object
                // in the Obj call needs the same name in its Child call, or the field ends up
                // null.
                Engine.AddScript<function_controller>(panel, c =>
                {
                    c.help_panel = help;
                    c.helpGameState = Child(help, "help_GameState");
                    c.config_panel = config;
                    c.exit_panel = Child(panel, "exit_panel");
                    c.quit_panel = Child(panel, "quit_panel");
                    c.item_panel = Child(panel, "item_panel");
                    c.ballance_panel = Child(panel, "ballance_panel");
                    c.mission_panel = Child(panel, "mission_panel");
                    c.tip_bg = Child(tips, "tip_bg");
                    c.laba_bg = Child(tips, "laba_bg");
                    c.button_tipok = Child(tips, "button_tipok");
                    c.button_tipYes = Child(tips, "button_tipYes");
                    c.button_tipNo = Child(tips, "button_tipNo");
                    c.button_helpGamePoint = Child(help, "button_helpGamePoint");
                    c.button_helpGameState = Child(help, "button_helpGameState");
                    c.loadingAni = Engine.Asset("loadingAni");
                    c.doneMissionTip = doneTips;
                    c.help_bg = new Texture2D[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
                });
                Engine.AddScript<init_controller>(Obj("init_controller"), c => { });
                break;
            case "login":
                Engine.AddScript<login_controller>(Obj("login_controller", "checkbox_right", "checkbox_rightKwUser", "button_login"), c => { });
                break;
            case "menu":
                Engine.AddScript<menu_controller>(Obj("menu_controller", "spritetext_mainscore", "button_mainhelp"), c => { });
                break;
            case "game":
                // One object per piece type, where the index is the type: game_controller
                // instantiates pieces[p.type], so 0 to 14 must stay the gems and 15 the drill.
                GameObject[] pieces = new GameObject[16];
                for (int i = 0; i < pieces.Length; i++)
                {
                    // The counter is copied to a per-iteration local so each lambda keeps its own
                    // type even if it runs after the loop; capturing i would let a late call see
                    // 16.
                    int type = i;
                    pieces[i] = Engine.Asset("piece" + i);
                    Engine.AddScript<Piece>(pieces[i], p => { p.type = type; });
                }
                GameObject controller = Obj("game_controller");
                // game_controller finds bar_score by this exact name when a key moves the score
                // bar.
                Engine.AddScript<sliderController>(Obj("bar_score"), c => { });
                Engine.AddScript<game_controller>(controller, c => { c.pieces = pieces; });
                break;
            case "search":
                GameObject ball = Obj("fireball");
                Engine.AddScript<search_controller>(Obj("search_panel"), c =>
                {
                    c.objs = new GameObject("objs");
                    c.down_Radio = new GameObject("down_Radio");
                    c.DragonBallTo_Radio = new GameObject("DragonBallTo_Radio");
                });
                Engine.AddScript<fireball>(ball, c => { });
                break;
            case "stone":
                // The stone scene's panels are built only as named objects with children and no
                // scripts, so anything using them must find them by name in the hierarchy.
                Obj("jiesuan", "win", "lost", "plane", "panel_VS", "panel_VS1", "result", "timeout", "butBack",
                    "shitou", "shitou2", "jiandao", "jiandao2", "bu", "bu2", "betscore");
                Obj("baileiParents", "ButChoose_shitou", "ButChoose_jiandao", "ButChoose_bu", "bar_betscore", "bailei_ensure", "bailei_cancel");
                Obj("baileisucceed", "succeed_text", "button_succeedok");
                Obj("tiaozhaningParents", "button_challengeok", "button_challengecancel");
                Obj("tiaozhanTableParents", "tiaozhan", "button_homepage", "button_previouspage", "button_nextpage", "button_endpage");
                Obj("leitailogin", "button_loginok", "button_logincancel");
                // Both buttons get the same button_controller script and differ only in their
                // object names.
                GameObject challenge = Obj("button_challenge"), result = Obj("button_result");
                Engine.AddScript<chose_panel>(Obj("chosePanel"), c => { });
                Engine.AddScript<stoneController>(Obj("stoneController"), c => { });
                Engine.AddScript<button_controller>(challenge, c => { });
                Engine.AddScript<button_controller>(result, c => { });
                break;
        }
    }
}
