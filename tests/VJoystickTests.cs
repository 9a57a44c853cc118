/*
 * Drives VJoystick by handing it pointer events directly and pressing keys between frames, then
 * reads the virtual axes, the stick's position and the images' alpha. Each joystick is built
 * inactive, with a 2:1 canvas-to-pixel scale, parts starting at alpha 0 and fading on. One frame
 * runs before the test starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class VJoystickTests : SceneTest {
	/// <summary>
	/// Alpha starts at 0, so a fade-in to 1 shows in the asserts.
	/// </summary>
	static GameObject Part(Vector3 position) {
		var obj = new GameObject("Part");
		obj.AddComponent<RectTransform>().localPosition = position;
		obj.AddComponent<Image>().alpha = 0;
		return obj;
	}

	// A 1080 high canvas on a 540 pixel camera: a touch counts twice in canvas units.
	static VJoystick Joystick(bool isJoystickFixed, bool isReturnMove) {
		var canvas = new GameObject("Canvas");
		canvas.AddComponent<RectTransform>().rect.height = 1080;
		var joystick = Add<VJoystick>("Joystick");
		joystick.canvas = canvas.AddComponent<Canvas>();
		joystick.camera = new GameObject("Camera").AddComponent<Camera>();
		joystick.camera.pixelHeight = 540;
		joystick.BackStick = Part(new Vector3(50, 50, 0));
		joystick.Stick = Part(Vector3.zero);
		joystick.IsJoystickFixed = isJoystickFixed;
		joystick.IsReturnMove = isReturnMove;
		joystick.IsFade = true;
		joystick.gameObject.SetActive(true);
		Engine.Frame(0.1f);
		return joystick;
	}

	static PointerEventData At(float x, float y) { return new PointerEventData { position = new Vector2(x, y) }; }

	static void AssertAxes(float horizontal, float vertical) {
		Assert.Equal(horizontal, CrossPlatformInputManager.GetAxis("Horizontal"), 4);
		Assert.Equal(vertical, CrossPlatformInputManager.GetAxis("Vertical"), 4);
	}

	[Fact]
	public void TouchMovesTheStickAndWritesTheAxes() {
		var joystick = Joystick(false, false);
		joystick.OnPointerDown(At(100, 100));
		// A free stick jumps to the touch: (100, 100) pixels times 2 gives (200, 200).
		Assert.Equal(new Vector3(200, 200, 0), joystick.BackStick.transform.localPosition);
		Assert.Equal(1, joystick.Stick.GetComponent<Image>().alpha);
		joystick.OnDrag(At(130, 90));
		// The offset (30, -10) pixels gives (60, -20) canvas units; over a 100 unit range, that
		// makes 0.6 and -0.2.
		AssertAxes(0.6f, -0.2f);
		Assert.Equal(new Vector3(60, -20, 0), joystick.Stick.transform.localPosition);
		joystick.OnDrag(At(300, 50));
		AssertAxes(1, -1);
		// Both axes sit at their limits, and the stick rests 100 units out on the diagonal: 100/√2
		// = 70.71 each.
		Assert.Equal("(70.71, -70.71, 0.00)", joystick.Stick.transform.localPosition.ToString());
		joystick.OnPointerUp(At(300, 50));
		AssertAxes(0, 0);
		Assert.Equal(Vector3.zero, joystick.Stick.transform.localPosition);
		Assert.Equal(0, joystick.BackStick.GetComponent<Image>().alpha);
		joystick.Reset();
		Assert.Equal(new Vector3(50, 50, 0), joystick.BackStick.transform.localPosition);
	}

	[Fact]
	public void KeysWriteTheAxesUntilTheirReleaseAlsoAfterDisableAndEnable() {
		var joystick = Joystick(false, false);
		// The axes dictionary is static and refuses a repeated name, so this off-and-on cycle runs
		// against that rule.
		joystick.gameObject.SetActive(false);
		joystick.gameObject.SetActive(true);
		Input.Press(KeyCode.W);
		Input.Press(KeyCode.A);
		Engine.Frame(0.1f);
		// A gives Horizontal -1 and W gives Vertical 1.
		AssertAxes(-1, 1);
		Input.Release(KeyCode.W);
		Engine.Frame(0.1f);
		AssertAxes(-1, 0);
		Input.Release(KeyCode.A);
		Engine.Frame(0.1f);
		AssertAxes(0, 0);
	}

	[Fact]
	public void FixedStickMeasuresFromItsStartAndReturnMoveKeepsTheAxes() {
		var joystick = Joystick(true, true);
		joystick.OnPointerDown(At(100, 100));
		Assert.Equal(new Vector3(50, 50, 0), joystick.BackStick.transform.localPosition);
		// A fixed stick ignores the touch's place: (50, 25) pixels is (100, 50) units, 50 right of
		// the start (50, 50), so Horizontal is 50/100 = 0.5.
		joystick.OnDrag(At(50, 25));
		AssertAxes(0.5f, 0);
		joystick.OnPointerUp(At(50, 25));
		Assert.Equal(Vector3.zero, joystick.Stick.transform.localPosition);
		AssertAxes(0.5f, 0);
	}
}
