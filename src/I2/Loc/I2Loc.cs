/*
 * Declares shared localisation enums, a plain request struct and two lookup interfaces; the nested
 * JSON enum gives its binary tags explicit numbers starting at 1.
 */
using System;

using UnityEngine;

namespace I2.Loc
{
	public enum eTransTag_Input { Any, PC, Touch };
	public enum eTransTag_Plural { Any, Zero, One, Many };

	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, TextMeshPFont, Object };
	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms};

	/// <summary>
	/// DISABLED occupies bit 0, so it can be set and tested with bitwise operations.
	/// </summary>
	public enum eLanguageDataFlags	{ DISABLED = (1 << 0) }

	/// <summary>
	/// Stored as a byte; AutoTranslated_All sets every bit, so masking with it covers both named
	/// flags.
	/// </summary>
	public enum TranslationFlag : byte		// Do not use 0, used for terms not translated 
	{ 
		AutoTranslated_Normal		= 1,
		AutoTranslated_Touch		= 2,
		AutoTranslated_All			= 0xFF,
	}
	
	public struct TranslationRequest
	{
		public string Term;
		public string Text;
		public string LanguageCode;
		public string[] TargetLanguagesCode;
		public string[] Results;
	}

	public interface IResourceManager_Bundles { T LoadFromBundle<T>(string path) where T : UnityEngine.Object;	}
	public interface ILocalizationParamsManager	{ string GetParameterValue( string Param ); }

	namespace SimpleJSON
	{
		public enum JSONBinaryTag
		{
			Array = 1,
			Class = 2,
			Value = 3,
			IntValue = 4,
			DoubleValue = 5,
			BoolValue = 6,
			FloatValue = 7,
		}
	}
}
