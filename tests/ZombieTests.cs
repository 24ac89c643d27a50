/*
 * Zombies in the Game scene: chasing and eating, death and respawn, names, crimes and looks, and
 * the rules under them: target choice, dead marks, name sort, the catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Some tests start the Game scene and step it with Play.Wait and Engine.Frame, then check zombie
/// targets, deaths, respawns, name boards and looks. One test only starts the scene to read a name
/// file written on the fly.
/// </summary>
[TestFixture]
public class ZombieTests
{
    /// <summary>
    /// The first three names in each array switch to their team's meat. The fourth, the chaser,
    /// keeps to the player; tests select it with Take(3) or by name.
    /// </summary>
    static readonly string[] RedZombies = { "RedZombie0", "RedZombie1", "RedZombie2", "RedPlayerChaseZombie3" };
    static readonly string[] BlueZombies = { "BlueZombie0", "BlueZombie1", "BlueZombie2", "BluePlayerChaseZombie3" };

    /// <summary>
    /// Notes the zombies whose Forward the animator plays as 0 this frame, in a StopWander zone or not.
    /// </summary>
    class HaltWatch : MonoBehaviour
    {
        /// <summary>
        /// Names are appended every frame, so a zombie that stands still shows up many times. Tests
        /// only check whether each list is empty.
        /// </summary>
        public readonly List<string> inZone = new List<string>();
        public readonly List<string> elsewhere = new List<string>();

        void Update()
        {
            Bounds[] zones = FindObjectsOfType<StopWander>().Select(z => z.GetComponent<Collider>().bounds).ToArray();
            // Forward is compared with exactly 0, so a zombie that is merely slowing down is not
            // counted.
            foreach (AICharacterControl zombie in FindObjectsOfType<AICharacterControl>().Where(z => z.m_Animator.GetFloat("Forward") == 0))
            {
                // Bounds is a struct, so Expand widens only the lambda's copy, by 0.01 in size.
                // The stored zone bounds do not grow each time, and colliders that just touch a
                // zone still count as inside.
                bool touching = zombie.GetComponents<Collider>().Any(c => zones.Any(z => { z.Expand(0.01f); return z.Intersects(c.bounds); }));
                (touching ? inZone : elsewhere).Add(zombie.name);
            }
        }
    }

    static GameObject TargetOf(string zombie)
    {
        Transform target = Play.Find<AICharacterControl>(zombie).target;
        // Null when the zombie has no target, so SameAs checks fail rather than throw.
        return target == null ? null : target.gameObject;
    }

    static float Apart(GameObject a, GameObject b)
    {
        Vector3 d = a.transform.position - b.transform.position;
        // The distance is measured on the ground plane only. A difference of (3, 5, 4) gives 5,
        // whatever the height.
        return new Vector2(d.x, d.z).magnitude;
    }

    static bool Dead(GameObject player)
    {
        return player.GetComponent<ThirdPersonUserControl>().dead;
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        // Assumes 60 frames a second. The condition is checked before each frame and once after
        // the last, so 12 s is 720 frames and up to 721 checks, returning true at the first
        // success.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (done())
            {
                return true;
            }
            Engine.Frame();
        }
        return done();
    }

    static string Look(GameObject player)
    {
        SkinnedMeshRenderer body = player.transform.Find("PlayerCharacterMorph").GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer pads = player.transform.Find("ShoulderPads").GetComponent<SkinnedMeshRenderer>();
        Material skin = body.sharedMaterials[0];
        // The look is a fingerprint made of four body/pads blend-shape weight pairs, the skin
        // colour and the main and detail texture names. A missing texture adds an empty name
        // through ?., and two looks are equal only if every part matches.
        return string.Join(" ", Enumerable.Range(0, 4).Select(i => body.GetBlendShapeWeight(i) + "/" + pads.GetBlendShapeWeight(i)))
            + " " + skin.color + " " + skin.mainTexture?.name + " " + skin.GetTexture("_DetailAlbedoMap")?.name;
    }

    static string Text(string name)
    {
        return Play.Find<Text>(name).text;
    }

    static int PuddlesUnder(GameObject player)
    {
        // Only puddles within 0.01 of the player on the ground plane count, so puddles from other
        // spots are ignored.
        return UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name.StartsWith("BloodPuddle") && Apart(r.gameObject, player) < 0.01f);
    }

    static int Heard(string clip, string on)
    {
        // Entries in Play.sounds end in " on " plus the object that played them. This counts the
        // entries holding the clip name that came from that one object.
        return Play.sounds.Count(s => s.Contains(clip) && s.EndsWith(" on " + on));
    }

    [Test]
    public void ZombiesChaseTheirPlayerThenTheNewestMeatEatItAndHaltInStopWanderZones()
    {
        Play.Start("Game");
        GameObject red = Play.Find("RedPlayer_P1");
        GameObject blue = Play.Find("BluePlayer_P2");
        Play.Wait(0.05f);
        // The watcher is added 0.05 s in, before the zombies get going, so it sees every halt from
        // then on.
        HaltWatch watch = new GameObject("HaltWatch").AddComponent<HaltWatch>();
        Play.Wait(2.5f);

        // Eight ground distances: red's four zombies to red, then blue's four to blue.
        Func<float[]> gaps = () => RedZombies.Select(z => Apart(Play.Find(z), red)).Concat(BlueZombies.Select(z => Apart(Play.Find(z), blue))).ToArray();
        float[] before = gaps();
        Play.Wait(1f);
        // Over one second, each of the eight distances shrinks by more than 0.5.
        Assert.That(gaps().Zip(before, (now, then) => then - now), Has.All.GreaterThan(0.5f), "each zombie closes in on its player");

        // Throw toward the meat wall, and step aside.
        Play.Do("axis Throw_Vertical_P1 1", "axis Fire_P1 -1", "wait 0.6", "axis Fire_P1 0", "wait 0.6", "axis Throw_Vertical_P1 0");
        Assert.That(Play.Find<Image>("MeatP1_4").enabled, "the counter shows the meat thrown");
        GameObject meat = Play.Find("MeatRed(Clone)");
        // After the throw, red's three wanderers target the chunk, the red chaser keeps to red,
        // and every blue zombie keeps to blue.
        Assert.That(RedZombies.Take(3).Select(TargetOf), Has.All.SameAs(meat));
        Assert.That(TargetOf("RedPlayerChaseZombie3"), Is.SameAs(red));
        Assert.That(BlueZombies.Select(TargetOf), Has.All.SameAs(blue));
        Play.WalkTo("P1", red, new Vector3(4, 0, -12));
        Assert.That(meat.GetComponent<Rigidbody>().velocity.magnitude, Is.LessThan(0.01f), "the meat comes to rest");
        // The resting chunk is pushed at 5 units/s toward +x and must still be short of x = 11
        // after 0.2 s.
        meat.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        Play.Wait(0.2f);
        Assert.That(meat.transform.position.x, Is.LessThan(11f), "the meat wall keeps meat in");

        string eater = null;
        Assert.That(RunUntil(() =>
        {
            // The first red zombie seen Eating within 1.2 of the chunk is kept through ??. The
            // meat != null check comes first because reading a destroyed chunk's transform would
            // throw.
            eater = eater ?? RedZombies.FirstOrDefault(z => Play.Find<Animator>(z).GetCurrentAnimatorStateInfo(0).IsName("Eating")
                && meat != null && Apart(Play.Find(z), meat) < 1.2f);
            return meat == null;
        }, 16f), "the meat is eaten");
        Assert.That(eater, Is.Not.Null, "a zombie at the meat ate it");
        // One more frame lets the counter show the eaten chunk as returned.
        Engine.Frame();
        Assert.That(Play.Find<Image>("MeatP1_4").enabled, Is.False, "the meat is back on the counter");

        Assert.That(watch.inZone, Is.Not.Empty, "a zombie walking into a StopWander zone halts");
        Assert.That(watch.elsewhere, Is.Empty, "no zombie halts outside the zones");
    }

    [Test]
    public void ACaughtPlayerDiesRespawnsInHisCageAsSomeoneNewAndIsChasedAgain()
    {
        Play.Start("Game");
        GameObject red = Play.Find("RedPlayer_P1");
        TeamData team = UnityEngine.Object.FindObjectOfType<TeamData>();
        Play.Wait(2f);
        // Name, crime and look are captured before the death so the respawn can be compared
        // against them.
        string name = Text("RedPlayerName"), crime = Text("RedPlayerCrime"), look = Look(red);

        Assert.That(RunUntil(() => Dead(red), 12f), "a zombie kills the player");
        // Exactly one death scream from red, plus at least one shout from the zombie audio object.
        Assert.That(Heard("DeathScream", "RedPlayer_P1"), Is.EqualTo(1), "scream");
        Assert.That(Heard("zombieShout", "ZombieAudio"), Is.GreaterThan(0));
        Assert.That(red.transform.Find("PS_bloodSplat_01/splat").GetComponent<ParticleSystem>().isPlaying, "blood");
        Assert.That(PuddlesUnder(red), Is.EqualTo(1), "a puddle");

        GameObject cage = Play.Find("RedCage");
        // Within 3 s the dead player is back within 0.1 of the red cage.
        Assert.That(RunUntil(() => Apart(red, cage) < 0.1f, 3f), "back in the cage");
        Play.Wait(0.1f);
        Assert.That(Heard("bloodSpray", "BloodSplashRed"), Is.GreaterThan(0));
        Assert.That(Text("RedPlayerName"), Is.Not.EqualTo(name));
        Assert.That(Text("RedPlayerCrime"), Is.Not.EqualTo(crime));
        Assert.That(Look(red), Is.Not.EqualTo(look));
        // RedTeam now holds two players: the first marked deseased, the new one not.
        Assert.That(team.RedTeam.Select(p => p.deseased), Is.EqualTo(new[] { true, false }), "the first one marked dead");

        Assert.That(RunUntil(() => Apart(red, cage) > 0.1f, 3f));
        // The clock starts when the player leaves the cage. The second catch must come more than
        // 1.5 s later.
        float leftCage = Time.time;
        Assert.That(RunUntil(() => !Dead(red), 3f), "alive again");
        // He ends up within 0.6 of RedPlayerStart, and the cage's OpenInterior flag is off again.
        Assert.That(Apart(red, Play.Find("RedPlayerStart")), Is.LessThan(0.6f), "walked out of the cage");
        Assert.That(Play.Find<Animator>("RedCage").GetBool("OpenInterior"), Is.False, "the cage shut behind him");
        Play.Wait(0.1f);
        Assert.That(RedZombies.Select(TargetOf), Has.All.SameAs(red), "chased again");
        Assert.That(RunUntil(() => Dead(red), 6f), "and caught again");
        Assert.That(Time.time - leftCage, Is.GreaterThan(1.5f), "after a hold of 1.5 s outside the cage");
        Assert.That(Play.Heard("playerDeath"), "the announcer calls a death");
    }

    [Test]
    public void BoardsShowANameOfTheMorphsSexAndAShippedCrimeAndAReloadKeepsTheLook()
    {
        // Seed 3 for the run. The assertions below rely on it giving one player of sex 1 and one
        // of another sex.
        Play.Start("Game", 3);
        Play.Wait(0.1f);
        // Each resource is split on '\n'. First-name lines carry the sex marker, as in "Zoe,F,".
        string[] firstNames = ((TextAsset)Resources.Load("FirstNames")).text.Split('\n');
        string[] lastNames = ((TextAsset)Resources.Load("LastNames")).text.Split('\n');
        string[] crimes = ((TextAsset)Resources.Load("Crimes")).text.Split('\n');
        var sexes = new List<int>();
        foreach (string colour in new[] { "Red", "Blue" })
        {
            GameObject player = Play.Find(colour == "Red" ? "RedPlayer_P1" : "BluePlayer_P2");
            int sex = player.GetComponentInChildren<SetMorph>().sex;
            sexes.Add(sex);
            string[] name = Text(colour + "PlayerName").Split(' ');
            // The board's first word plus ",F," for sex 1 or ",M," otherwise must be a whole line
            // of the first-name file.
            Assert.That(firstNames, Has.Member(name[0] + (sex == 1 ? ",F," : ",M,")), colour + " first name of sex " + sex);
            // Everything after the first word is joined back together, so a last name with spaces
            // still matches its line.
            Assert.That(lastNames, Has.Member(string.Join(" ", name.Skip(1))), colour + " last name");
            Assert.That(Text(colour + "PlayerCrime"), Does.StartWith("Crime: "));
            // The crime board reads "Crime: " followed by a line of the crimes file.
            Assert.That(crimes, Has.Member(Text(colour + "PlayerCrime").Substring("Crime: ".Length)), colour + " crime");
        }
        Assert.That(sexes, Has.Member(1).And.Some.Not.EqualTo(1), "the seed gives one woman and one man");

        GameObject before = Play.Find("RedPlayer_P1");
        string look = Look(before), board = Text("RedPlayerName");
        // This key chord reloads Game. The new red player must be a new object that carries the
        // old look and name.
        Play.Do("key LeftControl LeftAlt R", "wait 0.1");
        Assert.That(Play.Find("RedPlayer_P1"), Is.Not.SameAs(before), "Game reloaded");
        Assert.That(Look(Play.Find("RedPlayer_P1")), Is.EqualTo(look), "the new red character takes the red look");
        Assert.That(Text("RedPlayerName"), Is.EqualTo(board));
        TeamData team = UnityEngine.Object.FindObjectOfType<TeamData>();
        // One player on each team after the reload: reloading enlisted no one new.
        Assert.That(new[] { team.RedTeam.Count, team.BlueTeam.Count }, Is.EqualTo(new[] { 1, 1 }), "no new convicts");
    }

    [Test]
    public void ZombiesAimAtThePlayerTheNewestOwnMeatOrTheWanderTarget()
    {
        Play.Start("Game");
        GameObject red = Play.Find("RedPlayer_P1"), blue = Play.Find("BluePlayer_P2");
        ZombieTargets targets = red.GetComponent<ZombieTargets>();
        Play.Wait(3.2f);
        Assert.That(RedZombies.Select(TargetOf), Has.All.SameAs(red));

        // Each chunk is a fresh copy of a ThrowMeat prefab placed at (x, 0.3, -14).
        Func<GameObject, float, GameObject> drop = (prefab, x) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0.3f, -14), Quaternion.identity);
        GameObject older = drop(red.GetComponent<ThrowMeat>().meat, -3), newer = drop(red.GetComponent<ThrowMeat>().meat, 3);
        GameObject blueMeat = drop(blue.GetComponent<ThrowMeat>().meat, 0);
        // Only the two red chunks are registered, older first. The three red wanderers then go for
        // the later one, at x = 3.
        targets.AddMeat(older);
        targets.AddMeat(newer);
        Engine.Frame();
        Assert.That(RedZombies.Take(3).Select(TargetOf), Has.All.SameAs(newer), "the newest meat");
        Assert.That(TargetOf("RedPlayerChaseZombie3"), Is.SameAs(red), "the chaser keeps to the player");

        // InstantRemove leaves the blue chunk alone but destroys red's own, sending the wanderers
        // back to the older one.
        targets.InstantRemove(blueMeat);
        targets.InstantRemove(newer);
        Engine.Frame();
        Assert.That(blueMeat != null, "the other colour's meat is left");
        Assert.That(newer == null, "own meat is removed");
        Assert.That(RedZombies.Take(3).Select(TargetOf), Has.All.SameAs(older), "back to the older meat");
        targets.InstantRemove(older);
        Engine.Frame();
        Assert.That(RedZombies.Select(TargetOf), Has.All.SameAs(red), "back to the player");

        // With the player removed, all four red zombies take the red wander target, and blue's
        // zombies stay on blue.
        targets.InstantRemovePlayer(red);
        Play.Wait(0.1f);
        Assert.That(RedZombies.Select(TargetOf), Has.All.SameAs(Play.Find("RedWanderTarget")), "wander while he is gone");
        Assert.That(BlueZombies.Select(TargetOf), Has.All.SameAs(blue));

        GameObject ball = Play.Find("Ball");
        // Moving the ball onto the blue goal counts as a goal, after which blue's zombies wander
        // too.
        ball.transform.position = Play.Find("GoalBlue").transform.position;
        Play.Wait(0.1f);
        Assert.That(BlueZombies.Select(TargetOf), Has.All.SameAs(Play.Find("BlueWanderTarget")), "wander after a goal");
    }

    [Test]
    public void TeamDataMarksOnlyTheTeamsPreviousPlayerDead()
    {
        Play.Start("Game");
        Play.Wait(0.1f);
        TeamData team = UnityEngine.Object.FindObjectOfType<TeamData>();
        // Adding a red player from a SetMorph marks only the red player before it deseased, and
        // the board shows the new one.
        team.AddPlayer(TeamData.Teams.Red, Play.Find("RedPlayer_P1").GetComponentInChildren<SetMorph>());
        Assert.That(team.RedTeam.Select(p => p.deseased), Is.EqualTo(new[] { true, false }));
        Assert.That(team.BlueTeam.Select(p => p.deseased), Is.EqualTo(new[] { false }), "the other team untouched");
        Assert.That(Text("RedPlayerName"), Is.EqualTo(team.RedTeam[1].firstName + " " + team.RedTeam[1].lastName), "the board shows the new one");

        var given = new PlayerData();
        // A player made directly with GeneratePlayer and added to Blue marks no one and is
        // appended last.
        given.GeneratePlayer(null, "Given", "Player", "Testing");
        team.AddPlayer(TeamData.Teams.Blue, given);
        Assert.That(team.BlueTeam.Select(p => p.deseased), Is.EqualTo(new[] { false, false }), "a given player marks no one");
        Assert.That(team.BlueTeam.Last(), Is.SameAs(given));
    }

    [Test]
    public void FirstNamesAreSortedBySexMarkerAndUnmarkedLinesSkipped()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "ZombieTestsFirstNames.txt");
        // The lines are parsed as follows. "Zoe,F," and "Ivy,F,x" are female, so text after the
        // second comma is allowed. "Fred,M," and "Leo,M," are male, the last one with no trailing
        // newline. "name,sex,", the blank line, lowercase "Rex,m," and comma-less "Mo F M" are all
        // dropped.
        File.WriteAllText(file, "Zoe,F,\nFred,M,\nname,sex,\n\nIvy,F,x\nRex,m,\nMo F M\nLeo,M,");
        try
        {
            Play.Start("Game");
            PlayerNamesAndCrimes names = new GameObject("Names").AddComponent<PlayerNamesAndCrimes>();
            // The file name is set before the frame runs the new component, so it reads the test
            // file rather than its default.
            Kit.Set(names, "firstNameFile", "ZombieTestsFirstNames");
            Engine.Frame();
            Assert.That(names.listFemaleFirstNames, Is.EqualTo(new[] { "Zoe", "Ivy" }));
            Assert.That(names.listMaleFirstNames, Is.EqualTo(new[] { "Fred", "Leo" }));
        }
        finally
        {
            // The file is deleted even when an assertion fails, so no later run loads it.
            File.Delete(file);
        }
    }

    [Test]
    public void ACatchNeedsAHoldOfOneAndAHalfSecondsSparesARollerAndKillsOnce()
    {
        Play.Start("Game");
        GameObject red = Play.Find("RedPlayer_P1");
        Play.Wait(2.5f);
        GameObject left = Play.Find("RedZombie0"), right = Play.Find("RedZombie1");
        // Each frame puts red's zombies 0.9 in front of and behind the player along z, so he stays
        // held however he moves.
        Func<int, bool> hold = frames =>
        {
            for (int frame = 0; frame < frames; frame++)
            {
                left.transform.position = red.transform.position + new Vector3(0, 0, -0.9f);
                right.transform.position = red.transform.position + new Vector3(0, 0, 0.9f);
                Engine.Frame();
            }
            return Dead(red);
        };
        // 84 frames is 1.4 s at 60 per second, short of the 1.5 s a catch needs.
        Assert.That(hold(84), Is.False, "held 1.4 s");
        Play.Do("press Roll_P1");
        // After 24 more frames, 1.8 s in all, the roll is still marked invincable, so he lives on.
        Assert.That(hold(24), Is.False, "held 1.8 s, but rolling");
        Assert.That(red.GetComponent<ThirdPersonCharacter>().invincable, "still rolling");
        // 24 further frames, 2.2 s in all, kill him once the roll is over. The single scream and
        // single puddle show the kill happens only once while he is still held.
        Assert.That(hold(24), "caught once the roll ends");
        Play.Wait(0.2f);
        Assert.That(Heard("DeathScream", "RedPlayer_P1"), Is.EqualTo(1), "one scream");
        Assert.That(PuddlesUnder(red), Is.EqualTo(1), "one puddle");
    }
}
