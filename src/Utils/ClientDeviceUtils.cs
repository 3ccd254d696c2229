/*
 * Maps the running platform and the loaded VR device name to the string constants in
 * ClientDeviceType and VRSDKType.
 */
using UnityEngine;
using UnityEngine.VR;
using VRPlayer.Constants;

namespace VRPlayer.Utils
{
    public class ClientDeviceUtils
    {
        public static string GetDeviceType()
        {
            // Any platform other than Android or iPhone, the editor included, falls to UNKNOWN.
            switch (Application.platform)
            {
            case RuntimePlatform.Android:
                return ClientDeviceType.ANDROID;
            case RuntimePlatform.IPhonePlayer:
                return ClientDeviceType.IOS;
            default:
                return ClientDeviceType.UNKNOWN;
            }
        }

        /// <summary>
        /// From the loaded VR device: cardboard and daydream are Google VR, Oculus is OVR.
        /// </summary>
        public static string GetVRSDKType()
        {
            // The names are matched case-sensitively, so any other spelling or device yields
            // UNKNOWN.
            switch (VRSettings.loadedDeviceName)
            {
            case "cardboard":
            case "daydream":
                return VRSDKType.GVR;
            case "Oculus":
                return VRSDKType.OVR;
            default:
                return VRSDKType.UNKNOWN;
            }
        }
    }
}
