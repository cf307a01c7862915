/*
 * BuildScene rebuilds the scene data from the active puzzle objects and can give each puzzle
 * entity default show and hide fade tweens. It writes the result through the JSON serializer to
 * the saved-data path and, if asked, to an editable copy under the persistent data path.
 * BuildScene ignores the requested id and runs the one action listed by BuilderIds.
 */
using System.IO;
using Norvelix.Serialization;
using Norvelix.Puzzle;
using Norvelix.Tween;
using UnityEngine;
using NewAdventure;

namespace Norvelix.PointClick {
	public class PCSceneBuilder : ISceneBuilder {

		public GameObject[] PuzzleObjects;
		public PCSceneData m_sceneData;
		public bool m_saveEditableData;

		[Tooltip("determines whether the puzzle entities will use the defaulted tween data or not")]
		public bool m_shouldSetDefaultTween;
		[Tooltip("default tween for showing and hiding between the puzzle entities in this current scene")]
		[ConditionalHide("m_shouldSetDefaultTween", true)]
		public TweenData m_defaultPuzEntTween;

		IDataSerializer ds = new JsonDataSerializer();

		public override string[] BuilderIds() {
			return new string[] { "Save Scene" };
		}

		public override void BuildScene(string id) {
			// Clearing first means each build replaces the entity list instead of appending to the
			// previous one.
			m_sceneData.m_puzzleEntitiesData.Clear();

			foreach (var go in PuzzleObjects) {
				// activeSelf checks only the object's own flag, so an object hidden by an inactive
				// parent is still saved.
				if (go.activeSelf) {
					var puzzleEntity = go.GetComponent<PuzzleEntity>();
					if (puzzleEntity != null) {

						m_sceneData.m_puzzleEntitiesData.Add(puzzleEntity.GetSceneBuilderData());

						if (m_shouldSetDefaultTween) {
							GenerateDefaultTweenable(puzzleEntity);
						}
					}
				}
			}

			// save the data
			string savePath = NAConstants.FullSavedDataPath + "/" + m_sceneData.m_sceneId
				+ PCConstants.SavedFileFormat;
			ds.Save(m_sceneData, savePath);

			if (m_saveEditableData) {
				string editablePath = Path.Combine(
					Application.persistentDataPath, m_sceneData.m_sceneId
						+ PCConstants.EditableSuffix + PCConstants.SavedFileFormat);
				ds.Save(m_sceneData, editablePath);
			}

			print(m_sceneData.m_sceneId + " successfully saved");
		}

		private void GenerateDefaultTweenable(PuzzleEntity puzEnt) {
			TweenFade[] tweens = puzEnt.GetComponents<TweenFade>();
			bool hasShow = false;
			bool hasHide = false;
			for (int i = 0; i < tweens.Length; i++) {
				if (tweens[i].TweenId == PuzzleEntity.ShowTweenId) {
					// Every TweenFade carrying the show id is overwritten with one fade to 1, and
					// every one carrying the hide id with a fade to 0, both using the default
					// tween.
					tweens[i].m_fadeData = new FadeData[] { new FadeData(1.0f, m_defaultPuzEntTween) };
					hasShow = true;
				}
				else if (tweens[i].TweenId == PuzzleEntity.HideTweenId) {
					tweens[i].m_fadeData = new FadeData[] { new FadeData(0.0f,m_defaultPuzEntTween) };
					hasHide = true;
				}
			}

			// A missing show or hide tween is added as a new component.
			if (!hasShow) {
				GenerateDefaultTween(puzEnt.gameObject, PuzzleEntity.ShowTweenId, new FadeData(1.0f, m_defaultPuzEntTween));
			}
			if (!hasHide) {
				GenerateDefaultTween(puzEnt.gameObject, PuzzleEntity.HideTweenId, new FadeData(0.0f, m_defaultPuzEntTween));
			}

			ApplyPrefab(puzEnt.gameObject);
		}

		private void GenerateDefaultTween(GameObject go, string tweenId, FadeData fadeData) {
			TweenFade f = go.AddComponent<TweenFade>();
			f.m_type = TargetType.CanvasGroup;
			f.m_tweenData.m_id = tweenId;
			f.m_fadeData = new FadeData[] { fadeData };
			f.m_shouldFlipOnStart = true;
		}

	}
}
