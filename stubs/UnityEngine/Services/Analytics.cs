// Stand-in for Unity Analytics (UnityEngine.Analytics): every event is kept in a list tests can read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
        }

        public static void Transaction(string productId, decimal amount, string currency)
        {
            CustomEvent("transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
        }

        /// <summary>
        /// Sends nothing, unlike Unity; events just stay in the list.
        /// </summary>
        public static void FlushEvents()
        {
        }
    }
}
