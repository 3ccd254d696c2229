// Stand-in for GvrViewer of the Google VR SDK for Unity: the component at the top of the camera rig.
using UnityEngine;

public class GvrViewer : MonoBehaviour {
}
