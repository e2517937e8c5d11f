/*
 * Opens the first-time tutorial by activating its controller's object, adding one to the show
 * count and saving user data. Hiding only deactivates that object.
 */
using UnityEngine;

public class FTUETutorial : MonoBehaviour
{
    [SerializeField]
    private FTUETutorialController ftueController;

    public void ShowTutorial()
    {
        GameManager.NumberOfFTUEShowTimes++;
        ftueController.gameObject.SetActive(true);
        UserDataHelper.SaveData();
    }

    public void HideTutorial()
    {
        ftueController.gameObject.SetActive(false);
    }
}
