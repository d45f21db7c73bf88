// Stand-ins for the camera filter pack (an image effect that only keeps its enabled state here),
// the DOTween namespace the scripts import without using, and UnityEngine.EventSystems.
using UnityEngine;

public class CameraFilterPack_Blur_Focus : MonoBehaviour { }

namespace DG.Tweening
{
    internal static class Unused { }
}

namespace UnityEngine.EventSystems
{
    internal static class Unused { }
}
