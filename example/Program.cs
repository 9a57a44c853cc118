// The start: does Unity's part as a scene would. It makes the objects, sets their inspector values
// while they are inactive, activates them, steps frames, presses keys and touches the joystick,
// and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// Deactivates the new object before adding the component, so GameObject.Attach does not run Awake
// and OnEnable yet; the caller sets the inspector fields first and then activates the object, and
// only then do those messages run and see the values.
T Add<T>(string name) where T : Component, new() {
	var obj = new GameObject(name);
	obj.SetActive(false);
	return obj.AddComponent<T>();
}

void Press(KeyCode key) {
	Input.Press(key);
	Engine.Frame(0.1f);
	Input.Release(key);
}

Console.WriteLine("== Back key");
var popups = new List<GameObject> { new GameObject("Settings"), new GameObject("Shop"), new GameObject("Help") };
popups[1].SetActive(false);
popups[2].SetActive(false);
var pause = new GameObject("Pause");
pause.SetActive(false);
VEsc Esc(string nameSceneBack, GameObject pauseObj, List<GameObject> list) {
	var esc = Add<VEsc>("Esc");
	esc.gameObjectList = list;
	esc.gameObjectListActive = new List<GameObject>();
	esc.nameSceneBack = nameSceneBack;
	esc.pauseObj = pauseObj;
	esc.gameObject.SetActive(true);
	return esc;
}
var menuEsc = Esc("Menu", pause, popups);
// Help is opened only now, while the VEsc is already active.
popups[2].SetActive(true);
for (int i = 0; i < 4; i++) {
	if (i > 0)
		Press(KeyCode.Escape);
	Console.WriteLine(i + " Escape: open [" + string.Join(", ", menuEsc.gameObjectListActive.Select(o => o.name)) + "], pause shown: " + pause.activeSelf);
}
// Three VEsc scripts are now active, and all of them see the next Escape in the same frame. The
// tests expect one with nothing open and no pause object to load its back scene, and one with an
// empty back scene to print Quit App.
Esc("Title", null, new List<GameObject>());
Esc("", null, new List<GameObject>());
Press(KeyCode.Escape);
Console.WriteLine("level loaded: " + Application.loadedLevelName);

Console.WriteLine("== Joystick");
var canvas = new GameObject("Canvas");
// The canvas is 1080 units high on a 540 pixel camera. The joystick tests expect a touch at (100,
// 100) to put the back stick at (200, 200).
canvas.AddComponent<RectTransform>().rect.height = 1080;
var joystick = Add<VJoystick>("Joystick");
joystick.canvas = canvas.AddComponent<Canvas>();
joystick.camera = new GameObject("Camera").AddComponent<Camera>();
joystick.camera.pixelHeight = 540;
joystick.BackStick = new GameObject("BackStick");
joystick.Stick = new GameObject("Stick");
foreach (var part in new[] { joystick.BackStick, joystick.Stick }) {
	part.AddComponent<RectTransform>();
	part.AddComponent<Image>();
}
joystick.IsFade = true;
joystick.gameObject.SetActive(true);
// This frame lets Start and a first Update run before any touch.
Engine.Frame(0.1f);
void Show(string step) {
	Console.WriteLine(step + ": Horizontal " + CrossPlatformInputManager.GetAxis("Horizontal").ToString("F2") + ", Vertical " + CrossPlatformInputManager.GetAxis("Vertical").ToString("F2")
		+ ", Stick " + joystick.Stick.transform.localPosition + ", alpha " + joystick.BackStick.GetComponent<Image>().alpha + "/" + joystick.Stick.GetComponent<Image>().alpha);
}
PointerEventData At(float x, float y) { return new PointerEventData { position = new Vector2(x, y) }; }
joystick.OnPointerDown(At(100, 100));
Show("pointer down at (100, 100)");
// In the tests' numbers, the 30, -10 pixel offset becomes 60, -20 canvas units and axes 0.6, -0.2.
// The drag to (300, 50) is expected to give axes 1, -1 and a stick 100 units out on the diagonal.
joystick.OnDrag(At(130, 90));
Show("drag to (130, 90)");
joystick.OnDrag(At(300, 50));
Show("drag to (300, 50)");
joystick.OnPointerUp(At(300, 50));
Show("pointer up");
Input.Press(KeyCode.D);
Engine.Frame(0.1f);
Show("D held");
Input.Release(KeyCode.D);
// GetKeyUp(D) is true during this frame.
Engine.Frame(0.1f);
Show("D released");

