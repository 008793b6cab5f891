// Stand-in for the Unity engine's event types (UnityEngine.Events): UnityAction, UnityEventBase, UnityEvent.
// Plain replacement so the game's scripts build and run without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		// Instantiate: a listener whose target object was cloned calls the clone's counterpart, as Unity
		// remaps the persistent calls of a cloned event; other listeners are kept.
		internal UnityEvent CloneFor(Dictionary<object, object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (UnityAction call in calls)
			{
				object target;
				if (call.Target != null && map.TryGetValue(call.Target, out target))
					copy.calls.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
				else
					copy.calls.Add(call);
			}
			return copy;
		}

		// Listeners added while the event runs are called from the next Invoke on.
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}
