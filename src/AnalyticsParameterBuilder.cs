/*
 * Chains Add calls into one dictionary that Build returns as the parameter set of an analytics
 * event.
 */
using System.Collections.Generic;

public class AnalyticsParameterBuilder
{
    private Dictionary<string, object> dictionary;

    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
    {
        this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
    }

    public AnalyticsParameterBuilder() : this(null)
    {
    }

    public AnalyticsParameterBuilder Add(string key, object value)
    {
        // Dictionary.Add throws on a repeated key, so each key may be added once.
        dictionary.Add(key, value);
        return this;
    }

    public Dictionary<string, object> Build()
    {
        return dictionary;
    }
}
