/*
 * Checks WeaponShot's arrow cycle. Activation readies a copy of the prefab under transPath. A shot
 * frees the copy into flight along the camera and spends one bullet from MainController's
 * inventory. A new copy appears 0.6 s later, unless that was the last bullet.
 */
using UnityEngine;
using Xunit;

public class WeaponShotTests : SceneTest {
	const int idBullet = 3;
	MainController main;
	WeaponShot bow;

	// The controller, activated first, its camera turned 30 degrees up and 90 right; the arrow prefab; the bow.
	void Scene(int ammo) {
		main = Add<MainController>("Main");
		main.inventar.inventarDictionary[idBullet] = ammo;
		main.CameraFPS = new GameObject("Camera").AddComponent<Camera>();
		main.CameraFPS.transform.localRotation = Quaternion.Euler(new Vector3(-30, 90, 0));
		// Main is activated before the bow, so Awake has already set MainController.Instance.
		main.gameObject.SetActive(true);
		var prefab = new GameObject("Arrow");
		prefab.SetActive(false);
		prefab.AddComponent<Arrow>();
		prefab.AddComponent<Rigidbody>().isKinematic = true;
		prefab.AddComponent<TrailRenderer>().enabled = false;
		new GameObject("head").transform.SetParent(prefab.transform);
		bow = Add<WeaponShot>("Bow");
		bow.bulletObjPrefab = prefab;
		bow.transPath = new GameObject("Path").transform;
		bow.idBullet = idBullet;
		bow.forceShot = 10;
		bow.gameObject.SetActive(true);
	}

	[Fact]
	public void ArmsShootsAlongTheCameraSpendsAndArmsAgain() {
		Scene(2);
		var arrow = bow.arrow;
		Assert.Same(bow.transPath, arrow.transform.parent);
		Assert.Same(arrow.GetComponent<Rigidbody>(), arrow.rigibody);
		Assert.Same(arrow.transform.Find("head").gameObject, bow.headObj);
		bow.attackShot();
		Assert.Null(arrow.transform.parent);
		Assert.False(arrow.rigibody.isKinematic);
		Assert.True(arrow.rigibody.useGravity && arrow.trail.enabled && arrow.isFly);
		// The camera is at -30 about x and 90 about y, so its forward is (0.87, 0.5, 0). Times
		// forceShot 10, that gives (8.66, 5, 0).
		Assert.Equal("(8.66, 5.00, 0.00)", arrow.rigibody.velocity.ToString());
		Assert.Equal("(0.87, 0.50, 0.00)", arrow.transform.forward.ToString());
		Assert.Equal(1, main.inventar.inventarDictionary[idBullet]);
		Assert.Null(bow.arrow);
		Engine.Frame(0.6f);
		Assert.NotNull(bow.arrow);
		Assert.NotSame(arrow, bow.arrow);
	}

	[Fact]
	public void TheLastArrowShotBringsNoNewOne() {
		Scene(1);
		bow.attackShot();
		Assert.False(main.inventar.inventarDictionary.ContainsKey(idBullet));
		Engine.Frame(0.6f);
		Assert.Null(bow.arrow);
		// This passes only if shooting with no arrow ready does not throw.
		bow.attackShot();
	}
}
