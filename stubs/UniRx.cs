// Stand-in for UniRx, which no registry here serves: the members that src/ uses, handing on to
// System.Reactive.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx {
	/// <summary>A reactive bool, starting at false.</summary>
	public class BoolReactiveProperty : IObservable<bool> {
		readonly BehaviorSubject<bool> value = new BehaviorSubject<bool>(false);

		public bool Value { get { return value.Value; } set { this.value.OnNext(value); } }
		public IDisposable Subscribe(IObserver<bool> observer) { return value.Subscribe(observer); }
	}
}

// Types stand in these namespaces only so that they exist for a using line.
namespace UniRx.Operators {
	class OperatorsNamespace {}
}

namespace UniRx.Diagnostics {
	class DiagnosticsNamespace {}
}

namespace UniRx.Triggers {
	/// <summary>Added once to an object; its OnEnable and OnDisable push into the subjects.</summary>
	public class ObservableEnableTrigger : MonoBehaviour {
		internal readonly Subject<Unit> enable = new Subject<Unit>(), disable = new Subject<Unit>();

		void OnEnable() { enable.OnNext(Unit.Default); }
		void OnDisable() { disable.OnNext(Unit.Default); }
	}

	public static class ObservableTriggerExtensions {
		static ObservableEnableTrigger Trigger(GameObject obj) {
			return obj.GetComponent<ObservableEnableTrigger>() ?? obj.AddComponent<ObservableEnableTrigger>();
		}

		public static IObservable<Unit> OnEnableAsObservable(this GameObject obj) { return Trigger(obj).enable; }
		public static IObservable<Unit> OnDisableAsObservable(this GameObject obj) { return Trigger(obj).disable; }
	}
}
