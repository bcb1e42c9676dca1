using System;
using System.Threading.Tasks;
using UnityEngine;

namespace GarsaZo.ThreadStuff
{
	/*
	 * Runs the action on a worker thread; a coroutine yielding this waits until it is done.
	 */
	public class WaitForAction<T1, T2> : CustomYieldInstruction
	{
		Task task;

		public WaitForAction(Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			task = Task.Run(() => action(arg1, arg2));
		}

		public override bool keepWaiting { get { return !task.IsCompleted; } }
	}
}
