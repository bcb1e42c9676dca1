using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaZo.ServiceLoader;
using I2.Loc; 

namespace Renravio.Services {

	public class LocalizationService : AbstractNeedInitService {

		/// <summary>
		/// for editor, if true, locProvider only outputs localization key, not value
		/// </summary>
		public bool DBG_showKeys;

		public bool DBG_showKeysOnError;

		/// <summary>
		/// for editor, show key and value
		/// </summary>
		public bool DBG_showValuesTwice;

		[Tooltip("For a list of available languages see prefab I2Languages")]
		public string overwriteLanguage = String.Empty;

		string currentLanguage;

		#region PROPERTIES

		public string CurrentLanguage { get { return this.currentLanguage; } }

		#endregion

		#region NEEDINITSERVICE_IMPL

		public override string Name { get { return "LocalizationService"; } }

		public override IEnumerator Init() {
			currentLanguage = LocalizationManager.CurrentLanguage;

			// overwrite current language if desired by developer
			if (overwriteLanguage != string.Empty) {
				LocalizationManager.CurrentLanguage = overwriteLanguage;
				currentLanguage = LocalizationManager.CurrentLanguage;
			}

			Debug.Log("Localization language: " + currentLanguage);

			yield return new WaitForEndOfFrame();
			this.initFinished.Invoke(this, true); // mark initialized
		}

		public override void Close() {}

		#endregion

		#region TRANSLATE

		/// <summary>
		/// Simple translation: key -> value
		/// </summary>
		public string Translate(string key) {
			string value;
			if (!LocalizationManager.TryGetTermTranslation(key, out value, false)) {
				Debug.LogError("Localization: key not found: '" + key + "'\nStack: " + Environment.StackTrace);
			} else {
				if (value == string.Empty) {
					Debug.LogWarning("Localization: value is empty for key: " + key);
				}
			}
			return value;
		}

		/// <summary>
		/// Translates the key and fills in one replacement.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="replacement">Replacement
		/// " 'foobar' " -> " 'foobar' "
		/// "FooF{0}oF"	 -> "FooF(replacement)oF"
		/// </param>
		public string Translate<T>(string key, T replacement) {
			string value = Translate(key);
			if (value != null && value.Contains("{0}")) {
				value = string.Format(value, replacement);
			} else {
				Debug.LogError("Translate: replacement marker not found in value for key: " + key);
			}
			return value;
		}

		/// <summary>
		/// Translates the key and fills in two replacements.
		/// </summary>
		/// <returns>The translated value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="replacement1">Replacement1.</param>
		/// <param name="replacement2">Replacement2.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public string Translate<T>(string key, T replacement1, T replacement2) {
			string value = Translate(key);
			if (value != null && value.Contains("{0}") && value.Contains("{1}")) {
				value = string.Format(value, replacement1.ToString(), replacement2.ToString());
			} else {
				Debug.LogError("Translate: replacement markers not found in value for key: " + key);
			}
			return value;
		}

		/// <summary>
		/// Translates the nested label key. For nested labels see I2 localization plugin documentation.
		/// </summary>
		/// <returns>The nested label key.</returns>
		/// <param name="key">Key.</param>
		/// <param name="replacement">Replacement.</param>
		public string TranslateNested(string key, string replacement) {
			string replacementText = Translate(replacement);
			return Translate(key, replacementText);
		}

		/// <summary>
		/// Checks whether the key only contains letters, digits, '_', '.' and '/'.
		/// </summary>
		/// <returns><c>true</c>, if the key is valid, <c>false</c> otherwise.</returns>
		/// <param name="s">The key to check.</param>
		public bool IsValidKey(string s) {
			return s.ToCharArray().
				All(c => Char.IsLetter(c) || Char.IsNumber(c) || c == '_' || c == '.' || c == '/');
		}

		/// <summary>
		/// Robust TryTranslate method. Only translate key to value if possible.
		/// </summary>
		/// <returns>The translate.</returns>
		/// <param name="key">Key.</param>
		public string TryTranslate(string key) {
			// 0. Check if key is valid!
			if (!IsValidKey(key)) {
				return null;
			}

			// 1.1 Check if key not exists
			string value;
			if (!LocalizationManager.TryGetTermTranslation(key, out value, false)) {
				// key does not exist!
				return null;
			}

			return value;
		}

		#endregion

	}

}
