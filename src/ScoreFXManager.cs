/*
 * A lazily found singleton that spawns score popups under its own transform and picks each popup's
 * sprite from the score value and the bonus flag. A duplicate instance destroys its own object in
 * Awake. The position a caller passes becomes the popup's local position.
 */
using UnityEngine;

public class ScoreFXManager : MonoBehaviour
{
    private static ScoreFXManager _instance;
    public static ScoreFXManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ScoreFXManager>();
            }
            return _instance;
        }
    }

    public ScoreFXEntry scoreFXEntry;

    [Header("Score elements: 1, 2, 3, 5, 10")]
    [SerializeField]
    private Sprite[] scoreSprites;

    [SerializeField, Header("Bonus elements: 2, 4, 6, 10, 20")]
    private Sprite[] bonusSprites;

    public void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
        // Moves the manager to z = -2, so popups spawned at local z 0 sit two units along negative
        // z.
        transform.position = 2.0f * Vector3.back;
    }

    public void CreateScoreFX(Vector3 position, int score, bool isBonus = false)
    {
        var scoreFX = scoreFXEntry.Spawn(transform);
        scoreFX.transform.localPosition = position;
        scoreFX.transform.localScale = Vector3.zero;

        Sprite sprite = null;
        // Array indexes follow the header order, so a plain 10 uses scoreSprites[4] and a bonus 10
        // uses bonusSprites[3]. A value with no sprite in the chosen set, such as bonus 1 or plain
        // 4, gives a null sprite.
        switch (score)
        {
            case 1:
                sprite = isBonus ? null : scoreSprites[0];
                break;
            case 2:
                sprite = isBonus ? bonusSprites[0] : scoreSprites[1];
                break;
            case 3:
                sprite = isBonus ? null : scoreSprites[2];
                break;
            case 4:
                sprite = isBonus ? bonusSprites[1] : null;
                break;
            case 5:
                sprite = isBonus ? null : scoreSprites[3];
                break;
            case 6:
                sprite = isBonus ? bonusSprites[2] : null;
                break;
            case 10:
                sprite = isBonus ? bonusSprites[3] : scoreSprites[4];
                break;
            case 20:
                sprite = isBonus ? bonusSprites[4] : null;
                break;
            default:
                sprite = null;
                break;
        }

        scoreFX.Construct(sprite);
    }
}
