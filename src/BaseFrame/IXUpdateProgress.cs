namespace BaseFrame
{
	/// <summary>
	/// Shows the progress of the data update: XUpdate gives the file count and total size first,
	/// then reports each stored file.
	/// </summary>
	public interface IXUpdateProgress
	{
		void SetUpdateBarMaxCount(int _max, float _totalUpdateDataByteSize);
		void AddUpdateCount();
	}
}
