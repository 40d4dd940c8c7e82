using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneTests;

// The jobs that rest on the stand-in's physics, each played with key lines.
public class JobTests
{
    // The key lines that finish each stage, from its start.
    private static readonly string[] ToEgg1 = { "right 120", "right+space", "right 140" };
    /// <summary>
    /// Picks the egg up with z once ToEgg1 has brought the player beside it, then walks on to the
    /// goal, which the last test shows opens stage 2.
    /// </summary>
    private static readonly string[] Finish1 = ToEgg1.Concat(new[] { "z", "right 177" }).ToArray();
    private static readonly string[] ToSwitch2 = { "right 36", "right+space", "right 64", "right 40", "z", "right 110" };
    private static readonly string[] Finish3 = { "right 22", "right+space", "right 64", "right 30", "z", "right 120", "z", "- 100" };

    /// <summary>
    /// Only the status after the last line is returned; with no lines it is null.
    /// </summary>
    private static string Play(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
        {
            status = Scenes.Play(line);
        }
        return status;
    }

    private static PlayerController Controller => Player.GetComponent<PlayerController>();

    private static float Angle => Scenes.map.localRotation.eulerAngles.z;

    [Fact]
    public void FloorRunsMergeIntoOneColliderEach()
    {
        Stage(3);
        string[] rows = File.ReadAllLines(Application.dataPath + MapStatus.MAP_FILE_LOCATION + "map3.txt");
        // A run is counted where an 'f' cell has no 'f' directly above it, so each vertical stack
        // of floor cells in the 10 by 30 grid counts once.
        int runs = Enumerable.Range(0, 10).Sum(y => Enumerable.Range(0, 30).Count(x => rows[y][x] == 'f' && (y == 0 || rows[y - 1][x] != 'f')));
        var floors = Enumerable.Range(0, Scenes.map.childCount).Select(i => Scenes.map.GetChild(i).GetComponent<BoxCollider2D>()).Where(c => c != null && c.tag == "Floor").ToList();
        Assert.Equal(runs, floors.Count);
        // The tallest merged collider spans all ten rows: 10 × 0.64 = 6.4.
        Assert.Equal(10 * 0.64f, floors.Max(c => c.size.y), 3);
    }

    [Fact]
    public void WalkMovesAndWallStops()
    {
        Stage(1);
        float start = Player.position.x;
        Play("right 10");
        // Ten frames of walking move 0.48, so 0.048 a frame; ten frames left bring the player
        // back, and 200 frames right stop at a wall between -3.8 and -3.7.
        Assert.Equal(start + 0.48f, Player.position.x, 2);
        Assert.Same(Controller.moveSprite[1], Player.GetComponent<SpriteRenderer>().sprite);
        Play("left 10");
        Assert.Equal(start, Player.position.x, 2);
        Play("right 200");
        Assert.InRange(Player.position.x, -3.8f, -3.7f);
    }

