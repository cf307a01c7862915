using Norvelix.Puzzle;

namespace Norvelix.Generic
{
    public class CSwapper<T>
    {
        /// <summary>
        /// The two units exchange their swap data.
        /// </summary>
        public void SetSwap(ISwappableUnit<T> first, ISwappableUnit<T> second)
        {
            T data = first.SwapData;
            first.SwapData = second.SwapData;
            second.SwapData = data;
        }
    }
}
