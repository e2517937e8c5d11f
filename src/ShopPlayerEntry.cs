/*
 * Shop row for one player type, mirroring the pet row: cost and lock state come from ShopManager
 * and GameManager, and the tick and avatar animation mark the current unlocked player.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPlayerEntry : ShopEntryBase {

    [Header("Player Type")]
    public PlayerType playerType = PlayerType.Count;
    
    protected override void InitShopElement()
    {
        CoinToUnlock = ShopManager.Instance.characterPrefsSO.listPlayerTypes[(int) playerType].coinUnlock;
		IsUnLocked = GameManager.Instance.ListPlayerTypeUnLocks[(int) playerType];
        base.InitShopElement();

        var enableAvatarAnim = false;
        if (IsUnLocked && playerType == GameManager.CurrentPlayerType)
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
                // base.BuyCharacter runs afterwards whether or not the unlock happened.
                ShopManager.Instance.UnLockPlayer(playerType, CoinToUnlock);
            }
        }

        base.BuyCharacter();
    }
    public void CharacterSelected()
    {
        // The selection is recorded only when the box is ticked and the shop controller reports
        // ready.
        if (checkBox.isOn && shopController.IsReady)
        {
            GameManager.CurrentPlayerType = playerType;
        }
    }
}
