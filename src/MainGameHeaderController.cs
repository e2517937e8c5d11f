/*
 * Switches the in-game header between the theatre and country looks to match BackgroundManager's
 * background type. It redraws on enable and whenever Update, which polls the type every frame,
 * sees the type change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameHeaderController : MonoBehaviour
{
    [SerializeField]
    private Image scoreBackground;

    [SerializeField]
    private GameObject theatreHeaderPanel;

    [SerializeField]
    private GameObject countryHeaderPanel;

    [SerializeField]
    private Sprite[] scoreSprites;

    BackgroundManager.BackgroundType _typeBG;

    public void OnEnable()
    {
        SetBGHeader();
    }

    public void Update()
    {
        if (_typeBG != BackgroundManager.Instance.backgroundType) {
            SetBGHeader();
        }
    }

    private void SetBGHeader() {
        _typeBG = BackgroundManager.Instance.backgroundType;

        bool isCountry = false;
        Sprite spr = null;
        // Theatre uses scoreSprites[0] and Country uses scoreSprites[1], so the array needs two
        // entries; any other type leaves the sprite null and shows the theatre panel.
        switch (_typeBG) {
            case BackgroundManager.BackgroundType.Theatre:
                spr = scoreSprites[0];
                isCountry = false;
                break;
            case BackgroundManager.BackgroundType.Country:
                spr = scoreSprites[1];
                isCountry = true;
                break;
        }

        scoreBackground.sprite = spr;
        countryHeaderPanel.SetActive(isCountry);
        theatreHeaderPanel.SetActive(!isCountry);
    }
}
