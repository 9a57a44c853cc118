/*
 * Checks how VEsc answers Escape. With popups open, it closes the newest first, and
 * gameObjectListActive follows the order in which they were opened. With none open, each of three
 * scripts, all seeing one frame's key, takes its own branch: pause, back scene or quit. Every VEsc
 * gets its fields while inactive and is then activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class VEscTests : SceneTest {
	static VEsc Esc(string nameSceneBack, GameObject pauseObj, params GameObject[] popups) {
		var esc = Add<VEsc>("Esc");
		esc.gameObjectList = new List<GameObject>(popups);
		esc.gameObjectListActive = new List<GameObject>();
		esc.nameSceneBack = nameSceneBack;
		esc.pauseObj = pauseObj;
		esc.gameObject.SetActive(true);
		return esc;
	}

	static void Escape() {
		Input.Press(KeyCode.Escape);
		Engine.Frame(0.1f);
		Input.Release(KeyCode.Escape);
	}

	[Fact]
	public void EscapeClosesTheNewestOpenPopUpFirst() {
		GameObject a = new GameObject("A"), b = new GameObject("B"), c = new GameObject("C");
		b.SetActive(false);
		c.SetActive(false);
		var esc = Esc("Menu", null, a, b, c);
		c.SetActive(true);
		b.SetActive(true);
		// A was open at activation; C and B were added in the order they were turned on.
		Assert.Equal(new[] { a, c, b }, esc.gameObjectListActive);
		Escape();
		Assert.False(b.activeSelf);
		Assert.Equal(new[] { a, c }, esc.gameObjectListActive);
		Escape();
		Escape();
		Assert.False(a.activeSelf);
		Assert.Empty(esc.gameObjectListActive);
	}

	[Fact]
	public void EscapeWithNoneOpenShowsPauseElseLoadsTheBackSceneElseQuits() {
		var pause = new GameObject("Pause");
		pause.SetActive(false);
		// With nothing open, one script has a pause object, one a back scene, and one an empty
		// name.
		Esc("Menu", pause);
		Esc("Level", null);
		Esc("", null);
		var output = new StringWriter();
		Console.SetOut(output);
		Escape();
		Assert.True(pause.activeSelf);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("Quit App" + Environment.NewLine, output.ToString());
	}
}
