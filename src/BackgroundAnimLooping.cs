/*
 * Builds a row of randomly chosen background animations, enough slots to cover the camera plus
 * one, and scrolls them endlessly by moving whichever slot has fallen far behind the camera to
 * just after the last one. OnLayout picks the theatre or country set, destroys old slots and
 * builds new ones. LateUpdate recycles at most one slot per frame using a first/last index pair
 * into the child array, and PlayAnimation fires a trigger on each slot's Animator. OnUnlayout
 * clears everything and stops recycling.
 */
using UnityEngine;

public class BackgroundAnimLooping : MonoBehaviour
{
	public GameObject emptyPrefab;

	public Camera attachedCamera;
	private Transform _attachedCameraTrans;
    
	public GameObject[] theatreAnimations;
    public GameObject[] countryAnimations;
	
	public float maxWidthTheatreAnimation;
	public float maxWidthCountryAnimation;

	private GameObject[] _animations;
	
	/// <summary>
	/// Width given to every slot, whatever animation is actually drawn in it; it is multiplied by
	/// the BackgroundManager x scale.
	/// </summary>
	private float _maxAnimationWidth;
	public float animationGap;



    // used to recycle
    protected float _cameraHalfWidth;
    private Transform[] _children;
    private Animator[] _animators;

    protected bool _isLayout;

    /// <summary>
    /// _firstChildId is the leftmost slot and _lastChildId the rightmost; they move through
    /// _children as a ring.
    /// </summary>
    private int _firstChildId;
    private int _lastChildId;
    /// <summary>
    /// Index of the previous random pick; -1 lets the first pick be any prefab.
    /// </summary>
    private int _lastIndex = -1;
    public bool isLoop = true; // is this layer moii
	private float _scaleX = 1;

	void Awake()
    {
        _isLayout = false;
		if(attachedCamera == null)
		{
			attachedCamera = Camera.main;
		}
		_attachedCameraTrans = attachedCamera.transform;
		_cameraHalfWidth = attachedCamera.GetOrthographicWidth();
	}

