using UnityEngine;
using ProgressBar;
using UnityEngine.Events;

namespace ProgressBar.Utils
{
	/// <summary>
	/// This is Serializable so the event can be wired up in the inspector.
	/// </summary>
	[System.Serializable]
	public class OnCompleteEvent : UnityEvent { }
}

namespace ProgressBar.Utils
{
	/// A Class meant to allow static control over the progress bar
	public class FillerProperty
	{
		public float MaxWidth;
		public float MinWidth;

		public FillerProperty(float Min, float Max)
		{
			MinWidth = Min;
			MaxWidth = Max;
		}
	}

	/// This class has all the needed values for Progress Bar.
	public class ProgressValue
	{
		private float m_Value;
		private float m_MaxValue;

		public ProgressValue(float value, float MaxValue)
		{
			m_Value = value;
			m_MaxValue = MaxValue;
		}

		public void Set(float newValue)
		{
			m_Value = newValue;
		}

		public float AsFloat { get { return m_Value; } }
		public int AsInt { get { return (int)m_Value; } }
		/// <summary>
		/// A value of 30 with a max of 120 gives 0.25, and a zero max gives infinity or NaN from
		/// float division.
		/// </summary>
		public float Normalized { get { return (m_Value / m_MaxValue); } }
		public float PercentAsFloat { get { return Normalized * 100; } }
		/// <summary>
		/// This truncates rather than rounds, but still returns a float.
		/// </summary>
		public float PercentAsInt { get { return (int)PercentAsFloat; } }
	}
}
