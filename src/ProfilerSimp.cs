/*
 * Logs the time elapsed since Start. There is one shared start time, so timings cannot nest.
 */
using System;
using UnityEngine;

public static class ProfilerSimp {	
	private static DateTime startDateTime;
	
	public static void Start () {
		startDateTime = DateTime.Now;
	}
	
	public static void Finish() {
		TimeSpan span = DateTime.Now - startDateTime;
		Debug.Log (span);
	}
}
