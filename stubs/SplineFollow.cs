// Stands in for the spline asset's follower: a straight spline, along the object's own forward.
using UnityEngine;

namespace Battlehub.SplineEditor
{
    public class SplineFollow : MonoBehaviour
    {
        public float Speed;

        void Update() => transform.position += transform.forward * Speed * Time.deltaTime;
    }
}
