/*
 * Destroys the serialized focus-reference object as soon as this component wakes, and calls the
 * empty deselect handler whenever the component is disabled.
 */
using UnityEngine;

public class PlayGameInShopHighlight : MonoBehaviour
{
    [SerializeField] private ButtonFocsuReferences buttonFocus; 

    private void Awake()
    {
        Destroy(buttonFocus.gameObject);
    }

    private void OnDisable()
    {
        OnDeselected();
    }

    // Use this for initialization
    void Start ()
    {
    }

    public void OnSelected()
    {
    }

    public void OnDeselected()
    {
    }
}
