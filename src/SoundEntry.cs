using UnityEngine;

public class SoundEntry : MonoBehaviour {
	
	private AudioSource _audioSrc;
	
	// Use this for initialization
	void Awake () {
		_audioSrc = GetComponent<AudioSource>();
	    MySoundManager.Instance.mobileSnapshot.TransitionTo(Mathf.Epsilon);
	}
	
	// Update is called once per frame
	void Update () {
        if(!isActiveAndEnabled){ return; }
        // When playback ends, the object drops its tag and returns to the pool.
        if (!_audioSrc.isPlaying) {
            tag = TagManagement.Untagged;
            gameObject.Recycle();
        }
	}
}
