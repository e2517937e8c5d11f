/*
 * Reacts to the menu characters landing on the play button. A collision with an object tagged
 * MainMenuCharacters triggers the collided animation on the button, characters and shadow, asks
 * MainMenuUIManager to reveal the buttons and starts the fireworks. SetRunMode drives only this
 * button's animator.
 */
using UnityEngine;

public class PlayButtonScript : MonoBehaviour
{
    private Animator _animator;
    public GameObject charactersReference;
    public GameObject shadowReference;
    public ParticleController fireworkController;
    private Animator _charactersAnimator;
    private Animator _shadowAnimator;
    public MainMenuUIManager maimMenuUiManager;
    public RectTransform playButtonContainer;
    public Vector3 padingPosition = new Vector3(0f, 45f, 0f);
    public Vector3 padingScale = new Vector3(1.1f, 1.1f, 1f);

    void Start()
    {
        _animator = GetComponent<Animator>();
        _charactersAnimator = charactersReference.GetComponent<Animator>();
        _shadowAnimator = shadowReference.GetComponent<Animator>();
    }

    public void SetRunMode(bool isFastRun)
    {
        _animator.SetBool(AnimatorParameterHelper.CharactersFastRun, isFastRun);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag(TagManagement.MainMenuCharacters))
        {
            _animator.SetTrigger(AnimatorParameterHelper.CharactersCollided);
            _charactersAnimator.SetTrigger(AnimatorParameterHelper.CharactersCollided);
            _shadowAnimator.SetTrigger(AnimatorParameterHelper.CharactersCollided);
            MainMenuUIManager.Instance.ShowUIButton();
            fireworkController.IsFired = true;
            // Making the body kinematic and disabling its BoxCollider2D stop it moving, so it does
            // not collide again and trigger ShowUIButton a second time.
            other.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
