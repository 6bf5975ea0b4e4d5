/*
 * On a click on this object's collider, plays the button sound and moves the player to Daura; when
 * GioiHanHideMap is assigned, it also switches between the hidden and normal map bounds and runs a
 * camera transition.
 */
using UnityEngine;

public class BtnOnMouseDown : MonoBehaviour
{
	public Transform Daura;

	public GioiHanMap GioiHanMap;

	public GioiHanHiddenMap GioiHanHideMap;

	public bool CheckOut;

	private void OnMouseDown()
	{
		SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
		if (GioiHanHideMap)
		{
			// CheckOut false enters the hidden area with background following off and hidden
			// bounds applied; CheckOut true turns following back on and toggles GioiHanMap off and
			// on, so Unity reruns its disable and enable callbacks.
			if (!CheckOut)
			{
				GameData.Instance.BgUnScollBool = true;
				GioiHanHideMap.SetBounds();
			}
			else
			{
				GameData.Instance.BgUnScollBool = false;
				GioiHanMap.enabled = false;
				GioiHanMap.enabled = true;
			}
			// Zero smoothness makes the camera snap to the player's new spot; CameraFollowVertical
			// restores 0.1 horizontal and 0.15 vertical half a second later.
			GameData.Instance.ProCamera2D.VerticalFollowSmoothness = 0f;
			GameData.Instance.ProCamera2D.HorizontalFollowSmoothness = 0f;
			// Invoke finds the method by this string, so renaming CameraFollowVertical without
			// updating it leaves smoothing at zero.
			Invoke("CameraFollowVertical", 0.5f);
			GameData.Instance.Camera2DTransitionsFx.TransitionExit();
			GameData.Instance.Camera2DTransitionsFx.TransitionEnter();
		}
		// Writes Daura's world x and y, with z 0, into localPosition, which equals a world move
		// only while the player has no transformed parent.
		PlayerController.Ins.transform.localPosition = new Vector3(Daura.position.x, Daura.position.y);
	}

	private void CameraFollowVertical()
	{
		GameData.Instance.ProCamera2D.HorizontalFollowSmoothness = 0.1f;
		GameData.Instance.ProCamera2D.VerticalFollowSmoothness = 0.15f;
	}
}
