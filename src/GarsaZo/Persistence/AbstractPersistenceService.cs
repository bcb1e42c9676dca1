/*
 * A service base that leaves Read, Write and Reset abstract for subclasses.
 */
using GarsaZo.ServiceLoader;

namespace GarsaZo.Persistence
{
	public abstract class AbstractPersistenceService : AbstractNeedInitService, IPersistenceService
	{
		public abstract void Read();
		public abstract void Write();
		public abstract void Reset();
	}
}
