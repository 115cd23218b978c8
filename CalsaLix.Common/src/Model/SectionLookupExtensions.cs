namespace CalsaLix.Common.Model
{
    public static class SectionLookupExtensions
    {
        /// <summary>
        /// Returns null for a null id or an id no section has.
        /// </summary>
        public static Section TryGetSectionById(this ISectionLookup lookup, int? id)
        {
            if (id == null)
                return null;
            return lookup.GetSectionById(id.Value);
        }
    }
}
