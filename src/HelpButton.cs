/*
 * Forwards a click to helpControoler, opening the help topic numbered helpID.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour {
	public int helpID;
	public HelpControoler helpControoler;


	public void Button()
	{
		helpControoler.ShowTextList (helpID);
	}
}
