/*
 * Debug buttons that wipe all saved PlayerPrefs and reload Home, add gold, zero saved gold, set
 * points, and toggle the debug panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class bugScpiot : MonoBehaviour {
    private bool windowFlg; 

	public GameObject debugWindow; 

	public void DetaReset() { 
		PlayerPrefs.DeleteAll (); 

		Application.LoadLevel ("Home"); 
	}

	/// <summary>
	/// Changes only the in-memory gold, not the HaveGold key.
	/// </summary>
	public void GoldGet() { 
        GlobalParam.haveGold += 1000000; 
	}

	public void ReserGold() { 
		PlayerPrefs.SetInt ("HaveGold", 0); 
	}

	public void SPGet() { 
		PlayerPrefs.SetInt ("SpecialPoints", 1000); 
	}

    public void DebugWindow() {
        if (windowFlg == true) {
            debugWindow.SetActive (false);
            windowFlg = false;
        } else {
            debugWindow.SetActive (true);
            windowFlg = true;
        }
    }
}
