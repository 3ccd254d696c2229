/*
 * Colors this object's renderer green while the gaze is over its VRInteractiveItem, and red once
 * the gaze leaves.
 */
using UnityEngine;
using VRStandardAssets.Utils;

namespace VRPlayer.Example
{
    public class GVRGazeInputExample : MonoBehaviour
    {
        public VRInteractiveItem vrInteractiveItem;


        void Awake()
        {
            // Fails early in Awake, so OnEnable never subscribes through a null field.
            if (vrInteractiveItem == null)
            {
				throw new MissingComponentException ("VRInteractiveItem not attached!");
            }
        }

        void OnEnable()
        {
            vrInteractiveItem.OnOver += HandleOnOver;
            vrInteractiveItem.OnOut += HandleOnOut;
        }


        /// <summary>
        /// Mirrors OnEnable, so a disabled object leaves no handlers attached to the item.
        /// </summary>
        void OnDisable()
        {
            vrInteractiveItem.OnOver -= HandleOnOver;
            vrInteractiveItem.OnOut -= HandleOnOut;
        }


        void HandleOnOver()
        {
            GetComponent<Renderer>().material.color = Color.green;
        }


        void HandleOnOut()
        {
            GetComponent<Renderer>().material.color = Color.red;
        }
    }
}
