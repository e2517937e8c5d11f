using UnityEngine;

/// <summary>
/// Flash light controller.
/// </summary>
public class FlashLightController : MonoBehaviour
{
	/// <summary>
	/// The flash light objects. (MAP to Animator)
	/// </summary>
	public GameObject[] flashLightObjects;
	
	/// <summary>
	/// The background rectransform.
	/// </summary>
	public RectTransform backgroundRectransform;
	
	/// <summary>
	/// The minimum size of the x.
	/// </summary>
	private float _minX;
	
	/// <summary>
	/// The max size of the x.
	/// </summary>
	private float _maxX;
	
	/// <summary>
	/// The minimum size of the y.
	/// </summary>
	private float _minY;
	
	/// <summary>
	/// The max size of the y.
	/// </summary>
	private float _maxY;
	
	/// <summary>
	/// The delay time of each instance object info.
	/// </summary>
	public float[] delayTimeValues;
	
	/// <summary>
	/// The current delay time.
	/// </summary>
	private float _currentDelayTime;
	
	/// <summary>
	/// The flash light scale.
	/// </summary>
	public Vector3[] flashLightScale;
	
	/// <summary>
	/// The current flash light scale.
	/// </summary>
	private Vector3 _currentFlashLightScale;
	
	/// <summary>
	/// The delay counter.
	/// </summary>
	private float _delayCounter;
	
	/// <summary>
	/// The spawn point.
	/// </summary>
	private Vector3 _spawnPoint = Vector3.zero;

	/// <summary>
	/// The flash light rect transforms.
	/// </summary>
	private RectTransform[] _flashLightRectTransforms;
	
	/// <summary>
	/// The flash light animators.
	/// </summary>
	private Animator[] _flashLightAnimators;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		_flashLightRectTransforms = new RectTransform[flashLightObjects.Length];
		_flashLightAnimators = new Animator[flashLightObjects.Length];
		for (int i = 0; i < flashLightObjects.Length; i++)
		{
			_flashLightRectTransforms[i] = flashLightObjects[i].GetComponent<RectTransform>();
			_flashLightAnimators[i] = flashLightObjects[i].GetComponent<Animator>();
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Converts the background's bottom-left corner to world space to get the bounds for random
		// placement.
		Vector3 bottomLeft = new Vector3(this.backgroundRectransform.rect.x, this.backgroundRectransform.rect.y, 0f);
		bottomLeft = base.transform.TransformPoint(bottomLeft);
		this._minX = bottomLeft.x;
		this._minY = bottomLeft.y;
		this._maxX = bottomLeft.x + this.backgroundRectransform.rect.width;
		this._maxY = bottomLeft.y + this.backgroundRectransform.rect.height;
	}

	void OnEnable()
	{
		ResetTimer();
	}
	
	/// <summary>
	/// Resets the timer.
	/// </summary>
	private void ResetTimer()
	{
		// Picks a new random delay before the next flash. delayTimeValues must be non-empty.
		_currentDelayTime = this.delayTimeValues[UnityEngine.Random.Range(0, this.delayTimeValues.Length)];
		_delayCounter = 0f;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		_delayCounter += Time.deltaTime;
		if (_delayCounter >= _currentDelayTime)
		{
			ResetTimer();
			// An instance animator show at flashLightObject[i][r.n.g]
			SetRandomPosition();
			// A few animatorconed to start show up at flashLightObject[][]
			SetRandomShowing();
		}
	}
	
	/// <summary>
	/// Sets the random position.
	/// </summary>
	private void SetRandomPosition()
	{
		for (int i = 0; i < this.flashLightObjects.Length; i++)
		{
			_spawnPoint.x = UnityEngine.Random.Range(_minX, _maxX);
			_spawnPoint.y = UnityEngine.Random.Range(_minY, _maxY);
			// World-space bounds are applied as anchored positions, so the two coordinate spaces
			// must line up in the scene.
			_flashLightRectTransforms[i].anchoredPosition3D = _spawnPoint;
		}
	}

	/// <summary>
	/// Sets a random showing.
	/// </summary>
	private void SetRandomShowing()
	{
		// The upper bound is exclusive, so between 0 and Length-1 flashes are triggered, and the
		// same light may be picked more than once.
		int flashCount = UnityEngine.Random.Range(0, this.flashLightObjects.Length);
		for (int i = 0; i < flashCount; i++)
		{
			int lightIndex = UnityEngine.Random.Range(0, this.flashLightObjects.Length);
			_currentFlashLightScale = flashLightScale[UnityEngine.Random.Range(0, flashLightScale.Length)];
			_flashLightRectTransforms[lightIndex].localScale = _currentFlashLightScale;
			this._flashLightAnimators[lightIndex].SetTrigger(AnimatorParameterHelper.StartTransition);
		}
	}
}
