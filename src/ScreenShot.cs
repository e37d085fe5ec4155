using UnityEngine;
using System;

/// <summary>
/// Saves a timestamped PNG into the data path when Space is pressed.
/// </summary>
public class ScreenShot : MonoBehaviour
{
    private string format; // 保存する画像のファイル名

    // Use this for initialization
    void Start()
    {
        // One file per second; two captures in the same second share a name.
        format = "yyyy-MM-dd-HH-mm-ss"; // 画像のファイル名
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {

            // 画像を保存するディレクトリとファイル名を決める
            Application.CaptureScreenshot(Application.dataPath + "/" + DateTime.Now.ToString(format) + ".png");
        }
    }
}
