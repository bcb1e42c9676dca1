/*
 * Retries TryFullAwake every frame until DelayedAwakeDone becomes true.
 */
namespace Renravio
{
    public class PollingDelayedAwake : DelayedAwake
    {
        void Update()
        {
            if (!this.DelayedAwakeDone)
            {
                this.TryFullAwake();
            }
        }
    }
}
