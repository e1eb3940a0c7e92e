using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A builder class that collects key/value parameters for analytics events.
/// </summary>
public class AnalyticsParameterBuilder
{
#region Fields
	private Dictionary<string, object> dictionary;
#endregion

#region Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsParameterBuilder"/> class.
	/// </summary>
	/// <param name="dictionary">Dictionary.</param>
	public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
	{
		this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsParameterBuilder"/> class with an empty dictionary.
	/// </summary>
	public AnalyticsParameterBuilder() : this(null)
	{
	}
#endregion

#region Methods
	/// <summary>
	/// Add the specified key and value.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public AnalyticsParameterBuilder Add(string key, object value)
	{
		// Dictionary.Add throws if the same key is added twice.
		dictionary.Add(key, value);
		return this;
	}

	/// <summary>
	/// Build this instance.
	/// </summary>
	public Dictionary<string, object> Build()
	{
		return dictionary;
	}
#endregion
}
