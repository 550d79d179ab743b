namespace ProgressBar.Utils
{
	/// A progress bar that can be moved down by an amount.
	public interface IDecrementable
	{
		void DecrementValue(float dec);
	}
}
