using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as the scene files would in Unity, with every inspector
/// field that its scripts read filled. Art and sound are blank placeholders named after what they show.
/// </summary>
public static class Scenes
{
    public const string Title = "sceneTitle";

    public static void Register()
    {
        Engine.scenes[Title] = BuildTitle;
        Engine.scenes["sceneHistory"] = BuildHistory;
        Engine.scenes["sceneMenu"] = BuildMenu;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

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

    /// <summary>A button with its child Text, or its child Image when it has no text.</summary>
    static Button Btn(string name, GameObject parent, string text = null, bool active = true)
    {
        var b = Obj(name, parent, active).AddComponent<Button>();
        if (text != null) Txt(name + " text", b.gameObject, text); else Img(name + " image", b.gameObject);
        return b;
    }

    static Slider Sld(string name, GameObject parent, bool active = true, float max = 1)
    {
        var s = Obj(name, parent, active).AddComponent<Slider>();
        s.maxValue = max;
        s.fillRect = Img(name + " fill", s.gameObject).transform;
        return s;
    }

    static Canvas Cnv(string name) => Add<Canvas>(name);
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Spr(string name) => new Sprite { name = name };
    static Material Mat(string name) => new Material { name = name };
    static AudioClip[] Clips(string name, int n) => Enumerable.Range(1, n).Select(i => Clip($"{name} {i}")).ToArray();

    static AudioSource Music(GameObject g, string clip)
    {
        var a = g.AddComponent<AudioSource>();
        a.clip = Clip(clip);
        return a;
    }

    static void BuildTitle()
    {
        var music = Obj("title music");
        music.AddComponent<AudioSource>();
        music.AddComponent<AudioController>().cs = Clips("title music", 3);
        Btn("btnStart", Cnv("title canvas").gameObject, "Start");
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
        h.img = Enumerable.Range(1, 4).Select(i => Img($"slide {i}", canvas, Spr($"story slide {i}"))).ToArray();
        Btn("btnNext", canvas, "Next");
        h.prev = Btn("btnPrev", canvas, "Prev");
    }

    static void BuildMenu()
    {
        var menu = Obj("menu");
        Music(menu, "menu music");
        var m = menu.AddComponent<scriptMenu>();
        m.click = new[] { Clip("click"), Clip("confirm"), Clip("error") };
        var main = Cnv("menu canvas").gameObject;
        m.spritesNave = Enumerable.Range(0, 6).Select(i => Spr($"ship {i}")).ToArray();
        m.imageNave = Img("imageNave", main);
        m.idSpaceship = Txt("idSpaceship", main);
        m.btn = new[] { "btnBest", "btnCurrent", "btnBlue", "btnRed", "btnNeutral", "btnShield" }.Select(n => Btn(n, main, "")).ToArray();
        m.txtPlayLoad = Txt("txtPlayLoad", main, "Play");
        m.txtProgress = Txt("txtProgress", main);
        m.slLoad = Sld("slLoad", main, false);
        m.btnDelAds = Btn("btnDelAds", main, "Remove ads: 900 blue and 900 red");
        m.skyPlane = Engine.Prefab(Obj("sky plane"));

        m.canvasChoiseNave = Cnv("canvasChoiseNave");
        for (int i = 0; i < 6; i++) Btn($"btnNave{i}", m.canvasChoiseNave.gameObject, $"Ship {i}");
        m.btnLockeds = Enumerable.Range(0, 5).Select(i => Btn($"btnLocked{i}", m.canvasChoiseNave.gameObject, $"Build ship {i + 1}")).ToArray();

        m.canvasInfo = Cnv("canvasInfo");
        var info = m.canvasInfo.gameObject;
        m.askBtn = Btn("askBtn", info, "");
        m.infoBtn = Btn("infoBtn", info, "Not enough crystals!");
        m.btnShowAdsOffLine = Btn("btnShowAdsOffLine", info, "No ad can be shown: offline.");
        m.sl2Intro = Sld("sl2Intro", info, false);

        m.canvasCredits = Cnv("canvasCredits");
        Txt("credits", m.canvasCredits.gameObject, "Space Travel");

        m.canvasChallenges = Cnv("canvasChallenges");
        var ch = Obj("challenges", m.canvasChallenges.gameObject).AddComponent<scriptChallenges>();
        ch.txts = Enumerable.Range(1, 6).Select(i => Txt($"challenge {i}", ch.gameObject)).ToArray();
        ch.imgs = Enumerable.Range(1, 6).Select(i => Img($"challenge mark {i}", ch.gameObject)).ToArray();
        ch.sprite = new[] { Spr("challenge open"), Spr("challenge done") };
        ch.btnUp = Btn("btnUp", ch.gameObject, "Upgrades!");
    }
}
