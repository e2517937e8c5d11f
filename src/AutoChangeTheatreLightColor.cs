/*
 * Tints two light rays and a ground sprite with colors picked at random from the CharacterManager
 * theatre palette, easing toward each pick, and keeps the object's x on the player or the followed
 * pet. Update sets the end-game flag, and LateUpdate, which runs later in the same frame, obeys it
 * too. Manager references come from OnEnable, Start or PlayerRevival and are cleared on disable.
 */
using UnityEngine;



public class AutoChangeTheatreLightColor : MonoBehaviour
{

	public SpriteRenderer lightingRay1;
	public SpriteRenderer lightingRay2;
	public SpriteRenderer lightingGround;

	private float _timeCounter;
	private bool _isEndGame;
	private Color _currentColor;
	private Color _oldColor;
	private Color[] _lightingLists;
	private float _delayChange;
	private int _totalLighting;

	private PlayerManager	_playerManager;
	private PetManager		_petManager;

	public void OnEnable()
	{
		_playerManager = MainGameManager.Instance.playerManager;
		_petManager = MainGameManager.Instance.petManager;

		float posX = _playerManager.transform.position.x;
		Vector3 tmpPos = transform.position;

		tmpPos.x = posX;
		transform.position = tmpPos;
	}

	public void OnDisable()
	{
		_playerManager = null;
		_petManager = null;
	}

	void Start()
	{
		_playerManager = MainGameManager.Instance.playerManager;
		_petManager = MainGameManager.Instance.petManager;

		float posX = _playerManager.transform.position.x;
		Vector3 tmpPos = transform.position;

		tmpPos.x = posX;
		transform.position = tmpPos;

		_lightingLists = CharacterManager.Instance.lightTheatreColors;
		_delayChange = CharacterManager.Instance.timeDelayChangeTheatreColor;
		_totalLighting = _lightingLists.Length;
		_timeCounter = 0;
		_oldColor = _currentColor = Color.white;

		SetColor(Color.white);
	}

	void Update ()
	{
		_isEndGame = EndGamePopup.Instance.gameObject.activeSelf;

		if (_isEndGame)
			return;

		if(_totalLighting > 0)
		{
			_timeCounter += Time.deltaTime;

			if(_timeCounter >= _delayChange)
			{
				// Subtracting the counter from itself sets it to zero, so a new color is drawn
				// every _delayChange seconds; a draw may repeat the current color.
				_timeCounter -= _timeCounter;

				_currentColor = _lightingLists[Random.Range(0, _totalLighting)];
			}

			if(_oldColor != _currentColor)
			{
				// Each frame the blend covers a deltaTime fraction of the remaining gap, e.g.
				// about 1/60 at 60 fps, so the color approaches the target gradually; SetColor
				// then stores the result back in _oldColor.
				_oldColor = Color.Lerp(_oldColor, _currentColor, Time.deltaTime);

				SetColor(_oldColor);
			}
		}
	}

	void LateUpdate()
	{
		if (_isEndGame)
			return;

		Vector3 tmpPos = transform.position;

		if (_playerManager.IsFollowPet)
		{
			tmpPos.x = _petManager.transform.position.x;
		}
		else
		{
			// Without a pet to follow, x closes 10*deltaTime of the gap to the player each frame,
			// about one sixth at 60 fps; with a pet it snaps exactly.
			tmpPos.x = Mathf.Lerp(tmpPos.x, _playerManager.transform.position.x, 10 * Time.deltaTime);
		}

		transform.position = tmpPos;
	}

	private void SetColor(Color _color)
	{
		_oldColor = _color;

		lightingRay1.color = _oldColor;
		lightingRay2.color = _oldColor;
		lightingGround.color = _oldColor;
	}

	public void PlayerRevival()
	{
		_playerManager = MainGameManager.Instance.playerManager;
		_petManager = MainGameManager.Instance.petManager;
	}
}
