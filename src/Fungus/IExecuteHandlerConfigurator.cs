/*
 * Write-only settings for frame-based and time-based repeat scheduling, plus read access to the
 * ExecuteHandler component.
 */
namespace Fungus
{
	public interface IExecuteHandlerConfigurator
	{
		int UpdateExecuteStartOnFrame { set; }
		int UpdateExecuteRepeatFrequency { set; }
		bool UpdateExecuteRepeat { set; }

		float TimeExecuteStartAfter { set; }
		float TimeExecuteRepeatFrequency { set; }
		bool TimeExecuteRepeat { set; }

		ExecuteHandler Component { get; }
	}
}
