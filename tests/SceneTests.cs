/*
 * Exercises the game's scenes end to end. Each test resets the shared static state through Title
 * or Stage, loads a scene and feeds key lines to Scenes.Play. It then checks the scene name Play
 * returns, or the objects the stage build created. Parallel runs are turned off because every test
 * reuses the same static fields and the one loaded scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example's scenes with key lines, as the program does.
public class SceneTests
{
    // The game keeps static state: each test starts from the title or from a stage.
    internal static void Title()
    {
        Scenes.Register();
        // Earlier tests may have changed life and movability, so both are restored before the
        // title scene loads.
        PlayerController.life = 5;
        PlayerController.isMovable = true;
        Engine.Load("title");
    }

    internal static void Stage(int stage)
    {
        Title();
        // The stage is chosen after the title has loaded and before "main" is built.
        MapBuilder.stageNum = stage;
        Engine.Load("main");
        Scenes.Play("- 5");
    }

    internal static Transform Player => Scenes.scroll.target;

    [Fact]
    public void TitleSpaceStartsStageOne()
    {
        Title();
        // Setting stage 3 here checks that leaving the title with space still starts at stage 1.
        MapBuilder.stageNum = 3;
        Assert.Equal("title", Scenes.Play("-"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.StartsWith("main STAGE 1 life=5 player=(-8.32,", Scenes.Play("space"));
    }

    [Fact]
    public void MapFileDecodesEachChipAndUnknownAsEmpty()
    {
        string path = Application.dataPath + MapStatus.MAP_FILE_LOCATION + "chips.txt";
        // Row one has one of each chip letter, an unknown 'x' and 'f' padding to 30 columns. Row
        // two is all 'p'. So index 59 is row two's last cell, and index 60 lies beyond the file
        // yet still reads as empty.
        File.WriteAllText(path, ".fpesSngbx".PadRight(30, 'f') + "\n" + new string('p', 30) + "\n");
        Map_type[] map = FileDecoder.DecodeMap("chips.txt");
        File.Delete(path);
        Assert.Equal(new[] { Map_type.MAP_NONE, Map_type.MAP_WALL_SQUARE, Map_type.MAP_PLAYER, Map_type.MAP_EGG, Map_type.MAP_SWITCH, Map_type.MAP_SWITCH_REVERSE, Map_type.MAP_NEEDLE, Map_type.MAP_GOAL, Map_type.MAP_BOX, Map_type.MAP_NONE }, map.Take(10));
        Assert.Equal(Map_type.MAP_PLAYER, map[59]);
        Assert.Equal(Map_type.MAP_NONE, map[60]);
        Assert.Equal(300, map.Length);
    }

    [Fact]
    public void StageBuildLinksPlayerEggSwitchesAndCamera()
    {
        Stage(3);
        var player = Player.GetComponent<PlayerController>();
        Assert.Equal("Egg", player.egg.tag);
        Assert.Same(player.egg, player.egg.GetComponent<EggController>().gameObject);
        var rotater = GameObject.Find("MapRotater").GetComponent<MapRotater>();
        // Only the map's direct children are searched for switches. Stage 3 holds two.
        var switches = Enumerable.Range(0, Scenes.map.childCount).Select(i => Scenes.map.GetChild(i).GetComponent<GravitySwitch>()).Where(s => s != null).ToList();
        Assert.Equal(2, switches.Count);
        Assert.All(switches, s => Assert.Same(rotater, s.rotater));
        Assert.Equal("Player", Player.gameObject.tag);
        Assert.Same(Player.gameObject, player.foot.transform.parent.gameObject);
    }

    [Fact]
    public void ResultSpaceGoesBackToTitle()
    {
        Title();
        Engine.Load("result");
        Assert.Equal("result", Scenes.Play("- 5"));
        Assert.Equal("title", Scenes.Play("space"));
    }

    [Fact]
    public void CameraFollowsPlayerAndLabelShowsStage()
    {
        Stage(2);
        Scenes.Play("right 20");
        // The camera's Update may run before the player's in a frame: it catches up in the next.
        Scenes.Play("-");
        // The two positions are compared to two decimal places.
        Assert.Equal(Player.position.x, Scenes.scroll.transform.position.x, 2);
        Assert.Equal(-10f, Scenes.scroll.transform.position.z);
        Assert.Equal("STAGE 2", Scenes.label.text);
    }
}
