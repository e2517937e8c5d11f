/*
 * On Start, adds a StandaloneInputModule to this object, then destroys the assigned
 * easyInputHelper object if one is set.
 */
using UnityEngine;

public class InputModuleSetting : MonoBehaviour {
	public GameObject easyInputHelper;

	void Start () {
		gameObject.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();

		if(easyInputHelper != null)
		{
			Destroy(easyInputHelper);
		}
	}
}
