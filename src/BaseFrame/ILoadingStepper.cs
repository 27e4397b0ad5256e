namespace BaseFrame
{
	/// <summary>
	/// A loading bar that a long job drives: StartLoading shows it, SetLoadingStep moves it
	/// (0 to 1) and FinishLoading ends it.
	/// </summary>
	public interface ILoadingStepper
	{
		void StartLoading();
		void SetLoadingStep(float value);
		void FinishLoading();
	}
}
