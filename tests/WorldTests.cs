/*
 * Further tests for the same helpers in Rich_Area: the helicopter's rockets fired in turn, its
 * damage, destruction and respawn, the camera rig and minimap following the player, and the
 * sliding side panel and zooming map, checked after stepping frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public partial class JobTests {

	[Fact]
	public void FireRocketsInTurn () {
		Load("Rich_Area");
		var rocket = Go("Rocket0");
		// One frame after the press, Rocket0 is detached and flying at 150 along z with physics on
		// and its collider off, a new Rocket(Clone) is the last child of RocketSpawn0, and Rocket1
		// is still attached.
		Do("press HeliFire", "frames 1");
		Assert.Null(rocket.transform.parent);
		Assert.Equal(new Vector3(0f, 0f, 150f), rocket.GetComponent<Rigidbody>().velocity);
		Assert.False(rocket.GetComponent<Rigidbody>().isKinematic || rocket.GetComponent<Collider>().enabled);
		Assert.True(rocket.GetComponent<AudioSource>().isPlaying && rocket.GetComponent<Projectile>().afterBurner.activeSelf);
		Assert.True(Get<AudioSource>("Helicopter").isPlaying && Get<ParticleSystem>("Flash0").isPlaying);
		Assert.Equal("Rocket(Clone)", Go("RocketSpawn0").transform.Cast<Transform>().Last().name);
		Assert.NotNull(Go("Rocket1").transform.parent);
		Do("frames 10");
		Assert.True(rocket.GetComponent<Collider>().enabled);
		// Holding for 20 frames and then releasing fires Rocket1 as well, which leaves two clones
		// in total.
		Do("frames 10", "release HeliFire");
		Assert.Null(Go("Rocket1").transform.parent);
		Assert.Equal(2, Engine.objects.Count(o => o.name == "Rocket(Clone)"));
		Do("frames 300");
		// A destroyed Unity object compares as false, so this shows Rocket0 is gone after 300
		// frames.
		Assert.False(rocket);
	}

	[Fact]
	public void DamageAndDestroyHelicopter () {
		Load("Rich_Area");
		var health = Get<HelicopterHealth>("Helicopter");
		// 1750 damage starts the smoke but the helicopter lives; 250 more brings it to 2000 and
		// kills it.
		Do("Helicopter Damage 1750 0,0,0 false 0,0,0");
		Assert.True(Get<ParticleSystem>("Smoke").isPlaying && health.IsAlive());
		Do("Helicopter Damage 250 0,0,0 false 0,0,0");
		// Death removes the helicopter, turns off CarCameras and spawns an explosion sound and a
		// burned body thrown upward at 5; Helicopter2 keeps 1750 health and is pushed along
		// positive x.
		Assert.False(health.IsAlive() || Go("Helicopter") || Get<CarCameras>("Car").enabled);
		Assert.True(Get<AudioSource>("ExplosionSound(Clone)").isPlaying);
		var body = Go("BurnedBody(Clone)");
		Assert.True(body.activeSelf && body.GetComponent<RemoveOnInvisible>());
		Assert.Equal(5f, body.GetComponent<Rigidbody>().velocity.y);
		Assert.Equal(1750f, Get<HelicopterHealth>("Helicopter2").GetHealth());
		Assert.True(Get<Rigidbody>("Helicopter2").velocity.x > 0f);
		// Damage to a dead helicopter does not spawn a second burned body.
		health.Damage(500f, Vector3.zero, false, Vector3.zero);
		Assert.Single(Engine.objects, o => o.name == "BurnedBody(Clone)");
		Do("BurnedBody(Clone) OnBecameInvisible");
		Assert.False(body);
		// Reset restores 2000 health, and after 160 frames a Helicopter exists again at 2000 with
		// CarCameras back on.
		health.Reset();
		Assert.True(health.IsAlive());
		Assert.Equal(2000f, health.GetHealth());
		Do("frames 160");
		Assert.Equal(2000f, Get<HelicopterHealth>("Helicopter").GetHealth());
		Assert.True(Get<CarCameras>("Car").enabled);
	}

	[Fact]
	public void ResetWaitsAFrameAndSetHealthStopsSmoke () {
		Load("Rich_Area");
		// 2000 minus 1900 leaves 100; Reset takes effect only on the next frame, which also stops
		// the smoke.
		Do("Helicopter Damage 1900 0,0,0 false 0,0,0", "Helicopter Reset");
		Assert.Equal(100f, Get<HelicopterHealth>("Helicopter").GetHealth());
		Do("frames 1");
		Assert.Equal(2000f, Get<HelicopterHealth>("Helicopter").GetHealth());
		Assert.False(Get<ParticleSystem>("Smoke").isPlaying);
		Do("Helicopter SetHealth 100");
		Assert.True(Get<ParticleSystem>("Smoke").isPlaying);
		// Setting health to 100 starts the smoke, and setting it to 1000 stops it.
		Do("Helicopter SetHealth 1000");
		Assert.False(Get<ParticleSystem>("Smoke").isPlaying);
	}

	[Fact]
	public void CameraRigKeepsNearCar () {
		Load("Rich_Area");
		// With the car at x 40 the rig sits at (20, 2.5, -5); moving the car to x 28 leaves the
		// rig where it is.
		Do("set Car position 40,0,0", "frames 1");
		Assert.Equal(new Vector3(20f, 2.5f, -5f), Go("CameraRig").transform.position);
		Do("set Car position 28,0,0", "frames 1");
		Assert.Equal(new Vector3(20f, 2.5f, -5f), Go("CameraRig").transform.position);
	}

	[Fact]
	public void MinimapFollowsTargetAndClampsIcons () {
		Load("Rich_Area");
		// The minimap camera takes the car's position, looks down at pitch 90 with the car's yaw
		// of 90, and has an orthographic size above 110.
		Do("set Car position 10,0,20", "set Car eulerAngles 0,90,0", "frames 1");
		var camera = Go("Map").transform.Cast<Transform>().First(t => t.name == "Camera");
		Assert.Equal(new Vector3(10f, 0f, 20f), camera.position);
		Assert.Equal(new Vector3(90f, 90f, 0f), camera.eulerAngles);
		var size = camera.GetComponent<Camera>().orthographicSize;
		Assert.True(size > 110f);
		Assert.Equal(new Vector3(0f, 0f, 0f), Go("HeliIcon").transform.position);
		var far = Get<MapIcon>("LandmarkIcon").viewPos;
		// The landmark icon's viewPos is clamped so that its larger coordinate is exactly 0.5 in
		// absolute value.
		Assert.Equal(0.5f, Mathf.Max(Mathf.Abs(far.x), Mathf.Abs(far.y)), 4);
		// Targeting the helicopter shrinks the size, and it stays smaller even when the tagged
		// helicopter is far away.
		Do("Map SetNewTarget Helicopter", "frames 1");
		Assert.True(camera.GetComponent<Camera>().orthographicSize < size);
		Do("set Helicopter tag Player", "set Helicopter position 500,20,0", "frames 1");
		Assert.True(camera.GetComponent<Camera>().orthographicSize < size);
		Do("HeliIcon SetInvisible");
		Assert.Equal(0f, Get<MapIcon>("HeliIcon").GetColor().a);
		// SetVisible keeps the colour's red, green and blue but forces alpha to 1, replacing the
		// 0.5 that SetColor gave.
		Do("HeliIcon SetColor 1,0,0,0.5", "HeliIcon SetVisible");
		Assert.Equal(new Color(1f, 0f, 0f, 1f), Get<MapIcon>("HeliIcon").GetColor());
	}

	[Fact]
	public void SlideMapSideWindow () {
		Load("Rich_Area");
		var rect = Get<RectTransform>("SidePanel");
		// While dragging, the panel follows the touch to x -30; ending the drag snaps it to -200.
		Do("SidePanel startDrag", "touch 300 -30", "SidePanel Dragging");
		Assert.Equal(-30f, rect.anchoredPosition.x);
		Do("SidePanel endDrag", "untouch");
		Assert.Equal(-200f, rect.anchoredPosition.x);
		// AutoOpen slides the panel toward 0, reaching between -140 and -100 after 10 frames and 0
		// after 40.
		Do("SidePanel AutoOpen", "frames 10");
		Assert.InRange(rect.anchoredPosition.x, -140f, -100f);
		Do("frames 30");
		Assert.Equal(0f, rect.anchoredPosition.x);
		// AutoClose sent while the panel is inactive has no effect once the panel is active again.
		Do("SidePanel SetActive false", "SidePanel AutoClose", "SidePanel SetActive true", "frames 30");
		Assert.Equal(0f, rect.anchoredPosition.x);
	}

	[Fact]
	public void ZoomMap () {
		Load("Rich_Area");
		var rect = Get<RectTransform>("MapPanel");
		// Zoom 0 leaves the scale at 1 and each Zoom 1 shrinks it; 600 more steps settle between
		// 0.25 and 0.26.
		Do("MapPanel Zoom 0");
		Assert.Equal(1f, rect.localScale.x);
		Do("MapPanel Zoom 1", "MapPanel Zoom 1");
		Assert.True(rect.localScale.x < 1f);
		Do(Enumerable.Repeat("MapPanel Zoom 1", 600).ToArray());
		Assert.InRange(rect.localScale.x, 0.25f, 0.26f);
	}
}
