/*
 * Turns a two-finger pinch into camera zoom each frame. The change in distance between the two
 * touches since the previous frame is scaled and added to the orthographic size or the field of
 * view. Fingers moving apart give a negative difference and zoom in, and fingers moving together
 * zoom out. The mode is read from the camera on this object, while the change is written to
 * Camera.main.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

 public class PinchZoom : MonoBehaviour
 {
     public float perspectiveZoomSpeed = 0.3f;        // The rate of change of the field of view in perspective mode.
     public float orthoZoomSpeed = 0.3f;        // The rate of change of the orthographic size in orthographic mode.
 
     void Update()
     {
         // If there are two touches on the device...
         if (Input.touchCount == 2)
         {
             // Store both touches.
             Touch touchZero = Input.GetTouch(0);
             Touch touchOne = Input.GetTouch(1);
 
             // Find the position in the previous frame of each touch.
             Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
             // A touch's deltaPosition is its movement since the last frame, so subtracting it
             // gives where that finger was one frame earlier.
             Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
 
             // Find the magnitude of the vector (the distance) between the touches in each frame.
             float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
             float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
 
             // Find the difference in the distances between each frame.
             float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
 
             // If the camera is orthographic...
             if (GetComponent<Camera>().orthographic)
             {
                 // ... change the orthographic size based on the change in distance between the touches.
                 float value = Camera.main.orthographicSize + deltaMagnitudeDiff * orthoZoomSpeed/40;
 
                 // Keep the orthographic size between 3 and 5.3.
                 if(value < 3){
                    // A step that would overshoot snaps to the bound instead of being applied in
                    // part, so the size never leaves the range 3 to 5.3.
                    Camera.main.orthographicSize = 3f;
                 }else if(value > 5.3){
                    Camera.main.orthographicSize = 5.3f;
                 }else{
                    // The same sum is computed again here rather than reusing value: fingers
                    // spreading by 40 pixels give a difference of -40, and -40 * 0.3 / 40 lowers
                    // the size by 0.3.
                    Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed/40;
                 }

                 Debug.Log("Camera.main.orthographicSize:" + Camera.main.orthographicSize);

             }
             else
             {
                 // Otherwise change the field of view based on the change in distance between the touches.
                 Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
 
                 // Clamp the field of view to make sure it's between 0 and 180.
                 Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 0.1f, 179.9f);
             }
         }
     }
 }
