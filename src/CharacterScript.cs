/*
 * Hides the child object named Padlock once the character is unlocked, checking at Start and again
 * whenever a purchase ends. The handler is removed on destroy, because the event is static.
 */
using UnityEngine;

public enum Character { OceanDrake, SkeletonDrakkar, SpaceGriffin, SvenSurfer, JetmundJetskier, NarwhalRider, FireEater, MidgardSerpent, Bundle1, RemoveAds, None }

public class CharacterScript : MonoBehaviour {
    public Character characterName;

    private void Start()
    {
        Transform padlock = transform.FindChild("Padlock");
        UnityIAPManager.PurchaseProcessEnded += OnPurchaseProcessEnded;

        if (padlock != null && !MenuManager.IsCharacterLocked(characterName))
        {
            padlock.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        UnityIAPManager.PurchaseProcessEnded -= OnPurchaseProcessEnded;
    }

    private void OnPurchaseProcessEnded(Character character, PurchaseProcessResult result)
    {
        // Reacts only to a successful purchase of this exact character, and only if the store maps
        // the character to a purchase ID.
        if (result == PurchaseProcessResult.Success && StoreManager.characterPurchaseID.ContainsKey(characterName) && character == characterName)
        {
            Transform padlock = this.transform.FindChild("Padlock");
            padlock.gameObject.SetActive(false);
        }
    }
}
