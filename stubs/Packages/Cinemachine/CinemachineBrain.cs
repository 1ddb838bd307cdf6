// Stand-in of Cinemachine: the brain component on the camera, which only keeps its enabled state here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour { }
}
