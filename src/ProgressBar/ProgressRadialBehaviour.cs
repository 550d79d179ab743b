using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ProgressBar
{
	[RequireComponent(typeof(Image))]
    public class ProgressRadialBehaviour : MonoBehaviour, Utils.IIncrementable,Utils.IDecrementable
    {
		private Image m_Fill;
		private float m_Value;

        // Text component that shows up on the middle of the progress bar.
    [SerializeField] Text	m_AttachedText			= null;

		public float Value
		{
			// Value is a rounded percentage, so an m_Value of 0.456 reads as 46, and the setter
			// also takes a percentage.
			get { return Mathf.Round(m_Value * 100); }
            set { SetFillerSizeAsPercentage(value); }
		}

		public float TransitoryValue { get; private set; }

		// Speed of the progress bar.
		public float ProgressSpeed;

		// Invoke a OnComplete event, this can be a function, etc.
		public bool TriggerOnComplete = false;

        [SerializeField] private Utils.OnCompleteEvent OnCompleteMethods = null;

		/// <summary>
		/// Steps whose float sum falls just short of 1 also count as done, so the comparison is
		/// approximate.
		/// </summary>
		public bool isDone { get { return Mathf.Approximately(m_Value, 1f); } }
		public bool isPaused { get { return TransitoryValue == m_Value; } }

		void Start()
		{
			// This resets the bar to zero, so any Value set before Start is lost, and
			// SetFillerSize needs m_Fill assigned here.
			m_Fill = GetComponent<Image>();
			m_Value = 0;
			SetFillerSize(0);
		}
		void Update()
		{
			// The block only runs while the display is still moving, so OnComplete fires once on
			// the frame the bar catches up to full.
			if (TransitoryValue != m_Value)
			{
				float delta = m_Value - TransitoryValue;
				if (delta > 0)
				{
					// The display moves ProgressSpeed fill units per second, so a speed of 0.5
					// fills an empty bar in 2 seconds; the snap below stops it overshooting.
					TransitoryValue += ProgressSpeed * Time.deltaTime;
					if (TransitoryValue >= m_Value)
					{
						TransitoryValue = m_Value;
					}
				}
				else if (delta < 0)
				{
					TransitoryValue -= ProgressSpeed * Time.deltaTime;
					if (TransitoryValue <= m_Value)
					{
						TransitoryValue = m_Value;
					}
				}

				// Capping between 0 and 1
				if (TransitoryValue >= 1)
				{
					TransitoryValue = 1;
				}
				else if (TransitoryValue < 0)
				{
					TransitoryValue = 0;
				} 

				SetFillerSize(TransitoryValue);

				// Trigger the function as a Unity Event( basically a UnityEvent, when the progress bar ends.
				if(TriggerOnComplete && isPaused && isDone)
				{
					OnComplete();
				}
			}
		}

        public void SetFillerSize(float fill)
        {
            // Set the filler size for the image to <i>fill</i>
            if (m_AttachedText)
            {
                // A fill of 0.456 shows as "46 %".
                m_AttachedText.text = Mathf.RoundToInt(fill * 100).ToString() + " %";
            }
            m_Fill.fillAmount = fill;
        }

		public void SetFillerSizeAsPercentage(float Percent)
		{
			// Set the filler size as a Percentage
			// (Percent / 100) = <i>fill</i>
			m_Value = Percent / 100;
			// Capping the values from 0% to 100% only.
			if(m_Value < 0) { m_Value = 0; }
			else if (m_Value > 1) { m_Value = 1; }
		}

		/// Invokes the OnCompleteMethods Event.
		public void OnComplete()
        {
            OnCompleteMethods.Invoke();
        }

		/// increments the current Progress Bar by <i>inc</i>
        /// <param name="inc"> Amount to increment the Progress Bar by.</param>
        public void IncrementValue(float inc)
        {
			// The increment is in percent, so an inc of 25 adds 0.25 to the fill.
			m_Value += (inc / 100);
			if(m_Value > 1)
			{
				m_Value = 1;
			}
        }

		/// decrement the current Progress Bar by <i>dec</i>
        /// <param name="dec"> Amount to decrement the Progress Bar by.</param>
        public void DecrementValue(float dec)
        {
			m_Value -= (dec / 100);
			if(m_Value < 0)
			{
				m_Value = 0;
			}
        }
    }
}
