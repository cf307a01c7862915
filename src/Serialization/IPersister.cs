namespace Norvelix.Serialization {
	/// <summary>
	/// One part of the saved progress, held by GamePersisters.
	/// </summary>
	public interface IPersister {
		void Init(IDataSerializer serializer);
		void Save(IDataSerializer serializer);
		void Reset(IDataSerializer serializer);
		void StartPersister(GamePersisters persisters);
	}

	/// <summary>
	/// Marks the data type that a persister keeps.
	/// </summary>
	public interface IPersister<T> {
	}
}
