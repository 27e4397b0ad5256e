/*
 * Immutable pair: both fields are readonly and set only by the constructor.
 */
namespace DorteTor
{
    /// <summary>
    /// 순번(Index)과 값(Value) 한 쌍.
    /// </summary>
    public struct IndexedValue<TKey, TValue>
    {
        public readonly TKey Index;
        public readonly TValue Value;

        public IndexedValue(TKey index, TValue value)
        {
            Index = index;
            Value = value;
        }
    }
}
