/*
 * Runs in edit mode too. On each late update it fits this camera's viewport to the screen
 * rectangle between two world transforms as seen by sourceCamera. It scales the orthographic size
 * with that rectangle's height.
 */
using UnityEngine;
 
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour 
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;
    
	private Camera mCam;
	
	void Start()
    {
        // The required Camera on this object is cached here, and Camera.main is used when no
        // source camera is set.
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
 
    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
		{
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
 
            // Example: on a 1000x800 screen, tl (100,600) and br (300,200) give rect (0.1, 0.25,
            // 0.2, 0.5).
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, 
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
 
            // With fullSize 1 and rect height 0.5, the orthographic size becomes 0.5.
            float size = fullSize * rect.height;
		
			// The values are assigned only when they differ, so an unchanged frame leaves the
			// camera as it is.
			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}

            if (mCam.orthographicSize != size)
            {
                mCam.orthographicSize = size;
            }
        }
    }
}
