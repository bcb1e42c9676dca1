/*
 * Builds a lookup from clip name to each child AudioSource in Awake, then plays the matching
 * source on request. An unknown name logs a warning and returns false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renravio.Intro
{
	public class IntroSounds : MonoBehaviour
	{
		Dictionary<string, AudioSource> sourceDict;

		public void Awake()
		{
			AudioSource[] sources = GetComponentsInChildren<AudioSource>();
			sourceDict = new Dictionary<string, AudioSource>(sources.Length);
			for ( int i = 0; i < sources.Length; i++ )
			{
				AudioSource src = sources[i];
				// When two sources share a clip name, the one found last wins.
				sourceDict[src.clip.name] = src;
			}
		}

		public bool PlaySound(string sound)
		{
			if ( !sourceDict.ContainsKey(sound) )
			{
				Debug.LogWarningFormat("Intro sound <i>{0}</i> not found!", sound);
				return false;
			}

			AudioSource src = sourceDict[sound];
			src.Play();

			return true;
		}
	}
}
