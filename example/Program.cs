/*
 * The start: it does the engine's part for the scripts in src/ and no more. It builds the scenes "Menu" and
 * "Asteroid" in code, as the engine would load them from its scene files (../shared/scenes.md), loads "Menu"
 * and plays them from commands typed one a line. Art and sounds are blank placeholders with a name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part from the console: Boot registers BuildMenu and BuildRun as scene
/// builders, and each typed line goes through Do, which queues input or calls a script method and
/// then steps Engine.Frame, so input always lands in the frame that follows it.
/// </summary>
public static class Game
{
    static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "playerprefs.txt");
        // Reading stops at end of input or once Engine.quit is set, as Application.Quit does; the
        // scene's first frame already ran inside Boot.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Do(line);
    }

    /// <summary>Registers the scenes and loads "Menu", with the PlayerPrefs kept in the file given.</summary>
    public static void Boot(string prefsFile)
    {
        // Set before any scene loads, since the path setter reads the file at once and the scripts
        // woken by Engine.Boot may read PlayerPrefs in Awake or Start.
        PlayerPrefs.path = prefsFile;
        // A builder is called afresh on every load of its scene, so each load, including one asked
        // for by Application.LoadLevel, rebuilds all its objects from nothing.
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Asteroid"] = BuildRun;
        // Engine.Boot clears all engine state first, so calling Boot again starts over rather than
        // adding a second menu.
        Engine.Boot("Menu");
    }

    /// <summary>Runs one typed command, then at least one frame.</summary>
    public static void Do(string line)
    {
        // Empty entries are dropped, so extra spaces between words do no harm and a blank line
        // does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        int frames = 1;
        switch (words[0])
        {
            // Input.keys and Input.touches are cleared at the end of every frame, so a queued key
            // or touch is seen only by the first frame stepped below.
            case "space": Input.keys.Add(KeyCode.Space); break;
            // tap x y adds a touch whose phase is left at its default, Began, the enum's first
            // value.
            case "tap": Input.touches.Add(new Touch { position = new Vector2(Number(words[1]), Number(words[2])) }); break;
            // wait s runs s seconds at 60 frames a second, rounded, and never fewer than one
            // frame: wait 0.5 gives 30 frames, and wait 0.001 gives 1.
            case "wait": frames = Math.Max(1, (int)Math.Round(Number(words[1]) * 60)); break;
            // show prints what a player sees, and one frame still follows.
            case "show": Console.Write(Show()); break;
            // Any other word is taken as the name of a parameterless public method, which Click
            // looks up.
            default: Click(words[0]); break;
        }
        // Stops early once a frame sets Engine.quit.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the system's locale is.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Calls the public method of that name on the active script of the scene that has it.</summary>
    static void Click(string method)
    {
        // Scripts are searched in scene creation order, then in component order within each
        // object, and only on active objects.
        foreach (var script in Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            // DeclaredOnly keeps inherited members such as StartCoroutine or CancelInvoke from
            // matching; only methods that the script's own class declares count.
            var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // A disabled script, or a method that needs arguments, is passed over and the search
            // goes on.
            if (m == null || !script.enabled || m.GetParameters().Length > 0) continue;
            // DoNotWrapExceptions lets an exception from the method surface as itself rather than
            // as a TargetInvocationException.
            m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            // Only the first match runs, even if later scripts declare a method of the same name.
            return;
        }
        Console.WriteLine("unknown command: " + method);
    }

    /// <summary>What a player sees: visible texts, images with a sprite, and sprites inside the main camera's view.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        // Null in a scene with no enabled camera tagged MainCamera, such as Menu, and then no
        // sprite lines are written.
        var cam = Camera.main;
        foreach (var g in Engine.Scene().Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<Text>();
            // A text shows only when it is enabled and not fully transparent; a newline is written
            // as backslash-n, so each entry stays on one line.
            if (text != null && text.enabled && text.color.a > 0) s.AppendLine(g.name + ": " + text.text.Replace("\n", "\\n"));
            var image = g.GetComponent<Image>();
            // An image is listed whenever it holds a sprite, whether or not the Image is enabled;
            // the Exit button, made with no sprite, never appears.
            if (image != null && image.sprite != null) s.AppendLine(g.name + ": " + image.sprite.name);
            var p = g.transform.position;
            // Only the main camera counts here. For the Asteroid scene's camera at (0, 0), with
            // size 5 and aspect 16/9, that means x within ±8.9 and y within ±5.
            if (g.GetComponent<SpriteRenderer>() != null && cam != null && cam.Sees(p))
                s.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.0} {2:0.0}", g.name, p.x, p.y));
        }
        return s.ToString();
    }

    /// <summary>
    /// Builds the Menu scene: a root carrying the Menu script and an AudioSource, with every text,
    /// tab and mode under it. The references are wired by assigning the script's fields before any
    /// Awake runs, since Engine.Load wakes objects only after the builder returns.
    /// </summary>
    static void BuildMenu()
    {
        var root = Obj("Menu");
        var menu = root.AddComponent<Menu>();
        root.AddComponent<AudioSource>();
        menu._beep = Clip("beep");
        menu._stats = Txt("Stats", root);
        menu._sound = Btn("Sound", root, "soundOn");
        menu.soundOn = Spr("soundOn");
        menu.soundOff = Spr("soundOff");
        menu._exit = Btn("Exit", root, null);
        menu._btnPlayText = Txt("PlayText", root, "PLAY");
        menu._btnShopText = Txt("ShopText", root, "SHOP");
        menu._btnAboutText = Txt("AboutText", root, "ABOUT");
        menu._btnPlay = Img("PlayTab", root, "tab");
        menu._btnShop = Img("ShopTab", root, "tab");
        menu._btnAbout = Img("AboutTab", root, "tab");
        menu._mode1 = Txt("PlayMode", root, "play");
        menu._mode2 = Txt("ShopMode", root, "shop");
        menu._mode3 = Txt("AboutMode", root, "about");

        // Shop hangs under the ShopMode text, so hiding that mode makes the whole shop inactive in
        // the hierarchy: no Update, no clicks and no Show output.
        var shopObj = Obj("Shop", menu._mode2.gameObject);
        var shop = shopObj.AddComponent<shop>();
        shopObj.AddComponent<AudioSource>();
        shop._beep = Clip("beep");
        shop._nomoney = Clip("nomoney");
        shop._succes = Clip("succes");
        shop.img1 = Img("ShipA", shopObj, "ship0a");
        shop.img3 = Img("ShipB", shopObj, "ship0b");
        shop.img2 = Img("Char", shopObj, "char0");
        shop.btnShip = Btn("ShipButton", shopObj, null);
        shop.txtShip = Txt("ShipLabel", shop.btnShip.gameObject);
        shop.btnChar = Btn("CharButton", shopObj, null);
        shop.txtChar = Txt("CharLabel", shop.btnChar.gameObject);
        shop.txtCash = Txt("ShopCash", shopObj);
        // Six sprites in body and wing pairs: i / 2 picks the ship and i % 2 picks a or b, so i =
        // 3 gives "ship1b".
        shop.ships = Enumerable.Range(0, 6).Select(i => Spr("ship" + i / 2 + (i % 2 == 0 ? "a" : "b"))).ToArray();
        shop.chars = Enumerable.Range(0, 3).Select(i => Spr("char" + i)).ToArray();
        // One price per ship or character, by index; the first of each costs 0.
        shop.priceShips = new[] { 0, 50, 150 };
        shop.priceChars = new[] { 0, 30, 80 };

        // Only the Play tab and mode stay active. This happens before Engine.Load wakes the roots,
        // so the hidden objects' scripts get no Awake until they are activated.
        foreach (var off in new Component[] { menu._btnShop, menu._btnAbout, menu._mode2, menu._mode3 }) off.gameObject.SetActive(false);
        menu.ads = Obj("Ads");
        menu.ads.AddComponent<InterstitAd>();
    }

    static void BuildRun()
    {
        // Sits at z -10; only x and y matter for what cameras see.
        var camObj = Obj("Main Camera", null, 0, 0, -10);
        // The tag makes this Camera.main, which Show uses; the background camera has no tag.
        camObj.tag = "MainCamera";
        camObj.AddComponent<Camera>();
        var cam = camObj.AddComponent<CameraScrpt>();
        var gen = camObj.AddComponent<Generation>();
        camObj.AddComponent<AudioSource>();
        // Two 100x100 boxes tagged Finish are made children of the camera, so they follow it.
        // Centred at ±55.5, their inner faces lie at ±5.5, half a unit past the default view
        // height of ±5.
        foreach (var (name, y) in new[] { ("Top", 55.5f), ("Bottom", -55.5f) })
        {
            var edge = Obj(name, camObj, 0, y);
            edge.tag = "Finish";
            edge.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        }
        // A second, untagged camera centred at y -18 with size 10. Its view counts for
        // OnBecameInvisible but never for Show.
        Obj("Background Camera", null, 0, -18, -10).AddComponent<Camera>().orthographicSize = 10;

        cam.my = camObj.transform;
        cam.beep = Clip("beep");
        cam.err = Clip("err");
        cam.res = Clip("res");
        cam.imgPanel = Img("Panel", null, "panel");
        cam.txtScore = Txt("Score", cam.imgPanel.gameObject);
        cam.txtRecord = Txt("Record", cam.imgPanel.gameObject);
        cam.txtCash = Txt("Cash", cam.imgPanel.gameObject);
        var blink = cam.txtRecord.gameObject.AddComponent<txtmiganie>();
        blink.mytxt = cam.txtRecord;
        blink.react = "new record";
        blink.chast = 0.3f;
        cam.btnMenu = Img("PauseButton", null, "pause");
        cam._sound = Btn("Sound", null, "soundOn");
        cam.soundOn = Spr("soundOn");
        cam.soundOff = Spr("soundOff");
        cam.panelPause = Img("PausePanel", null, "panel");
        cam.txtScorePause = Txt("PauseScore", cam.panelPause.gameObject);
        cam.txtRecordPause = Txt("PauseRecord", cam.panelPause.gameObject);
        cam.txtCashPause = Txt("PauseCash", cam.panelPause.gameObject);
        cam.imgFieldFinish = Img("FinishPanel", null, "panel");
        cam.finishInfo = Txt("FinishInfo", cam.imgFieldFinish.gameObject);
        cam.txtRespawn = Txt("Respawn", cam.imgFieldFinish.gameObject);
        // Both panels start inactive, so neither they nor their texts appear in Show until they
        // are activated.
        cam.panelPause.gameObject.SetActive(false);
        cam.imgFieldFinish.gameObject.SetActive(false);
        cam._info = Txt("Info", null, "tap to jump").gameObject;
        cam.levelUp = Blinker("LevelUp", cam._info);
        cam.bonusInfo = Blinker("BonusInfo", cam._info);
        cam.mus1 = Music(1);
        cam.mus2 = Music(2);
        cam.mus3 = Music(3);
        // Engine.Prefab takes the object and its children out of the scene: they are not woken,
        // updated, collided or shown, and are only copied by Instantiate.
        var explosion = Engine.Prefab(Rend("Explosion"));
        explosion.AddComponent<Destroyer>().destr = 1;
        var smoke = Engine.Prefab(Rend("Smoke"));
        smoke.AddComponent<Smoke>();
        // Left inactive, so copies of it start inactive as well, since a copy keeps activeSelf.
        smoke.SetActive(false);
        cam.ships = Enumerable.Range(0, 3).Select(i => Ship(i, explosion, smoke)).ToArray();
        cam.perses = Enumerable.Range(0, 3).Select(i => Engine.Prefab(Rend("char" + i))).ToArray();
        cam.ads = Obj("Ads");
        cam.ads.AddComponent<InterstitAd>();

        gen.level = cam.levelUp;
        // Slots 0 to 14 hold the planets, 15 the crystal, 16 the asteroid and 17 the comet.
        gen.planet = new GameObject[18];
        for (int i = 0; i < 15; i++)
        {
            var planet = Rend("Planet" + i);
            planet.tag = "Enemy";
            planet.AddComponent<movePlanet>();
            // The radius grows with the index in groups of five: 0 to 4 get 0.4, 5 to 9 get 0.7,
            // and 10 to 14 get 1.2, so Planet7 has 0.7.
            Trigger(planet, i < 5 ? 0.4f : i < 10 ? 0.7f : 1.2f);
            planet.SetActive(false);
            gen.planet[i] = Engine.Prefab(planet);
        }
        var bonusCrystal = Crystal("BonusCrystal");
        bonusCrystal.AddComponent<CrystallBonus>().monet = Clip("coin");
        var crystal = Crystal("Crystal");
        var crystall = crystal.AddComponent<Crystall>();
        crystall.monet = Clip("coin");
        // The crystal keeps the bonus crystal prefab; only the crystal itself takes a slot.
        crystall.bonus = Engine.Prefab(bonusCrystal);
        gen.planet[15] = Engine.Prefab(crystal);
        var asteroidObj = Rend("Asteroid");
        asteroidObj.tag = "Enemy";
        asteroidObj.AddComponent<asteroid>();
        // Gravity 0 leaves only its velocity to move it. The Rigidbody2D is what lets its trigger
        // report contacts, because pairs with no rigidbody on either side are skipped; the planets
        // depend on the other side having one.
        asteroidObj.AddComponent<Rigidbody2D>().gravityScale = 0;
        Trigger(asteroidObj, 0.5f);
        gen.planet[16] = Engine.Prefab(asteroidObj);
        var comet = Rend("Comet");
        comet.AddComponent<komet>();
        comet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Trigger(comet, 0.3f);
        // Head and tail are plain children with no renderer.
        Obj("CometHead", comet);
        Obj("CometTail", comet);
        gen.planet[17] = Engine.Prefab(comet);

        var bonus = Obj("Bonus").AddComponent<Bonus>();
        bonus.bonus = cam.bonusInfo;
        bonus.lev = cam.levelUp;

        // Two Fone sprites at x 0 and 20.64, level with the background camera at y -18.
        foreach (var x in new[] { 0f, 20.64f }) Rend("Fone", null, x, -18, 20).AddComponent<fones>();
        // The FonePlanet holder gets nine inactive prefabs, each a moveFPlanet parent with a
        // sprite child that carries PlanetFoneRot.
        Obj("FonePlanet", null, 12, -18, 19).AddComponent<FonePlanet>().planet = Enumerable.Range(0, 9).Select(i =>
        {
            var fonePlanet = Obj("FonePlanet" + i);
            fonePlanet.AddComponent<moveFPlanet>();
            Rend("FonePlanetSprite" + i, fonePlanet).AddComponent<PlanetFoneRot>();
            fonePlanet.SetActive(false);
            return Engine.Prefab(fonePlanet);
        }).ToArray();
    }

    /// <summary>Ship i: its body's sprite is "shipIa" and its wing's "shipIb", as in the shop.</summary>
    static GameObject Ship(int i, GameObject explosion, GameObject smoke)
    {
        // Built once per ship index; all three ships share the same explosion and smoke prefabs.
        var ship = Obj("Ship");
        var control = ship.AddComponent<CharacterControll>();
        control.speed = new Vector2(0.1f, 6);
        control.grav = 2;
        control.jum = Clip("jump");
        control.boom = Clip("boom");
        control.explosion = explosion;
        // Physics adds no gravity to the ship, so it moves only by the velocity that scripts give
        // it.
        ship.AddComponent<Rigidbody2D>().gravityScale = 0;
        ship.AddComponent<AudioSource>();
        var blink = ship.AddComponent<migalka>();
        // migalka starts disabled, so it gets neither Start nor Update until it is enabled.
        blink.enabled = false;
        blink._delay = 0.1f;
        Obj("Exhaust", ship, -0.4f).AddComponent<Vihlopi>().smoke = smoke;
        // Body, tagged Player, carries the ship's collider; the ship's Rigidbody2D is reached from
        // it through GetComponentInParent.
        var body = Rend("Body", ship);
        body.tag = "Player";
        var edge = body.AddComponent<EdgeCollider2D>();
        // Physics drops disabled colliders, so the ship touches nothing until a script enables
        // this one.
        edge.enabled = false;
        edge.size = new Vector2(0.3f, 0.1f);
        // For i = 1 the body gets "ship1a" and the wing "ship1b", the same pair as shop.ships[2]
        // and shop.ships[3].
        Rend("ship" + i + "a", body);
        Rend("ship" + i + "b", Obj("Wing", ship));
        return Engine.Prefab(ship);
    }

    static GameObject Crystal(string name)
    {
        var crystal = Rend(name);
        crystal.AddComponent<Animator>();
        crystal.AddComponent<AudioSource>();
        Trigger(crystal, 0.3f);
        Rend(name + "Shine", crystal);
        return crystal;
    }

    static Text Blinker(string name, GameObject info)
    {
        var text = Txt(name, null);
        // Disabled, so Show leaves it out until a script enables it.
        text.enabled = false;
        var blink = text.gameObject.AddComponent<level>();
        blink.myText = text;
        blink.info = info;
        return text;
    }

    static GameObject Music(int i)
    {
        var music = Obj("Music" + i);
        music.AddComponent<AudioSource>();
        // A prefab, so music objects exist only as copies that scripts make.
        return Engine.Prefab(music);
    }

    static void Trigger(GameObject g, float radius)
    {
        var circle = g.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set while the position is still zero, and localPosition is set afterwards,
        // so x, y and z end up relative to the parent.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Rend(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = Obj(name, parent, x, y, z);
        // The SpriteRenderer is what makes Show list the object and what makes OnBecameInvisible
        // apply to it.
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, string sprite)
    {
        var image = Obj(name, parent).AddComponent<Image>();
        // A null sprite name gives a null sprite, which Show leaves out.
        image.sprite = Spr(sprite);
        return image;
    }

    static Button Btn(string name, GameObject parent, string sprite) => Img(name, parent, sprite).gameObject.AddComponent<Button>();

    /// <summary>
    /// Each call makes a new Sprite, so two sprites with the same name are still different objects.
    /// </summary>
    static Sprite Spr(string name) => name == null ? null : new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
