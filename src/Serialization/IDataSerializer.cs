namespace Norvelix.Serialization {
	public interface IDataSerializer {
		void Save<T>(T data, string path);
		/// <summary>
		/// Null when the file is missing or unreadable.
		/// </summary>
		T Load<T>(string path) where T : class;
	}
}
