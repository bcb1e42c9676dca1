/*
 * On a localization change, fetches the Localize component's main translation as a Sprite and
 * hands it to the listeners of spriteChange; a missing sprite raises nothing.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Localize))]
public class LocalizerSpriteProvider : MonoBehaviour
{
	[Serializable]
	protected class SpriteEvent : UnityEvent<Sprite>
	{
	}

	[SerializeField]
	protected SpriteEvent spriteChange;

	public void OnModifyLocalization()
	{
		Localize localize = GetComponent<Localize>();
		Sprite sprite = localize.FindTranslatedObject<Sprite>(Localize.MainTranslation);
		if (sprite != null)
		{
			spriteChange.Invoke(sprite);
		}
	}
	
	protected void Start ()
	{
	}
}
