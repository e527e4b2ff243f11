// Stand-in for Vuforia's VirtualButtonBehaviour (a button printed on the image target), which can't run here.
using UnityEngine;

public class VirtualButtonBehaviour : MonoBehaviour
{
}
