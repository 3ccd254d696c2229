/*
 * Logs how long local video loading takes, measured from the moment this component was created.
 */
using System;
using UnityEngine;

namespace VRPlayer.Example{
	public class PluginPerformanceTest : MonoBehaviour {
		DateTime startTime = DateTime.Now;

		void Start() {
			TimeSpan sp = DateTime.Now - startTime;
			Debug.Log ("Time Span: " + sp);
		}

		/// <summary>
		/// Logs the item count and the elapsed time on every frame in which IsSearching is false.
		/// </summary>
		void Update () {
			if (!Singleton<MedaiPlayer.VideoSourceManager>.Instance.IsSearching) {
				Debug.Log ("Loaded Video: " + Singleton<MedaiPlayer.VideoSourceManager>.Instance.CurrentItemCount ());
					TimeSpan sp = DateTime.Now - startTime;
				Debug.Log ("Time Span: " + sp);
			}
		}
	}
}
