/*
 * The players in the Game scene: moving, jumping and rolling, punching, throwing meat and the life
 * of a thrown chunk, driven from the pads; then the rules those rest on (meat counter bounds, throw
 * power and area, punch and roll cooldowns, pause).
 */
using System.Globalization;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every test starts the Game scene through StartGame and drives player one with Play.Do scripts of
/// "axis", "press" and "wait" steps. It then reads the results from components, animator states, UI
/// images and the sounds Play has heard.
/// </summary>
[TestFixture]
public class PlayerTests
{
    /// <summary>
    /// StartGame sets this field, so it stays null in any test that reads it before calling
    /// StartGame.
    /// </summary>
    GameObject red;

    // The Game scene, with the players walked out of their cages.
    void StartGame()
    {
        Play.Start("Game");
        // The later assertions rely on this head start: stick right turning the player toward -z,
        // and throws leaving from open ground.
        Play.Wait(2.5f);
        red = Play.Find("RedPlayer_P1");
    }

    static bool Spent(int meat)
    {
        // An enabled MeatP1_n image marks an empty slot. With n meats left, images 0 to n-1 are
        // off and n to 4 are on: five meats show none, and one throw turns on image 4 only.
        return Play.Find<Image>("MeatP1_" + meat).enabled;
    }

    // Holds the fire trigger for a moment, then lets the throw animation run.
    static void Throw(float hold = 0.1f)
    {
        // The trigger reads as held at -1. The hold is formatted with the invariant culture so the
        // script gets "0.1" and not "0,1" under a comma locale. The closing 0.5 s wait covers the
        // gap between release and the chunk appearing.
        Play.Do("axis Fire_P1 -1", "wait " + hold.ToString(CultureInfo.InvariantCulture), "axis Fire_P1 0", "wait 0.5");
    }

    [Test]
    public void StickTurnsAndMovesThePlayerAndJumpLeavesTheGroundAndLands()
    {
        StartGame();
        Animator animator = red.GetComponent<Animator>();
        Vector3 start = red.transform.position;

        // Out of the cage the player faces -x; stick right (-z) is a left turn.
        Play.Do("axis Horizontal_P1 1", "wait 0.03");
        // Only 0.03 s in, the Turn parameter must already be below -0.3, so turning starts before
        // the player walks anywhere.
        Assert.That(animator.GetFloat("Turn"), Is.LessThan(-0.3f), "turning toward the stick");
        Play.Do("wait 0.6");
        Assert.That(animator.GetFloat("Forward"), Is.GreaterThan(0.5f));
        Play.Do("axis Horizontal_P1 0");
        Assert.That(red.transform.forward.z, Is.LessThan(-0.9f), "facing stick right, -z");
        // After about 0.6 s of stick the player has moved more than one unit toward -z.
        Assert.That(red.transform.position.z, Is.LessThan(start.z - 1f));
        Vector3 ring = Play.Find("Ring_P1").transform.position;
        // The ring has to sit exactly under the player on the ground plane; its height is not
        // compared.
        Assert.That(new Vector2(ring.x, ring.z), Is.EqualTo(new Vector2(red.transform.position.x, red.transform.position.z)));
        // The canvas rides 0.01 above the player's feet, so it follows jumps and ground height.
        Assert.That(Play.Find("PlayerCanvas_P1").transform.position.y, Is.EqualTo(red.transform.position.y + 0.01f).Within(1e-4f));

        // 0.3 s after the press the player is above 1 unit and off the ground. After another 1.5 s
        // he is back within 0.05 of y = 0 with OnGround set.
        Play.Do("wait 0.3", "press Jump_P1", "wait 0.3");
        Assert.That(red.transform.position.y, Is.GreaterThan(1f));
        Assert.That(animator.GetBool("OnGround"), Is.False);
        Play.Do("wait 1.5");
        Assert.That(red.transform.position.y, Is.EqualTo(0f).Within(0.05f));
        Assert.That(animator.GetBool("OnGround"), Is.True);
    }

