/*
 * Next and Previous arrows of a ship selection popup. On release, the button finds the current
 * entry by matching the displayed sprite's name in the container's characterSprites and shows the
 * neighbouring entry, wrapping around. It passes that entry's character to
 * ShipSelectionCharacterObjectScript and, if assigned, to ShopBuyButton, whose setter refreshes
 * the price and name texts.
 */
using System;
using UnityEngine;

public enum NavigationButtonType { Next, Previous }

public class ShipSelectionNavigationButton : UIButton {
	#region Variables

	public NavigationButtonType type;

	public SpriteRenderer characterSpriteRenderer;
	public CharactersForPurchaseContainer shipSelectionContainer;
	public ShipSelectionCharacterObjectScript shipSelectionCharacterObjectScript;
	public ShopBuyButton shopBuyButton;

	#endregion

	#region Methods

	public override void OnTouchDown()
	{
		base.OnTouchDown ();
	}

	public override void OnTouchCancel()
	{
		base.OnTouchCancel ();
	}

	public override void OnTouchUp()
	{
		SetOriginalImage();
		int charIndex = GetCurrentCharacterIndex ();
		SetCharacter (charIndex);
	}

	int GetCurrentCharacterIndex()
	{
		// Matches sprite names, not references; returns -1 when the shown sprite belongs to no
		// entry.
		return Array.FindIndex(shipSelectionContainer.characterSprites, c => c.sprite.name.Equals(characterSpriteRenderer.sprite.name));
	}

	void SetCharacter(int currentCharacterIndex)
	{
		// A -1 index moves Next to entry 0 and Previous to the last reachable entry.
		int indexNext;
		if (type == NavigationButtonType.Next)
		{
			// On iPhone the cycle never reaches the last entry. With 5 entries, Next goes 0, 1, 2,
			// 3 and back to 0, and Previous from 0 goes to 3. Elsewhere all 5 are used, wrapping
			// from 4 to 0 and from 0 to 4.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (currentCharacterIndex < shipSelectionContainer.characterSprites.Length - 2)
				{
					indexNext = currentCharacterIndex + 1;
				}
				else
				{
					indexNext = 0;
				}			
			}
			else
			{
				if (currentCharacterIndex < shipSelectionContainer.characterSprites.Length - 1)
				{
					indexNext = currentCharacterIndex + 1;
				}
				else
				{
					indexNext = 0;
				}
			}
		}
		else if (type == NavigationButtonType.Previous)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (currentCharacterIndex > 0)
				{
					indexNext = currentCharacterIndex - 1;
				}
				else
				{
					indexNext = shipSelectionContainer.characterSprites.Length - 2;
				}			
			}
			else
			{
				if (currentCharacterIndex > 0)
				{
					indexNext = currentCharacterIndex - 1;
				}
				else
				{
					indexNext = shipSelectionContainer.characterSprites.Length - 1;
				}
			}		
		}
		else
		{
			// Taken only for enum values other than Next and Previous.
			indexNext = 0;
		}
		characterSpriteRenderer.sprite = shipSelectionContainer.characterSprites [indexNext].sprite;
		SetCurrentCharacter (shipSelectionContainer.characterSprites [indexNext].character);
	}

	void SetCurrentCharacter(Character character)
	{
		shipSelectionCharacterObjectScript.currentCharacter = character;
		// May be left null; then only the selection script gets the character.
		if (shopBuyButton != null)
		{
			shopBuyButton.CurrentCharacter = character;
		}
	}

	#endregion
}
