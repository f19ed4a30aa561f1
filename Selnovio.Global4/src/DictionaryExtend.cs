/*
 * Chainable setters over HttpRequestHelper. keyvalue stores through the indexer, so the field also
 * joins fieldlist. remove drops one field or all fields from fieldlist but leaves their values in
 * dict.
 */
namespace Selnovio.Global4
{
    /// <summary>
    /// 字段值集合：keyvalue设置值并记入待写字段，remove只移出待写字段
    /// </summary>
    public class DictionaryExtend : HttpRequestHelper
    {
        public DictionaryExtend keyvalue(string field, object value)
        {
            base[field] = value;
            return this;
        }

        public DictionaryExtend remove(string field)
        {
            fieldlist.Remove(field);
            return this;
        }

        public DictionaryExtend remove()
        {
            fieldlist.Clear();
            return this;
        }

        public virtual string gettype(string field)
        {
            // Gives the CLR short type name, or null for a missing or null value.
            return base[field] == null ? null : base[field].GetType().Name;
        }
    }
}