    [Test]
    public void PunchOnTheOtherPlayerPlaysTheHitSoundAndStunsThem()
    {
        StartGame();
        GameObject blue = Play.Find("BluePlayer_P2");
        // The target is 0.8 units on blue's -z side, with a 0.2 tolerance, close enough for the
        // punch to connect. WalkTo's result tells whether red got there.
        Assert.That(Play.WalkTo("P1", red, blue.transform.position - new Vector3(0, 0, 0.8f), 0.2f), "red reached blue");

        Play.Do("press Punch_P1", "wait 0.05");
        Assert.That(red.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch"));
        // canPunch turns false as soon as the punch starts, not when it lands.
        Assert.That(red.GetComponent<Punch>().canPunch, Is.False, "cooling down");
        // The hit sound and blue's GotPunched state show up 0.35 s after the press.
        Play.Do("wait 0.3");
        Assert.That(Play.Heard("punchHit"), "hit sound");
        Assert.That(blue.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GotPunched"));

        // Stunned: blue's stick does nothing until the stun wears off.
        Vector3 stunned = blue.transform.position;
        // Blue's stick is pushed during the stun, and he must stay within 0.1 units of where he
        // was.
        Play.Do("axis Vertical_P2 1", "wait 0.4");
        Assert.That(Vector3.Distance(blue.transform.position, stunned), Is.LessThan(0.1f));
        Play.Do("wait 0.8");
        // By about 1.55 s after the punch the stun is over, and the same held stick moves blue
        // more than 0.5 toward +x.
        Assert.That(blue.transform.position.x, Is.GreaterThan(stunned.x + 0.5f), "moves again after the stun");
        Assert.That(Play.Heard("punchMiss"), Is.False);
    }

    [Test]
    public void ReleasedFireThrowsMeatAlongTheStickAndSpendsOne()
    {
        StartGame();
        Play.Do("axis Throw_Horizontal_P1 1", "axis Fire_P1 -1", "wait 0.3");
        Assert.That(Play.Find<Slider>("ThrowPower_P1").value, Is.EqualTo(0.3f).Within(0.05f), "power shows the hold");
        // Nothing spawns while the trigger is held; the throw only comes after release.
        Assert.That(GameObject.Find("MeatRed(Clone)"), Is.Null);

        Play.Do("axis Fire_P1 0", "wait 0.5");
        Vector3 flight = Play.Find("MeatRed(Clone)").GetComponent<Rigidbody>().velocity;
        // A centred stick throws straight up (see the next test), so a stick right held during the
        // throw must give a speed over 10 toward -z and almost none along x.
        Assert.That(flight.z, Is.LessThan(-10f), "stick right throws toward -z");
        Assert.That(Mathf.Abs(flight.x), Is.LessThan(0.1f));
        // Image 4 on and image 3 off means exactly one of the five meats is spent.
        Assert.That(Spent(4) && !Spent(3), "one meat spent");
    }

    [Test]
    public void ThrownMeatLandsAndItsPlayerPicksItUpAfterTheDelay()
    {
        StartGame();
        Throw();    // stick centred: straight up, landing in front of the player
        GameObject meat = Play.Find("MeatRed(Clone)");
        KillMeatOverTime life = meat.GetComponent<KillMeatOverTime>();
        // 0.8 s after the throw the chunk lies below 0.4 but cannot be picked up yet. After
        // another 0.8 s it can.
        Play.Do("wait 0.8");
        Assert.That(life.meatGrounded && meat.transform.position.y < 0.4f, "landed");
        Assert.That(life.meatPickupable, Is.False);
        Assert.That(Spent(4));

        Play.Do("wait 0.8");
        Assert.That(life.meatPickupable);
        // WalkTo's result is ignored here; the asserts that follow show whether the pickup
        // happened.
        Play.WalkTo("P1", red, meat.transform.position, 0.2f, 1f);
        Play.Do("wait 0.1");
        // Unity overloads == so that a destroyed object compares equal to null. This assertion
        // therefore checks that the pickup destroyed the chunk.
        Assert.That(meat == null, "picked up");
        Assert.That(Spent(4), Is.False, "back on the counter");
        Assert.That(red.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PickUp"));
    }

    [Test]
    public void MeatCounterStaysBetweenNoneAndFiveAndNoMeatThrowsNothing()
    {
        StartGame();
        MeatCounter counter = Play.Find<MeatCounter>("GameController");
        // Both players start with five meats, so this extra increase must leave every slot of both
        // counters full.
        counter.IncreaseP1Meat();
        counter.IncreaseP2Meat();
        Play.Do("wait 0.05");
        for (int i = 0; i < 5; i++)
        {
            Assert.That(Spent(i) || Play.Find<Image>("MeatP2_" + i).enabled, Is.False, "never above five");
        }

        // The counter goes 5, 4, 3, 2, 1, 0. The out-of-meat check before the sixth decrease still
        // reads false at zero. Only taking from none, the sixth decrease, sets it.
        for (int i = 0; i < 6; i++)
        {
            Assert.That(counter.Player1OutOfMeat || counter.Player2OutOfMeat, Is.False, "not out while meat is left");
            counter.DecreaseP1Meat();
            counter.DecreaseP2Meat();
        }
        Assert.That(counter.Player1OutOfMeat && counter.Player2OutOfMeat, "out when taking from none");
        // One meat after none: the out flag clears, image 0 turns off and image 1 stays on.
        // Spent(0) is player one, who still has none.
        counter.IncreaseP2Meat();
        Play.Do("wait 0.05");
        Assert.That(counter.Player2OutOfMeat, Is.False);
        Assert.That(Play.Find<Image>("MeatP2_0").enabled, Is.False, "one, not below none");
        Assert.That(Play.Find<Image>("MeatP2_1").enabled && Spent(0));

        // Player one goes up by one and straight back to none before the throw.
        counter.IncreaseP1Meat();
        counter.DecreaseP1Meat();
        Throw();
        // Throwing with no meat spawns nothing, leaves slot 0 empty and reports player one out.
        Assert.That(GameObject.Find("MeatRed(Clone)"), Is.Null, "no meat, no throw");
        Assert.That(counter.Player1OutOfMeat && Spent(0));
    }

    [Test]
    public void ThrowPowerFollowsTheHoldAndNoThrowStartsOutsideTheArena()
    {
        StartGame();
        // A 0.02 s tap with the stick right, timed from the release.
        Play.Do("axis Throw_Horizontal_P1 1", "axis Fire_P1 -1", "wait 0.02", "axis Fire_P1 0");
        float pressed = Time.time;
        // Single frames are stepped for up to 1 s until the chunk appears, so held is the gap
        // between release and spawn.
        while (GameObject.Find("MeatRed(Clone)") == null && Time.time < pressed + 1f)
        {
            Engine.Frame();
        }
        GameObject tapped = Play.Find("MeatRed(Clone)");
        float held = Time.time - pressed;
        Assert.That(held, Is.LessThan(0.5f));
        Assert.That(held, Is.GreaterThan(0.15f));
        // The -z speed must match 24 times the gap, within 0.2. A 0.25 s gap gives 6, twice the
        // share of the 12 that a full 0.6 s hold gives.
        Assert.That(-tapped.GetComponent<Rigidbody>().velocity.z, Is.EqualTo(24f * held).Within(0.2f), "a medium hold counts double");
        // The rename lets the next Play.Find("MeatRed(Clone)") return the new chunk and not this
        // one.
        tapped.name = "Tapped";

        Throw(0.6f);
        // A 0.6 s hold caps at exactly 12 toward -z.
        Assert.That(Play.Find("MeatRed(Clone)").GetComponent<Rigidbody>().velocity.z, Is.EqualTo(-12f).Within(0.01f), "full power");

        Play.Do("axis Throw_Horizontal_P1 0");
        // x = 11.5 lies past the arena's edge. The stick is centred first so the walk is not mixed
        // with throw aiming.
        Assert.That(Play.WalkTo("P1", red, new Vector3(11.5f, 0, red.transform.position.z), 0.2f), "past the arena's edge");
        Throw();
        Assert.That(red.GetComponent<ThrowMeat>().waitingToThrow, Is.False);
        // Slots 3 and 4 are still the only ones spent from the two earlier throws, so this throw
        // took no meat.
        Assert.That(Spent(2), Is.False, "still two spent");

        MeatThrowIndicator indicator = Play.Find<MeatThrowIndicator>("ThrowIndicator_P1");
        // The indicator's type is switched at run time. With the stick right it must settle at a
        // local z-rotation of about 0 within 0.05 s.
        indicator.currentType = MeatThrowIndicator.Types.Follow_And_Rotate;
        Play.Do("axis Throw_Horizontal_P1 1", "wait 0.05");
        Assert.That(indicator.transform.localEulerAngles.z, Is.EqualTo(0f).Within(0.5f), "follow and rotate turns in play");
    }

    [Test]
    public void MissedPunchPlaysTheMissSoundAndPunchWaitsForTheCooldown()
    {
        StartGame();
        Animator animator = red.GetComponent<Animator>();
        Punch punch = red.GetComponent<Punch>();
        // Nothing is in reach, so 0.65 s after the press the miss sound has played and the
        // cooldown is still running.
        Play.Do("press Punch_P1", "wait 0.65");
        Assert.That(Play.Heard("punchMiss"), "miss sound");
        Assert.That(punch.canPunch, Is.False);
        // A second press at 0.65 s must not start the Punch state.
        Play.Do("press Punch_P1", "wait 0.05");
        Assert.That(animator.GetCurrentAnimatorStateInfo(0).IsName("Punch"), Is.False, "no punch on cooldown");

        Play.Do("wait 0.15");
        // canPunch is back by 0.85 s after the first press, so the cooldown ends between 0.65 s
        // and 0.85 s.
        Assert.That(punch.canPunch, "cooldown over after punchDelay");
        Play.Do("press Punch_P1", "wait 0.05");
        Assert.That(animator.GetCurrentAnimatorStateInfo(0).IsName("Punch"));
    }

    [Test]
    public void RollHalvesTheCapsuleAndWaitsForTheDodgeCooldown()
    {
        StartGame();
        CapsuleCollider capsule = red.GetComponent<CapsuleCollider>();
        ParticleSystem dust = red.transform.Find("PS_RollDust").GetComponent<ParticleSystem>();
        Image indicator = Play.Find<Image>("DodgeCooldown_P1");
        float lowest = capsule.height;
        Play.Do("press Roll_P1");
        // The squashed capsule lasts only a moment, so the lowest height is tracked frame by frame
        // over six frames.
        for (int frame = 0; frame < 6; frame++)
        {
            Engine.Frame();
            lowest = Mathf.Min(lowest, capsule.height);
        }
        Assert.That(lowest, Is.EqualTo(0.9f).Within(1e-4f), "capsule halved");
        int emitted = dust.particleCount;
        // One roll's dust burst leaves 250 to 300 particles. The later checks compare against this
        // count to tell whether a second roll fired.
        Assert.That(emitted, Is.InRange(250, 300));
        Assert.That(indicator.fillAmount, Is.GreaterThan(0.9f), "cooldown shown");

        Play.Do("wait 0.5", "press Roll_P1", "wait 0.1");
        Assert.That(dust.particleCount, Is.EqualTo(emitted), "no roll on cooldown");
        // About 0.6 s after the roll the cooldown image has drained from above 0.9 to between 0.6
        // and 0.75.
        Assert.That(indicator.fillAmount, Is.InRange(0.6f, 0.75f));

        // About 2.1 s after the first roll, a press rolls again and adds dust.
        Play.Do("wait 1.5", "press Roll_P1", "wait 0.1");
        Assert.That(dust.particleCount, Is.GreaterThan(emitted), "rolls again");
    }

    [Test]
    public void NothingMovesWhilePaused()
    {
        StartGame();
        Vector3 position = red.transform.position;
        Quaternion facing = red.transform.rotation;
        // Stick, roll and jump are all given during the pause, and none of them may move or turn
        // the player.
        Play.Do("press Pause_P1", "wait 0.05", "axis Horizontal_P1 1", "press Roll_P1", "press Jump_P1", "wait 0.5");
        Assert.That(Vector3.Distance(red.transform.position, position), Is.LessThan(1e-4f));
        Assert.That(red.transform.rotation, Is.EqualTo(facing));
        // The roll pressed during the pause has started no dodge cooldown.
        Assert.That(Play.Find<DodgeIndicator>("DodgeIndicator_P1").onCooldown, Is.False);

        Play.Do("press Pause_P1", "wait 0.3");
        // The stick is still held right from before the pause, so resuming moves the player over
        // 0.3 toward -z within 0.3 s.
        Assert.That(red.transform.position.z, Is.LessThan(position.z - 0.3f), "moves once resumed");
    }

    [Test]
    public void MeatDissolvesWhenAskedAndBurnsInAFiringGoal()
    {
        StartGame();
        Throw();
        KillMeatOverTime first = Play.Find<KillMeatOverTime>("MeatRed(Clone)");
        Renderer look = first.GetComponent<Renderer>();
        // The dissolve coroutine is started straight on the chunk, without waiting for its own
        // lifetime.
        first.StartCoroutine(first.dissolveMeat());
        Play.Do("wait 0.5");
        // The shared material's _customTime counts up about one per second: 0.5 after 0.5 s. The
        // chunk is gone by 1.1 s.
        Assert.That(look.sharedMaterial.GetFloat("_customTime"), Is.EqualTo(0.5f).Within(0.05f));
        Play.Do("wait 0.6");
        Assert.That(first == null, "dissolved");

        Throw();
        GameObject meat = Play.Find("MeatRed(Clone)");
        // The chunk is moved to z = -14.5 and stopped so it lies still there when GoalRed fires.
        meat.transform.position = new Vector3(0, 0.25f, -14.5f);
        meat.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Play.Do("wait 0.1");
        // The dissolved chunk was not returned, so with this one two slots are spent. Burning this
        // one frees slot 3 again.
        Assert.That(Spent(3), "two spent");
        Play.Find<FireEffectStopZombies>("GoalRed").FireFire();
        Play.Do("wait 0.1");
        Assert.That(meat == null, "burnt");
        Assert.That(Spent(3), Is.False, "back on the counter");
        ParticleSystem fire = Play.Find("NetRed").GetComponentInChildren<ParticleSystem>();
        Assert.That(fire.isPlaying);

        Play.Do("wait 1");
        Assert.That(fire.isPlaying, Is.False);
        // The fire stops within a second, and the net's material alpha has risen to 1.
        Assert.That(Play.Find<Renderer>("NetRed").sharedMaterial.color.a, Is.EqualTo(1f).Within(1e-4f), "soot faded in");
    }
}
