/*
 * Groups inspector references to debug buttons, panels and item-frequency Text labels, plus two
 * hidden flags. It has no methods, so other code reads or drives these fields.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DebugModeHelper : MonoBehaviour {

	public GameObject debugButton;
    public GameObject restartButton;
    public GameObject closeButton;
	public GameObject ignoreTouchDebug;
	public GameObject crossPromotionButton;
	public GameObject[] newBestButtons;
    
    public GameObject debugButtonPanel;
    public GameObject debugListPanel;
    public GameObject actionButtonPanel;
    /// <summary>
    /// HideInInspector keeps these public flags serialized but out of the Inspector.
    /// </summary>
    [HideInInspector]public bool isAllowSpawnObstacle;
    [HideInInspector]public bool revivalDebug;

	public RectTransform closeButtonTransform;

    public GameObject infoPanel;
    public GameObject memoryPanel;
    public GameObject levelPanel;
    public GameObject facebookPanel;

    public GameObject itemFrequeciesButton;
    public GameObject itemFrequenciesPanel;
    public Text heartFrequency;
    public Text minusThreeFrequency;
    public Text plusOneFrequency;
    public Text plusThreeFrequency;
    public Text nullFrequency;

}
