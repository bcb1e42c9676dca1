/*
 * Three parameterless operations: read, write and reset of persisted state.
 */
namespace GarsaZo.Persistence
{
    public interface IPersistenceService
    {
        void Read();
        void Write();
        void Reset();
    }
}