Console.WriteLine("== Sounds");
var sounds = Path.Combine(AppContext.BaseDirectory, "Resources", "Sounds");
foreach (var name in new[] { "Shot", "Coin", "Hit1", "Hit2", "Hit3" })
	File.Copy(Path.Combine(sounds, "Button.wav"), Path.Combine(sounds, name + ".wav"), true);
void Sources() {
	foreach (var source in UnityEngine.Object.FindObjectsOfType<VSound>().Select(s => s.GetComponent<AudioSource>()))
		Console.WriteLine(source.gameObject.name + ": playing " + source.isPlaying + ", one-shots " + source.oneShots + ", mute " + source.mute + ", volume " + source.volume);
}
// The tests expect the second tap, made while the first still plays, to become a one-shot on the
// same Button source.
VSound.Tap();
VSound.Tap();
VSound.Play("Shot");
VSound.PlayRandom(VSound.NewRandom("Hit"));
Sources();
// The tests expect these setters to save soundmute and soundvolume, and to apply them to existing
// and later sources.
VSound.mute = true;
VSound.volume = 0.5f;
VSound.Play("Coin");
Console.WriteLine("mute and volume 0.5 set, then Coin played; saved: soundmute " + PlayerPrefs.GetInt("soundmute") + ", soundvolume " + PlayerPrefs.GetFloat("soundvolume"));
Sources();

Console.WriteLine("== Bow");
const int idBullet = 7;
var main = Add<MainController>("Main");
main.inventar.inventarDictionary[idBullet] = 2;
main.CameraFPS = new GameObject("FPS Camera").AddComponent<Camera>();
// The camera's forward here is (0.61, 0.50, 0.61). The tests expect the velocity to be forceShot
// times that forward: (8.66, 5, 0) for force 10 at 90 degrees.
main.CameraFPS.transform.localRotation = Quaternion.Euler(new Vector3(-30, 45, 0));
main.gameObject.SetActive(true);
// The prefab stays inactive, so its own Arrow is never awoken. Instantiate copies its child head
// along with it.
var prefab = new GameObject("Arrow");
prefab.SetActive(false);
prefab.AddComponent<Arrow>();
prefab.AddComponent<Rigidbody>().isKinematic = true;
prefab.AddComponent<TrailRenderer>().enabled = false;
new GameObject("head").transform.SetParent(prefab.transform);
var bow = Add<WeaponShot>("Bow");
bow.bulletObjPrefab = prefab;
bow.transPath = new GameObject("BowPath").transform;
bow.idBullet = idBullet;
bow.forceShot = 20;
bow.gameObject.SetActive(true);
for (int i = 0; i < 3; i++) {
	// Two 0.3 s frames make the 0.6 s after which the tests expect a new arrow.
	Engine.Frame(0.3f);
	Engine.Frame(0.3f);
	int ammo;
	// Once the last arrow is spent, Inventar removes the id, so TryGetValue leaves ammo at 0.
	main.inventar.inventarDictionary.TryGetValue(idBullet, out ammo);
	// The arrow is captured before the shot, since the tests expect bow.arrow to be null right
	// after it.
	var arrow = bow.arrow;
	Console.WriteLine("ammo " + ammo + ", ready: " + (arrow == null ? "none" : arrow.gameObject.name + " under " + arrow.transform.parent.gameObject.name + " with " + bow.headObj.name));
	bow.attackShot();
	Console.WriteLine(arrow == null ? "shot: nothing launched" : "shot: velocity " + arrow.rigibody.velocity + ", forward " + arrow.transform.forward + ", parented " + (arrow.transform.parent != null)
		+ ", kinematic " + arrow.rigibody.isKinematic + ", gravity " + arrow.rigibody.useGravity + ", trail " + arrow.trail.enabled + ", flying " + arrow.isFly);
}
