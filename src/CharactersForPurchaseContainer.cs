/*
 * An Inspector-filled table pairing each purchasable character with the sprite shown on its
 * purchase popup.
 */
using System;
using UnityEngine;

public class CharactersForPurchaseContainer : MonoBehaviour
{
		public CharacterSprites[] characterSprites;

		[Serializable]
		public class CharacterSprites
		{
				public Character character;
				public Sprite sprite;
		}
}
