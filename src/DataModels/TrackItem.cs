/*
 * An immutable pair of a track index and its description text, with a converter from the Android
 * player's Java list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VRPlayer.DataModels{
	public class TrackItem {
		public TrackItem(int index, string infoInline) {
			Index = index;
			InfoInline = infoInline;
		}

		public int Index{ get; private set;}
		public string InfoInline{ get; private set;}
		public override string ToString() {
			return string.Format ("[TrackItem: Index={0}, InfoInline={1}]", Index, InfoInline);
		}

		/*
		 * Convert Java TrackItem[] to C#
		 */ 
		public static TrackItem[] CreateFromAndroidJavaObject(AndroidJavaObject obj) {
			int size = obj.Call<int> ("size");
			List<TrackItem> trackItems = new List<TrackItem> ();
			for (int i = 0; i < size; i++) {
				AndroidJavaObject track = obj.Call<AndroidJavaObject> ("get", i);
				var index = track.Call<int> ("getIndex");
				var infoInline = track.Call<string>("getInfoInline");
				TrackItem trackItem = new TrackItem (index, infoInline);
				trackItems.Add (trackItem);
			}
			return trackItems.ToArray ();
		}
	}
}
