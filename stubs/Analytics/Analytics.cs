// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): CustomEvent keeps each event in
// Analytics.Events and prints it instead of sending it. Not Unity's service.
namespace UnityEngine.Analytics
{
    using System.Collections.Generic;

    public static class Analytics
    {
        /// <summary>
        /// Every custom event sent, in order: its name and its data.
        /// </summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            List<string> data = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    data.Add(pair.Key + ": " + pair.Value);
                }
            }
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data) + "}");
        }

        /// <summary>A fresh start forgets the events kept.</summary>
        internal static void ResetStatics()
        {
            Events.Clear();
        }
    }
}
