/*
 * Keeps a static debug log that any code can set, append to or clear, and mirrors it into the text
 * of the current screen instance. Because the log is static, lines written while no screen exists
 * appear once one wakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renravio {
	public class DebugScreen : SingletonComponent<DebugScreen>
	{
		
		[SerializeField]
		private Text text;

		private static bool empty = true;
		private static string content = string.Empty;
		private static int pushCount = 0;
	
		public void Awake()
		{

			text.text = content;
			RegisterInstance(this);

			Refresh();

		}
		public void OnDestroy()
		{
			DeregisterInstance(this);
		}


		private static string BuildMessage(string format, params object[] args){

			// Each entry is its running number in bold italics followed by the formatted text, so
			// the second entry of "x {0}" with 5 reads "[2] x 5" inside those tags.
			return string.Format("{0}<b><i>[{1}]</i></b> {2}", (empty) ? string.Empty: "\n", pushCount, string.Format(format, args));
		}

		public static void Refresh(){

			if(Instance != null && Instance.text.text != null)
				Instance.text.text = content;

		}

		public static void Set(string format, params object[] args ){
			
			// Set restarts numbering at 1; Clear resets it to 0 so the next Push is numbered 1.
			pushCount = 1;
			empty = false;
			content = BuildMessage(format, args);

			Refresh();

		}
		public static void Push(string format, params object[] args ){
			
			pushCount++;
			empty = false;
			content += BuildMessage(format, args);

			Refresh();

		}
		public static void Clear()
		{
			pushCount = 0;
			empty = true;
			content = string.Empty;

			Refresh();
		}

	}
	
}
