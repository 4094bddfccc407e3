using System;
using System.Diagnostics.PerformanceData;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The available definitions of a counter instance.
	/// </summary>
	public class GeminiPerformanceCounterInfo
	{
		/// <summary>
		/// Gets the id of the counter.
		/// </summary>
		/// <value>
		/// The id of the counter.
		/// </value>
		public int Id
		{
			get;
			// The setters are private, so the values are fixed once the object is constructed.
			private set;
		}

		/// <summary>
		/// Gets The name of the counter.
		/// </summary>
		/// <value>
		/// The name of the counter.
		/// </value>
		public string Name
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the counter type.
		/// </summary>
		/// <value>
		/// The counter type.
		/// </value>
		public CounterType CounterType
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the URI associated with the counter.
		/// </summary>
		/// <value>
		/// The URI.
		/// </value>
		public string Uri
		{
			// Uri stays null when the three-argument constructor is used.
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeminiPerformanceCounterInfo"/> class.
		/// </summary>
		/// <param name="id">The id of the counter.</param>
		/// <param name="name">The name of the counter.</param>
		/// <param name="type">The counter type.</param>
		public GeminiPerformanceCounterInfo(int id, string name, CounterType type)
		{
			// Uri is left null here; readers of Uri must handle that case.
			Id = id;
			Name = name;
			CounterType = type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GeminiPerformanceCounterInfo"/> class.
		/// </summary>
		/// <param name="id">The id of the counter.</param>
		/// <param name="name">The name of the counter.</param>
		/// <param name="type">The counter type.</param>
		/// <param name="uri">The uri.</param>
		public GeminiPerformanceCounterInfo(int id, string name, CounterType type, string uri)
		{
			Id = id;
			Name = name;
			CounterType = type;
			Uri = uri;
		}
	}
}
