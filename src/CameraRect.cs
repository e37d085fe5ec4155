/*
 * Widens the camera's field of view when the screen is narrower than the design aspect
 * width/hight, so content laid out for that aspect still fits; screens as wide or wider are left
 * untouched.
 */
using UnityEngine;

public class CameraRect : MonoBehaviour
{
    public Camera camera;
    public float width = 750;
    public float hight = 1334;


    //シーン開始時に呼ばれる
    void Awake()
    {
        float ww = width / hight; //デザインした横解像度/デザインした縦解像度で、固定の比を求める
        float hh = (float)Screen.width * 1.0f / (float)Screen.height; //実機解像度の比を求める

        float rr = ww / hh; //固定比から実機解像度の比を割ることで０～１のスケールを求める
        float h = 1;

        if (ww > hh)
        {
            // For example, a design of 750/1334 ≈ 0.562 on a 1080x2400 screen (0.45) gives rr ≈
            // 1.249, so the field of view is multiplied by about 1.124 and 60 becomes about 67.4.
            camera.fieldOfView *= rr * 0.9f;
            h = hh / ww;
        }
    }

}
