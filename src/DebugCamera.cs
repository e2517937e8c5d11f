/*
 * Inspector settings for a camera, its gizmo visibility and gizmo color.
 */
using UnityEngine;

[ExecuteInEditMode]
//编辑状态下照相机的状态
public class DebugCamera : MonoBehaviour 
{
	public Camera cam;//需要测试的照相机
	
	public bool showCamGizmo = true;//关掉的话，物体不显示
	
	public Color gizmosColor = Color.red;//选择的项目颜色
}
