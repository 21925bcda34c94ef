/*
 * Loads the SwitchToVR and VR scenes and checks the switch timing, the mover's route and two
 * objects that track the mover. LoadVR starts a fresh game and runs one frame in VR before any
 * check. Time advances with Player.Wait or a single Player.Frame, and positions are compared with
 * a distance tolerance.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class VRTests
{
    static Transform Find(string path) => Player.Find(path).transform;

    /// <summary>
    /// Fails, putting both vectors in the message, when their straight-line distance exceeds the
    /// tolerance.
    /// </summary>
    static void Distance(Vector3 expected, Vector3 actual, float within)
    {
        var gap = actual - expected;
        Assert.True(System.MathF.Sqrt(gap.x * gap.x + gap.y * gap.y + gap.z * gap.z) <= within, $"{actual} is not {expected}");
    }

    static void LoadVR()
    {
        Game.Fresh();
        Game.Start();
        Application.LoadLevel("VR");
        Player.Frame();
    }

    [Fact]
    public void Switch_to_VR_loads_the_next_scene_after_a_second_through_the_ad_when_asked()
    {
        Game.Fresh();
        Game.Start();
        Application.LoadLevel("SwitchToVR");
        // The switch is expected after 0.9 seconds and before 1.1 seconds.
        Player.Wait(0.9f);
        Assert.Equal("SwitchToVR", Application.loadedLevelName);
        Player.Wait(0.2f);
        Assert.Equal("VR", Application.loadedLevelName);

        // Standard error is captured to read the ad message, then restored to a new auto-flushing
        // stream so later output still reaches the console.
        var log = new StringWriter();
        System.Console.SetError(log);
        ApplicationModel.showExperienceAd = true;
        Application.LoadLevel("SwitchToVR");
        // With the ad flag set, VR still loads within 1.1 seconds, and a message is written to
        // standard error.
        Player.Wait(1.1f);
        System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        Assert.Equal("VR", Application.loadedLevelName);
        Assert.Contains("no experience ad shown before VR", log.ToString());
    }

    [Fact]
    public void Mover_goes_round_the_closed_rope_route_in_30_seconds()
    {
        LoadVR();
        Distance(Vector3.zero, Find("Mover").position, 0.05f);
        // At 15 seconds the mover is at (10, 0, 10), and at 30 seconds it is back at the origin,
        // so the route closes on itself.
        Player.Wait(15);
        Distance(new Vector3(10, 0, 10), Find("Mover").position, 0.05f);
        Player.Wait(15);
        Distance(Vector3.zero, Find("Mover").position, 0.05f);
    }

    [Fact]
    public void Follower_stays_the_follow_distance_ahead_of_the_target()
    {
        LoadVR();
        Player.Wait(3);
        // The follower sits 2 units along the mover's forward axis: along +z unrotated, and along
        // +x after a 90-degree yaw, one frame later.
        Distance(Find("Mover").position + new Vector3(0, 0, 2), Find("Follower").position, 0.001f);

        Find("Mover").rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Player.Frame();
        Distance(Find("Mover").position + new Vector3(2, 0, 0), Find("Follower").position, 0.001f);
    }

    [Fact]
    public void Movement_follower_repeats_the_moves_and_turns_of_the_followed_object()
    {
        LoadVR();
        Player.Wait(5);
        // The position is read before the frame, and after that frame the shadow is expected 5
        // units above that earlier point.
        var moved = Find("Mover").position;
        Player.Frame();
        Distance(moved + new Vector3(0, 5, 0), Find("Shadow").position, 0.001f);

        Find("Mover").rotation = Quaternion.Euler(new Vector3(0, 30, 0));
        Player.Frame();
        // The shadow copies the mover's yaw of 30 degrees.
        Assert.Equal(30, Find("Shadow").rotation.eulerAngles.y, 3);
    }
}
