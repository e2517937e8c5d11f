/*
 * Plays a pooled score popup sprite. Construct sets the sprite, restores full opacity and starts a
 * scale from zero up to half size. Update advances that scale action, and when it finishes starts
 * a parallel move-up and fade-out; when that ends the object is returned to its pool with Recycle.
 * OnDisable clears the sprite, scale and actions so a reused instance starts blank until Construct
 * is called again.
 */
using UnityEngine;

public class ScoreFXEntry : MonoBehaviour {

	public float hightMoving = 1.5f;
	public float appearDuration = 0.25f;
	public float disappearDuration = 0.8f;
	
	private static Vector3 _targetScale = new Vector3(0.5f, 0.5f, 1.0f);
    private SpriteRenderer _ownerRenderer;
    private Material _ownerMat;
	
	private Color _color = Color.white;
	
	private ScaleAction _appearAction;
	private ParallelAction _disappearAction;

    public void Awake() {
        _ownerRenderer = GetComponent<SpriteRenderer>();
        // Reading material gives this renderer its own material instance, so setting its color
        // changes only this sprite.
        _ownerMat = _ownerRenderer.material;
    }

    public void OnDisable() {
		_ownerRenderer.sprite = null;
		transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		_appearAction = null;
		_disappearAction = null;
    }

    public void Construct(Sprite spr) {
		_ownerRenderer.sprite = spr;
		_color.a = 1.0f;
		_ownerMat.color = _color;
		
		_appearAction = null;
		_disappearAction = null;
		
		transform.localScale = new Vector3(0f, 0f, 1f);
		
		_appearAction = ScaleAction.ScaleTo(_targetScale, appearDuration, null, ActionDir.Forward);
		_appearAction.Target = gameObject;
		_appearAction.Play();
	}
	
	private void Update() {
		if(_appearAction != null) {
			var isDone = _appearAction.Update(Time.deltaTime);
			if(isDone) {
				_appearAction = null;
				OnAppearDidFinished();
			}
		} else {
			if(_disappearAction != null) {
				var isDone = _disappearAction.Update(Time.deltaTime);
				if(isDone) {
					_disappearAction = null;
					//Recycle
                    gameObject.Recycle();
				}
			}
		}
	}
	
	private void OnAppearDidFinished() {
		// Rises by hightMoving units (1.5 by default) over the same disappearDuration as the fade,
		// so both end together.
		var moveAction = MoveAction.MoveBy(hightMoving * Vector3.up, disappearDuration, null, ActionDir.Forward);
		var opacityAction = FadeAction.FadeOut(disappearDuration, null, ActionDir.Forward);
		
		_disappearAction = ParallelAction.ParallelAll(moveAction, opacityAction);
		
		_disappearAction.Target = gameObject;
		_disappearAction.Play();
	}
}
