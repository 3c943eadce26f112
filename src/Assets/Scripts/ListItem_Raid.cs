/*
 * Forwards a raid list button's click and its index to TeamEditScene when one is set.
 */
using System;
using UnityEngine;

public class ListItem_Raid : MonoBehaviour
{
	[NonSerialized]public int index;
	
	[NonSerialized]public TeamEditScene teamEditScene;
	
	public void onClick()
	{
		if(teamEditScene != null)		teamEditScene.onItem(index);		
	}
}
