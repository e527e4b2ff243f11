using UnityEngine;

/// <summary>
/// Implements Vuforia-specific callback methods
/// Declared public such that it can be referenced from the VirtualButtonEventHandler
/// </summary>
public interface ITrackableEventHandler
{
	/// <summary>
	/// Both statuses are passed so that handlers can detect transitions.
	/// </summary>
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,
	                             TrackableBehaviour.Status newStatus);
}
