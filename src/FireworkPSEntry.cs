using UnityEngine;

public class FireworkPSEntry : MonoBehaviour
{
	private ParticleSystem _psEntry;
	private void Awake ()
	{
		_psEntry = GetComponent<ParticleSystem>();
	}

	public void OnEnable()
	{
		_psEntry.Play(true);
	}

	public void OnForceStopPS()
	{
		// Stop only while the effect is still playing; a finished one is recycled too, since its
		// Update may not have run yet and the controller waits for it to leave.
		if (_psEntry.IsAlive())
		{
			_psEntry.Stop(true);
		}
		gameObject.Recycle();
	}

	private void Update ()
	{
		// Returns the firework to the pool once all its particles have died.
		if (!_psEntry.IsAlive())
		{
			_psEntry.Stop(true);
			gameObject.Recycle();
		}
	}
}
