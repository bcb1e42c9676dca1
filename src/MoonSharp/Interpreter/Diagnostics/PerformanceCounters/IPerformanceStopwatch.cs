/*
 * Declares a stopwatch contract: Start returns an IDisposable, GetResult yields a
 * PerformanceResult.
 */
using System;

namespace MoonSharp.Interpreter.Diagnostics.PerformanceCounters
{
	interface IPerformanceStopwatch
	{
		IDisposable Start();
		PerformanceResult GetResult();
	}
}
