using UnityEngine;

/*
 * Keeps this game object alive when a new level is loaded.
 * */
public class DontDestroyOnLeaveLvl : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
