/*
 * Keeps one GameMgr and fits every camera to a 3:5 width-to-height view when it wakes.
 * UpdateResolution shrinks each camera's viewport to a centred band. It then puts two copies of
 * m_objBackScissor, whose cameras fill the leftover strips, on either side.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour
{
	public static GameMgr self = null;

	public GameObject m_objBackScissor;

	void Awake()
	{
		// 인스턴스가 이미 있을경우 (Awake함수가 2번 이상 호출되는 경우 발생)
		if (self)
		{
			// 자신을 제거해준다
			Destroy(this);
			Destroy (this.gameObject);
			return;
		}
		
		self = this;
		
		UpdateResolution();
	}

	void UpdateResolution()
	{
		// The cameras are taken before the scissors are instantiated, so the bar cameras are not
		// squeezed themselves.
		Camera[] pCamera = Camera.allCameras;  // 모든 카미라를 준다.
		float fTargetWidth = Screen.width / 3f;
		float fTargetHeight = Screen.height / 5f;
		
		// Dividing width by 3 and height by 5 compares the screen to 3:5; an exact 3:5 screen
		// matches neither branch and nothing changes.
		if (fTargetWidth > fTargetHeight)
		{
			// 가로 - 카메라 레터 박스
			float fOffsetX = (fTargetWidth - fTargetHeight) * 0.5f;
			// For example, 1200x1920 gives 400 against 384 and an offset of (400-384)/2/400 =
			// 0.02. Cameras then get width 0.96 starting at x 0.02, and each side bar is 0.02
			// wide.
			fOffsetX /= fTargetWidth;
			
			foreach (Camera cam in pCamera)
			{
				cam.rect = new Rect(Screen.width*fOffsetX/Screen.width + cam.rect.x*(1-2f*fOffsetX), cam.rect.y, cam.rect.width*(1-2f*fOffsetX), cam.rect.height);
			}
			
			GameObject leftScissor = (GameObject)(Instantiate(m_objBackScissor));
			Camera leftCamera = leftScissor.camera;
			leftCamera.rect = new Rect(0, 0, Screen.width*fOffsetX/Screen.width, 1);
			
			GameObject rightScissor = (GameObject)(Instantiate(m_objBackScissor));
			Camera rightCamera = rightScissor.camera;
			rightCamera.rect = new Rect((Screen.width-Screen.width*fOffsetX)/Screen.width, 0, Screen.width*fOffsetX/Screen.width, 1);
		}
		else if (fTargetWidth < fTargetHeight)
		{
			//세로 - 카메라 필러 박스
			float fOffsetY = (fTargetHeight - fTargetWidth) * 0.5f;
			// For example, 1080x1920 gives 360 against 384 and an offset of 12/384 = 0.03125.
			// Cameras then get height 0.9375 from y 0.03125, and the top and bottom bars are
			// 0.03125 tall.
			fOffsetY /= fTargetHeight;
			
			foreach (Camera cam in pCamera)
			{
				cam.rect = new Rect(cam.rect.x, Screen.height*fOffsetY/Screen.height + cam.rect.y*(1-2f*fOffsetY), cam.rect.width, cam.rect.height*(1-2f*fOffsetY));
			}
			
			GameObject bottomScissor = (GameObject)(Instantiate(m_objBackScissor));
			Camera bottomCamera = bottomScissor.camera;
			bottomCamera.rect = new Rect(0, 0, 1, Screen.height*fOffsetY/Screen.height);
			
			GameObject topScissor = (GameObject)(Instantiate(m_objBackScissor));
			Camera topCamera = topScissor.camera;
			topCamera.rect = new Rect(0, (Screen.height-Screen.height*fOffsetY)/Screen.height, 1, Screen.height*fOffsetY/Screen.height);
		}
	}
}
