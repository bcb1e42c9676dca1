// Stand-in for I2 Localization: LocalizationManager term store and the Localize component.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
		static string currentLanguage;

		// Host API: adds or replaces a term's translation in a language (the first language added is the current one).
		public static void AddTerm(string language, string term, string translation)
		{
			Dictionary<string, string> terms;
			if (!languages.TryGetValue(language, out terms)) languages[language] = terms = new Dictionary<string, string>();
			terms[term] = translation;
			if (currentLanguage == null) currentLanguage = language;
		}

		public static string CurrentLanguage
		{
			get { return currentLanguage ?? ""; }
			set
			{
				if (value == currentLanguage || value == null || !languages.ContainsKey(value)) return;
				currentLanguage = value;
				foreach (var l in Object.FindObjectsOfType<Localize>()) l.OnLocalize();
			}
		}

		public static bool TryGetTermTranslation(string Term, out string Translation, bool FixForRTL = true)
		{
			Dictionary<string, string> terms;
			Translation = null;
			return Term != null && currentLanguage != null && languages.TryGetValue(currentLanguage, out terms) && terms.TryGetValue(Term, out Translation);
		}
	}

	public class Localize : MonoBehaviour
	{
		public static string MainTranslation;
		public string Term = "";
		public List<Object> TranslatedObjects = new List<Object>();
		public UnityEvent LocalizeEvent = new UnityEvent();

		// Looks the term up, sets MainTranslation and raises LocalizeEvent for the callbacks.
		public void OnLocalize()
		{
			string translation;
			if (!LocalizationManager.TryGetTermTranslation(Term, out translation)) return;
			MainTranslation = translation;
			LocalizeEvent.Invoke();
			MainTranslation = null;
		}

		protected virtual void OnEnable() { OnLocalize(); }

		public T FindTranslatedObject<T>(string value) where T : Object
		{
			foreach (var o in TranslatedObjects)
				if (o is T && o.name == value) return (T)o;
			return null;
		}
	}
}
