/*
 * Shop row for one pet type: reads its cost and lock state, ticks and animates the currently
 * chosen pet, buys it through ShopManager, and records the selection in GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPetEntry : ShopEntryBase
{

    [Header("Pet Type")]
    public PetType petType = PetType.Count;

    protected override void InitShopElement()
    {
        // The pet type value indexes both the settings list and the unlock array, so list position
        // must equal type value; the default PetType.Count must be replaced in the inspector.
        CoinToUnlock = ShopManager.Instance.characterPrefsSO.listPetTypes[(int) petType].coinUnlock;
		IsUnLocked = GameManager.Instance.ListPetTypeUnLocks[(int) petType];
        base.InitShopElement();

        bool enableAvatarAnim = false;

        if (IsUnLocked && petType == GameManager.CurrentPetType)
        {
            checkBox.isOn = true;
            enableAvatarAnim = true;
        }
        else
        {
            checkBox.isOn = false;
        }

        if (avatarAnimator != null)
        {
            avatarAnimator.enabled = enableAvatarAnim;
        }
    }

    public override void BuyCharacter()
    {
        if (!IsUnLocked)
        {
            if (elementLockScript.CanUnLockCharacter)
            {
                ShopManager.Instance.UnLockPet(petType, CoinToUnlock);
            }
        }

        base.BuyCharacter();
    }

    public void CharacterSelected()
    {
        if (checkBox.isOn && shopController.IsReady)
        {
            GameManager.CurrentPetType = petType;
        }
    }

}
