/*
 * Declares a contract for objects exposing a read-only integer identifier.
 */
namespace CalsaLix.Common.Model
{
    public interface IHasId
    {
        int Id { get; }
    }
}
