/*
 * Spawns a fixed number of blur-light entries under this UI rect once at start, unless the current
 * quality level is at or below the threshold read from GameManager. The rect is split into a left
 * half and a right half, and each spawned entry gets one half and its own random cycle length
 * through Construct.
 */
using UnityEngine;

public class BlurLightingControl : MonoBehaviour 
{
    public GameObject blurLightingPrefab;
    public Color[] blurLightingColors;
    public int numberBlurSpawnOneTime = 10;
    public float timeDelaySpawn = 4;
    public float rectPaddingX = 20;
    public float rectPaddingY = 30;

    private RectTransform _ownerRectTransform;
    private int _currentQualityLevel;
    private int _qualityLevelDisableAnim = 1;

    public void Awake()
    {
        _ownerRectTransform = GetComponent<RectTransform>();
        _qualityLevelDisableAnim = GameManager.QualityLevelDisableEffect;
        _currentQualityLevel = QualitySettings.GetQualityLevel();
    }

	// Use this for initialization
	void Start () 
    {
        SpawnBlurLighting();
	}

    private void SpawnBlurLighting()
    {
        // With the default threshold of 1, quality levels 0 and 1 spawn nothing.
        if (_currentQualityLevel <= _qualityLevelDisableAnim)
        {
            return;
        }

        float interval = timeDelaySpawn;
        float randomInterval = 0.5f * timeDelaySpawn;

        GameObject currentObject = null;
        BlurLightingEntry entry = null;

        // Example for a 400x300 rect with a centered pivot and the default padding: x=-180,
        // y=-120, width 180, height 270.
        Rect leftRect = new Rect(
            _ownerRectTransform.rect.xMin + rectPaddingX, 
            -0.5f * _ownerRectTransform.rect.height + rectPaddingY, 
            0.5f * _ownerRectTransform.rect.width - rectPaddingX, 
            _ownerRectTransform.rect.height - rectPaddingY
        );

        Rect rightRect = new Rect(
            _ownerRectTransform.rect.center.x, 
            -0.5f * _ownerRectTransform.rect.height + rectPaddingY, 
            0.5f * _ownerRectTransform.rect.width - rectPaddingX, 
            _ownerRectTransform.rect.height - rectPaddingY
        );

        for (int i = 0; i < numberBlurSpawnOneTime; i++)
        {
            // Odd indices go left and even ones go right, so i=0 lands right; with 10 spawns each
            // half gets 5.
            bool isLeft = (i % 2 == 1);
            Rect currentRect = isLeft ? leftRect : rightRect;

            // With timeDelaySpawn 4, randomInterval is 2, which gives a cycle length between 2 and
            // 6.
            interval = Random.Range(timeDelaySpawn - randomInterval, timeDelaySpawn + randomInterval);
            currentObject = blurLightingPrefab.Spawn(transform);
            entry = currentObject.GetComponent<BlurLightingEntry>();
            entry.Construct(currentRect, interval);
        }
    }
}
