using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene: the coroutines that are due finish, then every object goes.
public abstract class SceneTest {
	protected SceneTest() {
		Engine.Frame(1);
		Engine.Clear();
	}

	// A component on a new inactive object, its fields to be set before activation.
	protected static T Add<T>(string name) where T : Component, new() {
		var obj = new GameObject(name);
		obj.SetActive(false);
		return obj.AddComponent<T>();
	}
}
