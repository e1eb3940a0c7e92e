using UnityEngine;

/// <summary>
/// Analytics event wrapper.
/// </summary>
public abstract class AnalyticsEvent
{
	protected AnalyticsEvent() {}

}
