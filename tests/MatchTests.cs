/*
 * Plays scripted matches through the GameTest base and checks the match flow: naming and
 * countdown, bot chasing and retreat, stuns, knockouts, orb payouts and level-ups, revive and
 * finish, ranking, spawn placement and difficulty-based bot sets. Each test calls Start
 * (optionally with a platform and a callback that seeds PlayerPrefs) before anything else, usually
 * StartMatch to reach gameplay, and then Run to send text commands such as "tap", "stick", "hit"
 * and "wait". The base class's shared Game, Me, Log and Find give access to the live scene. "hit"
 * takes the target fighter and then the hitter, both numbered from 1, so Me is fighter 1 and
 * Game.Players[1] is fighter 2; a lone number means the player is the hitter. Positions are set
 * directly with Stand so that hits land in the middle or near the edge as each case needs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

public class MatchTests : GameTest
{
    /// <summary>
    /// Reads the label of the UI Text found under the given name.
    /// </summary>
    static string Text(string name) => Find<Text>(name).text;
    /// <summary>
    /// Distance between two fighters' reported positions, used to check that one closes on or backs
    /// off from another over a wait.
    /// </summary>
    static float Dist(Player a, Player b) => Vector3.Distance(a.GetPosition(), b.GetPosition());

    [Fact]
    public void StartNamesCountsDownThenSteersChasesAndShowsHud()
    {
        // Without prefs, so the name typed below is the first one saved.
        Start();
        Run("type NameInput Bob", "tap StartButton");
        Assert.Equal("Bob", PlayerPrefs.GetString("nickname"));
        Assert.Equal("Bob", Me.Name.Text.text);
        Assert.Equal(State.Prepare, Game.State);
        // The countdown begins at its "3" object, and a three-second wait is expected to move the
        // state on to Gameplay.
        Assert.NotNull(Find("Countdown/3"));
        Run("wait 3");
        Assert.Equal(State.Gameplay, Game.State);
        // Four fighters are alive at the start: the player and three bots.
        Assert.Equal("4", Text("AliveText"));
        var arrows = Find("PlayerDirections").GetComponentsInChildren<PlayerOneDirection>();
        // One direction arrow for each other fighter, in the same order as Game.Players after the
        // player.
        Assert.Equal(Game.Players.Skip(1), arrows.Select(a => a.ToPlayer));

        // Picks whichever bot is chasing the player, since the chaser is not fixed.
        var bot = Game.Players.Select(p => p.GetComponent<BotBehaviour>()).First(b => b != null && b.Target == Me);
        var it = bot.GetComponent<Player>();
        Assert.Equal(BotBehaviour.TargetMode.MovingTo, bot.CurrentTargetMode);
        float d = Dist(it, Me);
        Run("wait 0.2");
        // The chaser must close by more than half a unit in 0.2 seconds.
        Assert.True(Dist(it, Me) < d - 0.5f);
        // Polls in 0.05-second steps for up to one second for the bot to switch from chasing to
        // backing off once it is close.
        for (int i = 0; i < 20 && bot.CurrentTargetMode == BotBehaviour.TargetMode.MovingTo; i++) Run("wait 0.05");
        Assert.Equal(BotBehaviour.TargetMode.MovingFrom, bot.CurrentTargetMode);

        var from = Me.GetPosition();
        Run("stick Joystick 1 0", "wait 0.5");
        var step = Me.GetPosition() - from;
        // A full right push for half a second must carry the player more than a unit along +x with
        // almost no drift on z.
        Assert.True(step.x > 1 && Mathf.Abs(step.z) < 0.1f, step.ToString());
    }

    /// <summary>Puts a fighter's body at x on the arena's X axis.</summary>
    static void Stand(Player p, float x) => p.Character.position = new Vector3(x, 0.5f, 0);

    /// <summary>Every orb a fighter has collected.</summary>
    static int Orbs(Player p) => p.OrbsCollector.LevelUps.Take(p.OrbsCollector.CurrentLevel).Sum() + p.OrbsCollector.CurrentOrbsValue;

    [Fact]
    public void AHitInTheMiddleStunsDropsAnOrbAndWearsOffAsTheFighterSlows()
    {
        Start();
        StartMatch();
        var f = Game.Players[1];
        // Fighters at -2 and 1 are both well inside the arena, so the hit stuns fighter 2 without
        // knocking it out.
        Stand(Me, -2);
        Stand(f, 1);
        Run("hit 2");
        Assert.Same(Me, f.HitByPlayer);
        Assert.True(f.Hand.IsBlocked);
        Assert.NotNull(Find("StunEffect(Clone)"));
        Assert.NotNull(Find("ScreenEffects/Hit"));
        // The hit releases an orb aimed at the hitter.
        Assert.Same(Me, Object.FindObjectOfType<Orb>().Target);
        Run("wait 1");
        // After the one-second stun the fighter is still in, is no longer marked as hit, and its
        // hand is free again.
        Assert.False(f.IsKnockedOut);
        Assert.Null(f.HitByPlayer);
        Assert.False(f.Hand.IsBlocked);
        Assert.Null(Find("StunEffect(Clone)"));
        var target = f.GetComponent<BotBehaviour>().Target;
        float d = Dist(f, target);
        Run("wait 0.3");
        // Once the stun wears off, the bot moves toward its own target again.
        Assert.True(Dist(f, target) < d - 0.5f);

        // Out once the stun has worn off: no frag, and only the hit's orb for the former hitter.
        Stand(f, 50);
        Run("wait 1");
        Assert.True(f.IsKnockedOut);
        Assert.Equal(0, Game.CurrentPlayerFrags);
        Assert.Equal(1, Orbs(Me));
    }

    [Fact]
    public void AStunnedFighterStruckNearTheEdgeIsOutAndPaysTheHitter()
    {
        Start();
        StartMatch();
        var f = Game.Players[1];
        Stand(Me, 3);
        // At 5.5 the struck fighter is close enough to the edge that the hit carries it out within
        // half a second.
        Stand(f, 5.5f);
        Run("hit 2", "wait 0.5");
        Assert.True(f.IsKnockedOut);
        Assert.Equal(1, Game.CurrentPlayerFrags);
        Assert.Equal("1", Text("DeadText"));
        Assert.Equal("3", Text("AliveText"));
        Assert.NotNull(Find("ScreenEffects/KnockedOut"));
        // Further hits on a fighter that is out are refused, and Run returns the reason as text.
        Assert.Equal("fighter 2 is out", Run("hit 2"));
        Run("wait 1");
        // the hit's orb and the 3 dispensed: 3 spent on level 1, 1 left
        Assert.Equal((1, 1), (Me.OrbsCollector.CurrentLevel, Me.OrbsCollector.CurrentOrbsValue));
    }

    [Fact]
    public void ABotKnocksOutAnotherBotThenStunsAndKnocksOutThePlayer()
    {
        // IPhonePlayer is used so that the haptic feedback below is logged.
        Start("IPhonePlayer");
        StartMatch();
        var (bot, other) = (Game.Players[1], Game.Players[2]);
        Stand(bot, 3);
        Stand(other, 5.5f);
        int orbs = Orbs(bot);
        // Fighter 2 hits fighter 3: the bot, not the player, gets the hit's orb and the three
        // dispensed for the knockout.
        Run("hit 3 2", "wait 1");
        Assert.True(other.IsKnockedOut);
        Assert.Equal(orbs + 4, Orbs(bot)); // the hit's orb and the 3 dispensed
        // A knockout by a bot counts neither as the player's frag nor in the match score.
        Assert.Equal((0, 0), (Game.CurrentPlayerFrags, Game.Score.KnockOutNumber));
        Assert.Null(Find("ScreenEffects/KnockedOut"));

        Stand(bot, -3);
        Stand(Me, -5.5f);
        orbs = Orbs(bot);
        Log.Clear();
        Run("hit 1 2");
        Assert.Same(bot, Me.HitByPlayer);
        // The log is cleared just before, so this line can only come from the bot's hit on the
        // player.
        Assert.True(Logged("Haptic: ImpactHeavy"));
        Run("wait 1");
        Assert.Equal(State.Revive, Game.State);
        // Once the player is out the camera follows the fighter that knocked the player out.
        Assert.Same(bot, Game.GameCamera.PlayerToFollow);
        Assert.Equal(orbs + 4, Orbs(bot));
    }

    [Fact]
    public void OrbsFillTheBarAndALevelUpGrowsPlayerAndCamera()
    {
        Start();
        StartMatch();
        var effect = Find<Image>("GrowEffect/FloatingText");
        var cam = Game.GameCamera;
        // A prop worth 2 orbs leaves the player one short of the 3 needed for level 1, so the bar
        // is over half full and the grow text is still hidden.
        Run("smash 1", "wait 0.5");
        Assert.Equal(2, Me.OrbsCollector.CurrentOrbsValue);
        Assert.True(Find("OrbsBar/ScaleBar").transform.localScale.x > 0.5f);
        Assert.Equal(0, effect.color.a);
        Run("smash 2");
        // Polls for up to two seconds while the orbs from the second prop fly in.
        for (int i = 0; i < 40 && Me.CurrentLevel == 0; i++) Run("wait 0.05");
        Assert.Equal(1, Me.OrbsCollector.CurrentLevel);
        Assert.Equal(1, effect.color.a);
        float scale = Me.LevelCharacterScale[1];
        // Right after the level-up the body is still smaller than its level-1 scale, so the growth
        // runs over time.
        Assert.True(Me.Character.transform.localScale.x < scale);
        Run("wait 1");
        Assert.Equal(1, Me.CurrentLevel);
        Assert.Equal(scale, Me.Character.transform.localScale.x, 3);
        // After the growth, the camera offset equals its starting offset times the level-1 camera
        // scale.
        Assert.Equal(cam.OriginalOffset * Me.LevelCameraScale[1], cam.CurrentOffset);
    }

    [Fact]
    public void SmashingAPropSendsItsOrbsAndDropsItsParts()
    {
        Start();
        StartMatch();
        var prop = Object.FindObjectsOfType<DestructibleEnvironment>()[0];
        var part = prop.Parts[0].transform;
        float y = part.position.y;
        Run("smash 1");
        Assert.NotNull(Find("ScreenEffects/Broken"));
        // Smashing adds CustomGravity to each part of the prop, and the tested part then falls by
        // more than a unit in half a second.
        Assert.All(prop.Parts, p => Assert.NotNull(p.GetComponent<CustomGravity>()));
        Run("wait 0.5");
        Assert.True(part.position.y < y - 1);
        Assert.Equal(prop.Orbs.OrbsNumber, Me.OrbsCollector.CurrentOrbsValue);
    }

    [Theory, InlineData("revive"), InlineData("skip"), InlineData("expire")]
    public void LeavingTheArenaOpensReviveThatRevivesOrEnds(string way)
    {
        Start();
        StartMatch();
        // A 0.1-second push straight up is enough for the player to roll off the arena.
        Run("stick Joystick 0 1", "wait 0.1", "release Joystick");
        // Polls for up to three seconds for the fall to open the revive screen.
        for (int i = 0; i < 30 && Game.State != State.Revive; i++) Run("wait 0.1");
        Assert.True(Me.IsKnockedOut);
        var timer = Find<Image>("ReviveTimer");
        float fill = timer.fillAmount;
        Run("wait 0.5");
        Assert.True(timer.fillAmount < fill);
        // The skip button is hidden at first; the "skip" case waits 1.6 seconds before tapping it.
        Assert.Null(Find("SkipButton"));
        if (way == "revive")
        {
            Run("tap ReviveButton");
            Assert.Equal(State.Gameplay, Game.State);
            Assert.False(Me.IsKnockedOut);
            Assert.True(Me.Name.gameObject.activeSelf);
            // A revived player is put back at a point inside the arena shape.
            Assert.True(Game.Map.Arena.IsContain(Me.GetPosition()));
            return;
        }
        Run(way == "skip" ? "wait 1.6" : "wait 5");
        // A bot falling during the revive screen leaves the game in Revive, and the player still
        // finishes 4th.
        if (way == "skip") // a bot out after the player leaves the player's place as it fell
        {
            Stand(Game.Players[1], 50);
            Run("wait 0.1");
            Assert.True(Game.Players[1].IsKnockedOut);
            Assert.Equal(State.Revive, Game.State);
            Run("tap SkipButton");
        }
        Assert.Equal(State.Finish, Game.State);
        // The "expire" case waits five seconds and expects the game to reach Finish on its own,
        // with the player in 4th place.
        Assert.Equal("4", Text("PlaceText"));
    }

    [Fact]
    public void WinningBanksTheScoreRanksUpPaysAndReturnsToTitle()
    {
        Start(prefs: () =>
        {
            PlayerPrefs.SetInt("rank_score", 50);
            PlayerPrefs.SetString("last_match_places", "1,1");
        });
        StartMatch();
        // Each pair of hits knocks a bot out, with a second's wait after each knockout, so the
        // player wins with three knockouts.
        Run("hit 2", "hit 2", "wait 1", "hit 3", "hit 3", "wait 1", "hit 4", "hit 4", "wait 1");
        Assert.Equal(State.Finish, Game.State);
        Assert.NotNull(Find("WinScreen"));
        Assert.Equal("1", Text("PlaceText"));
        Assert.Equal("Place 1", Text("PlaceLine/TitleText"));
        Assert.Equal("Knockouts x3", Text("KnockOutsLine/TitleText"));
        Run("wait 2");
        Assert.Equal("+100", Text("PlaceLine/ValueText"));
        Assert.Equal("+60", Text("KnockOutsLine/ValueText"));
        Assert.Equal(2, PlayerPrefs.GetInt("rank"));
        // 50 saved plus 100 for 1st place and 60 for three knockouts is 210; reaching rank 2 uses
        // 100, which leaves 110.
        Assert.Equal(50 + 160 - 100, PlayerPrefs.GetInt("rank_score"));
        Assert.Equal("2", Text("LevelUpPopup/RankText"));
        Me.SetDirection(Vector2.right); // rolling off after the win changes nothing
        Run("wait 6");
        // Rolling off after the win still knocks the player out, but the state stays Finish.
        Assert.True(Me.IsKnockedOut);
        Assert.Equal(State.Finish, Game.State);
        int coins = Game.Coins.GetCurrentValue();
        Run("tap LevelUpPopup/ContinueButton");
        Assert.Equal(coins + Game.Coins.LevelUpReward, PlayerPrefs.GetInt("coins"));
        // The new 1st place is added to the history, and the saved difficulty goes up from the
        // default to 1.
        Assert.Equal("1,1,1", PlayerPrefs.GetString("last_match_places"));
        Assert.Equal(1, PlayerPrefs.GetInt("matches_played"));
        Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
        var old = Game;
        Run("tap WinScreen/ContinueButton", "wait 0.1");
        // Continuing from the win screen resets the scene, so Game is a new manager object.
        Assert.NotSame(old, Game);
        Assert.Equal(State.Title, Game.State);
    }

    [Theory, InlineData(-1), InlineData(0), InlineData(1)]
    public void SavedDifficultyPicksTheBotSet(int difficulty)
    {
        Start(prefs: () => PlayerPrefs.SetInt("difficulty", difficulty));
        var map = Game.Map;
        // Below zero picks the easy bot set, above zero the hard one, and zero the normal one.
        var set = difficulty < 0 ? map.BotPrefabsEasy : difficulty > 0 ? map.BotPrefabsHard : map.BotPrefabs;
        // Spawned bots carry their prefab's name plus the "(Clone)" suffix Unity adds on
        // instantiation.
        Assert.All(Game.Players.Skip(1), p => Assert.Contains(p.name, set.Select(b => b.name + "(Clone)")));
    }

    [Fact]
    public void BotChasesNearestLiveRivalAndBacksOffWithHysteresis()
    {
        Start();
        StartMatch();
        var bot = Game.Players[1].GetComponent<BotBehaviour>();
        var (o, far) = (Game.Players[2], Game.Players[3]);
        // Stops the bot's coroutines so a random retarget cannot change its target during the
        // steps below.
        bot.StopAllCoroutines(); // no random retarget
        // Both other bots are inactive so they stay where they are put, yet the bot still sees
        // them as rivals: it goes on to target o while o is inactive.
        far.gameObject.SetActive(false);
        o.gameObject.SetActive(false);
        BotBehaviour.TargetMode Put(Player p, float dx)
        {
            // Places p at dx along +x from the bot, waits one short step so the bot can
            // re-evaluate, and returns the bot's mode.
            p.Character.position = bot.GetComponent<Player>().GetPosition() + Vector3.right * dx;
            Run("wait 0.04");
            return bot.CurrentTargetMode;
        }
        Stand(bot.GetComponent<Player>(), 0);
        Put(far, -6);
        Put(Me, 3);
        bot.Target = null;
        // o at 2.5 units is nearer than the player at 3 and far at 6, so the bot chases o.
        Assert.Equal(BotBehaviour.TargetMode.MovingTo, Put(o, -2.5f));
        Assert.Same(o, bot.Target);
        o.gameObject.SetActive(true);
        Put(o, 30);
        Assert.True(o.IsKnockedOut);
        // Once o is knocked out the bot drops it, and later ignores it even when it is the nearest
        // fighter.
        Assert.NotSame(o, bot.Target);
        o.gameObject.SetActive(false);
        bot.Target = null;
        Put(o, -1);
        Assert.Same(Me, bot.Target);
        // At 1.5 units the bot backs away and heads toward -x.
        Assert.Equal(BotBehaviour.TargetMode.MovingFrom, Put(Me, 1.5f));
        Assert.True(bot.Direction.x < 0);
        // At 3.5 units it keeps backing away, and only at 6 does it chase again: it uses a
        // different distance to start backing off than to resume the chase.
        Assert.Equal(BotBehaviour.TargetMode.MovingFrom, Put(Me, 3.5f));
        Assert.Equal(BotBehaviour.TargetMode.MovingTo, Put(Me, 6));
        Assert.True(bot.Direction.x > 0);

        // Near the edge, a retreat point off the arena makes the bot drop its target instead of walking off.
        float edge = 0;
        while (Game.Map.Arena.IsContain(new Vector3(edge + 0.5f, 0, 0))) edge += 0.5f;
        // Moves out along +x in half-unit steps to the last point inside, then puts the bot half a
        // unit short of it.
        Stand(bot.GetComponent<Player>(), edge - 0.5f);
        // The player is to the bot's left, so backing away would send the bot off the edge; it
        // drops its target instead and stays in.
        Assert.Equal(BotBehaviour.TargetMode.MovingTo, Put(Me, -1.5f));
        Assert.Null(bot.Target);
        Assert.False(bot.GetComponent<Player>().IsKnockedOut);
    }

    [Fact]
    public void SpawnsKeepPlayerAndBotsOnTheirOwnFreePoints()
    {
        Start();
        var map = Game.Map;
        var points = Object.FindObjectsOfType<SpawnPoint>();
        map.ResetSpawns();
        // Four placements use up the player spawn points, so at least one attempt fails and logs.
        for (int i = 0; i < 4; i++) map.PlaceCurrentPlayer(Me);
        Assert.True(Logged("No available player spawn points"));
        // Afterwards, each point the player may use is occupied and every other point is free.
        Assert.All(points, p => Assert.Equal(p.IsPlayerAvailable(), p.IsOccupied));
        var mine = points.First(p => p.spawnType == SpawnPoint.SpawnType.PlayerOnly);
        var common = points.First(p => p.spawnType == SpawnPoint.SpawnType.Common);
        map.CurrentMapConfig.BotsNumber = 5;
        for (int round = 0; round < 3; round++) // the bots' points are drawn at random
        {
            // Frees every point except one common point before each round.
            foreach (var p in points) p.IsOccupied = p == common;
            var bots = new List<Player>();
            map.SpawnBots(bots);
            // With five bots asked for and one common point taken, only four free bot points
            // remain, so four distinct positions are expected, and the player-only point is never
            // used.
            Assert.Equal(4, bots.Select(b => b.transform.position).Distinct().Count());
            Assert.False(mine.IsOccupied);
        }
        Assert.True(Logged("Not enough spawn points (4) for bots number (5)"));
    }

    [Fact]
    public void OrbLevelUpsModifiersAndLevelArraysPastTheEnd()
    {
        Start();
        var oc = Me.OrbsCollector;
        oc.Gain(10);
        // Ten orbs pass the first threshold of 3 and leave 7.
        Assert.Equal((1, 7), (oc.CurrentLevel, oc.CurrentOrbsValue));
        oc.ApplyModificator(1.5f);
        // A modifier of 1.5 gives 5, 8 and 12, and a later 2 gives 6, 10 and 16 rather than 10, 16
        // and 24: each modifier scales the base thresholds, not the already-scaled ones.
        Assert.Equal(new[] { 5, 8, 12 }, oc.LevelUps);
        oc.ApplyModificator(2);
        Assert.Equal(new[] { 6, 10, 16 }, oc.LevelUps);
        // At level 1 the target is the second threshold, 10.
        Assert.Equal(10, oc.TargetOrbsValue);
        oc.Gain(20);
        oc.Gain(0);
        // 7 + 20 = 27; 27 - 10 leaves 17 at level 2, and 17 - 16 leaves 1 at level 3. Gaining 0
        // changes nothing.
        Assert.Equal((3, 1), (oc.CurrentLevel, oc.CurrentOrbsValue));
        oc.Gain(1000);
        // Level 3 is the last threshold, so even a large gain stops there.
        Assert.Equal(3, oc.CurrentLevel);
        Me.Grow();
        // Grow goes one level past the orb thresholds; speed, hand force, camera scale and body
        // scale then use the last entry of each level array.
        Assert.Equal(4, Me.CurrentLevel);
        Assert.Equal(Me.LevelSpeed.Last(), Me.CurrentSpeed);
        Assert.Equal(Me.LevelHandForce.Last(), Me.Hand.Force);
        Assert.Equal(Me.LevelCameraScale.Last(), Me.GetCameraScale());
        Run("wait 1");
        Assert.Equal(Me.LevelCharacterScale.Last(), Me.Character.transform.localScale.x, 3);
    }

    [Fact]
    public void AClubWithAStartLevelStartsTheOrbCountAtThatLevel()
    {
        Start(prefs: () => PlayerPrefs.SetString("equipped_club", "club_3"));
        var oc = Me.OrbsCollector;
        // With club_3 equipped, both the player and the orb collector start at level 1, with a
        // target of 8.
        Assert.Equal((1, 1, 8), (Me.CurrentLevel, oc.CurrentLevel, oc.TargetOrbsValue));
        oc.Gain(8);
        Assert.Equal(2, Me.CurrentLevel);
    }
}
