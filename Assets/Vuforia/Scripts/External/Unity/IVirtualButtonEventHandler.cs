using UnityEngine;

/// <summary>
/// This interface declares callback methods according to the UnityEngine.MonoBehaviour API.
/// Use by the ImageTargetImpl to identify known methods of the object with the attached ImageTargetBehaviour
/// No need to use this interface directly.
/// </summary>
public interface IVirtualButtonEventHandler
{
	/// <summary>
	/// Press and release come as separate calls, each passing the button involved.
	/// </summary>
	void OnButtonPressed(VirtualButtonBehaviour vb);
	void OnButtonReleased(VirtualButtonBehaviour vb);
}
