// Stand-in for Vuforia's TrackableBehaviour, which tracks the printed image target through the phone's camera and
// can't run here: the host says when the target is seen or lost, and the registered handlers are told.
using System.Collections.Generic;
using UnityEngine;

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { NOT_FOUND, DETECTED, TRACKED }

	private readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();
	private Status _status = Status.NOT_FOUND;

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
	{
		_handlers.Add(handler);
	}

	// As Vuforia does from camera frames: the target is seen (TRACKED) or lost (NOT_FOUND).
	public void SetTracked(bool tracked)
	{
		Status previous = _status;
		_status = tracked ? Status.TRACKED : Status.NOT_FOUND;
		foreach (ITrackableEventHandler handler in _handlers)
			handler.OnTrackableStateChanged(previous, _status);
	}
}
