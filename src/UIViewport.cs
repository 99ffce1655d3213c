using UnityEngine;

/// <summary>
/// Attaching this script to a camera causes its viewport rectangle to be recalculated based on the position
/// of the specified start and end points. This is most useful for 3D objects that need to appear underneath
/// 2D elements, such as an in-game 3D view of the player when the interface is a sprite overlay (pro edition only).
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The source camera that serves as a reference to where the viewport will be in the world.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform in world space that the camera's viewport should match.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform in world space that the camera's viewport should match.
	/// </summary>

	public Transform bottomRight;
	
	/// <summary>
	/// The orthographic size to use when the bottomRight transform is directly below the topLeft one with offset applied.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Find the camera and fall back to the main camera as the source.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Update the camera's viewport rectangle.
	/// </summary>

	void LateUpdate ()
	{
		// If either corner is unassigned, the camera keeps its last rect and enabled state.
		if (topLeft != null && bottomRight != null)
		{
			// Only topLeft's active state decides; when it is hidden, the camera is switched off.
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 corner0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 corner1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen points are in pixels with y rising from the bottom, so bottomRight gives
				// the rect's bottom edge. For example, corners (100,500) and (300,200) on a
				// 1000x1000 screen give x 0.1, y 0.2, width 0.2, height 0.3.
				Rect rect = new Rect(
					corner0.x / Screen.width,
					corner1.y / Screen.height,
					(corner1.x - corner0.x) / Screen.width,
					(corner0.y - corner1.y) / Screen.height);

				// The size shrinks with the rect. fullSize 1 and a height of 0.3 give 0.3.
				float fov = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != fov) mCam.orthographicSize = fov;

				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
