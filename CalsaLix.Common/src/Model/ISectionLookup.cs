/*
 * Declares lookup of a Section by integer id, in a plain form and a generic form limited to
 * Section subtypes.
 */
namespace CalsaLix.Common.Model
{
    public interface ISectionLookup
    {
        Section GetSectionById(int id);
        TSection GetSectionById<TSection>(int id) where TSection : Section;
    }
}
