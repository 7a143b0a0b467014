using Sql2Cs;

namespace Sql2Cs
{
    /// <summary>
    /// Typed long key; the constructor only forwards the value to Variant.
    /// </summary>
    public class Id: Variant<long>
    {
        public Id(long val) : base(val)
        {
        }
    }
}
