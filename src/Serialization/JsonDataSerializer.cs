/*
 * Saves and loads data as indented JSON of public instance fields. Save creates the target folder
 * first. Load turns read and parse errors into null. The resolver builds objects without a
 * parameterless constructor uninitialized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Norvelix.Serialization {
	/// <summary>
	/// JSON files holding the public fields, as Unity's serializer sees them.
	/// </summary>
	public class JsonDataSerializer : IDataSerializer {
		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ContractResolver = new PublicFieldResolver(),
			Formatting = Formatting.Indented
		};

		public void Save<T>(T data, string path) {
			// A path with no folder part gives an empty directory name, which CreateDirectory
			// rejects.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(data, Settings));
		}

		public T Load<T>(string path) where T : class {
			try {
				// A missing file raises FileNotFoundException, an IOException, so it gives null.
				// Other exception types still propagate.
				return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings);
			}
			catch (Exception e) when (e is IOException || e is JsonException) {
				return null;
			}
		}

		/// <summary>
		/// Public fields only; a data class without a parameterless constructor is made without
		/// running one, as Unity does.
		/// </summary>
		private class PublicFieldResolver : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
				// Properties and non-public fields are never written or read. Inherited public
				// fields are included.
				return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType) {
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (objectType.IsClass && objectType.GetConstructor(Type.EmptyTypes) == null) {
					// No constructor or field initializer runs, so fields absent from the JSON
					// keep their type defaults rather than initializer values.
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
					contract.DefaultCreatorNonPublic = false;
				}
				return contract;
			}
		}
	}
}
