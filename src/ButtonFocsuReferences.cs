/*
 * Holds a single ButtonFocusController reference, null until assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFocsuReferences : MonoBehaviour {

    public ButtonFocusController buttonFocusController = null ;
}