    // How high a jump goes; Space again in the air after the jump timer ran out does nothing.
    private static float Jump(int again)
    {
        float start = Player.position.y, peak = start;
        for (int i = 0; i < 80; i++)
        {
            // Space is pressed on frame 0 and again on frame again; on the frame after that the
            // body must already be falling, so the second press gave no lift, and after 80 frames
            // it has landed at its starting height.
            Scenes.Play(i == 0 || i == again ? "space" : "-");
            peak = Math.Max(peak, Player.position.y);
            if (i == again + 1) Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 0f);
        }
        Assert.Equal(start, Player.position.y, 2);
        return peak - start;
    }

    [Fact]
    public void JumpFromGroundOnlyAndLowerWithEgg()
    {
        Stage(1);
        float free = Jump(45);
        Play(ToEgg1.Append("z").ToArray());
        float carrying = Jump(35);
        Assert.InRange(free, 1.1f, 1.4f);
        Assert.InRange(carrying, 0.4f, 0.7f);
    }

    [Fact]
    public void EggIsPickedUpBesideItAndPutDownAsStep()
    {
        Stage(1);
        Play("z");
        Assert.False(Controller.isHavingEgg);
        Play(ToEgg1.Append("z").ToArray());
        Assert.True(Controller.isHavingEgg);
        // Carried, the egg sits one chip, 0.64, above the player, whose collider grows from 0.62
        // to 1.26; walking slows from 0.48 to 0.36 per ten frames.
        Assert.Equal(Player.position.y + 0.64f, Controller.egg.transform.position.y, 2);
        Assert.Equal(1.26f, Player.GetComponent<BoxCollider2D>().size.y, 2);
        float x = Player.position.x;
        Play("left 10");
        Assert.Equal(x - 0.36f, Player.position.x, 2);
        Play("- 30", "z", "- 20");
        Assert.False(Controller.isHavingEgg);
        Assert.Equal(Player.position.x, Controller.egg.transform.position.x, 2);
        // Put down, the egg stands under the player, who rests 0.61 higher, on top of it.
        Assert.Equal(Controller.egg.transform.position.y + 0.61f, Player.position.y, 2);
    }

    [Fact]
    public void SwitchTurnsMapOverSixtyFramesOnce()
    {
        Stage(2);
        Play(ToSwitch2);
        Play("z");
        // One frame of z turns 3 degrees; the z pressed 30 frames later changes nothing, so 59
        // frames in all give 177, three degrees a frame.
        Assert.Equal(3f, Angle, 2);
        Assert.True(Player.GetComponent<Rigidbody2D>().isKinematic);
        Play("- 30", "z", "- 27");
        Assert.Equal(177f, Angle, 2);
        Play("- 2");
        // The turn ends at exactly 180 and the player is dynamic again; 90 frames later the angle
        // has not moved, the player has fallen more than 4, and the two music sources have swapped
        // volumes.
        Assert.Equal(180f, Angle);
        Assert.False(Player.GetComponent<Rigidbody2D>().isKinematic);
        float y = Player.position.y;
        Play("- 90");
        Assert.Equal(180f, Angle);
        Assert.True(Player.position.y < y - 4f);
        Assert.Equal((0f, 1f), (Scenes.bgm.a.volume, Scenes.bgm.b.volume));
    }

    [Fact]
    public void BoxLandingOnSwitchTurnsMapBack()
    {
        Stage(3);
        Play("right 22", "right+space", "right 64", "right 10", "right+space", "right 110", "z", "- 60");
        // The 60 frames after z leave the map at 180, the next 60 find it turning back, and the
        // last 60 end at 0 with the stage unchanged.
        Assert.Equal(180f, Angle);
        Play("- 60");
        Assert.True(GameObject.Find("MapRotater").GetComponent<MapRotater>().isRotating);
        Play("- 60");
        Assert.Equal(0f, Angle);
        Assert.Equal("STAGE 3", Scenes.label.text);
    }

    [Fact]
    public void NeedleKillsAndReloadsStage()
    {
        Stage(2);
        Play("right 41", "right+space", "- 2");
        // The needle hides the player at once but takes the life only when the stage restarts 60
        // frames later, at x -8.32 with the sprite shown again.
        Assert.Equal(0f, Player.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(5, PlayerController.life);
        Play("- 60");
        Assert.Equal(4, PlayerController.life);
        Assert.Equal(-8.32f, Player.position.x, 2);
        Assert.Equal(1f, Player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void GoalNeedsEggThenLeadsToNextStageAndResult()
    {
        Stage(1);
        // Without z the egg is left behind, so reaching the goal keeps stage 1.
        Play(ToEgg1.Concat(new[] { "right+space", "right 200" }).ToArray());
        Assert.Equal("STAGE 1", Scenes.label.text);
        Stage(1);
        // Each Stage call starts over, so Finish1 and Finish3 run from their stage's start; the
        // finish of stage 3 loads the result scene.
        Assert.StartsWith("main STAGE 2", Play(Finish1));
        Stage(3);
        Assert.Equal("result", Play(Finish3));
    }
}
