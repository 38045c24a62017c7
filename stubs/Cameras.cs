// Stands in for the two camera assets SwitchVehicle names: a camera controller it only holds, and a
// look-at script that keeps its target.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraController : MonoBehaviour { }
}

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform newTarget) => target = newTarget;
    }
}
