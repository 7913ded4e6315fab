// Stand-in for the Google VR SDK's GvrViewer, not the SDK: the component the HUD looks up.
using UnityEngine;

public class GvrViewer : MonoBehaviour {
}
