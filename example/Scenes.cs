/*
 * Fills Engine.scenes with one builder per scene name. Engine.Load clears the old objects, runs
 * the builder and only then calls Awake, so each inspector field set here is already in place when
 * a script wakes. Each new GameObject starts as a root of the running scene. The helpers build on
 * Obj: Txt, Img, Btn and Sld add UI pieces, while Thing, Effect, Shot and Power make templates
 * that scripts copy with Instantiate. A button's OnClick holds the text that Program.Command must
 * match before it calls the named method by reflection, and Show prints the names given here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the scene files would in Unity, with every inspector
/// field that its scripts read filled. Art and sound are blank placeholders named after what they show.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program loads this scene when it is started with no scene name.
    /// </summary>
    public const string Title = "sceneTitle";

    /// <summary>What a tap on its button does, as the button's onClick holds it in a Unity scene: TYPE.METHOD [ARG].</summary>
    public class OnClick : Component { public string tap; }

    /// <summary>
    /// Must run before the first LoadScene: Engine.Load only prints a message for a name it has no
    /// builder for, and nothing loads.
    /// </summary>
    public static void Register()
    {
        // These keys must match exactly the names that a LoadScene or LoadSceneAsync call passes.
        Engine.scenes[Title] = BuildTitle;
        Engine.scenes["sceneHistory"] = BuildHistory;
        Engine.scenes["sceneMenu"] = BuildMenu;
        Engine.scenes["scenePlay"] = BuildPlay;
        Engine.scenes["sceneIntro"] = BuildIntro;
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.roots, and setting a parent moves it
    /// into that parent's children instead.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        // SetActive runs before any component is added. So the Wake that SetActive(true) starts
        // finds no script, and no Awake runs before the builder has filled the fields.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// AddComponent runs no Awake here, so scripts added by a builder wait for the Wake that Load
    /// runs after the build.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, Sprite sprite = null)
    {
        var i = Add<Image>(name, parent);
        i.sprite = sprite;
        return i;
    }

    /// <summary>A button with its child Text, or its child Image when it has no text, and the tap it makes (none for a label).</summary>
    static Button Btn(string name, GameObject parent, string text = null, string tap = null, bool active = true)
    {
        var b = Obj(name, parent, active).AddComponent<Button>();
        // A button with no OnClick is a label: Program answers every tap on it with "no button on
        // the screen does".
        if (tap != null) b.gameObject.AddComponent<OnClick>().tap = tap;
        // Only a null text gives the Image child. An empty string still makes a Text child, as for
        // the six menu labels.
        if (text != null) Txt(name + " text", b.gameObject, text); else Img(name + " image", b.gameObject);
        return b;
    }

    static Slider Sld(string name, GameObject parent, bool active = true, float max = 1)
    {
        var s = Obj(name, parent, active).AddComponent<Slider>();
        // Slider.value is clamped to minValue..maxValue and starts at 0. With max 130, as for
        // slIndestruct, a value of 200 would read as 130.
        s.maxValue = max;
        // The fill is a child Image, so Show lists it as a blank image under the slider.
        s.fillRect = Img(name + " fill", s.gameObject).transform;
        return s;
    }

    /// <summary>
    /// Canvases have no parent, so each is its own root, and hiding one hides only its own
    /// children.
    /// </summary>
    static Canvas Cnv(string name) => Add<Canvas>(name);
    /// <summary>
    /// These assets carry only a name, which is what Show prints for clips, sprites and materials.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Spr(string name) => new Sprite { name = name };
    static Material Mat(string name) => new Material { name = name };
    /// <summary>
    /// Numbering starts at 1: Clips("title music", 3) gives "title music 1", "title music 2" and
    /// "title music 3".
    /// </summary>
    static AudioClip[] Clips(string name, int n) => Enumerable.Range(1, n).Select(i => Clip($"{name} {i}")).ToArray();

    /// <summary>A template (prefab) at x: with a collider of that radius (none at 0) and a Renderer.</summary>
    static GameObject Thing(string name, string tag, float radius, float x = 0)
    {
        // Engine.Prefab takes the object out of the roots, so it is never live. Its scripts get no
        // Start or Update, its collider touches nothing and FindAll skips it, until Instantiate
        // makes a copy.
        var g = Engine.Prefab(Obj(name));
        g.tag = tag;
        // A copy keeps this localPosition unless Instantiate is given a position.
        g.transform.localPosition = new Vector3(x, 0, 0);
        g.AddComponent<Renderer>().material = Mat(name);
        // With radius 0 no Collider is added, so Touch never sees the object, as for the ship
        // models.
        if (radius > 0) g.AddComponent<Collider>().radius = radius;
        return g;
    }

    /// <summary>A particle effect that drifts off and goes.</summary>
    static ParticleSystem Effect(string name)
    {
        var g = Engine.Prefab(Obj(name));
        g.AddComponent<scriptMoveForward>();
        // The component is returned rather than the object. Engine.Copy gives back the matching
        // component of the clone when a script instantiates it.
        return g.AddComponent<ParticleSystem>();
    }

    static GameObject Shot(string name, int type, string tag = "Untagged")
    {
        // Every shot has a 0.5 collider, and the type number goes to scriptFires.
        var g = Thing(name, tag, 0.5f);
        g.AddComponent<scriptFires>().type = type;
        return g;
    }

    static GameObject Power(int n, float x)
    {
        // The tag is built from the number: Power(4, 12) makes "power 4", tagged "POWER4", at x 12
        // with a 0.6 collider.
        var g = Thing("power " + n, "POWER" + n, 0.6f, x);
        g.AddComponent<scriptPowers>();
        return g;
    }

    static AudioSource Music(GameObject g, string clip)
    {
        // A source built here starts paused, so Show adds "paused" until something calls Play.
        var a = g.AddComponent<AudioSource>();
        a.clip = Clip(clip);
        return a;
    }

    static void BuildTitle()
    {
        var music = Obj("title music");
        // The title source has no clip of its own; the three clips go to AudioController instead.
        music.AddComponent<AudioSource>();
        music.AddComponent<AudioController>().cs = Clips("title music", 3);
        // Program runs the tap on the first live AudioController it finds, which here is the one
        // on "title music".
        Btn("btnStart", Cnv("title canvas").gameObject, "Start", "AudioController.BtnFadeOut");
        var model = Obj("model");
        model.AddComponent<Renderer>().material = Mat("ship model");
        model.AddComponent<Rotate_the_object>();
    }

    static void BuildHistory()
    {
        var story = Obj("story");
        Music(story, "story music");
        var h = story.AddComponent<scriptHistory>();
        var canvas = Cnv("story canvas").gameObject;
        h.click = Clip("click");
        // Slides 1 to 4 are all built active, each with its own sprite.
        h.img = Enumerable.Range(1, 4).Select(i => Img($"slide {i}", canvas, Spr($"story slide {i}"))).ToArray();
        // When the button is tapped, Program converts the word after the method to the method's
        // parameter type.
        Btn("btnNext", canvas, "Next", "scriptHistory.BtnNext true");
        h.prev = Btn("btnPrev", canvas, "Prev", "scriptHistory.BtnNext false");
    }

    static void BuildMenu()
    {
        var menu = Obj("menu");
        Music(menu, "menu music");
        var m = menu.AddComponent<scriptMenu>();
        m.click = new[] { Clip("click"), Clip("confirm"), Clip("error") };
        var main = Cnv("menu canvas").gameObject;
        m.spritesNave = Enumerable.Range(0, 6).Select(i => Spr($"ship {i}")).ToArray();
        // Btn gets no text, so it holds an Image child. btnShip has no Image of its own, so
        // GetComponentInChildren returns that child.
        m.imageNave = Btn("btnShip", main, tap: "scriptMenu.BtnAskUpgrades false").GetComponentInChildren<Image>();
        m.idSpaceship = Txt("idSpaceship", main);
        // The six buttons keep this order, so index 5 is btnShield.
        m.btn = new[] { "btnBest", "btnCurrent", "btnBlue", "btnRed", "btnNeutral", "btnShield" }.Select(n => Btn(n, main, "")).ToArray();
        // The tap is added after Btn, so btnShield becomes tappable while the other five stay
        // labels.
        m.btn[5].gameObject.AddComponent<OnClick>().tap = "scriptMenu.BtnAskUpgrades true";
        Btn("btnPlay", main, "Play", "scriptMenu.BtnPlay");
        Btn("btnTutorial", main, "Tutorial", "scriptMenu.BtnIntrodunction");
        Btn("btnCredits", main, "Credits", "scriptMenu.BtnShowCredits true");
        Btn("btnChallenges", main, "Challenges", "scriptMenu.BtnPlayMission");
        m.txtPlayLoad = Txt("txtPlayLoad", main, "Play");
        m.txtProgress = Txt("txtProgress", main);
        // Built inactive, slLoad and its fill are neither shown nor found until it is activated.
        m.slLoad = Sld("slLoad", main, false);
        m.btnDelAds = Btn("btnDelAds", main, "Remove ads: 900 blue and 900 red", "scriptMenu.BtnEraseAds");
        // The sky plane is only a template: the menu shows nothing of it until a copy is made.
        m.skyPlane = Engine.Prefab(Obj("sky plane"));

        m.canvasChoiseNave = Cnv("canvasChoiseNave");
        // Each lock lies over the ship button that it builds.
        var nave = Enumerable.Range(0, 6).Select(i => Btn($"btnNave{i}", m.canvasChoiseNave.gameObject, $"Ship {i}", $"scriptMenu.BtnNAVE {i}")).ToArray();
        // Ship 0 has no lock. Lock i sits under btnNave(i+1): while btnLocked0 is live, the tap
        // "scriptMenu.BtnNAVE 1" is refused. The locks' Text children hold no Button, so they
        // block nothing.
        m.btnLockeds = Enumerable.Range(0, 5).Select(i => Btn($"btnLocked{i}", nave[i + 1].gameObject, $"Build ship {i + 1}", $"scriptMenu.Btns2Unlockeds {i}")).ToArray();
        // There is a second btnReturn under canvasChallenges with the same tap. Program accepts
        // the tap if either one is live and uncovered.
        Btn("btnReturn", m.canvasChoiseNave.gameObject, "Return", "scriptMenu.BtnReturn");

        m.canvasInfo = Cnv("canvasInfo");
        var info = m.canvasInfo.gameObject;
        // askBtn and infoBtn are labels with no tap, kept only so the script can change or show
        // them.
        m.askBtn = Btn("askBtn", info, "");
        m.infoBtn = Btn("infoBtn", info, "Not enough crystals!");
        // This label starts inactive, as sl2Intro does below.
        m.btnShowAdsOffLine = Btn("btnShowAdsOffLine", info, "No ad can be shown: offline.", active: false);
        Btn("btnYes", info, "Yes", "scriptMenu.BtnYESandNO true");
        Btn("btnNo", info, "No", "scriptMenu.BtnYESandNO false");
        m.sl2Intro = Sld("sl2Intro", info, false);

        m.canvasCredits = Cnv("canvasCredits");
        Txt("credits", m.canvasCredits.gameObject, "Space Travel");
        Btn("btnCloseCredits", m.canvasCredits.gameObject, "Close", "scriptMenu.BtnShowCredits false");

        m.canvasChallenges = Cnv("canvasChallenges");
        // The challenges script lives under its canvas, so deactivating canvasChallenges also
        // stops its Update, because the engine updates only live objects.
        var ch = Obj("challenges", m.canvasChallenges.gameObject).AddComponent<scriptChallenges>();
        ch.txts = Enumerable.Range(1, 6).Select(i => Txt($"challenge {i}", ch.gameObject)).ToArray();
        ch.imgs = Enumerable.Range(1, 6).Select(i => Img($"challenge mark {i}", ch.gameObject)).ToArray();
        ch.sprite = new[] { Spr("challenge open"), Spr("challenge done") };
        // btnUp starts inactive, so its tap is refused until a script activates it.
        ch.btnUp = Btn("btnUp", ch.gameObject, "Upgrades!", "scriptChallenges.BtnUpChallenges", false);
        Btn("btnReturn", m.canvasChallenges.gameObject, "Return", "scriptMenu.BtnReturn");
    }

    /// <summary>A round: the ship at the left (x -17), where what comes in from the right at its height reaches it.</summary>
    static void BuildPlay()
    {
        var hud = Cnv("hud").gameObject;
        var ship = Obj("ship");
        ship.transform.localPosition = new Vector3(-17, 0, 0);
        var c = ship.AddComponent<scriptCaracter>();
        // The collider sits on a child with ColliderPlayer. Touch calls OnTriggerEnter only on
        // scripts of the collider's own object, so scriptCaracter on the parent gets no contact.
        var body = Obj("ship collider", ship);
        body.tag = "PLAYER";
        body.AddComponent<Collider>().radius = 1.2f;
        body.AddComponent<ColliderPlayer>();
        // The six ship models are templates at x -17 with no collider.
        c.spaceship = Enumerable.Range(0, 6).Select(i => Thing($"ship model {i}", "Untagged", 0, -17)).ToArray();
        c.shield = Thing("shield", "Untagged", 0);
        // The player's shot is type 2 and untagged.
        c.firePlayer = Shot("player shot", 2);
        c.matShield = new[] { Mat("blue shield"), Mat("red shield"), Mat("yellow shield") };
        c.effectClip = Clips("ship sound", 7);
        // The order is blue, red, neutral, the same order as the three shield materials.
        c.btnCountCrystals = new[] { Txt("blue count", hud), Txt("red count", hud), Txt("neutral count", hud) };
        c.txtShieldPlayer = Txt("txtShield", hud);
        c.slpos = Sld("slpos", hud);
        // The minimum is set before the maximum. Value starts at 0, which is inside -6.5..6.5, so
        // the clamp leaves it there.
        c.slpos.minValue = -6.5f;
        c.slpos.maxValue = 6.5f;
        c.slIndestruct = Sld("slIndestruct", hud, true, 130);

        var round = Obj("round");
        round.AddComponent<AudioSource>();
        var r = round.AddComponent<scriptRun>();
        r.audioScene = Clips("round music", 5);
        r.effectClip = Clips("round sound", 3);
        // Effect is used as a method group, so the prefab names keep the array order: index 0 is
        // "flash" and index 4 is "crystal sparkle".
        r.ps = new[] { "flash", "explosion", "hit", "meteor blast", "crystal sparkle" }.Select(Effect).ToArray();
        // The crystal template stays "Untagged", with a 0.6 collider.
        var crystal = Thing("crystal", "Untagged", 0.6f);
        var cs = crystal.AddComponent<scriptCrystals>();
        (cs.mblue, cs.mred, cs.myellow) = (Mat("blue crystal"), Mat("red crystal"), Mat("yellow crystal"));
        r.crystal = crystal;
        r.meteor = Thing("meteor", "WHITE", 0.8f);
        r.meteor.AddComponent<scriptMeteor>();
        // The nuclear merger shares the meteor's script and its WHITE tag, but has a larger
        // radius, 1 against 0.8.
        r.theNewObs = Thing("nuclear merger", "WHITE", 1f);
        r.theNewObs.AddComponent<scriptMeteor>();
        r.Boss = Thing("boss", "BOSS", 2.5f);
        var b = r.Boss.AddComponent<scriptBoss>();
        (b.Fire, b.Shock) = (Shot("boss fire", 0), Shot("boss shock", 1));
        // Boss powers 1, 2 and 4 are all templates at x 0.
        b.powers = new[] { Power(1, 0), Power(2, 0), Power(4, 0) };
        b.colorBoss = new[] { Color.red, Color.yellow, Color.gray };
        r.skyPlane = Engine.Prefab(Obj("sky plane"));
        r.btnTextOuput = Txt("score", hud);
        r.slboss = Sld("slboss", hud);
        r.imgShield = Img("imgShield", hud, Spr("shield sign"));
        // btnInfo starts hidden and has no tap.
        r.btnInfo = Btn("btnInfo", hud, "", active: false);
        r.BockBtn = Btn("BockBtn", hud, "Colour / fire", "scriptRun.btnChangeColorNow");
        Btn("btnPause", hud, "Pause", "scriptRun.Return2Menu");
        r.canvasMenuPause = Cnv("canvasMenuPause");
        Btn("btnContinue", r.canvasMenuPause.gameObject, "Continue", "scriptRun.ContinueQuit true");
        // btnQuit and the game-over btnMenu make the same tap, so either one quits when it is
        // live.
        Btn("btnQuit", r.canvasMenuPause.gameObject, "Quit", "scriptRun.ContinueQuit false");
        r.canvasGameOver = Cnv("canvasGameOver");
        Btn("btnMenu", r.canvasGameOver.gameObject, "Game over: back to the menu", "scriptRun.ContinueQuit false");

        // The cards script sits on a root of its own, apart from its canvas, so it stays live when
        // the card canvas is hidden.
        var cards = Obj("cards").AddComponent<scriptCards>();
        cards.canvas = Cnv("card canvas");
        // The card buttons have no text, so each gets an Image child. Each card's tap passes its
        // index 0 to 2.
        cards.btn = Enumerable.Range(0, 3).Select(i => Btn($"card{i}", cards.canvas.gameObject, tap: $"scriptCards.choiseCard {i}")).ToArray();
        cards.power = new[] { Power(4, 12), Power(2, 12), Power(3, 12) };
        // Entry 0 is the blank card; entries 1 to 3 are named for powers 4, 2 and 3, the same
        // order as the power array above.
        cards.imgs = new[] { Spr("blank card"), Spr("card power 4"), Spr("card power 2"), Spr("card power 3") };
        cards.effectClip = Clips("card sound", 3);
    }

    /// <summary>The tutorial: the ship at x -14; each demo object waits off the field until its step places it at the origin.</summary>
    static void BuildIntro()
    {
        var hud = Cnv("hud").gameObject;
        var ship = Obj("ship");
        // The tag, the collider and scriptIntro are all on the ship itself, so scriptIntro's own
        // OnTriggerEnter receives the ship's contacts.
        ship.tag = "PLAYER";
        ship.transform.localPosition = new Vector3(-14, 0, 0);
        ship.AddComponent<Collider>().radius = 1.2f;
        ship.AddComponent<Renderer>().material = Mat("ship model 0");
        var t = ship.AddComponent<scriptIntro>();
        t.sound = Music(ship, "tutorial music");
        // isPlaying is set directly, so Show lists the tutorial music without "paused" from the
        // first frame.
        t.sound.isPlaying = true;
        t.effectClip = Clips("tutorial sound", 10);
        // As a child of the ship, the shield's position follows the ship's.
        t.shield = Obj("shield", ship);
        t.shield.AddComponent<Renderer>().material = Mat("blue shield");
        t.matShield = new[] { Mat("blue shield"), Mat("red shield"), Mat("yellow shield") };
        // This shot is a live object rather than a template, placed off the field at (40, -20).
        t.firePlayer = Obj("player shot");
        t.firePlayer.transform.localPosition = new Vector3(40, -20, 0);
        t.firePlayer.AddComponent<Renderer>().material = Mat("player shot");
        t.skyPlane = Obj("sky plane");
        // The boss is live at (40, 20) and has no collider.
        t.boss = Obj("boss");
        t.boss.transform.localPosition = new Vector3(40, 20, 0);
        t.boss.AddComponent<Renderer>().material = Mat("boss");
        t.psDestroy = Effect("explosion");
        GameObject Demo(string name, string tag, int step)
        {
            // Each demo is live from the start at x 40. Its 0.6 collider is 54 from the ship at
            // -14, well past 0.6 + 1.2, so nothing touches at first.
            var g = Obj(name);
            g.tag = tag;
            g.transform.localPosition = new Vector3(40, 0, 0);
            g.AddComponent<Collider>().radius = 0.6f;
            g.AddComponent<Renderer>().material = Mat(name);
            g.AddComponent<moveInIntro>().defEtapa = step;
            return g;
        }
        // The two powers appear at steps 4 and 14.
        t.power = new[] { Demo("power 4", "POWER4", 4), Demo("power 1", "POWER1", 14) };
        // Both yellow crystals are tagged NEUTRAL and appear at steps 10 and 11.
        t.crystal = new[] { Demo("blue crystal", "BLUE", 6), Demo("red crystal", "RED", 8), Demo("yellow crystal", "NEUTRAL", 10), Demo("yellow crystal 2", "NEUTRAL", 11) };
        t.asteroid1 = Demo("asteroid", "WHITE", 16);
        t.imgShield = Img("imgShield", hud, Spr("shield sign"));
        t.btnCountCrystals = new[] { Txt("blue count", hud), Txt("red count", hud), Txt("neutral count", hud) };
        t.txtShieldPlayer = Txt("txtShield", hud, "0");
        t.slpos = Sld("slpos", hud);
        t.slpos.minValue = -6.5f;
        t.slpos.maxValue = 6.5f;
        t.slLifeBoss = Sld("slLifeBoss", hud);
        // The boss bar starts full: 1 is this slider's maximum.
        t.slLifeBoss.value = 1;
        t.btnActionNow = Btn("btnActionNow", hud, "", "scriptIntro.BtnTheAction");
        // With no text, the tap area gets an Image child.
        t.btnTapArea = Btn("btnTapArea", hud, tap: "scriptIntro.tapChangeShield");
        Btn("btnPause", hud, "Pause", "scriptIntro.BTNReturn2Menu");
        t.canvas = Cnv("card canvas");
        t.initText = Txt("initText", t.canvas.gameObject);
        // The card buttons are not kept in fields. Their word is a button name, so when the
        // parameter is a Button, Program finds the live Button named "card0" to "card2".
        for (int i = 0; i < 3; i++) Btn($"card{i}", t.canvas.gameObject, tap: $"scriptIntro.btnChoiseCard card{i}");
        t.imgs = Spr("card power 4");
        t.canvasInit = Cnv("canvasInit");
        // The language taps pass true for English and false for Portuguese.
        Btn("btnEnglish", t.canvasInit.gameObject, "English", "scriptIntro.btnWhichLanguage true");
        Btn("btnPortuguese", t.canvasInit.gameObject, "Portugues", "scriptIntro.btnWhichLanguage false");
        t.canvasMenuPause = Cnv("canvasMenuPause");
        Btn("btnContinue", t.canvasMenuPause.gameObject, "Continue", "scriptIntro.BTNContinueQuit true");
        Btn("btnQuit", t.canvasMenuPause.gameObject, "Quit", "scriptIntro.BTNContinueQuit false");
        t.canvasGameOver = Cnv("canvasGameOver");
        Btn("btnMenu", t.canvasGameOver.gameObject, "Back to the menu", "scriptIntro.BTNContinueQuit false");
    }
}
