/*
 * Links a splash-screen title to the main menu: forwards the title-appeared signal, fires the
 * title box transition trigger, and sets the title sprite's sorting layer and order.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour
{
	public MainMenuUIManager mainMenuManager;
	
    public SpriteRenderer gameNameSprite;
	public Animator gameNameBoxAnimator;

	
	public void OnGameNameAppeared()
	{
		mainMenuManager.OnGameNameAppeared();
	}
	
	
	public void HitGameNameBox()
	{
		gameNameBoxAnimator.SetTrigger(AnimatorParameterHelper.StartTransition);
	}

	public void ChangeLayerTo(string layerName)
    {
        gameNameSprite.sortingLayerName = layerName;
    }

    public void SetOrderInLayer(int orderInLayer)
    {
        gameNameSprite.sortingOrder = orderInLayer;
    }

}
