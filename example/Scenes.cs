// The engine's part, as Unity loads it from its scene and prefab files: the scenes "title", "main"
// and "result" put together from src/'s scripts, and the key lines that drive them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static Transform map;
    public static CameraScroll scroll;
    public static Text label;
    public static ChangerBGM bgm;

    public static void Register()
    {
        SceneManager.builders["title"] = () => new GameObject("Title").AddComponent<titleScene>();
        SceneManager.builders["result"] = () => new GameObject("Result").AddComponent<ResultScene>();
        SceneManager.builders["main"] = BuildMain;
    }

    private static void BuildMain()
    {
        map = new GameObject("Map").transform;

        var rotater = new GameObject("MapRotater").AddComponent<MapRotater>();
        Set(rotater, "container", map);
        Set(rotater, "RotateFrame", 60);
        bgm = new GameObject("BGM").AddComponent<ChangerBGM>();
        bgm.a = bgm.gameObject.AddComponent<AudioSource>();
        bgm.b = bgm.gameObject.AddComponent<AudioSource>();
        bgm.b.volume = 0f;
        rotater.bgm = bgm;

        scroll = new GameObject("Main Camera").AddComponent<CameraScroll>();
        scroll.transform.position = new Vector3(0f, 0f, -10f);

        var ui = new GameObject("Canvas").AddComponent<TextUI>();
        label = ui.stage = ui.gameObject.AddComponent<Text>();

        var builder = new GameObject("MapBuilder").AddComponent<MapBuilder>();
        Set(builder, "container", map);
        Set(builder, "rotater", rotater);
        Set(builder, "scroll", scroll);
        // In Map_type's order; MAP_NONE is never placed.
        Set(builder, "MapChip_set", new GameObject[] { null, Floor(), Player(), Egg(), Switch(0f), Switch(180f), Needle(), Goal(), Box() });
    }

    // Private [SerializeField] fields are set as Unity's loader does.
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Each chip is 0.64 square, with its script; flat chips fill the lower half.
    private static GameObject Chip<T>(string tag, float width, float height, float offsetY) where T : Component, new()
    {
        var chip = new GameObject(tag) { tag = tag };
        var box = chip.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, offsetY);
        chip.AddComponent<T>();
        return chip.AsPrefab();
    }

    // A thin trigger just below the feet.
    private static GameObject Foot(GameObject body, float width)
    {
        var foot = new GameObject("foot");
        foot.transform.parent = body.transform;
        foot.transform.localPosition = new Vector3(0f, -0.32f, 0f);
        var box = foot.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, 0.04f);
        box.isTrigger = true;
        foot.AddComponent<GroundDetection>();
        return foot.AsPrefab();
    }

    private static GameObject Floor() => Chip<FloorController>("Floor", 0.64f, 0.64f, 0f);

    private static GameObject Player()
    {
        var chip = Chip<PlayerController>("Player", 0.5f, 0.62f, 0f);
        chip.AddComponent<Rigidbody2D>();
        chip.AddComponent<SpriteRenderer>();
        chip.AddComponent<AudioSource>();
        var player = chip.GetComponent<PlayerController>();
        player.moveSprite = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        player.deadParticle = new GameObject("deadParticle").AsPrefab();
        player.foot = Foot(chip, 0.4f);
        return chip;
    }

    private static GameObject Egg()
    {
        var chip = Chip<EggController>("Egg", 0.5f, 0.6f, 0f);
        chip.AddComponent<Rigidbody2D>();
        return chip;
    }

    private static GameObject Switch(float angle)
    {
        var chip = Chip<GravitySwitch>("Switch", 0.64f, 0.32f, -0.16f);
        chip.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        return chip;
    }

    private static GameObject Needle() => Chip<Needle>("Needle", 0.64f, 0.32f, -0.16f);

    private static GameObject Goal() => Chip<Goal>("Goal", 0.64f, 0.64f, 0f);

    private static GameObject Box()
    {
        var chip = Chip<Rigidbody2D>("Box", 0.6f, 0.6f, 0f);
        Foot(chip, 0.3f);
        return chip;
    }

    // A key line: KEYS [FRAMES], KEYS being left, right, space, z joined by +, or - for none. A
    // frame that loads a scene is followed by one frame without keys, so that the new scene starts.
    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Status();
        string[] keys = words[0] == "-" ? new string[0] : words[0].Split('+');
        int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(keys);
        }
        if (Engine.loaded) Engine.Step();
        return Status();
    }

    // The scene; in "main" also the label, life, the player's position, the camera's x, whether
    // the egg is carried and the map's angle.
    public static string Status()
    {
        if (Engine.scene != "main" || scroll.target == null) return Engine.scene;
        Vector3 player = scroll.target.position;
        bool carried = scroll.target.GetComponent<PlayerController>().isHavingEgg;
        return FormattableString.Invariant($"main {label.text} life={PlayerController.life} player=({player.x:0.00},{player.y:0.00}) camera={scroll.transform.position.x:0.00} egg={carried} angle={map.localRotation.eulerAngles.z:0}");
    }
}
