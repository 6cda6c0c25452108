/*
 * Tests for the level components, each run against a freshly reset host, either through Level or
 * through Host.Reset. A test builds objects with Game.Make, Body or a level, fills in a
 * component's public fields, and drives it with Send, Touch, Host.Frame and Seconds. It then
 * checks positions, velocities, component states or printed output. Several tests step one frame
 * before the first message and compare values between single frames, so they depend on the order
 * of those calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

// Jobs 26-45: the level objects, built as a level would hold them, with the engine's contacts and triggers.
public class LevelTests
{
	/// <summary>
	/// Matches names exactly among objects tagged "Untagged", so spawned copies must be looked up
	/// by their clone name, such as "Car(Clone)". Callers index the result, so they rely on the
	/// order FindGameObjectsWithTag returns.
	/// </summary>
	static GameObject[] All(string name) { return GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name).ToArray(); }

	/// <summary>
	/// Fighter 0's chest is in the zone and fighter 1 only has its target finder there. Death must
	/// come after 0.9 s but by 1.1 s, and the score array must then read 1 and 2.
	/// </summary>
	[Fact]
	public void TheKillZoneKillsAPlayersBodyAfterItsDelayButNotItsTargetFinder()
	{
		Level("Arena", 2);
		Player body = Fighter(0), finder = Fighter(1);
		Send(Named("Kill Zone").transform, "OnTriggerStay", body.part["chest"].collider);
		Send(Named("Kill Zone").transform, "OnTriggerStay", finder.part["targetFinder"].collider);
		Seconds(0.9f);
		Assert.NotEqual(Player.State.Dead, body.state);
		Seconds(0.2f);
		Assert.Equal(Player.State.Dead, body.state);
		Assert.NotEqual(Player.State.Dead, finder.state);
		Assert.Equal(new[] { 1, 2 }, Manager.score);
	}

	/// <summary>
	/// The first player's head and chest both enter, yet exactly two copies must appear. This shows
	/// a second entry by the same player adds no copy.
	/// </summary>
	[Fact]
	public void RespawnReplacesPlayersOneAndTwoWithNewCopiesAtTheirSpawnPointsAtMostOnceASecond()
	{
		Level("Arena", 3);
		Player one = Fighter(1), two = Fighter(2);
		Respawn zone = Game.Make("Respawn", Vector3.zero).AddComponent<Respawn>();
		zone.p1 = Game.FighterPrefab(1);
		zone.p2 = Game.FighterPrefab(2);
		zone.spawnPointA = Game.Make("Spawn A", new Vector3(5, 0, 5)).transform;
		zone.spawnPointB = Game.Make("Spawn B", new Vector3(-5, 0, 5)).transform;
		Send(zone, "OnTriggerEnter", one.part["chest"].collider);
		Send(zone, "OnTriggerEnter", one.part["head"].collider);
		Send(zone, "OnTriggerEnter", two.part["chest"].collider);
		Host.Frame();
		// Only components whose player number is above zero are kept, sorted so index 0 is player
		// 1 and index 1 is player 2.
		Player[] copies = GameObject.FindGameObjectsWithTag("Player").Select(o => o.GetComponent<Player>()).Where(p => p.player > 0).OrderBy(p => p.player).ToArray();
		// Unity's overloaded == makes a destroyed component compare equal to null, so this checks
		// both originals were removed.
		Assert.True(one == null && two == null);
		Assert.Equal(new[] { "Player 1", "Player 2" }, copies.Select(p => p.name));
		Assert.Equal(new Vector3(5, 0, 5), copies[0].transform.position);
		Assert.Equal(new Vector3(-5, 0, 5), copies[1].transform.position);
		// After waiting more than a second, a new entry must destroy the copy again.
		Seconds(1.1f);
		Send(zone, "OnTriggerEnter", copies[0].part["chest"].collider);
		Host.Frame();
		Assert.True(copies[0] == null);
	}

	/// <summary>
	/// The crate entering first must not start a reload; only the player's leg does. The reload
	/// lands between 0.9 s and 1.1 s after that entry.
	/// </summary>
	[Fact]
	public void AWarpZoneReloadsTheLevelWhenAPlayerEnters()
	{
		Level("Arena", 1);
		Player player = Fighter(0);
		GameObject warp = Game.Make("Warp", Vector3.zero);
		warp.AddComponent<WarpZone>();
		Send(warp.transform, "OnTriggerEnter", Body("Crate", Vector3.zero).collider);
		Send(warp.transform, "OnTriggerEnter", player.part["leftLeg"].collider);
		Seconds(0.9f);
		Assert.False(player == null);
		Seconds(0.2f);
		Assert.True(player == null);
	}

	/// <summary>
	/// A head entering must not start the lift even after 2.5 s.
	/// </summary>
	[Fact]
	public void ALiftStartsTwoSecondsAfterAChestButNotAHeadEntersTravelsTenSecondsEachWayAndPushesTheDoors()
	{
		Host.Reset();
		Lift lift = Body("Lift", Vector3.zero).AddComponent<Lift>();
		lift.endPosition = new Vector3(0, 10, 0);
		lift.lowerDoorLeft = Body("Lower Left", Vector3.zero);
		lift.lowerDoorRight = Body("Lower Right", Vector3.zero);
		lift.upperDoorLeft = Body("Upper Left", Vector3.zero);
		lift.upperDoorRight = Body("Upper Right", Vector3.zero);
		Host.Frame();
		Send(lift, "OnTriggerEnter", Body("head", Vector3.zero).collider);
		Seconds(2.5f);
		Assert.Equal(0, lift.transform.position.y);
		Collider chest = Body("chest", Vector3.zero).collider;
		Send(lift, "OnTriggerEnter", chest);
		// With the 2 s delay and 10 s of travel over 10 units, 7.0 s after the chest entry the
		// lift has moved for 5 s and should be near y = 5.
		Seconds(1.9f);
		Assert.Equal(0, lift.transform.position.y);
		Seconds(5.1f);
		Assert.InRange(lift.transform.position.y, 4.5f, 5.5f);
		// By 14.5 s after the chest entry, travel has ended exactly at the end position of 10.
		Seconds(7.5f);
		Assert.Equal(10, lift.transform.position.y);
		// At the top, each frame must add (100, 0, 0) to the upper left door's velocity.
		Vector3 door = lift.upperDoorLeft.rigidbody.velocity;
		Host.Frame();
		Assert.Equal(new Vector3(100, 0, 0), lift.upperDoorLeft.rigidbody.velocity - door);
		// Leaving and re-entering restarts it, and 2 s of delay plus 10 s of travel bring it back
		// down to 0 by 12.1 s.
		Send(lift, "OnTriggerExit", chest);
		Send(lift, "OnTriggerEnter", chest);
		Seconds(12.1f);
		Assert.Equal(0, lift.transform.position.y);
	}

	/// <summary>
	/// After the touch the target moves 1 unit a second toward x = 10, so it is near 5 at 5 s. It
	/// is exactly 10 with the switch collider off at 10.1 s, and back at 0 with the collider on by
	/// 21.1 s.
	/// </summary>
	[Fact]
	public void ATrackSwitchTurnsItsTargetOutOverTenSecondsAndBackTwentySecondsLater()
	{
		Host.Reset();
		TrackChange track = Body("Switch", Vector3.zero).AddComponent<TrackChange>();
		track.target = Body("Points", Vector3.zero);
		track.endPosition = new Vector3(10, 0, 0);
		Host.Frame();
		Touch(track.transform, Body("Train", Vector3.zero).collider, Vector3.up, Vector3.zero);
		Seconds(5);
		Assert.InRange(track.target.transform.position.x, 4.8f, 5.2f);
		Seconds(5.1f);
		Assert.Equal(10, track.target.transform.position.x);
		Assert.False(track.collider.enabled);
		Seconds(11);
		Assert.Equal(0, track.target.transform.position.x);
		Assert.True(track.collider.enabled);
	}

	/// <summary>
	/// Both carts start at the origin. After one frame cart A must be moving toward negative x and
	/// cart B toward positive x.
	/// </summary>
	[Fact]
	public void TrainCartsArePressedTogetherAndPushedApartForTenSecondsAtAStop()
	{
		Host.Reset();
		TrainStop train = Game.Make("Train", Vector3.zero).AddComponent<TrainStop>();
		train.trainCartA = Body("Cart A", Vector3.zero);
		train.trainCartB = Body("Cart B", Vector3.zero);
		Host.Frame();
		Assert.True(train.trainCartA.rigidbody.velocity.x < 0 && train.trainCartB.rigidbody.velocity.x > 0);
		// The stop entry must make cart A's x velocity rise each frame, and after 10 s it must
		// fall again.
		Send(train, "OnTriggerEnter", Body("Train Stop", Vector3.zero).collider);
		Vector3 cart = train.trainCartA.rigidbody.velocity;
		Host.Frame();
		Assert.True(train.trainCartA.rigidbody.velocity.x > cart.x);
		Seconds(10.1f);
		cart = train.trainCartA.rigidbody.velocity;
		Host.Frame();
		Assert.True(train.trainCartA.rigidbody.velocity.x < cart.x);
	}

	[Fact]
	public void TheRoadLoopsTheSpawnerPlacesCarsBothWaysAndCarsGoPastTheEnd()
	{
		// The road starts 0.05 short of leftSide 10 and moves toward +x. After one frame it must
		// have wrapped to rightSide, -10.
		Host.Reset();
		Road road = Body("Road", new Vector3(9.95f, 0, 0)).AddComponent<Road>();
		road.speed = 5;
		road.direction = new Vector3(1, 0, 0);
		road.leftSide = 10;
		road.rightSide = -10;
		GameObject car = Host.Prefab(() => Body("Car", Vector3.zero));
		RoadSpawnObjectMover mover = car.AddComponent<RoadSpawnObjectMover>();
		mover.speed = 50;
		mover.direction = new Vector3(1, 0, 0);
		mover.leftSide = 1000;
		RoadSpawnObject spawner = Game.Make("Spawner", Vector3.zero).AddComponent<RoadSpawnObject>();
		spawner.prefab = car;
		spawner.minSpawnDelay = 1;
		spawner.maxSpawnDelay = 2;
		Host.Frame();
		Assert.Equal(-10, road.transform.position.x);
		// Three cars exist after a single frame. Both the first car's x and the gap to the second
		// must fall in 100..200, and every car must face along ±z.
		GameObject[] cars = All("Car(Clone)");
		Assert.Equal(3, cars.Length);
		Assert.InRange(cars[0].transform.position.x, 100, 200);
		Assert.InRange(cars[1].transform.position.x - cars[0].transform.position.x, 100, 200);
		Assert.All(cars, c => Assert.Equal(1, System.Math.Abs(c.transform.forward.z), 3));
		// About 2 s later there are one or two more cars.
		Seconds(2.1f);
		Assert.InRange(All("Car(Clone)").Length, 4, 5);
		// After 20 more seconds the second car must be gone.
		Seconds(20);
		Assert.DoesNotContain(cars[1], All("Car(Clone)"));
	}

	/// <summary>
	/// Clicking launches the crate for triggerTimer. The test expects a z velocity of 50, five
	/// times the force of 10, a second later.
	/// </summary>
	[Fact]
	public void ALaunchPadLaunchesItsTargetForItsTimeOnATouchOrAClick()
	{
		Host.Reset();
		LaunchPadController pad = Body("Pad", Vector3.zero).AddComponent<LaunchPadController>();
		pad.target = Body("Crate", Vector3.zero).rigidbody;
		pad.force = 10;
		pad.triggerTimer = 0.09f;
		Send(pad, "OnMouseDown");
		Seconds(1);
		Assert.Equal(new Vector3(0, 0, 50), pad.target.velocity);
		// torqueMode is set after the contact is sent but before time passes. The launch then
		// shows up as angular velocity (0, 0, 50), and the pad itself must be moving down.
		Touch(pad.transform, Body("Ball", Vector3.zero).collider, Vector3.up, Vector3.zero, "OnCollisionStay");
		pad.torqueMode = true;
		Seconds(1);
		Assert.Equal(new Vector3(0, 0, 50), pad.target.angularVelocity);
		Assert.True(pad.rigidbody.velocity.y < 0);
	}

	/// <summary>
	/// Only the object tagged "Prop" moves to movePoint; one tagged "Body Part" stays at the
	/// origin.
	/// </summary>
	[Fact]
	public void ATeleporterMovesPropsToItsPointAndLeavesOthers()
	{
		Host.Reset();
		Teleporter teleporter = Body("Teleporter", Vector3.zero).AddComponent<Teleporter>();
		teleporter.movePoint = new Vector3(0, 5, 0);
		GameObject prop = Body("Crate", Vector3.zero), limb = Body("arm", Vector3.zero);
		prop.tag = "Prop";
		limb.tag = "Body Part";
		Touch(teleporter.transform, prop.collider, Vector3.up, Vector3.zero);
		Touch(teleporter.transform, limb.collider, Vector3.up, Vector3.zero);
		Assert.Equal(new Vector3(0, 5, 0), prop.transform.position);
		Assert.Equal(Vector3.zero, limb.transform.position);
	}

	/// <summary>
	/// The reed has a bare collider, and the drowned body is destroyed before any frame, so
	/// stepping must cope with both.
	/// </summary>
	[Fact]
	public void WaterPushesTheBodiesInsideEveryStep()
	{
		Host.Reset();
		Water water = Game.Make("Water", Vector3.zero).AddComponent<Water>();
		water.forceDirection = new Vector3(0, 1, 0);
		GameObject swimmer = Body("Swimmer", Vector3.zero);
		Send(water, "OnTriggerEnter", swimmer.collider);
		Send(water, "OnTriggerEnter", Game.Make("Reed", Vector3.zero).AddComponent<Collider>());
		GameObject drowned = Body("Drowned", Vector3.zero);
		Send(water, "OnTriggerEnter", drowned.collider);
		GameObject.Destroy(drowned);
		// Three frames inside with force (0, 1, 0) give the swimmer a y velocity of 3. The three
		// frames after exit must add nothing, and the area list must end empty.
		Host.Frame(3);
		Send(water, "OnTriggerExit", swimmer.collider);
		Host.Frame(3);
		Assert.Equal(new Vector3(0, 3, 0), swimmer.rigidbody.velocity);
		Assert.Empty(water.targetsInArea);
	}

	/// <summary>
	/// With min and max both 1, gravity becomes wind direction (2, 0, 0) plus the usual -10 on y,
	/// giving (2, -10, 0).
	/// </summary>
	[Fact]
	public void WindSetsGravitysSidewaysPartAndGrassSwaysWithItAndBendsAway()
	{
		Host.Reset();
		Wind wind = Game.Make("Wind", Vector3.zero).AddComponent<Wind>();
		wind.windDirection = new Vector3(2, 0, 0);
		wind.min = wind.max = 1;
		GameObject blade = Body("Grass", Vector3.zero);
		blade.AddComponent<Grass>();
		Host.Frame(2);
		Assert.Equal(new Vector3(2, -10, 0), Physics.gravity);
		// The grass blade's centre of mass is moved up to (0, 1, 0), and the wind gives it an x
		// velocity between 0.2 and 0.4 within two frames.
		Assert.Equal(Vector3.up, blade.rigidbody.centerOfMass);
		Assert.InRange(blade.rigidbody.velocity.x, 0.2f, 0.4f);
		// At yaw 0 and 90, a foot 2 units in front sets the blade's angular velocity to its right
		// axis times 20, and a foot behind sets it to the negative.
		foreach (float turn in new[] { 0f, 90f })
		{
			Transform turned = Body("Grass", new Vector3(4, 0, 6)).transform;
			turned.rotation = Quaternion.Euler(0, turn, 0);
			turned.gameObject.AddComponent<Grass>();
			foreach (float side in new[] { 1f, -1f })
			{
				turned.rigidbody.angularVelocity = Vector3.zero;
				Send(turned, "OnTriggerStay", Body("Foot", turned.position + turned.forward * 2 * side).collider);
				Assert.Equal(turned.right * 20 * side, turned.rigidbody.angularVelocity);
			}
		}
	}

	/// <summary>
	/// With speed 5, x velocity is -5 after one frame and -10 after the next. Touching its own
	/// child door therefore does not stop the car.
	/// </summary>
	[Fact]
	public void ACarDrivesUntilItHitsSomethingOutsideTheCar()
	{
		Host.Reset();
		Wheel car = Body("Car", Vector3.zero).AddComponent<Wheel>();
		car.speed = 5;
		car.delay = 60;
		Host.Frame();
		Assert.Equal(-5, car.rigidbody.velocity.x);
		GameObject door = Body("door", Vector3.zero);
		door.transform.parent = car.transform;
		Touch(car.transform, door.collider, Vector3.up, Vector3.zero);
		Host.Frame();
		Assert.Equal(-10, car.rigidbody.velocity.x);
		// Hitting an outside wall sets speed to 0, so the next frame leaves the velocity at -10.
		Touch(car.transform, Body("Wall", Vector3.zero).collider, Vector3.up, Vector3.zero);
		Host.Frame();
		Assert.Equal(-10, car.rigidbody.velocity.x);
		Assert.Equal(0, car.speed);
	}

	/// <summary>
	/// A ball of mass 5 hitting at 5 along x leaves the window whole; the same ball at 7 breaks it.
	/// </summary>
	[Fact]
	public void AHardHitBreaksAWindow()
	{
		Host.Reset();
		GameObject pane = Body("Window", Vector3.zero);
		pane.AddComponent<Renderer>();
		pane.AddComponent<ParticleSystem>();
		pane.AddComponent<AudioSource>();
		pane.AddComponent<Window>().breakSound = new[] { Host.Clip("glass", 1) };
		GameObject ball = Body("Ball", Vector3.zero);
		ball.rigidbody.mass = 5;
		Touch(pane.transform, ball.collider, new Vector3(1, 0, 0), new Vector3(5, 0, 0));
		Assert.True(pane.collider.enabled);
		Touch(pane.transform, ball.collider, new Vector3(1, 0, 0), new Vector3(7, 0, 0));
		// Breaking turns off the collider and renderer and starts the particles and the clip. The
		// object is destroyed about 5 s later.
		Assert.False(pane.collider.enabled || pane.renderer.enabled);
		Assert.True(pane.GetComponent<ParticleSystem>().isPlaying && pane.audio.isPlaying);
		Seconds(5.1f);
		Assert.True(pane == null);
	}

	/// <summary>
	/// Three links under one rope get solverIterationCount 120. After 1.1 s exactly one link, never
	/// the first, gets an equal break force and torque between 150 and 250.
	/// </summary>
	[Fact]
	public void HarmfulHitsBreakARopeLinkAndWeakLinksGetABreakForceAfterTheDelay()
	{
		Host.Reset();
		SetBreakable rope = Game.Make("Rope", Vector3.zero).AddComponent<SetBreakable>();
		ConfigurableJoint[] joints = Enumerable.Range(0, 3).Select(i => {
			GameObject link = Body("Link", Vector3.zero);
			link.transform.parent = rope.transform;
			link.AddComponent<RopeBreak>();
			return link.AddComponent<ConfigurableJoint>();
		}).ToArray();
		Host.Frame();
		Assert.Equal(120, joints[0].rigidbody.solverIterationCount);
		Seconds(1.1f);
		ConfigurableJoint weak = joints.Single(j => j.breakForce < Mathf.Infinity);
		Assert.NotSame(joints[0], weak);
		Assert.InRange(weak.breakForce, 150, 250);
		Assert.Equal(weak.breakForce, weak.breakTorque);
		GameObject fist = Body("fist", Vector3.zero);
		fist.rigidbody.mass = 50;
		// A mass-50 fist at speed 4 leaves the first joint in place until it is tagged "Body Part
		// (Harmful)", and then the joint is removed.
		Touch(joints[0].transform, fist.collider, new Vector3(1, 0, 0), new Vector3(4, 0, 0));
		Host.Frame();
		Assert.NotNull(joints[0].GetComponent<ConfigurableJoint>());
		fist.tag = "Body Part (Harmful)";
		Touch(joints[0].transform, fist.collider, new Vector3(1, 0, 0), new Vector3(4, 0, 0));
		Host.Frame();
		Assert.Null(joints[0].GetComponent<ConfigurableJoint>());
	}

	/// <summary>
	/// After one frame the arrow's upward velocity is 1.98. Entering the object named "ball" must
	/// not attach it, since the joint ends up connected to the target.
	/// </summary>
	[Fact]
	public void AnArrowThrustsFadingOverASecondAndSticksToWhatItEnters()
	{
		Host.Reset();
		GameObject arrow = Body("Arrow", Vector3.zero);
		arrow.AddComponent<Arrow>();
		Host.Frame();
		Assert.Equal(1.98f, arrow.rigidbody.velocity.y, 3);
		Send(arrow.transform, "OnTriggerEnter", Body("ball", Vector3.zero).collider);
		GameObject target = Body("Target", Vector3.zero);
		Send(arrow.transform, "OnTriggerEnter", target.collider);
		Host.Frame();
		Assert.Same(target.rigidbody, arrow.GetComponent<FixedJoint>().connectedBody);
		// Once stuck, the Arrow component is gone and the y velocity stops changing between
		// frames.
		Assert.Null(arrow.GetComponent<Arrow>());
		float speed = arrow.rigidbody.velocity.y;
		Host.Frame();
		Assert.Equal(speed, arrow.rigidbody.velocity.y);
	}

	/// <summary>
	/// Leaving the finish prints "Start", and entering prints "Stop" and freezes the text. The
	/// frozen reading, parsed with the invariant culture, must be within 0.99..1.03 after 1 s.
	/// </summary>
	[Fact]
	public void TheRaceClockStartsWhenAPlayerLeavesAndStopsWhenOneEnters()
	{
		Host.Reset();
		Timer clock = Game.Make("Finish", Vector3.zero).AddComponent<Timer>();
		clock.text = Game.Make("Clock", Vector3.zero).AddComponent<GUIText>();
		GameObject runner = Body("Runner", Vector3.zero);
		runner.tag = "Player";
		Host.Frame();
		Assert.Equal("0", clock.text.text);
		Assert.Contains("Start", Output(() => Send(clock, "OnTriggerExit", runner.collider)));
		Seconds(1);
		Assert.Contains("Stop", Output(() => Send(clock, "OnTriggerEnter", runner.collider)));
		Host.Frame();
		string time = clock.text.text;
		Seconds(1);
		Assert.Equal(time, clock.text.text);
		Assert.InRange(float.Parse(time, System.Globalization.CultureInfo.InvariantCulture), 0.99f, 1.03f);
	}

	/// <summary>
	/// The queue values are applied to the shared materials in order. The surface's y offset tracks
	/// time times 2.
	/// </summary>
	[Fact]
	public void SurfaceTexturesScrollWithTimeAndRenderQueuesAreSet()
	{
		Host.Reset();
		GameObject surface = Game.Make("Surface", Vector3.zero);
		surface.AddComponent<Renderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
		AnimatedTextureOffset animated = surface.AddComponent<AnimatedTextureOffset>();
		animated.scrollSpeedX = 1;
		animated.scrollSpeedY = 2;
		SetRenderQueue queue = surface.AddComponent<SetRenderQueue>();
		queue.queues = new[] { 3001, 3002 };
		GameObject river = Game.Make("River", Vector3.zero);
		river.AddComponent<Renderer>();
		ScrollUVs scroll = river.AddComponent<ScrollUVs>();
		scroll.scrollSpeedX = scroll.scrollSpeedY = 0.5f;
		scroll.random = true;
		Seconds(1);
		Assert.Equal(new[] { 3001, 3002 }, surface.renderer.sharedMaterials.Select(m => m.renderQueue));
		Vector2 offset = surface.renderer.material.mainTextureOffset;
		Assert.Equal(Time.time * 2, offset.y, 4);
		// With random set, the river's x speed is replaced by a value within ±0.5, and its offset
		// follows time times that new speed.
		Assert.InRange(scroll.scrollSpeedX, -0.5f, 0.5f);
		Assert.Equal(Time.time * scroll.scrollSpeedX, river.renderer.material.mainTextureOffset.x, 4);
	}

	/// <summary>
	/// The torch's velocity must change each frame by at most 1.8. Each light's intensity must
	/// equal 8 times the alpha of its bulb's colour.
	/// </summary>
	[Fact]
	public void FlamesAndLightsFlickerAtRandom()
	{
		Host.Reset();
		GameObject torch = Body("Torch", Vector3.zero);
		torch.AddComponent<FlameFlicker>();
		LightFlicker lights = Game.Make("Screen", Vector3.zero).AddComponent<LightFlicker>();
		lights.lightObject = new[] { Game.Make("Bulb", Vector3.zero) };
		lights.lightObject[0].AddComponent<Renderer>();
		lights.lightEmitter = new[] { Game.Make("Lamp", Vector3.zero).AddComponent<Light>() };
		Host.Frame();
		Vector3 jitter = torch.rigidbody.velocity;
		Host.Frame();
		Assert.NotEqual(jitter, torch.rigidbody.velocity);
		Assert.InRange((torch.rigidbody.velocity - jitter).magnitude, 0, 1.8f);
		Assert.Equal(lights.lightObject[0].renderer.material.color.a * 8, lights.lightEmitter[0].intensity, 4);
	}

	/// <summary>
	/// Only the Xbox-named pad gets a mapping. Pad 1's Start is button 7, while the second pad's A
	/// stays null.
	/// </summary>
	[Fact]
	public void XboxPadsGetTheirButtonsMappedAndPressesArePrinted()
	{
		Host.Reset();
		Host.SetJoystickNames("Controller (XBOX 360 For Windows)", "Other Pad");
		InputManager pads = Game.Make("Input", Vector3.zero).AddComponent<InputManager>();
		Host.Frame();
		Assert.Equal("joystick 1 button 7", pads.buttonStart[0]);
		Assert.Null(pads.buttonA[1]);
		Host.Hold("joystick 1 button 0");
		Assert.Contains("A on Pad 1", Output(() => Host.Frame()));
		// Adding a third name must not stop pad 1's Start press from being reported.
		Host.SetJoystickNames("Controller (XBOX 360 For Windows)", "Other Pad", "Controller (XBOX 360 For Windows)");
		Host.Hold("joystick 1 button 7");
		Assert.Contains("Start on Pad 1", Output(() => Host.Frame()));
	}

	/// <summary>
	/// PrintCollision's output must contain the collision's type name. The output of the component
	/// named test must contain the name of the hand's parent, "Visitor".
	/// </summary>
	[Fact]
	public void DebugLoggersPrintCollisionsAndTheRootOfWhatEntersATrigger()
	{
		Host.Reset();
		GameObject logger = Body("Logger", Vector3.zero);
		logger.AddComponent<PrintCollision>();
		logger.AddComponent<test>();
		GameObject hand = Body("hand", Vector3.zero);
		hand.transform.parent = Game.Make("Visitor", Vector3.zero).transform;
		Assert.Contains("UnityEngine.Collision", Output(() => Touch(logger.transform, hand.collider, Vector3.up, Vector3.zero)));
		Assert.Contains("Visitor", Output(() => Send(logger.transform, "OnTriggerEnter", hand.collider)));
	}
}
