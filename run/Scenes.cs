// The start plays the engine's part: it builds the objects a scene would hold, with the game's own
// classes on them, and registers the prefabs that Resources.Load names.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Each object made here is registered in Engine.objects by the GameObject constructor. A child
    /// keeps its world position when parented, so it starts at the origin whatever its parent's
    /// position and then moves with the parent; an inactive parent also hides its children from
    /// Find and the frame loop.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }
    static GameObject Sound(string name, GameObject parent) { var go = Obj(name, parent); go.AddComponent<AudioSource>(); return go; }
    static Text Txt(string name, GameObject parent, bool active = true) => Obj(name, parent, active: active).AddComponent<Text>();
    /// <summary>
    /// Sprite gives an object both a SpriteRenderer and an Animator; most drawn parts below are
    /// built this way.
    /// </summary>
    static GameObject Sprite(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, active: active); go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); return go;
    }

    public static void Register()
    {
        // Scene numbers map to builders: 0 is the menu, 1 the full game and 2 the tutorial. The
        // two game scenes differ by the camera's name, which the game checks: WorldRooms marks
        // giant and bath rooms only when it is not Main CameraTut.
        SceneManager.builders[0] = Menu;
        SceneManager.builders[1] = () => Game("Main Camera");
        SceneManager.builders[2] = () => Game("Main CameraTut");
        // Each enemy kind becomes a prefab under Enemies/, the path WaveSpawner loads when it
        // spawns by name.
        foreach (var n in new[] { "E-B", "E-H", "E-4", "E-E", "E-S", "E-T", "E-D", "E-P", "E-O", "E-M", "E-G", "E-W", "E-N", "E-I" })
            Resources.Register("Enemies/" + n, Enemy(n));
        for (int k = 0; k < 3; k++) { var bath = Sprite("HotBath" + k, null); Resources.Register("Baths/HotBath" + k, bath); }
        Resources.Register("UI/WayPoints/WayPoint", Sprite("WayPoint", null));
        var shade = Sprite("FireBallShade", null); shade.AddComponent<FireShadow>();
        Resources.Register("Effects/Fire/FireBallShade", shade);
        // SecondFireBall is made a child of FireBall, so instantiating the registered FireBall
        // clones both and re-points references between them.
        var fire = FireBall("FireBall", null); FireBall("SecondFireBall", fire);
        Resources.Register("Effects/Fire/FireBall", fire);
        var pillar = Sprite("FirePillar", null); pillar.AddComponent<AudioSource>(); pillar.AddComponent<PillarCode>();
        Resources.Register("Effects/Fire/FirePillar", pillar);
    }

    static GameObject FireBall(string name, GameObject parent)
    {
        var go = Sprite(name, parent); Body(go); go.AddComponent<FireBall>(); return go;
    }

    static GameObject Enemy(string n)
    {
        // Only E-I is tagged Giant; every other kind is tagged Enemy.
        var e = Obj(n, null, n == "E-I" ? "Giant" : "Enemy");
        // References wired on a prefab point into its own tree, and Instantiate re-points them to
        // the clone's components, so a spawned copy starts wired to itself.
        var st = e.AddComponent<MyState>(); st.animator = e.AddComponent<Animator>();
        e.AddComponent<SpriteRenderer>(); e.AddComponent<CircleCollider2D>().radius = 1f;
        Body(e); e.AddComponent<AudioSource>();
        var cs = e.AddComponent<CombatScript>(); cs.myState = st;
        var ai = e.AddComponent<EnemyAI>(); e.AddComponent<BatchScript>(); ai.myState = st; ai.combatCode = cs;
        e.AddComponent<Flasher>();
        // E-B is the only kind given AliveORDead and waveType here; every other kind gets
        // Respawning instead.
        if (n == "E-B") { var ad = e.AddComponent<AliveORDead>(); ad.myState = st; ai.waveType = true; }
        else { var rs = e.AddComponent<Respawning>(); rs.myState = st; }
        if (n == "E-N") e.AddComponent<Hostile>().myState = st;
        // The giant's Ability and Die children start inactive, as do the E-G animation parts
        // below.
        if (n == "E-I") { e.AddComponent<GiantScript>().myState = st; Obj("Ability", e, active: false); Obj("Die", e, active: false); }
        var shadow = Sprite(n + "Shadow", e);
        if (n == "E-G" || n == "E-S") shadow.AddComponent<MonsterShadow>();
        if (n == "E-G") foreach (var part in new[] { "Breathe", "Walk", "Smash1", "Smash2", "Leap" }) Sprite(part, e, false);
        return e;
    }

    // Fighters and fireballs are light bodies, so the scripts' small impulses give walking speeds.
    static void Body(GameObject go) { var rb = go.AddComponent<Rigidbody2D>(); rb.gravityScale = 0; rb.mass = 0.01f; rb.constraints = RigidbodyConstraints2D.FreezeRotation; }

    /// <summary>
    /// Shared body for players, minions and the wives: MyState with its Animator, a radius-1
    /// collider, a light Rigidbody2D, CombatScript, Flasher, a health bar child named after the
    /// fighter plus HP, and one child with an AudioSource for each sound name.
    /// </summary>
    static GameObject Fighter(string name, string tag, Vector3 pos, string[] sounds)
    {
        var p = Obj(name, null, tag);
        p.transform.position = pos;
        var st = p.AddComponent<MyState>(); st.animator = p.AddComponent<Animator>();
        p.AddComponent<SpriteRenderer>(); p.AddComponent<CircleCollider2D>().radius = 1f; Body(p);
        p.AddComponent<CombatScript>().myState = st;
        p.AddComponent<Flasher>();
        var hp = Sprite(name + "HP", p); hp.AddComponent<HealthBar>();
        // The wives skip this shadow; Game gives them SpousesShadow beside their AW and ZW
        // sprites.
        if (tag != "Spouse") Sprite(name + "Shadow", p);
        foreach (var s in sounds) Sound(s, p);
        return p;
    }

    static void Menu()
    {
        var cam = Obj("Main Camera", null, "MainCamera"); cam.AddComponent<Camera>(); cam.AddComponent<AudioSource>();
        cam.transform.position = new Vector3(0, 0, -10);
        var canvas = Obj("Canvas");
        // Credits start inactive, and the Credits component is handed both panels and the camera.
        var menu = Obj("Menu", canvas); var credits = Obj("Credits", canvas, active: false);
        var lang = canvas.AddComponent<changeLang>();
        lang.playTxt = Txt("Play", menu).gameObject; lang.tutTxt = Txt("Tutorial", menu).gameObject;
        lang.langTxt = Txt("Language", menu).gameObject; lang.credTxt = Txt("CreditsButton", menu).gameObject;
        lang.quitTxt = Txt("Quit", menu).gameObject; lang.backTxt = Txt("Back", credits).gameObject;
        lang.gameBy = Obj("GameBy", credits); lang.gameBy.AddComponent<TMPro.TextMeshPro>();
        lang.specThanks = Obj("SpecialThanks", credits); lang.specThanks.AddComponent<TMPro.TextMeshPro>();
        var cr = canvas.AddComponent<Credits>(); cr.menu = menu; cr.credits = credits; cr.cam = cam;
        canvas.AddComponent<MainMenu>();
        var start = canvas.AddComponent<StartUp>();
        start.loadScreen = Obj("StartScreen", canvas); start.loadScreenCanvGroup = start.loadScreen.AddComponent<CanvasGroup>();
        start.multiPlayer = Obj("TwoPlayer", canvas); start.playerCanvGroup = start.multiPlayer.AddComponent<CanvasGroup>();
        lang.twoPlayer = Txt("TwoPlayerText", start.multiPlayer).gameObject;
        // The menu's load screen, its hints and its load bar all start inactive.
        var loader = canvas.AddComponent<LevelLoader>(); loader.fadeTime = 0.5f;
        loader.loadScreen = Obj("LoadScreen", canvas, active: false); loader.loadScreenCanvGroup = loader.loadScreen.AddComponent<CanvasGroup>();
        // Local helper: makes hint block k as an inactive text under LoadScreen and hands back its
        // CanvasGroup through the out parameter, so one call fills a block field and its group
        // field.
        GameObject Hint(int k, out CanvasGroup g) { var h = Txt("Hint" + k, loader.loadScreen, false).gameObject; g = h.AddComponent<CanvasGroup>(); return h; }
        loader.hintBlock1 = Hint(1, out loader.hintsCanvGroup1); loader.hintBlock2 = Hint(2, out loader.hintsCanvGroup2);
        loader.hintBlock3 = Hint(3, out loader.hintsCanvGroup3); loader.hintBlock4 = Hint(4, out loader.hintsCanvGroup4);
        loader.slider = Obj("LoadBar", loader.loadScreen, active: false).AddComponent<Slider>();
        loader.loadBarCanvGroup = loader.slider.gameObject.AddComponent<CanvasGroup>();
        // Two figures for the menu: A at x -6 and Z at x 6, both at y -3 and tagged Player, with
        // only a gravity-free Rigidbody2D, a Steps sound and MenuIdle.
        foreach (var (n, x) in new[] { ("A", -6f), ("Z", 6f) })
        {
            var fig = Obj(n, null, "Player"); fig.transform.position = new Vector3(x, -3, 0);
            var st = fig.AddComponent<MyState>(); st.animator = fig.AddComponent<Animator>();
            fig.AddComponent<Rigidbody2D>().gravityScale = 0; Sound("Steps", fig);
            fig.AddComponent<MenuIdle>().myState = st;
        }
    }

    /// <summary>
    /// Builds both game scenes; camName both names the camera and picks the full game (Main Camera)
    /// or the tutorial.
    /// </summary>
    static void Game(string camName)
    {
        var cam = Obj(camName, null, "MainCamera");
        var camera = cam.AddComponent<Camera>(); camera.orthographicSize = 12f;
        // Room (3,3), where WorldRooms starts play, is centred at ((c-r)*4*10, (c+r)*2*10) = (0,
        // 120) with roomSize 10, so the camera opens on it and the wives, players, minions and
        // grass are placed near that point.
        cam.transform.position = new Vector3(0, 120, -10);
        cam.AddComponent<AudioSource>();
        // WorldState looks up A, Z, Spouses and Canvas by name in its Start, so those names must
        // stay as built here.
        var ws = cam.AddComponent<WorldState>(); var wr = cam.AddComponent<WorldRooms>(); cam.AddComponent<WaveSpawner>();
        var bs = cam.AddComponent<BatchSpawner>(); bs.worldCoords = wr; bs.worldState = ws;
        var nav = cam.AddComponent<CamNav>(); nav.worldState = ws; nav.worldCoords = wr;
        Sound("SpouseDeath", cam);

        string[] sounds = { "Steps", "Drink", "Shoot", "Aim", "Swipe", "Dash", "Block", "Damage" };
        var spouses = Fighter("Spouses", "Spouse", new Vector3(0, 117, 0), new[] { "HealSound", "NoHealSound", "Pick", "Damage", "Block" });
        Sprite("AW", spouses); Sprite("ZW", spouses); Sprite("SpousesShadow", spouses);
        Obj("A-PickUp", spouses, active: false); Obj("Z-PickUp", spouses, active: false);
        var rsp = spouses.AddComponent<Respawning>(); rsp.myState = spouses.GetComponent<MyState>(); rsp.worldState = ws;
        var controls = spouses.AddComponent<SpouseControls>();
        GameObject Player(string n, float x)
        {
            var p = Fighter(n, "Player", new Vector3(x, 120, 0), sounds);
            var st = p.GetComponent<MyState>();
            var mv = p.AddComponent<Movement>(); mv.myState = st;
            var ab = p.AddComponent<Abilities>(); ab.myState = st;
            var mc = p.AddComponent<ManageCompany>(); mc.myState = st; mc.worldState = ws; mc.wives = spouses; mc.wifeState = spouses.GetComponent<MyState>();
            var pi = p.AddComponent<PlayerInput>(); pi.myState = st; pi.mover = mv; pi.commander = mc; pi.attacker = ab;
            var rs = p.AddComponent<Respawning>(); rs.myState = st; rs.worldState = ws;
            // Five minions per player, named after it plus 1 to 5 and spaced one unit apart from
            // x-2 to x+2 at y 114; for A at x -4 that is x -6 to -2.
            for (int k = 0; k < 5; k++)
            {
                var m = Fighter(n + (k + 1), "Minnion", new Vector3(x + k - 2, 114, 0), new[] { "Steps", "Attack", "See", "Pick", "Drop", "Damage", "Block" });
                // The Healling marker hangs under the minion's own HP bar, which Fighter named
                // with the minion's name plus HP, and starts inactive.
                Obj("Healling", m.transform.Find(n + (k + 1) + "HP").gameObject, active: false).AddComponent<SpriteRenderer>();
                Obj("PickUp", m, active: false); Obj("DropOff", m, active: false);
                // myParent and myPar tie each minion to its player, and slot k of the player's
                // company holds it.
                var ms = m.GetComponent<MyState>(); ms.myParent = p;
                var ai = m.AddComponent<MinnionAI>(); ai.myState = ms; ai.combatCode = m.GetComponent<CombatScript>(); ai.myPar = p; ai.worldCoords = wr;
                var mr = m.AddComponent<Respawning>(); mr.myState = ms; mr.worldState = ws;
                mc.company[k] = m;
            }
            return p;
        }
        var a = Player("A", -4); var z = Player("Z", 4);
        controls.Afr = a; controls.Zul = z;
        nav.afr = a; nav.zul = z;
        // Shrines and the enemy spawner exist only in the full game; the tutorial scene has
        // neither.
        if (camName == "Main Camera")
            foreach (var pos in new[] { new Vector3(-40, 100, 0), new Vector3(120, 140, 0) })
            { var shrine = Sprite("Shrine", null); shrine.tag = "Shrine"; shrine.transform.position = pos; shrine.AddComponent<ShrineScript>(); }
        var grass = Sprite("Grass", null); grass.transform.position = new Vector3(-2, 119, 0);
        grass.AddComponent<CircleCollider2D>().isTrigger = true; grass.AddComponent<Grass>().animator = grass.GetComponent<Animator>();
        if (camName == "Main Camera")
        { var spawner = Obj("Spawner", null, "Spawner"); spawner.transform.position = new Vector3(0, 240, 0); spawner.AddComponent<EnemySpawner>(); }

        // The lose, win and level screens start inactive; WorldState ends the game by activating
        // the parent of LOOSE or WIN, which here is LoseScreen or WinScreen.
        var canvas = Obj("Canvas");
        var level = Obj("LevelScreen", canvas, active: false);
        var pm = canvas.AddComponent<PauseMenu>();
        pm.pauseUI = Obj("PauseUI", canvas, active: false);
        pm.continTxt = Txt("Continue", pm.pauseUI).gameObject; pm.promptTxt = Txt("Prompts", pm.pauseUI).gameObject;
        pm.uiTxt = Txt("UI", pm.pauseUI).gameObject; pm.quitTxt = Txt("Quit", pm.pauseUI).gameObject;
        pm.ACont = Txt("AControls", pm.pauseUI).gameObject; pm.ZCont = Txt("ZControls", pm.pauseUI).gameObject; pm.MCont = Txt("MControls", pm.pauseUI).gameObject;
        var lose = Obj("LoseScreen", canvas, active: false); pm.LOOSE = Txt("Lost", lose).gameObject; pm.looseQuit = Txt("LostQuit", lose).gameObject;
        var win = Obj("WinScreen", canvas, active: false); pm.WIN = Txt("Won", win).gameObject; pm.winQuit = Txt("WonQuit", win).gameObject;
        pm.lvlUp = Txt("LevelUp", level).gameObject;

        // The loading canvas is named CanvasLoad in the game and CanvasTut in the tutorial.
        var load = Obj(camName == "Main Camera" ? "CanvasLoad" : "CanvasTut");
        Obj("LoadScreen", load).AddComponent<CanvasGroup>();
        var fader = load.AddComponent<loadingFader>();
        GameObject Hint(int k, out CanvasGroup g) { var h = Txt("Hint" + k, load).gameObject; g = h.AddComponent<CanvasGroup>(); return h; }
        fader.hint1 = Hint(1, out fader.h1); fader.hint2 = Hint(2, out fader.h2); fader.hint3 = Hint(3, out fader.h3); fader.hint4 = Hint(4, out fader.h4);
    }
}
