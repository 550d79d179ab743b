namespace ProgressBar.Utils
{
	/// A progress bar that can be moved up by an amount.
	public interface IIncrementable
	{
		void IncrementValue(float inc);
	}
}
