/*
 * Walks the player through a camera trigger zone in a loaded chapter and checks where the main
 * camera sits relative to the player's camera target before, inside and after the zone. Zone
 * builds the trigger box at a chosen z. RunTo holds the horizontal axis and steps time. Each test
 * sets the zone's fields, steps time once, and then runs the player past the zone in two stages,
 * asserting at each stage.
 */
using UnityEngine;
using Xunit;

// J21: CameraMove follows the player's camera target; TriggerCamera zones change it while inside.
public class CameraTests
{
	/// <summary>
	/// Looked up on every read, so it follows whatever object holds the Player tag at that moment;
	/// it throws if none does.
	/// </summary>
	static Transform Player { get { return GameObject.FindWithTag("Player").transform; } }

	// Runs the player along the level (Horizontal moves it along z) until it passes z; the enemy,
	// who would stand in the way, is taken out first.
	static void RunTo(float z)
	{
		GameObject enemy = GameObject.FindWithTag("Enemy");
		if (enemy)
			enemy.SetActive(false);
		Input.SetAxis("Horizontal", 1);
		// Steps 0.02 s at a time and stops once the player's z reaches the goal; the cap of 500
		// steps (10 s of play) ends the loop even if z is never reached.
		for (int i = 0; i < 500 && Player.position.z < z; i++)
			Play.Run(0.02f);
		// Releasing the axis and then running one more second lets the player and camera settle
		// before the caller asserts.
		Input.SetAxis("Horizontal", 0);
		Play.Run(1);
	}

	static TriggerCamera Zone(float z)
	{
		GameObject zone = Scenes.Obj("CameraZone", null, 0, 1, z);
		// The tests treat z 7 as inside a zone placed at 8 and z 12 as past it.
		Scenes.Box(zone, new Vector3(20, 4, 6), true);
		return Scenes.Add<TriggerCamera>(zone);
	}

	[Fact]
	public void TheCameraFollowsThePlayerAndAZoneChangesItWhileInside()
	{
		Play.Scene("Chapter03");
		TriggerCamera zone = Zone(8);
		zone.ChanceCurrentHeight = 12;
		zone.ChanceCurrentAngleCam = -60;
		zone.ChangeCurrentDistance = 8;
		Play.Run(1);
		CameraMove cam = Play.Get<CameraMove>("MainCamera");
		Transform target = Player.GetComponent<PlayerCharacter>().TargetCameraDir;
		Assert.Equal("Level3", GlobalStatics.CurrentLevel);
		// Outside any zone the camera is expected 16 along x and 5 up from the target, within 0.1.
		Assert.True(Vector3.Distance(cam.transform.position, target.position + new Vector3(16, 5, 0)) < 0.1f);
		Assert.Equal(cam.ZoomIni, cam.camera.fieldOfView);

		RunTo(7);
		Assert.Equal(12, cam.HeightCam);
		// Inside, the offset is the zone's height and distance, (0, 12, -8), turned by its -60
		// degree angle about y.
		Vector3 inside = target.position + Quaternion.Euler(0, -60, 0) * new Vector3(0, 12, -8);
		Assert.True(Vector3.Distance(cam.transform.position, inside) < 0.1f);

		RunTo(12);
		Assert.Equal(5, cam.HeightCam);
		Assert.Equal(-90, cam.AngleCam);
		// The same formula with height 5, distance 16 and angle -90 gives (16, 5, 0), so this is
		// the camera's resting offset restored.
		Assert.True(Vector3.Distance(cam.transform.position, target.position + new Vector3(16, 5, 0)) < 0.1f);
	}

	[Fact]
	public void AStaticZoneHoldsTheCameraAtItsPointWithTheAnglesLocked()
	{
		Play.Scene("Chapter01");
		TriggerCamera zone = Zone(8);
		zone.CamStatic = true;
		zone.LookAtTo = false;
		zone.NewAngleTo = new Vector3(30, 45, 0);
		zone.MyTempPosCam = Scenes.Obj("CameraPoint", null, 5, 10, 2).transform;
		Play.Run(0.5f);

		RunTo(7);
		CameraMove cam = Play.Get<CameraMove>("MainCamera");
		Assert.True(Vector3.Distance(cam.transform.position, new Vector3(5, 10, 2)) < 0.1f);
		Assert.True(Vector3.Distance(cam.transform.eulerAngles, new Vector3(30, 45, 0)) < 0.1f);
		// Besides placing the camera, a static zone is expected to turn off the player's zoom in
		// fights.
		Assert.False(Player.GetComponent<PlayerCharacter>().CanZoomFight);

		RunTo(12);
		// After leaving, the static target and all three angle locks must be released.
		Assert.False(cam.IsTargetStatic);
		Assert.False(cam.BlookAngle_x || cam.BlookAngle_y || cam.BlookAngle_z);
		Assert.True(Player.GetComponent<PlayerCharacter>().CanZoomFight);
		Assert.True(Vector3.Distance(cam.transform.position, Player.GetComponent<PlayerCharacter>().TargetCameraDir.position + new Vector3(16, 5, 0)) < 0.1f);
	}
}
