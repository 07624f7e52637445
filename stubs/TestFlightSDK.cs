// Stand-in for TestFlight's iOS SDK binding (a beta-testing service, which cannot be had here):
// a checkpoint prints one line.
using UnityEngine;

public static class TestFlightSDK {
	public static void PassCheckpoint(string checkpoint) {
		Engine.Output("testflight " + checkpoint);
	}
}
