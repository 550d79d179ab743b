/*
 * Exposes the ad library's version as a fixed string through a read-only static property.
 */
using UnityEngine;
using AudienceNetwork;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.Networking;

namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build
        {
            get
            {
                return "4.28.0";
            }
        }
    }
}
