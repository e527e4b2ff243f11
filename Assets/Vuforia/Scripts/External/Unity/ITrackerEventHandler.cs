/*
 * Declares one void, parameterless callback that every implementing class must provide.
 */
using UnityEngine;

public interface ITrackerEventHandler
{
	void OnTrackablesUpdated();
}
