// One test a job of ../shared/jobs.md, played through the scenes and the input of the start.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine, Input, Time and SceneManager keep static state, so tests run one at a time and each
/// begins with Engine.Load, which clears objects, coroutines, pending destruction, contacts and
/// input; Time.time keeps counting across tests.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The scene builders live in a static dictionary, so registering them once serves every test.
    /// </summary>
    static JobTests() => Program.Scenes();

    /// <summary>
    /// Each line must be accepted by Program.Play; a rejected line fails the test instead of being
    /// skipped.
    /// </summary>
    static void Play(params string[] lines) => Assert.All(lines, line => Assert.True(Program.Play(line)));
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Engine.Objects leaves out prefabs, so Named counts clones and scene objects, inactive ones
    /// included, and never the prefab Bullet or Zombie.
    /// </summary>
    static GameObject[] Named(string name) => Engine.Objects.Where(g => g.name == name).ToArray();
    static string Scene => SceneManager.GetActiveScene().name;

    static CPlayer Level()
    {
        Engine.Load("Scene_1");
        Play("");
        return CPlayer.Instance;
    }

    [Fact]
    public void Menu_buttons_load_their_scenes_and_quit()
    {
        Engine.Load("Menu");
        Play("CStart.Player");
        Assert.Equal("Scene_1", Scene);
        Engine.Load("Lose");
        Play("CStart.Lose");
        Assert.Equal("Menu", Scene);
        Play("CStart.win");
        Assert.Equal("Win", Scene);
        // Application.quitting has no public way back to false, but Program.Play never checks it,
        // so later tests still run frames.
        Play("CStart.Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void Walking_snaps_the_yaw_moves_at_m_speed_and_the_camera_follows()
    {
        var player = Level();
        // Twenty frames at m_speed 3 cover 3 * 20 / 60 = 1 unit; yaw 180 faces -Z, hence z = -1.
        Play("20 W");
        Assert.Equal(180, player.transform.eulerAngles.y);
        Assert.Equal(-1, player.transform.position.z, 3);
        Assert.Equal("Walk", player.m_animator.state);
        Assert.Equal(new Vector3(0, 4, 14).ToString(), player.m_cctv.transform.position.ToString());
        Play("");
        Assert.Equal("Idle", player.m_animator.state);
        Play("20 CPlayer.Ddown");
        Assert.Equal(270, player.transform.eulerAngles.y);
        Assert.Equal(-1, player.transform.position.x, 3);
        Play("CPlayer.up");
        Assert.Equal("Idle", player.m_animator.state);
    }

    [Fact]
    public void Running_moves_at_m_run_and_spends_stamina_that_walking_refills()
    {
        var player = Level();
        Play("30 LeftShift S");
        Assert.Equal(3, player.transform.position.z, 3);
        Assert.Equal("Run", player.m_animator.state);
        Assert.Equal(90, player.m_NowRunTime);
        Play("10 S");
        Assert.Equal(100, player.m_NowRunTime);
        Play("CPlayer.RunDown", "10 CPlayer.Adown");
        Assert.Equal(91, player.m_NowRunTime);
        Assert.Equal("Run", player.m_animator.state);
        Play("CPlayer.RunUp", "CPlayer.Adown");
        Assert.Equal("Walk", player.m_animator.state);
    }

    [Fact]
    public void Running_below_minus_10_stamina_stuns_until_five_K_presses()
    {
        var player = Level();
        Play("130 LeftShift A");
        Assert.True(player.m_CanMove);
        Play("LeftShift A");
        Assert.False(player.m_CanMove);
        var stunnedAt = player.transform.position.x;
        Play("90 A");
        Assert.Equal(stunnedAt, player.transform.position.x);
        Assert.Equal("Standing_Jump", player.m_animator.state);
        // Each K line is followed by an empty one, so Input.GetKeyDown sees a fresh press four
        // times; K on consecutive lines would count as one press.
        Play("K", "", "K", "", "K", "", "K", "");
        Assert.False(player.m_CanMove);
        Play("CPlayer.Stopdance");
        Assert.True(player.m_CanMove);
        Assert.Equal("Idle", player.m_animator.state);
    }

    [Fact]
    public void Fire_shoots_an_ammo_a_bullet_every_m_BulletSpeed_for_one_second_after_the_press()
    {
        var player = Level();
        Play("M", "17");
        Assert.Single(Named("Bullet"));
        Play("60");
        // Shots at 0, 0.3, 0.6 and 0.9 s fall within the second after the press: 4 bullets, and 10
        // - 4 = 6 ammo.
        Assert.Equal(4, Named("Bullet").Length);
        Assert.Equal(6, player.m_BulletNub);
        Assert.False(player.m_Atk);
        Assert.Equal("Idle", player.m_animator.state);
        Play("CPlayer.StartFire", "60 CPlayer.StopFire");
        Assert.Equal(6 - (Named("Bullet").Length - 4), player.m_BulletNub);
        Assert.False(player.m_Atk);
    }

    [Fact]
    public void No_shot_leaves_at_0_ammo()
    {
        var player = Level();
        player.m_BulletNub = 0;
        Play("M", "30", "CPlayer.StartFire", "30");
        Assert.Empty(Named("Bullet"));
    }

    [Fact]
    public void Bullets_fly_10_a_second_and_a_miss_is_gone_after_15_s()
    {
        Level();
        Play("M");
        var bullet = Named("Bullet")[0];
        Play("60");
        // The bullet starts at the muzzle, z = 1, and 60 frames at 10 a second add 10.
        Assert.Equal(11, bullet.transform.position.z, 3);
        // These two lines bracket the moment a missed bullet is destroyed, 15 s or 900 frames
        // after it appeared.
        Play("839");
        Assert.True(bullet);
        Play("");
        Assert.False(bullet);
    }

    [Fact]
    public void A_hit_takes_m_Pow_off_the_zombie_and_one_at_0_dies_and_is_gone_3_s_later()
    {
        Level();
        var zombie = Find<CZomble>();
        zombie.transform.position = new Vector3(0, 0, -8);
        zombie.m_ZombleHP = 30;
        Play("W", "M", "40");
        Assert.Equal(10, zombie.m_ZombleHP);
        Assert.Equal(2, Named("Bullet").Length);
        zombie.m_ZombleHP = 0;
        Play("");
        Assert.Equal("Death_01", zombie.m_animation.state);
        Play("179");
        Assert.True(zombie);
        Play("");
        Assert.False(zombie);
    }

    [Fact]
    public void Cut_swaps_the_gun_model_and_gun_2_does_40_every_0_15_s()
    {
        var player = Level();
        var gun = player.GetComponent<CGun>();
        Play("CGun.Cut");
        Assert.False(gun.m_gun_1.activeSelf);
        Assert.True(gun.m_gun_2.activeSelf);
        var zombie = Find<CZomble>();
        zombie.transform.position = new Vector3(0, 0, 1.2f); // at the muzzle: each bullet hits on its first frame
        // At 0.15 s a shot, 9 frames apart, the M frame and 30 more fire on frames 0, 9, 18 and
        // 27: four hits of 40 take 100 to -60.
        Play("M", "30");
        Assert.Equal(0.15f, player.m_BulletSpeed);
        Assert.Equal(100 - 4 * 40, zombie.m_ZombleHP);
        // CBullet.m_Pow is static and outlives the test, so switching back is checked to restore
        // 20.
        Play("CGun.Cut");
        Assert.Equal(0.3f, player.m_BulletSpeed);
        Assert.Equal(20, CBullet.m_Pow);
    }

    [Fact]
    public void A_zombie_chases_bites_within_1_7_for_10_then_waits_m_MonsterAtkSpeed()
    {
        var player = Level();
        var zombie = Find<CZomble>();
        zombie.transform.position = new Vector3(0, 0, 3);
        // The agent walks 1.5 a second, 0.025 a frame, straight toward its destination, so closing
        // from 3 to 1.7 takes about 52 frames and the bite lands inside the first 60.
        Play("60");
        Assert.Equal(90, player.m_health);
        Assert.Equal("Zombie_Eating", zombie.m_animation.state);
        Assert.True(zombie.agent.isStopped);
        // The next bite waits m_MonsterAtkSpeed, 2 s or 120 frames, so it falls near frame 172,
        // between the checks at 160 and 190.
        Play("100");
        Assert.Equal(90, player.m_health);
        Play("30");
        Assert.Equal(80, player.m_health);
    }

    [Fact]
    public void Zombies_bite_a_closed_door_until_it_drops_its_boards_and_swings_open_once()
    {
        Level();
        var door = Find<CDoor>();
        Find<CZomble>().transform.position = new Vector3(0, 0, -5.4f);
        // At z = -5.4 the zombie (radius 0.5) is 1.4 from the door (radius 1), under the 1.5 at
        // which spheres touch, so one frame bites the door for 10.
        Play("");
        Assert.Equal(90, door.m_Hp);
        door.m_Hp = 10;
        Play("150");
        Assert.Equal(0, door.m_Hp);
        Assert.True(door.m_DoorState);
        Assert.Empty(Named("Board_Nailed"));
        Play("150");
        Assert.Equal(0, door.m_Hp);
        // Turning about the hinge at (-1, 0, -4) by 90 degrees moves the door's centre from (0, 0,
        // -4) to (-1, 0, -5).
        Assert.Equal(90, door.transform.eulerAngles.y);
        Assert.Equal(new Vector3(-1, 0, -5).ToString(), door.transform.position.ToString());
    }

    [Fact]
    public void L_near_a_door_opens_and_closes_it_and_closes_a_broken_one_back_to_100()
    {
        Level();
        var door = Find<CDoor>();
        // 70 frames of W at 3 a second bring the player to z = -3.5, 0.5 from the door and within
        // the 2 at which their spheres touch.
        Play("70 W", "L", "");
        Assert.True(door.m_DoorState);
        Assert.Equal(90, door.transform.eulerAngles.y);
        Play("CPlayerCollision.DownL", "");
        Assert.False(door.m_DoorState);
        Assert.Equal(0, door.transform.eulerAngles.y);
        door.m_Hp = 0;
        Play("", "L", "");
        Assert.Equal(100, door.m_Hp);
        Assert.Equal(0, door.transform.eulerAngles.y);
    }

    [Fact]
    public void J_picks_up_a_board_K_drops_it_and_J_at_a_door_nails_it_on()
    {
        var hand = Level().GetComponent<CPlayerCollision>().Hand_Left_jnt.transform;
        var board = Named("Board")[0];
        // 40 frames of A move the player 2 units to x = 2, 1 from the board at x = 3, under the
        // 1.5 of their radii.
        Play("40 A", "J", "");
        Assert.Equal(hand, board.transform.parent);
        Play("K");
        Assert.Null(board.transform.parent);
        // 40 D frames bring the player back to x = 0 and 45 W frames to z = -2.25, 1.75 from the
        // door, under the 2 of their radii.
        Play("J", "", "40 D", "45 W", "CPlayerCollision.DownJ", "");
        Assert.Equal(200, Find<CDoor>().m_Hp);
        Assert.False(board);
    }

    [Fact]
    public void J_three_times_at_a_container_yields_its_prop_once_and_J_picks_that_up()
    {
        var player = Level();
        Play("58 S", "J", "", "J", "");
        Assert.Empty(Named("RoadFlareBundle"));
        Play("J", "", "J", "", "J", "");
        var flare = Assert.Single(Named("RoadFlareBundle"));
        Assert.Equal(player.transform.position.ToString(), flare.transform.position.ToString());
        Play("10 W", "J", "");
        Assert.Equal(player.GetComponent<CPlayerCollision>().Hand_Left_jnt.transform, flare.transform.parent);
    }

    [Fact]
    public void L_at_an_ammo_box_adds_its_m_add_and_removes_it()
    {
        var player = Level();
        // 35 D frames reach x = -1.75, 1.25 from the ammo box at x = -3, under 1.5; ammo goes from
        // 10 to 10 + m_add = 20.
        Play("35 D", "L", "");
        Assert.Equal(20, player.m_BulletNub);
        Assert.Empty(Named("AmmoBox"));
    }

    [Fact]
    public void The_bush_spawns_a_zombie_at_its_place_every_m_maxtime()
    {
        Level();
        var bush = Find<CBush>();
        bush.m_time = bush.m_maxtime = 1;
        Play("61");
        var spawned = Named("Zombie").Last();
        Assert.Equal(2, Named("Zombie").Length);
        Assert.True(Vector3.Distance(bush.transform.position, spawned.transform.position) < 0.1f);
        Play("61");
        Assert.Equal(3, Named("Zombie").Length);
    }

    [Fact]
    public void The_HUD_shows_health_stamina_ammo_and_a_countdown_whose_end_loads_Win()
    {
        var player = Level();
        var hud = Find<CHP>();
        player.m_health = 50;
        Play("60 LeftShift S");
        Assert.Equal(0.5f, hud.m_Hp.value);
        Assert.Equal(0.5f, hud.m_Pow.value);
        Assert.Equal("子弹: 10", hud.m_Nub.text);
        Assert.Equal("2:57", hud.m_time.text);
        hud.m_Minute = 0;
        hud.m_Second = 0.5f;
        Play("90");
        Assert.Equal("0:0", hud.m_time.text);
        Play("10");
        Assert.Equal("Win", Scene);
    }

    [Fact]
    public void Health_at_0_loads_Lose_and_Back_loads_Menu()
    {
        var player = Level();
        player.m_health = 10;
        // At z = 1 the zombie is already within 1.7 of the player, so a bite of 10 takes the last
        // 10 health without any walking.
        Find<CZomble>().transform.position = new Vector3(0, 0, 1);
        Play("", "");
        Assert.Equal("Lose", Scene);
        Level();
        Play("CPlayer.Back");
        Assert.Equal("Menu", Scene);
    }
}
