// Stand-in of Unity's MonoBehaviour, WaitForSeconds and AsyncOperation for running the game here.
using System;
using System.Collections;
using UnityEngine.Internal;

namespace UnityEngine
{
	// Awake, OnEnable, Start, Update, OnDisable and the application messages are found by name and sent by the engine.
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enableSent;
		[NonSerialized] internal bool started;

		// Runs to the first yield at once; the rest runs in the frames after.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, routine);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		[NonSerialized] internal volatile bool done;
		[NonSerialized] internal volatile float progressValue;
		[NonSerialized] internal string sceneName;

		public bool isDone { get { return done; } }

		public float progress { get { return progressValue; } }

		public bool allowSceneActivation { get; set; } = true;
	}
}