	void LateUpdate()
	{
		if (!_isLayout || !isLoop || _children == null || _children.Length <= 0)
			return;

		Transform firstChild = _children [_firstChildId];
		Transform lastChild;

		if (firstChild == null)
			return;

		// if the first child is outside of camera -> recycle it
		if (firstChild.position.x < _attachedCameraTrans.position.x && IsChildVisibleFromCamera (firstChild, attachedCamera))
		{
			lastChild = _children [_lastChildId];

			// A Recycle override may return false, which clears isLoop and stops all further
			// recycling.
			isLoop = Recycle (firstChild, lastChild);

			if (isLoop)
			{
				// move to next index
				_lastChildId = _firstChildId;
				// The moved slot becomes the last, and the first advances with wrap-around, e.g.
				// with 5 slots first 0, last 4 becomes first 1, last 0.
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
		switch (BackgroundManager.Instance.backgroundType)
        {
            case BackgroundManager.BackgroundType.Theatre:
                _animations = theatreAnimations;
                _maxAnimationWidth = maxWidthTheatreAnimation;
                break;
            case BackgroundManager.BackgroundType.Country:
                _animations = countryAnimations;
                _maxAnimationWidth = maxWidthCountryAnimation;
                break;
        }

        _isLayout = true;
		_scaleX = BackgroundManager.Instance.transform.localScale.x;

        transform.DestroyImmediateChildren();
        AddChildren();
        _children = transform.GetChildren();
        _firstChildId = 0;
        _lastChildId = _children.Length - 1;
	}

	public virtual void OnUnlayout()
    {
        transform.DestroyImmediateChildren();
        _children = new Transform[0];
        _firstChildId = 0;
        _lastChildId = 0;
        _isLayout = false;
    }

	protected float GetCameraWidth()
	{
		if (attachedCamera != null )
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
        // create enough animation to recycle
        float cameraWidth = GetCameraWidth();
		// Enough slots to span the camera plus one spare, e.g. width 20, gap 1, animation width 4,
		// scale 1: ceil(19/5)+1 = 5.
		int numberAnimation = Mathf.CeilToInt((cameraWidth - animationGap)/(_maxAnimationWidth * _scaleX + animationGap)) + 1;
		Animator tmpAnimator;
        // move the container to out of left camera edge
        transform.SetPositionX(-cameraWidth * 0.5f);

        Vector3 tmpPos = transform.position;
        Quaternion identityRotation = Quaternion.identity;

		if(_animators == null || _animators.Length != numberAnimation)
		{
			_animators = new Animator[numberAnimation];
		}

        for (int i = 0; i < numberAnimation; i++)
        {
            float halfAnimationWidth = _maxAnimationWidth * _scaleX * 0.5f;
            // Slot centres are one gap plus one slot width apart; in the example above, starting
            // from -10 they fall at -7, -2, 3, 8 and 13.
            tmpPos.x += animationGap + halfAnimationWidth;
            // create animation

            GameObject newAnimation = Instantiate(emptyPrefab, tmpPos, identityRotation );
			newAnimation.transform.parent = transform;
			newAnimation.transform.localScale = Vector3.one;
			newAnimation.layer = gameObject.layer;

            // add animation to this location
            GameObject randomAnimation;
            
            randomAnimation = GetRandomAnimation();

			// The chosen animation is nested under the empty slot object at its origin, so moving
			// the slot moves the animation.
			randomAnimation.transform.SetParent(newAnimation.transform);
			randomAnimation.transform.localScale = Vector3.one;

			// get the animator
			randomAnimation.transform.localPosition = Vector3.zero;
			tmpAnimator = randomAnimation.GetComponent<Animator>();
			if(tmpAnimator != null)
			{
                tmpAnimator.enabled = true;

				tmpAnimator.SetTrigger(AnimatorParameterHelper.ViewerView);

				// Slots whose animation has no Animator keep a null or destroyed entry, which
				// PlayAnimation and Recycle skip.
				_animators[i] = tmpAnimator;
			}

            tmpPos.x += halfAnimationWidth;

        }
    }

    protected virtual bool IsChildVisibleFromCamera(Transform child, Camera camera)
    {
        // True when the child lies more than one slot width plus _cameraHalfWidth left of the
        // camera centre.
        return child.position.x + _maxAnimationWidth * _scaleX + _cameraHalfWidth < camera.transform.position.x;
    }

    protected virtual bool Recycle(Transform firstChild, Transform lastChild)
    {
        // The slot goes one gap plus one slot width past the last slot, keeping the spacing
        // AddChildren used.
        firstChild.SetPositionX(lastChild.position.x + animationGap +
            (_maxAnimationWidth * _scaleX));

		if (_animators[_firstChildId] != null)
			_animators[_firstChildId].SetTrigger(AnimatorParameterHelper.ViewerView);
        return true;
    }

    private GameObject GetRandomAnimation()
    { // We don't need to optimize this at the moment
        // Generate a random element from our list
        // Return it
        if (_animations.Length == 1)
        {
            // no need to random
            _lastIndex = 0;
        }
        else
        {
            // get a random, can't be the same as the last of image
            while (true)
            {
                // Redraws until the index differs from the previous pick, so with exactly two
                // prefabs the picks alternate.
                int indx = Random.Range(0, _animations.Length);

                if (indx != _lastIndex)
                {
                    _lastIndex = indx;
                    break;
                }
            }
        }




        return Instantiate(_animations[_lastIndex]);
    }

	public void PlayAnimation(int triggerId)
	{
		if(_isLayout)
		{
			// Only slots that got an Animator are triggered; after OnUnlayout the _isLayout check
			// skips this loop.
			for(int i = 0; i < _animators.Length; i++)
			{
				if (_animators [i] != null)
					_animators [i].SetTrigger(triggerId);
			}
		}
	}
}
