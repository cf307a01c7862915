using Norvelix.Core;
using Norvelix.Puzzle;
using UnityEngine;

namespace Norvelix.PointClick {
	/// <summary>
	/// Starts and updates the puzzles under it, each with the PuzzleEntity on its object.
	/// </summary>
	public class PCPuzzleController : MonoBehaviour, IPCSubGameController {
		private Puzzleable[] m_puzzleables;

		/// <summary>
		/// True while one of the puzzles is solving.
		/// </summary>
		public bool IsBusy {
			get { return System.Array.Exists(m_puzzleables, p => p.IsSolving); }
		}

		public void StartSubGameController(ISceneStarter sceneStarter, IPCGameController gameController) {
			m_puzzleables = GetComponentsInChildren<Puzzleable>(true);
			for (int i = 0; i < m_puzzleables.Length; i++) {
				m_puzzleables[i].StartPuzzleable(sceneStarter, m_puzzleables[i].GetComponent<PuzzleEntity>());
			}
		}

		public void UpdateSubGameController(float dt) {
			for (int i = 0; i < m_puzzleables.Length; i++) {
				m_puzzleables[i].UpdatePuzzleable(dt);
			}
		}
	}
}
