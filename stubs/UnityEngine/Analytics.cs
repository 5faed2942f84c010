// Stand-in for the Unity engine (UnityEngine.Analytics): events are logged, never sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics event " + eventName + (eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}"));
            return AnalyticsResult.Ok;
        }
    }
}
