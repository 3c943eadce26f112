/*
 * Forwards a list button's click to the scene that created it, passing the button's index.
 * HeroScene is checked before ArtifactScene.
 */
using System;
using UnityEngine;

public class ListItem : MonoBehaviour
{
	[NonSerialized]public int index;
	
	[NonSerialized]public HeroScene heroScene;
	[NonSerialized]public ArtifactScene artifactScene;
	
	public void onClick()
	{
		if(heroScene != null)		heroScene.onItem(index);
		else if(artifactScene != null)	artifactScene.onItem(index);
	}
}
