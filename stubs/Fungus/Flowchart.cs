// Stand-in for Fungus: Flowchart, Block, Command, EventHandler, BlockSignals, variables and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
	public class Flowchart : MonoBehaviour
	{
		public virtual bool ExecuteBlock(Block block, int commandIndex = 0, Action onComplete = null)
		{
			return block != null && block.Execute(commandIndex, onComplete);
		}

		public virtual Variable GetVariable(string key)
		{
			foreach (var v in GetComponents<Variable>())
				if (v.Key == key) return v;
			return null;
		}

		public virtual bool HasVariable(string key) { return GetVariable(key) != null; }

		public virtual string GetStringVariable(string key)
		{
			var v = GetVariable(key) as StringVariable;
			return v != null ? v.Value : "";
		}

		public virtual void SetStringVariable(string key, string value)
		{
			var v = GetVariable(key) as StringVariable;
			if (v != null) v.Value = value;
		}
	}

	public class Block : MonoBehaviour
	{
		[SerializeField] protected string blockName = FungusConstants.DefaultBlockName;
		[SerializeField] protected EventHandler eventHandler;
		[SerializeField] protected List<Command> commandList = new List<Command>();
		protected Action onComplete;
		protected Command activeCommand;

		public virtual ExecutionState State { get; protected set; }
		public virtual string BlockName { get { return blockName; } set { blockName = value; } }
		public virtual List<Command> CommandList { get { return commandList; } }

		public virtual EventHandler _EventHandler
		{
			get { return eventHandler; }
			set { eventHandler = value; if (value != null) value.ParentBlock = this; }
		}

		public virtual Flowchart GetFlowchart() { return GetComponentInParent<Flowchart>(); }

		public virtual bool IsExecuting() { return State == ExecutionState.Executing; }

		/// <summary>
		/// Enters the first enabled command within this same call, where Fungus runs a block as a
		/// coroutine that Flowchart.ExecuteBlock starts.
		/// </summary>
		public virtual bool Execute(int commandIndex = 0, Action onComplete = null)
		{
			if (IsExecuting()) return false;
			State = ExecutionState.Executing;
			this.onComplete = onComplete;
			BlockSignals.DoBlockStart(this);
			RunFrom(commandIndex);
			return true;
		}

		// Enters the first enabled command from index on; the block ends after the last one.
		internal void RunFrom(int index)
		{
			for (; IsExecuting() && index < commandList.Count; index++)
			{
				var c = commandList[index];
				if (c == null || !c.enabled) continue;
				activeCommand = c;
				c.ParentBlock = this;
				c.CommandIndex = index;
				c.IsExecuting = true;
				c.OnEnter();
				return;
			}
			if (IsExecuting()) Stop();
		}

		public virtual void Stop()
		{
			if (!IsExecuting()) return;
			if (activeCommand != null) activeCommand.IsExecuting = false;
			activeCommand = null;
			State = ExecutionState.Idle;
			var done = onComplete;
			onComplete = null;
			BlockSignals.DoBlockEnd(this);
			if (done != null) done();
		}
	}

	public abstract class Command : MonoBehaviour
	{
		public virtual Block ParentBlock { get; set; }
		public virtual int CommandIndex { get; set; }
		public virtual bool IsExecuting { get; set; }

		public virtual Flowchart GetFlowchart()
		{
			return ParentBlock != null ? ParentBlock.GetFlowchart() : GetComponentInParent<Flowchart>();
		}

		public virtual void OnEnter() { }

		public virtual void Continue()
		{
			if (!IsExecuting) return;
			IsExecuting = false;
			if (ParentBlock != null) ParentBlock.RunFrom(CommandIndex + 1);
		}

		public virtual string GetSummary() { return ""; }
		public virtual Color GetButtonColor() { return Color.white; }
	}

	public class EventHandler : MonoBehaviour
	{
		[SerializeField] protected Block parentBlock;

		public virtual Block ParentBlock { get { return parentBlock; } set { parentBlock = value; } }

		public virtual bool ExecuteBlock()
		{
			if (parentBlock == null) return false;
			var f = parentBlock.GetFlowchart();
			return f != null && f.ExecuteBlock(parentBlock);
		}
	}

	// Runs its block one frame after its object (the flowchart's) is enabled, once the scene is built.
	public class FlowchartEnabled : EventHandler
	{
		protected virtual void OnEnable() { StartCoroutine(Run()); }

		IEnumerator Run()
		{
			yield return null;
			ExecuteBlock();
		}
	}

	public static class BlockSignals
	{
		public delegate void BlockStartHandler(Block block);
		public delegate void BlockEndHandler(Block block);
		public static event BlockStartHandler OnBlockStart;
		public static event BlockEndHandler OnBlockEnd;
		public static void DoBlockStart(Block block) { if (OnBlockStart != null) OnBlockStart(block); }
		public static void DoBlockEnd(Block block) { if (OnBlockEnd != null) OnBlockEnd(block); }
	}

	public abstract class Variable : MonoBehaviour
	{
		[SerializeField] protected string key = "";
		public virtual string Key { get { return key; } set { key = value; } }
	}

	public class StringVariable : Variable
	{
		[SerializeField] protected string value = "";
		public virtual string Value { get { return value; } set { this.value = value; } }
	}

	public class ExecuteHandler : MonoBehaviour { }

	[AttributeUsage(AttributeTargets.Class)]
	public class CommandInfo : Attribute
	{
		/// <summary>
		/// Discards its arguments, unlike Fungus's CommandInfo, which keeps them as Category,
		/// CommandName and HelpText.
		/// </summary>
		public CommandInfo(string category, string commandName, string helpText) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class EventHandlerInfo : Attribute
	{
		public EventHandlerInfo(string category, string eventHandlerName, string helpText) { }
	}
}
