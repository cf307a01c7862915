namespace Norvelix.Tween
{
    /// <summary>
    /// What a tween writes to: TargetData[0] is the tweened value.
    /// </summary>
    public interface ITweenTarget<T>
    {
        T GetTargetData(T data);
        void SetTargetData(T data);
    }

    public class TweenFadeData
    {
        public float[] TargetData;
    }
}
