/*
 * Scrolls this layer along x each frame by a speed factor, chosen per background type, times the
 * pet's Movement, only while the game is played and not paused.
 */
using UnityEngine;

public class BackgroundLayerMover : MonoBehaviour
{
  
	public float theatreSpeedFactor;
	public float countrySpeedFactor;



	private float _speedFactor;
	private float _speed;
	private PetManager _petManager;


	/// <summary>
	/// Negative, so the layer moves toward smaller x.
	/// </summary>
	private float _direction = -1;

    

	public void Awake()
	{
		_speedFactor = 0;
		_speed = 0;

		_direction = -1;
	}

	public void OnLayout()
	{
		switch (BackgroundManager.Instance.backgroundType)
        {
            case BackgroundManager.BackgroundType.Theatre:
                _speedFactor = theatreSpeedFactor;
                break;
            case BackgroundManager.BackgroundType.Country:
                _speedFactor = countrySpeedFactor;
                break;
        }

		// Cleared so the pet manager is fetched again on the first played frame.
		_petManager = null;
	}

	public void OnUnLayout()
	{
		_speedFactor = 0;
	}

	void LateUpdate()
	{
		if(_speedFactor == 0 || MainGameManager.GamePause)
			return;

		if(MainGameManager.IsGamePlayed){

			if(_petManager == null){
				_petManager = MainGameManager.Instance.petManager;
			}

			_speed = _speedFactor * _petManager.Movement;

		}
		else{
			_speed = 0;
		}

		// The step is applied once per frame with no deltaTime factor here.
		transform.TranslateX(_direction * _speed);
	}
}
