/*
 * Compile-time settings: a debug switch that is off and the identifier of the publisher store.
 */
using UnityEngine;

namespace VRPlayer
{
    public class Config
    {
        public const bool Debug                   = false;
        public const string CurrentPublisherStore = "wandoujia";


    }
}
