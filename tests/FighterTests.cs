/*
 * Drives the fighter game's scripts through the stub engine and checks how fighters move, punch,
 * grab, take damage and look. Each test builds a scene with World's helpers, holds buttons and
 * sets stick axes on Host, steps frames or seconds, then asserts on states, part velocities, tags,
 * health and renderers. The stubs have no gravity and no contact detection, so ground, hits and
 * trigger entries come only from Ground, Hit, Touch and Send, and a velocity's change between two
 * frames is what the scripts did to it that frame. As used here, pad 1's buttons 0 to 5 are jump,
 * duck, lift, taunt, left hand and right hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

// Jobs 14-25: the fighter's controls, the mob, its movement, jumps, hands, contacts, health, targeting and looks.
public class FighterTests
{
	/// <summary>
	/// Loads Arena with the given number of fighters, grounds each one and returns fighter 0, so a
	/// test starts from a standing fighter.
	/// </summary>
	static Player Standing(int players)
	{
		Level("Arena", players);
		for (int i = 0; i < players; i++) Ground(Fighter(i));
		return Fighter(0);
	}

	[Fact]
	public void ThePadStickMovesTheFighterRelativeToTheCamera()
	{
		Player fighter = Standing(2);
		Host.SetAxis("Joy1 Axis 1", 1);
		Host.Frame();
		// The stick's x axis maps to the camera's right flattened onto the ground, so the camera's
		// tilt does not tip the direction; fighter 1 reads another pad and stays still.
		Vector3 right = Camera.main.transform.right;
		Assert.InRange(Vector3.Angle(new Vector3(right.x, 0, right.z), fighter.direction), 0, 0.1f);
		Assert.Equal(Vector3.zero, Fighter(1).direction);
		Host.SetAxis("Joy1 Axis 2", -1);
		Host.Frame();
		Assert.Equal(Player.State.Running, fighter.state);
		// With both axes at full the direction still has length 1, not the square root of 2 that
		// the raw stick would give, and a 0.08 push below is expected to give no direction at all.
		Assert.Equal(1, fighter.direction.magnitude, 4);
		Host.SetAxis("Joy1 Axis 1", 0.08f);
		Host.SetAxis("Joy1 Axis 2", 0);
		Host.Frame();
		Assert.Equal(Vector3.zero, fighter.direction);
	}

	[Theory]
	[InlineData("joystick 1 button 4", true)]
	[InlineData("joystick 1 button 5", false)]
	public void AShortPressPunchesAndALongHoldGrabsAndLiftsWithAction(string button, bool left)
	{
		Player fighter = Standing(1);
		// A 0.1 s press punches without grabbing while a 0.3 s hold grabs, so the switch from
		// punch to grab lies between the two.
		Press(button, 0.1f);
		Assert.True(left ? fighter.leftPunch : fighter.rightPunch);
		Assert.False(fighter.leftGrab || fighter.rightGrab);
		Seconds(1);
		Host.Hold(button);
		Seconds(0.3f);
		Assert.True(left ? fighter.leftGrab : fighter.rightGrab);
		Host.Hold("joystick 1 button 2");
		Host.Frame();
		Assert.True(left ? fighter.leftLift : fighter.rightLift);
		Host.Release(button);
		Host.Frame();
		Assert.False(fighter.leftGrab || fighter.rightGrab || fighter.leftLift || fighter.rightLift || fighter.leftPunch || fighter.rightPunch);
	}

	[Fact]
	public void JumpStartsFromTheGroundOncePerPressAndDuckAndGestureFollowTheirButtons()
	{
		Player fighter = Standing(1);
		Host.Hold("joystick 1 button 0");
		Host.Frame();
		Assert.Equal(Player.State.Jumping, fighter.state);
		Seconds(0.3f);
		// Holding jump through a landing does not jump again; only a release and a fresh press do.
		Ground(fighter);
		Seconds(0.3f);
		Assert.Equal(Player.State.Standing, fighter.state);
		Host.Release("joystick 1 button 0");
		Host.Frame();
		Host.Hold("joystick 1 button 0");
		Host.Frame();
		Assert.Equal(Player.State.Jumping, fighter.state);
		Host.Hold("joystick 1 button 1");
		Host.Hold("joystick 1 button 3");
		Host.Frame();
		Assert.True(fighter.duck && fighter.taunt);
	}

	[Fact]
	public void OnlyPlayersWithinTheCountAndWithLivesJoinAndGiveTheScoreboardTheirColour()
	{
		SceneManager manager = Menu();
		manager.totalPlayers = 3;
		Load("Arena");
		Assert.Equal(new[] { 0, 1, 2 }, GameObject.FindGameObjectsWithTag("Player").Select(o => o.GetComponent<Player>().player).OrderBy(n => n));
		Assert.Equal(new Color(0, 1, 0, 0.8f), manager.guiTextColor[2]);
		// A score of 0 leaves player 1 out of the next load, while the others keep their numbered
		// names.
		manager.score[1] = 0;
		Load("Arena");
		Assert.Equal(new[] { "Player 0", "Player 2" }, GameObject.FindGameObjectsWithTag("Player").Select(o => o.name).OrderBy(n => n));
	}

	[Fact]
	public void OffTheGroundAFighterFallsAndLosesForceAndBackOnTheGroundItStandsAndRecovers()
	{
		Level("Arena", 1);
		Player fighter = Fighter(0);
		// Nothing grounds this fighter, so within 0.6 s it falls; a further second in the air
		// takes its applied force below half of force, and back on the ground it climbs at least
		// 10 within a second but never past force.
		Seconds(0.6f);
		Assert.Equal(Player.State.Falling, fighter.state);
		Assert.False(fighter.onGround);
		Seconds(1);
		Assert.InRange(fighter.applyedForce, 0, fighter.force / 2);
		float force = fighter.applyedForce;
		Ground(fighter);
		Host.Frame();
		Assert.Equal(Player.State.Standing, fighter.state);
		Seconds(1);
		Assert.InRange(fighter.applyedForce, force + 10, fighter.force);
	}

	[Fact]
	public void AStunnedFighterLetsGoAndDropsItsHandsAndADeadOneIsUntagged()
	{
		Player fighter = Standing(1);
		Host.Hold("joystick 1 button 4");
		Seconds(0.3f);
		// A harmful tag set on the hand is expected to go back to Body Part when the stun drops
		// the hands.
		fighter.part["leftHand"].tag = "Body Part (Harmful)";
		// 30 damage is over the stun threshold, which lies between the 8 that leaves a fighter
		// standing and the 20 that stuns in other tests.
		Hit(fighter.part["chest"], 30);
		Host.Frame(2);
		Assert.Equal(Player.State.Stunned, fighter.state);
		Assert.False(fighter.leftGrab);
		Assert.Equal("Body Part", fighter.part["leftHand"].tag);
		Kill(fighter);
		Assert.Equal("Untagged", fighter.tag);
	}

	[Fact]
	public void AMobChasesTheNearerRivalSkipsAStunnedOnePunchesInRangeAndTauntsWhenItIsDead()
	{
		Player rival = Standing(2), other = Fighter(1);
		// The mob, fighter 4, starts 3 units behind the rival on z, so the rival is the nearer
		// target.
		Player mob = Game.Fighter(4, rival.transform.position + new Vector3(0, 0, -3), true);
		Host.Frame();
		Ground(mob);
		Seconds(0.5f);
		Assert.Same(rival, mob.target);
		Assert.InRange(mob.agent.transform.position.z - mob.part["chest"].position.z, 1, 2);
		Assert.InRange(mob.direction.z, 0.9f, 1);
		// Stunning the rival makes it no target, so the mob switches to fighter 1.
		Hit(rival.part["chest"], 30);
		Host.Frame();
		Assert.Same(other, mob.target);
		mob.transform.position = other.transform.position + new Vector3(0, 0, -0.8f);
		Host.Frame(2);
		Assert.True(mob.targetInRange && (mob.leftPunch || mob.rightPunch));
		Assert.False(mob.taunt);
		Kill(other);
		Assert.True(mob.taunt);
		// The rival's 30-point hit stunned it for 3 s, a tenth of the damage, so after these 3 s
		// it is a target again and the taunt stops.
		Seconds(3);
		Assert.Same(rival, mob.target);
		Assert.False(mob.taunt);
	}

	[Fact]
	public void StandingHoldsTheBodyUpAndRunningRollsTheBallFullyOnlyWhenFacingTheInput()
	{
		Player fighter = Standing(2);
		Rigidbody ball = fighter.part["ball"].rigidbody;
		Host.Frame();
		Assert.True(ball.freezeRotation);
		Assert.True(fighter.part["chest"].rigidbody.velocity.y > 0 && ball.velocity.y < 0);
		Host.SetAxis("Joy1 Axis 1", 1);
		Host.SetAxis("Joy2 Axis 2", -1);
		Host.Frame();
		Rigidbody other = Fighter(1).part["ball"].rigidbody;
		Vector3 sideways = ball.angularVelocity, ahead = other.angularVelocity;
		Movement movement = fighter.GetComponent<Movement>();
		HashSet<int> strides = new HashSet<int>();
		for (int i = 0; i < 40; i++)
		{
			Host.Frame();
			strides.Add(movement.leftLimbPosition);
		}
		// Average change of the ball's spin per frame over the 40 frames, with the spin it had
		// before the run subtracted.
		Vector3 roll = (ball.angularVelocity - sideways) / 40;
		Assert.False(ball.freezeRotation);
		// The roll axis is up crossed with the direction: for direction (1, 0, 0) it is (0, 0,
		// -1), the axis a ball turns about to roll along +x.
		Assert.InRange(Vector3.Angle(roll, new Vector3(fighter.direction.z, 0, -fighter.direction.x)), 0, 1);
		// Fighter 0 is pushed sideways to where it faces and spins at a tenth of movementSpeed per
		// step; fighter 1, pushed ahead, gets the full amount.
		Assert.Equal(movement.movementSpeed / 10 * 0.02f, roll.magnitude, 4);
		Assert.Equal(movement.movementSpeed * 0.02f, (other.angularVelocity - ahead).magnitude / 40, 4);
		Assert.Equal(6, strides.Count);
	}

	[Fact]
	public void AJumpLaunchesOnceFromTheGroundAndReachesForAGrabTargetAboveTheHips()
	{
		Player fighter = Standing(2);
		Jump jump = fighter.GetComponent<Jump>();
		Transform hand = fighter.part["leftHand"], target = Fighter(1).part["head"];
		Send(fighter.part["targetFinder"], "OnTriggerEnter", target.collider);
		Seconds(0.3f);
		Assert.Equal(jump.jumpStrength, jump.currentJumpStrength);
		Host.Hold("joystick 1 button 0");
		Host.Frame(2);
		// Two frames after the press the jump strength is spent below half, and 0.3 s later it is
		// full again while the fighter still counts as jumping.
		Assert.InRange(jump.currentJumpStrength, 0, jump.jumpStrength / 2);
		Seconds(0.3f);
		Assert.Equal(Player.State.Jumping, fighter.state);
		Assert.Equal(jump.jumpStrength, jump.currentJumpStrength);
		Vector3 reach = hand.rigidbody.velocity;
		Host.Frame();
		// The hand's push in the next frame points within a degree at the target head, the reach
		// toward a grab target above the hips.
		Assert.InRange(Vector3.Angle(hand.rigidbody.velocity - reach, target.position - hand.position), 0, 1);
	}

	[Fact]
	public void FallingKeepsAirControlOnTheHipsAlone()
	{
		Level("Arena", 1);
		Player fighter = Fighter(0);
		Seconds(1.2f);
		Host.SetAxis("Joy1 Axis 1", 1);
		Host.Frame();
		Vector3 hips = fighter.part["hips"].rigidbody.velocity, chest = fighter.part["chest"].rigidbody.velocity;
		Host.Frame();
		Vector3 push = fighter.part["hips"].rigidbody.velocity - hips;
		Assert.Equal(Player.State.Falling, fighter.state);
		// The push is direction times airSpeed over the hips' mass, and with no gravity in the
		// stubs the chest's unchanged velocity shows that only the hips are steered.
		Assert.Equal(fighter.direction * fighter.GetComponent<Jump>().airSpeed / fighter.part["hips"].rigidbody.mass, push);
		Assert.Equal(chest, fighter.part["chest"].rigidbody.velocity);
	}

	[Fact]
	public void APunchWindsUpStrikesHarmfulAtItsTargetOrAheadAndResets()
	{
		Player fighter = Standing(2);
		Transform hand = fighter.part["leftHand"];
		Press("joystick 1 button 4");
		Host.Frame();
		Assert.True(fighter.part["leftForarm"].rigidbody.velocity.z < 0);
		Seconds(0.2f);
		// Wind-up first draws the forearm back along -z; 0.2 s in the hand is harmful and the next
		// frame drives it forward by more than 1 along z.
		Assert.Equal("Body Part (Harmful)", hand.tag);
		Vector3 aimed = hand.rigidbody.velocity;
		Host.Frame();
		Assert.True((hand.rigidbody.velocity - aimed).z > 1);
		Seconds(0.4f);
		Assert.Equal("Body Part", hand.tag);
		Assert.False(fighter.leftPunch);
		// With a head in the target finder, the second punch's strike points at that head instead
		// of straight ahead.
		Send(fighter.part["targetFinder"], "OnTriggerEnter", Fighter(1).part["head"].collider);
		Press("joystick 1 button 4");
		Seconds(0.24f);
		aimed = hand.rigidbody.velocity;
		Host.Frame();
		Vector3 strike = hand.rigidbody.velocity - aimed;
		Assert.InRange(Vector3.Angle(strike, Fighter(1).part["head"].position - hand.position), 0, 1);
	}

	[Fact]
	public void AGrabHoldsWithAHingeAtAStaminaCostLiftsAndLetsGo()
	{
		Player fighter = Standing(1);
		HealthAndStamina stats = fighter.GetComponent<HealthAndStamina>();
		Transform hand = fighter.part["leftHand"];
		Host.Hold("joystick 1 button 4");
		Seconds(0.3f);
		GameObject bar = Body("Bar", hand.position);
		Touch(hand, bar.collider, new Vector3(1, 0, 0), Vector3.zero);
		HingeJoint hinge = hand.GetComponent<HingeJoint>();
		Assert.Same(bar.rigidbody, hinge.connectedBody);
		Assert.Equal(150, hinge.breakForce);
		stats.stamina = 50;
		Host.Frame();
		// Over one frame of holding, stamina goes from 50 to 50.9, the net of regeneration and the
		// grab's cost.
		Assert.Equal(50.9f, stats.stamina, 2);
		Host.Hold("joystick 1 button 2");
		Host.Frame();
		float rise = hand.rigidbody.velocity.y;
		Host.Frame();
		// Lifting with one hand adds 10 to the hand's upward velocity each frame, and at stamina 1
		// the hinge is gone within two frames.
		Assert.Equal(10, hand.rigidbody.velocity.y - rise, 3);
		stats.stamina = 1;
		Host.Frame(2);
		Assert.Null(hand.GetComponent<HingeJoint>());
	}

	[Fact]
	public void BothHandsLiftTwiceAsHardAndATauntRaisesTheHands()
	{
		Player fighter = Standing(1);
		GameObject bar = Body("Bar", Vector3.zero);
		Host.Hold("joystick 1 button 4");
		Host.Hold("joystick 1 button 5");
		Seconds(0.3f);
		foreach (string hand in new[] { "leftHand", "rightHand" }) Touch(fighter.part[hand], bar.collider, new Vector3(1, 0, 0), Vector3.zero);
		Host.Hold("joystick 1 button 2");
		Host.Frame();
		float rise = fighter.part["rightHand"].rigidbody.velocity.y;
		Host.Frame();
		// Two hands lift twice as hard: 20 per frame against one hand's 10 in the previous test.
		Assert.Equal(20, fighter.part["rightHand"].rigidbody.velocity.y - rise, 3);
		Host.Release("joystick 1 button 4");
		Host.Release("joystick 1 button 5");
		Host.Hold("joystick 1 button 3");
		Host.Frame(2);
		float up = fighter.part["leftHand"].rigidbody.velocity.y;
		Host.Frame();
		Assert.True(fighter.part["leftHand"].rigidbody.velocity.y - up > 1);
	}

	[Fact]
	public void FeetOnSceneryGroundTheFighterAndOtherHitsHurtBySpeedMassAndTags()
	{
		Level("Arena", 1);
		Player fighter = Fighter(0);
		HealthAndStamina stats = fighter.GetComponent<HealthAndStamina>();
		Ground(fighter);
		Assert.True(fighter.leftLegOnGround && fighter.rightLegOnGround && fighter.ballOnGround);
		Touch(fighter.part["chest"], Named("Floor").collider, Vector3.up, Vector3.zero);
		Assert.False(fighter.canJump);
		GameObject rock = Body("Rock", new Vector3(0, 50, 0));
		rock.rigidbody.mass = 100;
		// Damage from the rock, as the expected health shows: none at a relative speed of 15, 16
		// on the chest at 16 (100 to 84) and double, 32, on the head (84 to 52).
		Touch(fighter.part["chest"], rock.collider, new Vector3(1, 0, 0), new Vector3(15, 0, 0));
		Assert.Equal(100, stats.health);
		Touch(fighter.part["chest"], rock.collider, new Vector3(1, 0, 0), new Vector3(16, 0, 0));
		Assert.Equal(84, stats.health);
		Touch(fighter.part["head"], rock.collider, new Vector3(1, 0, 0), new Vector3(16, 0, 0));
		Assert.Equal(52, stats.health);
		rock.tag = "Prop (Harmful)";
		rock.rigidbody.mass = 50;
		// A harmful-tagged prop hurts even at speed 2: 10 damage with mass 50 (52 to 42).
		Touch(fighter.part["chest"], rock.collider, new Vector3(1, 0, 0), new Vector3(2, 0, 0));
		Assert.Equal(42, stats.health);
		GameObject wall = Game.Make("Wall", Vector3.zero);
		// A wall with a collider and no rigidbody does no harm at 0.5, while 16 leaves health at
		// 0.
		Touch(fighter.part["chest"], wall.AddComponent<Collider>(), new Vector3(1, 0, 0), new Vector3(0.5f, 0, 0));
		Assert.Equal(42, stats.health);
		Touch(fighter.part["chest"], wall.collider, new Vector3(1, 0, 0), new Vector3(16, 0, 0));
		Assert.Equal(0, stats.health);
	}

	[Fact]
	public void OtherFightersAreNoGroundAndTheBallLeavingLeavesTheRightFootStanding()
	{
		Player fighter = Standing(2);
		Collider floor = Named("Floor").collider;
		// The left leg leaves the floor and touches another fighter's chest, which is not ground,
		// and the ball leaves too; the right foot alone keeps the fighter standing.
		Touch(fighter.part["leftLeg"], floor, Vector3.up, Vector3.zero, "OnCollisionExit");
		Touch(fighter.part["leftLeg"], Fighter(1).part["chest"].collider, Vector3.up, Vector3.zero);
		Touch(fighter.part["ball"], floor, Vector3.up, Vector3.zero, "OnCollisionExit");
		Seconds(0.6f);
		Assert.False(fighter.leftLegOnGround || fighter.ballOnGround);
		Assert.True(fighter.rightLegOnGround);
		Assert.Equal(Player.State.Standing, fighter.state);
	}

	[Fact]
	public void HitsOverTheThresholdStunForATenthOfTheDamageInSecondsAtMostMaxStunTime()
	{
		Player fighter = Standing(1);
		// 20 damage stuns for 2 s, a tenth of it: still stunned at 1.9 s and standing by 2.1 s.
		Hit(fighter.part["chest"], 20);
		Seconds(1.9f);
		Assert.Equal(Player.State.Stunned, fighter.state);
		Seconds(0.2f);
		Assert.Equal(Player.State.Standing, fighter.state);
		// 60 damage would give 6 s, but the fighter stands by 3.1 s, so maxStunTime lies between
		// 2.9 and 3.1 s.
		Hit(fighter.part["chest"], 60);
		Seconds(2.9f);
		Assert.Equal(Player.State.Stunned, fighter.state);
		Seconds(0.2f);
		Assert.Equal(Player.State.Standing, fighter.state);
	}

	[Fact]
	public void AtZeroHealthAFighterThatCanDieDiesOnceAndCostsOneLifeElseIsStunned()
	{
		Player fighter = Standing(2);
		HealthAndStamina stats = fighter.GetComponent<HealthAndStamina>();
		stats.stunSound = new[] { Host.Clip("stun", 1) };
		stats.deathSound = new[] { Host.Clip("death", 1) };
		Hit(fighter.part["chest"], 200);
		Host.Frame();
		Assert.Equal(Player.State.Stunned, fighter.state);
		Assert.True(Named("stun").audio.isPlaying);
		stats.canDie = true;
		Hit(fighter.part["chest"], 200);
		// A second hit on the dead fighter must not kill it again: one death sound object, and
		// fighter 0's score ends one below fighter 1's.
		Hit(fighter.part["chest"], 200);
		Assert.Equal(Player.State.Dead, fighter.state);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "death"));
		Assert.Equal(new[] { 1, 2 }, Manager.score);
	}

	[Fact]
	public void SmallHitsHurtAndShutTheEyesAndHealthAndStaminaRegenerate()
	{
		Player fighter = Standing(1);
		HealthAndStamina stats = fighter.GetComponent<HealthAndStamina>();
		Host.Frame(5);
		Hit(fighter.part["chest"], 8);
		Assert.Equal(92, stats.health);
		Assert.Equal(0.1f, stats.blink.eye);
		Assert.True(Named("hurt").audio.isPlaying);
		Seconds(1);
		// 92 climbs to about 97 in one second, some 5 health per second, and stamina is expected
		// to match it.
		Assert.Equal(97, stats.health, 1);
		Assert.Equal(stats.health, stats.stamina);
		Assert.Equal(Player.State.Standing, fighter.state);
	}

	[Fact]
	public void TheNearestPartInFrontBecomesTheTargetWithWeakPointsFirst()
	{
		Player fighter = Standing(2);
		Player other = Fighter(1);
		Targeting targeting = fighter.part["targetFinder"].GetComponent<Targeting>();
		// The own hand is never chosen, and a chest is a grab target but no punch target.
		Send(targeting, "OnTriggerEnter", other.part["chest"].collider);
		Send(targeting, "OnTriggerEnter", fighter.part["leftHand"].collider);
		Host.Frame();
		Assert.Same(other.part["chest"].gameObject, targeting.grabTarget);
		Assert.Null(targeting.punchTarget);
		Send(targeting, "OnTriggerEnter", other.part["head"].collider);
		Host.Frame();
		Assert.Same(other.part["head"].gameObject, targeting.punchTarget);
		Assert.Same(other.part["head"].gameObject, targeting.grabTarget);
		// An arm 0.05 nearer than the head does not take the grab target from it, since weak
		// points come first.
		GameObject nearer = Body("Arm", other.part["head"].position + new Vector3(-0.05f, 0, 0));
		nearer.tag = "Body Part";
		Send(targeting, "OnTriggerEnter", nearer.collider);
		Host.Frame();
		Assert.Same(other.part["head"].gameObject, targeting.grabTarget);
		Send(targeting, "OnTriggerExit", nearer.collider);
		Send(targeting, "OnTriggerExit", other.part["head"].collider);
		Send(targeting, "OnTriggerExit", other.part["chest"].collider);
		// A prop 1 unit behind the head stays in targetsInSphere but is no target, as it is not in
		// front.
		GameObject behind = Body("Crate", fighter.part["head"].position + new Vector3(0, 0, -1));
		behind.tag = "Prop";
		Send(targeting, "OnTriggerEnter", behind.collider);
		Host.Frame();
		Assert.Null(targeting.grabTarget);
		Assert.Single(targeting.targetsInSphere);
	}

	[Fact]
	public void StatusBarsShowOnADropInTheirColoursFadeAfterASecondAndAHalfAndHideOnDeath()
	{
		Player fighter = Standing(1);
		HealthAndStamina stats = fighter.GetComponent<HealthAndStamina>();
		Renderer health = fighter.transform.Find("healthBar").renderer, stamina = fighter.transform.Find("staminaBar").renderer;
		Host.Frame();
		Assert.False(health.enabled || stamina.enabled);
		stats.stamina = 0;
		Host.Frame();
		Assert.True(health.enabled && stamina.enabled);
		// Full health shows green at half alpha, and an empty stamina bar has almost no blue.
		Assert.Equal(new Color(0, 1, 0, 0.5f), health.material.color);
		Assert.InRange(stamina.material.color.b, 0, 0.05f);
		Hit(fighter.part["chest"], 50);
		Host.Frame();
		// Red is one less health over 100, so at 50 health it is 0.5.
		Assert.Equal(1 - stats.health / 100, health.material.color.r, 4);
		Seconds(2.3f);
		Assert.True(health.enabled);
		Seconds(0.3f);
		Assert.False(health.enabled || stamina.enabled);
		Hit(fighter.part["chest"], 5);
		Host.Frame();
		Kill(fighter);
		Assert.False(health.enabled || stamina.enabled);
	}

	[Fact]
	public void EyesBlinkAtRandomAndStayShutWhileStunnedOrDead()
	{
		Player fighter = Standing(1);
		Transform eyes = fighter.part["head"].FindChild("eyes");
		// Mathf.Clamp(y, 0, least) keeps the smallest scale seen so far: with least 0.5, a frame
		// at 0.3 gives 0.3 and one at 0.8 gives 0.5.
		float least = 1;
		for (int i = 0; i < 550; i++)
		{
			Host.Frame();
			least = Mathf.Clamp(eyes.localScale.y, 0, least);
		}
		// Over 550 frames the eyes must close at least to 0.5 at random, but never below 0.1.
		Assert.InRange(least, 0.1f, 0.5f);
		Hit(fighter.part["chest"], 30);
		Seconds(0.5f);
		Assert.Equal(0.1f, eyes.localScale.y);
		Kill(fighter);
		Assert.Equal(0.1f, eyes.localScale.y);
	}

	[Fact]
	public void ChildMeshesBecomeOneMeshWithAllBonesAndEachPartsUvsInItsOwnRectangle()
	{
		Host.Reset();
		GameObject body = Game.Make("Body", new Vector3(0, 0, 3));
		for (int i = 0; i < 3; i++)
		{
			SkinnedMeshRenderer skin = Game.Make("part" + i, new Vector3(i, 0, 0), body.transform).AddComponent<SkinnedMeshRenderer>();
			Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
			skin.sharedMesh = new Mesh { vertices = new Vector3[3], uv = uv, boneWeights = new BoneWeight[3] };
			skin.bones = new[] { skin.transform };
			// Reading material gives the renderer its own material; the first two parts get a
			// 64-wide texture, the third none.
			if (i < 2) skin.material.mainTexture = new Texture2D(64, 64);
		}
		body.AddComponent<SkinnedMeshCombiner>();
		Host.Frame(2);
		SkinnedMeshRenderer combined = body.GetComponent<SkinnedMeshRenderer>();
		Mesh mesh = combined.sharedMesh;
		// Each part's three vertices come out at its x of 0, 1 or 2, each bound to its own part's
		// bone.
		Assert.Equal(new[] { 0f, 0, 0, 1, 1, 1, 2, 2, 2 }, mesh.vertices.Select(v => v.x));
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 2, 2, 2 }, mesh.boneWeights.Select(w => w.boneIndex0));
		Assert.Equal(3, combined.bones.Length);
		Assert.Equal(3, mesh.bindposes.Length);
		// Skinned, each vertex stands where its part stood.
		for (int j = 0; j < 9; j++)
		{
			int bone = mesh.boneWeights[j].boneIndex0;
			// Bone matrix times bindpose brings each vertex back to where its part stood, world
			// (0, 0, 3) to (2, 0, 3).
			Assert.Equal(new Vector3(j / 3, 0, 3), (combined.bones[bone].localToWorldMatrix * mesh.bindposes[bone]).MultiplyPoint(mesh.vertices[j]));
		}
		// Uvs times the atlas width of 129: part 0 spans 0 to 64, part 1 64 to 128 and the
		// textureless part 2 a one-pixel strip, 128 to 129.
		Assert.Equal(new[] { 0f, 64, 64, 64, 128, 128, 128, 129, 129 }, mesh.uv.Select(u => (float)System.Math.Round(u.x * 129, 3)));
		Assert.Equal(129, combined.sharedMaterial.mainTexture.width);
		// A destroyed child still in the list compares equal to null, so Find returns null whether
		// the part was removed or destroyed.
		Assert.Null(body.transform.Find("part0"));
	}

	[Fact]
	public void MassOffsetSetsTheCentreOfMassAtStart()
	{
		Host.Reset();
		GameObject limb = Body("Limb", Vector3.zero);
		limb.AddComponent<MassOffset>().newCenterOfMass = new Vector3(0, -0.5f, 0);
		Host.Frame();
		Assert.Equal(new Vector3(0, -0.5f, 0), limb.rigidbody.centerOfMass);
	}
}
