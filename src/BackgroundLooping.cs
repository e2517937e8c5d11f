using UnityEngine;



public class BackgroundLooping : MonoBehaviour
{
    private const string curtainBelow = "CurtainBelowLayer";

    public GameObject spritePrefab;
    // Generate random sprites
    public Camera attachedCamera;
    private Transform _attachedCameraTrans;
    public Sprite[] theatreSprites;
    public Sprite[] countrySprites;
    private Sprite[] _sprites;

    public float spriteGap;

    protected float _cameraHalfWidth;
    private SpriteRenderer[] _children;
    protected bool _isLayout;
    public string sortingLayerName = "Default";
    public int sortingValue;
    private int _firstChildId;
    private int _lastChildId;
    private int _lastIndex = -1;
    public bool isLoop = true; // is this layer moii


    private float _scaleX = 1;

    void Awake()
    {
        if (attachedCamera == null)
        {
            attachedCamera = Camera.main;
        }
        _attachedCameraTrans = attachedCamera.transform;
        _isLayout = false;
        _cameraHalfWidth = attachedCamera.GetOrthographicWidth();
    }

    void LateUpdate()
    {
        // check if the first child is out side of camera view
        // find the viewable first child of camera view, put it at the end of container
        if (!_isLayout || !isLoop || _children == null || _children.Length <= 0)
            return;

        SpriteRenderer firstChild = _children[_firstChildId];
        SpriteRenderer lastChild;
        if (firstChild == null)
            return;

        // if the first child is outside of camera -> recycle it
        if ((firstChild.transform.position.x + _cameraHalfWidth <= _attachedCameraTrans.position.x) &&
            IsChildVisibleFromCamera(firstChild, attachedCamera))
        {
            lastChild = _children[_lastChildId];

            isLoop = Recycle(firstChild, lastChild);

            if (isLoop)
            {
                // move to next index
                _lastChildId = _firstChildId;
                _firstChildId++;
                if (_firstChildId >= _children.Length)
                {
                    _firstChildId = 0;
                }
            }	
        }

    }

    public void OnLayout()
    {
        transform.DestroyImmediateChildren();

        switch (BackgroundManager.Instance.backgroundType)
        {
            case BackgroundManager.BackgroundType.Theatre:
                _sprites = theatreSprites;
                break;
            case BackgroundManager.BackgroundType.Country:
                _sprites = countrySprites;
                // The below-curtain layer gets no sprites in the country background and stays
                // unlaid, so LateUpdate skips it.
                if (gameObject.name.Equals(curtainBelow))
                    return;
                break;
        }

        _isLayout = true;
        _scaleX = BackgroundManager.Instance.transform.localScale.x;

        // generate all the child
        AddChildren();
        _children = new SpriteRenderer[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            _children[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
        }
        _firstChildId = 0;
        _lastChildId = _children.Length - 1;
    }

    public virtual void OnUnlayout()
    {
        transform.DestroyImmediateChildren();
        _children = null;
        _firstChildId = 0;
        _lastChildId = 0;
        _isLayout = false;
    }

    protected float GetCameraWidth()
    {
        if (attachedCamera != null)
        {
            return attachedCamera.GetWidth();
        }
        else
        {
            return MainGameManager.Instance.mainGameCamera.GetComponent<Camera>().GetWidth();
        }
    }

    protected virtual void AddChildren()
    {
        // Get smallest width size in background[background size is viewable width - resolution independently]
        float minWidth = _sprites[0].GetWidth() * _scaleX;
        for (int i = 1; i < _sprites.Length; i++)
        {
            float spriteWidth = _sprites[i].GetWidth() * _scaleX;
            if (spriteWidth < minWidth)
            {
                minWidth = spriteWidth;
            }
        }

        // create enough sprites to recycle
        float cameraWidth = GetCameraWidth();
        // For example width 20, gap 1 and smallest width 4 give ceil(19/5)+1 = 5 sprites.
        int numSprite = Mathf.CeilToInt((cameraWidth - spriteGap) / (minWidth + spriteGap)) + 1;

        // move the container to out of left camera edge
        transform.SetPositionX(-cameraWidth * 0.5f);

        Vector3 tmpPos = transform.position;
        Sprite newSprite = null;
        // Instantiate the sprite add as the child
        for (int i = 0; i < numSprite; i++)
        {
            // create sprites
            newSprite = GetRandomSprite();
            // Each sprite is placed from its own half width, so mixed widths line up edge to edge
            // with the gap between them.
            float halfSpriteWidth = (newSprite.bounds.extents.x * _scaleX);
            tmpPos.x += spriteGap + halfSpriteWidth;
            /// Create new sprite, add as the child so that this class can controll randomly
            GameObject nextSpriteObject = Instantiate(spritePrefab);
            nextSpriteObject.transform.position = tmpPos;
            // The parent is set after the world position, so the position computed above is kept.
            nextSpriteObject.transform.parent = transform;
            nextSpriteObject.transform.localScale = Vector3.one;
            nextSpriteObject.layer = gameObject.layer;

            // sprite render
            SpriteRenderer spriteRenderer = nextSpriteObject.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = newSprite;
            spriteRenderer.sortingLayerName = sortingLayerName;
            spriteRenderer.sortingOrder = sortingValue;

            tmpPos.x += halfSpriteWidth;
        }
    }

    protected virtual bool IsChildVisibleFromCamera(SpriteRenderer child, Camera camera)
    {
        // True once the right edge is more than half a camera width left of the camera centre.
        return child.transform.position.x + child.bounds.extents.x + _cameraHalfWidth <
                camera.transform.position.x;
    }

    protected virtual bool Recycle(SpriteRenderer firstChild, SpriteRenderer lastChild)
    {
        // Lets get a random sprite from our list
        firstChild.sprite = GetRandomSprite();

        // Lets get the bounds of the last child so that we can get its position
        // so that we can correctly position this first child right to be after 
        // it in the container.
        Bounds lastChildBounds = lastChild.bounds;
        // Lets now put the first child right after the last child.
        firstChild.transform.SetPositionX(lastChild.transform.position.x +
            lastChildBounds.extents.x + spriteGap + firstChild.bounds.extents.x);

        return true;
    }

    private Sprite GetRandomSprite()
    {
        // We don't need to optimize this at the moment
        // Generate a random element from our list
        // Return it
        if (_sprites.Length == 1)
        {
            // no need to random
            _lastIndex = 0;
        }
        else
        {
            // get a random, can't be the same as the last of image
            int rIndx = 0;
            // Draws until the index differs from the previous one, so two neighbours never repeat.
            while (true)
            {
                rIndx = Random.Range(0, _sprites.Length);

                if (rIndx != _lastIndex)
                {
                    _lastIndex = rIndx;
                    break;
                }
            }
        }

        return _sprites[_lastIndex];

    }

}
