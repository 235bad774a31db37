/*
 * Stand-in for the Appodeal ad service (AppodealAds.Unity.Api): shows no ads, only logs what it
 * was asked.
 */
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public static void initialize(string appKey, int adTypes) { Debug.Log("Ads: initialize " + adTypes); }
		public static void show(int adTypes) { Debug.Log("Ads: show " + adTypes); }
	}
}
