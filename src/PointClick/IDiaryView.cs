/*
 * Defines the two kinds of diary view, what each view must do, and the store the diary pages
 * through by next, previous or last entry, with AddDiaryUnit reporting success as a bool.
 */
namespace Norvelix.PointClick
{
    public enum DiaryType
    {
        Diary,
        NoteSolution
    }

    public interface IDiaryView
    {
        DiaryType DiaryType { get; }
        bool IsDiaryShowing { get; }
        void SetupDiary(DiaryController diaryController);
        void ShowDiary(string id);
        void SetActive(bool flag);
    }

    public interface IDiaryPersister
    {
        bool AddDiaryUnit(DiaryUnitData unitData);
        DiaryUnitData GetNext();
        DiaryUnitData GetPrev();
        DiaryUnitData GetLast();
    }
}
